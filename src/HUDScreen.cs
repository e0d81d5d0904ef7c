/*
 * In-game overlay: binds its canvas to HUDCam, sends Interactor the bottom-banner and gameplay
 * analytics commands, and offers setters that level code calls to show the level number and the
 * pass progress.
 */
using UnityEngine;
using UnityEngine.UI;

public class HUDScreen : MonoBehaviour
{
    public GameObject _goLevelText;
    public GameObject _goTurnText;

	// Use this for initialization
	void Start ()
    {
        gameObject.GetComponent<Canvas>().worldCamera = GameObject.Find("HUDCam").GetComponent<Camera>();
        Interactor.CallStaticFun("Show Bottom Banner");
        Interactor.CallStaticFun("Google Analytics,,GamePlay");
	}

    public void OnBtnClicked(GameObject goBtn)
    {
        string btnName = goBtn.name;
        if (btnName == "Play")
        {
            
        }
    }

    public void SetLevel(int iLevelNo)
    {
        _goLevelText.GetComponent<Text>().text = "LEVEL\n" + iLevelNo;
    }

    public void SetPassNo(int iPassNo, int iTotalPassNo)
    {
        _goTurnText.GetComponent<Text>().text = iPassNo + "/" + iTotalPassNo;
    }

    void LateUpdate()
    {
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            // Escape counts as a failed try, raising the LevelTryCount that GameOver checks before
            // offering a skip, then returns to the main menu and unloads gameplay.
            PlayerPrefs.SetInt("LevelTryCount", PlayerPrefs.GetInt("LevelTryCount") + 1);
            UIHandler.ShowScreen("MainMenu");
            GameObject.Find("GameManager").GetComponent<GameManager>().UnloadGame();
        }
    }
}
