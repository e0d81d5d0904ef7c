/*
 * Fills a world-camera canvas with a 10-by-5 grid of numbered level buttons cloned from one
 * template. A click on a clone saves level-selection prefs, then hands control to the HUD screen
 * and the game manager. Escape returns to the main menu.
 */
using UnityEngine;
using UnityEngine.UI;

public class LevelSelection : MonoBehaviour
{
    /// <summary>
    /// Template button; its local position is the grid's first cell and its scale is copied to
    /// every clone.
    /// </summary>
    public GameObject _goBtn1;

    // Use this for initialization
    void Start()
    {
        GetComponent<Canvas>().worldCamera = GameObject.Find("HUDCam").GetComponent<Camera>();

        CreateLevelBtns();
    }

    private void CreateLevelBtns()
    {
        int iLevelNo = 1;
        Vector3 vPos = _goBtn1.transform.localPosition;
        for (int i = 0; i < 10; i++)
        {
            for (int j = 0; j < 5; j++)
            {
                vPos.x = _goBtn1.transform.localPosition.x;
                GameObject go = Instantiate(_goBtn1);
                go.GetComponentInChildren<Text>().text = "" + iLevelNo;
                iLevelNo++;
                // x restarts from the template's x in each column, so column j=3 lands at template
                // x + 150, while y drops 28 per row.
                vPos.x += j * 50f;
                Debug.Log(vPos.x);
                go.transform.parent = this.transform;
                go.transform.localPosition = vPos;
                go.transform.localScale = _goBtn1.transform.localScale;
            }
            vPos.y -= 28f;
        }
    }

    public void OnBtnClicked(GameObject goBtn)
    {
        string btnName = goBtn.name;
        // Instantiate names each copy after the template plus "(Clone)", so grid buttons are
        // matched here by that name.
        if (btnName == "LevelBtn(Clone)")
        {
            SoundHandler.Instance.PlayBtnClick();
            Debug.Log("Level" + goBtn.GetComponentInChildren<Text>().text);

            PlayerPrefs.SetInt("LevelSelectionMode", 1);
            // The label is one-based; level "1" is saved as 0.
            PlayerPrefs.SetInt("SelectedLevelNo", int.Parse(goBtn.GetComponentInChildren<Text>().text) - 1);
            UIHandler.ShowScreen("HUDScreen");
            GameObject.Find("GameManager").GetComponent<GameManager>().LoadGameplayHandler();
        }
    }

    private void LateUpdate()
    {
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            UIHandler.ShowScreen("MainMenu");
        }
    }
}
