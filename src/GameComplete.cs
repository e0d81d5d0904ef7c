/*
 * Drives the end-of-game screen: on start it sends Interactor the hide-banner and interstitial
 * commands, binds the canvas to the HUDCam camera, tints its texts to the background colour and
 * slides its animated objects up into place one after another. Button clicks and Escape route back
 * to level selection or the main menu through UIHandler.
 */
using UnityEngine;
using UnityEngine.UI;

public class GameComplete : MonoBehaviour
{
    public GameObject[] _goTextArray;
    public GameObject[] _goAnimObjects;
    public GameObject _goSplash;

	void Start ()
    {
        Interactor.CallStaticFun("Hide Banner");
        Interactor.CallStaticFun("Show Interestitial");

        gameObject.GetComponent<Canvas>().worldCamera = GameObject.Find("HUDCam").GetComponent<Camera>();
        SetTextColor();

        // Each object first drops 15 units so that the next loop can tween it back up to its
        // placed height.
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
            // The delay grows by 0.1 per object, so the first rises after 0.1 s and the second
            // after 0.2 s, giving a staggered entrance.
            fDelay += 0.1f;
            iTween.MoveTo(_goAnimObjects[i], iTween.Hash("y", vPos.y, "delay", fDelay,"time", 0.5f, "easetype", iTween.EaseType.easeOutExpo));
        }
	}

    public void OnBtnClicked(GameObject goBtn)
    {
        string btnName = goBtn.name;
        if (btnName == "LevelSelection")
        {
            SoundHandler.Instance.PlayBtnClick();
            Instantiate(_goSplash);
            Invoke("OnLevelSelection", 0.2f);
        }
        else if (btnName == "Home")
        {
            SoundHandler.Instance.PlayBtnClick();
            UIHandler.ShowScreen("MainMenu");
        }
    }
    void OnLevelSelection()
    {
        UIHandler.ShowScreen("LevelSelection");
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
            UIHandler.ShowScreen("MainMenu");
        }
    }
}
