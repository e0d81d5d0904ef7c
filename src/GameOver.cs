/*
 * Shows the failure screen after a lost level: it sends the ad commands, binds the camera, tints
 * the texts, shows the level out of 50 and animates its objects in with a stagger. It then asks
 * Interactor whether a rewarded video is available, and the reply, through SetVideoAvailability,
 * may enable the skip button. Skip plays the video, and a successful reply through
 * OnRewardedVideoComplete advances LevelNo and restarts gameplay. Restart and Escape reload the
 * same level behind a splash.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class GameOver : MonoBehaviour
{
    public GameObject[] _goTextArray;
    public GameObject[] _goAnimObjects;

    public GameObject _goLevelNo;
    public GameObject _goSplash;
    public GameObject _goSkipLevelBtn;

    void Start()
    {
        Interactor.CallStaticFun("Show Interestitial");
        Interactor.CallStaticFun("Hide Banner");
        gameObject.GetComponent<Canvas>().worldCamera = GameObject.Find("HUDCam").GetComponent<Camera>();
        SetTextColor();

        _goLevelNo.GetComponent<Text>().text = "Level Completed \n" + PlayerPrefs.GetInt("LevelNo") + "/50";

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

        Interactor.CallStaticFun("Google Analytics,,GameOver");

        Interactor.CallStaticFun("Check Rewarded Video", SetVideoAvailability);
    }

    public void SetVideoAvailability(string str)
    {
        Debug.Log(str);
        // The reply is comma separated: the first field tags its kind and the second holds TRUE or
        // FALSE.
        string[] strArray = str.Split(new char[] { ',' });

        if (strArray[0] == "REWARDEDVIDEO")
        {
            // The skip button appears only after more than 3 recorded tries and while LevelNo is
            // below 49. A skip therefore leaves LevelNo at 49 at most, still below the 50 that
            // GameplayHandler treats as the end.
            if (strArray[1] == "TRUE" && PlayerPrefs.GetInt("LevelTryCount") > 3 && PlayerPrefs.GetInt("LevelNo") < 49)
            {
                _goSkipLevelBtn.SetActive(true);
            }
            if (strArray[1] == "FALSE")
            {
                Debug.Log("NO Ads PoUp");
            }
        }
    }

    public void OnBtnClicked(GameObject goBtn)
    {
        string btnName = goBtn.name;

        if (btnName == "Restart")
        {
            SoundHandler.Instance.PlayBtnClick();
            Instantiate(_goSplash);
            Invoke("OnRestart", 0.2f);
        }
        else if (btnName == "Home")
        {
            SoundHandler.Instance.PlayBtnClick();
            UIHandler.ShowScreen("MainMenu");
        }
        else if(btnName == "Skip")
        {
            SoundHandler.Instance.PlayBtnClick();
            Interactor.CallStaticFun("Show Rewarded Video", OnRewardedVideoComplete);
        }
    }

    public void OnRewardedVideoComplete(string str)
    {
        Debug.Log(str);
        string[] strArray = str.Split(new char[] { ',' });

        // The reply needs at least three fields: the VideoAd tag, a second field that must be 0
        // and a TRUE or FALSE result. Only the pair 0 and TRUE grants the skip.
        if (strArray[0] == "VideoAd")
        {
            if (strArray[2] == "TRUE" && strArray[1] == "0")
            {
                OnLevelSkip();
            }
            if (strArray[2] == "FALSE")
            {
                Debug.Log("NO Ads PoUp");
            }
        }
    }

    /// <summary>
    /// Follows the same steps as a completed level in Level: it resets the try counter, sends the
    /// new level number to the leaderboard command, stores it and starts gameplay on it.
    /// </summary>
    void OnLevelSkip()
    {
        PlayerPrefs.SetInt("LevelTryCount", 0);

        int iLevelNo = PlayerPrefs.GetInt("LevelNo");
        iLevelNo++;

        Interactor.CallStaticFun("Leaderboard Score,1," + iLevelNo);
        PlayerPrefs.SetInt("LevelNo", iLevelNo);

        UIHandler.ShowScreen("HUDScreen");
        GameObject.Find("GameManager").GetComponent<GameManager>().LoadGameplayHandler();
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
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            // Escape acts like Restart, but without the click sound.
            Instantiate(_goSplash);
            Invoke("OnRestart", 0.2f);
        }
    }
}
