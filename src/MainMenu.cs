/*
 * Runs the main menu. On start it tints the listed labels to the background colour, seeds
 * first-run prefs, slides the listed objects into place and applies the saved sound setting.
 * Button clicks are dispatched by GameObject name. Play shows a splash and, after a short delay,
 * picks gameplay or level selection from the saved level number. The sound toggle stores its state
 * in the "Sound" pref and swaps which on/off button is visible. Escape quits the application.
 */
using UnityEngine;
using UnityEngine.UI;

public class MainMenu : MonoBehaviour
{
    public GameObject[] _goTextArray;
    public GameObject[] _goAnimObjects;

    public GameObject _goSplash;

    public GameObject _goSoundOn;
    public GameObject _goSoundOff;

    // Use this for initialization
    void Start()
    {
        GetComponent<Canvas>().worldCamera = GameObject.Find("HUDCam").GetComponent<Camera>();

        SetTextColor();

        // Resets the flag that LevelSelection sets to 1 when a level is picked.
        PlayerPrefs.SetInt("LevelSelectionMode", 0);

        // A missing key reads as 0, so this runs on first launch and seeds progress at level 0
        // with sound on.
        if (PlayerPrefs.GetInt("FirstTime") != 1)
        {
            PlayerPrefs.SetInt("FirstTime", 1);
            PlayerPrefs.SetInt("LevelNo", 0);

            PlayerPrefs.SetInt("Sound", 1);
        }

        // Each object is first dropped 15 units so the tweens below can raise it back to its
        // original height.
        for (int i = 0; i < _goAnimObjects.Length; i++)
        {
            Vector3 vPos = _goAnimObjects[i].transform.position;
            vPos.y -= 15f;
            _goAnimObjects[i].transform.position = vPos;
        }

        float fAnimDelay = 0f;
        for (int i = 0; i < _goAnimObjects.Length; i++)
        {
            Vector3 vPos = _goAnimObjects[i].transform.position;
            vPos.y += 15f;
            // The delay grows per object: the first starts at 0.1 s and the second at 0.2 s, each
            // rising over 0.5 s.
            fAnimDelay += 0.1f;
            iTween.MoveTo(_goAnimObjects[i],
                iTween.Hash("y", vPos.y, "delay", fAnimDelay, "time", 0.5f, "easetype", iTween.EaseType.easeOutExpo));
        }

        OnSoundBtnClick();

        Interactor.CallStaticFun("Hide Banner", null);
        Interactor.CallStaticFun("Google Analytics,,MainMenu", null);
    }

    public void OnBtnClicked(GameObject goBtn)
    {
        string btnName = goBtn.name;

        if (btnName == "Play")
        {
            SoundHandler.Instance.PlayBtnClick();
            Instantiate(_goSplash);
            // OnGameStart is called by name 0.2 s after the splash is spawned.
            Invoke("OnGameStart", 0.2f);
        }
        else if (btnName == "LeaderBoard")
        {
            SoundHandler.Instance.PlayBtnClick();
            Interactor.CallStaticFun("Show Leaderboard", null);
        }
        else if (btnName == "MoreGames")
        {
            SoundHandler.Instance.PlayBtnClick();
            Interactor.CallStaticFun("More Games", null);
        }
        else if (btnName == "SoundOn")
        {
            PlayerPrefs.SetInt("Sound", 0);
            OnSoundBtnClick();
            // Sound is now 0, so the off button is the one shown, and it takes the on button's
            // place.
            _goSoundOff.transform.position = _goSoundOn.transform.position;
            SoundHandler.Instance.PlayBtnClick();
        }
        else if (btnName == "SoundOff")
        {
            PlayerPrefs.SetInt("Sound", 1);
            OnSoundBtnClick();
            _goSoundOn.transform.position = _goSoundOff.transform.position;
            SoundHandler.Instance.PlayBtnClick();
        }
    }

    private void OnSoundBtnClick()
    {
        if (PlayerPrefs.GetInt("Sound") == 1)
        {
            _goSoundOn.SetActive(true);
            _goSoundOff.SetActive(false);
            SoundHandler.Instance.PlayBGM();
        }
        else
        {
            _goSoundOn.SetActive(false);
            _goSoundOff.SetActive(true);
            SoundHandler.Instance.PauseBGM();
        }
    }

    public void OnGameStart()
    {
        // A saved level below 50 goes straight to gameplay; 50 or more opens the level selection
        // grid.
        if (PlayerPrefs.GetInt("LevelNo") < 50)
        {
            UIHandler.ShowScreen("HUDScreen");
            GameObject.Find("GameManager").GetComponent<GameManager>().LoadGameplayHandler();
        }
        else
        {
            UIHandler.ShowScreen("LevelSelection");
        }
    }

    private void SetTextColor()
    {
        Color clr = GameObject.Find("Bg").gameObject.GetComponent<SpriteRenderer>().color;
        for (int i = 0; i < _goTextArray.Length; i++)
        {
            _goTextArray[i].GetComponent<Text>().color = clr;
        }
    }

    private void LateUpdate()
    {
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            Application.Quit();
        }
    }
}
