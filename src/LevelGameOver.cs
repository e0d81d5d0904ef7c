/*
 * Failure screen used in level selection play, once LevelNo has reached 50: it sends the
 * interstitial command, binds the camera, tints the texts, shows the selected level and slides its
 * objects in with a staggered delay. Restart and Escape show a splash and reload gameplay after
 * 0.2 s, while Home returns to the main menu.
 */
using UnityEngine;
using UnityEngine.UI;

public class LevelGameOver : MonoBehaviour
{
    public GameObject[] _goTextArray;
    public GameObject[] _goAnimObjects;

    public GameObject _goLevelNo;
    public GameObject _goSplash;

    void Start()
    {
        Interactor.CallStaticFun("Show Interestitial");
        gameObject.GetComponent<Canvas>().worldCamera = GameObject.Find("HUDCam").GetComponent<Camera>();
        SetTextColor();

        // SelectedLevelNo is a zero-based index, so it is shown plus one, as LevelManager does
        // when it calls SetLevel.
        _goLevelNo.GetComponent<Text>().text = "Level \n" + (PlayerPrefs.GetInt("SelectedLevelNo") + 1);

        for (int i = 0; i < _goAnimObjects.Length; i++)
        {
            Vector3 vPos = _goAnimObjects[i].transform.position;
            vPos.y -= 15.0f;
            _goAnimObjects[i].transform.position = vPos;
        }

        float fDelay = 0.0f;

        for (int i = 0; i < _goAnimObjects.Length; i++)
        {
            Vector3 vPos = _goAnimObjects[i].transform.position;
            vPos.y += 15.0f;
            fDelay += 0.1f;
            iTween.MoveTo(_goAnimObjects[i], iTween.Hash("y", vPos.y, "delay", fDelay, "time", 0.5f, "easetype", iTween.EaseType.easeOutExpo));
        }
    }

    public void OnBtnClicked(GameObject goBtn)
    {
        string btnName = goBtn.name;

        if (btnName == "Restart")
        {
            SoundHandler.Instance.PlayBtnClick();
            Instantiate(_goSplash);
            // The 0.2 s delay lets the splash fade in before the screen switches behind it.
            Invoke("OnRestart", 0.2f);
        }
        else if (btnName == "Home")
        {
            SoundHandler.Instance.PlayBtnClick();
            UIHandler.ShowScreen("MainMenu");
        }
    }

    public void OnRestart()
    {
        UIHandler.ShowScreen("HUDScreen");
        GameObject.Find("GameManager").GetComponent<GameManager>().LoadGameplayHandler();
    }

    void SetTextColor()
    {
        Color clr = GameObject.Find("Bg").gameObject.GetComponent<SpriteRenderer>().color;
        for (int i = 0; i < _goTextArray.Length; i++)
        {
            _goTextArray[i].GetComponent<Text>().color = clr;
        }
    }

    void LateUpdate()
    {
        // Escape restarts the level here rather than going to the main menu.
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            Instantiate(_goSplash);
            Invoke("OnRestart", 0.2f);
        }
    }
}
