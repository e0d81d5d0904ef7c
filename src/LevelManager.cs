/*
 * Builds and tears down one level at a time. LoadLevel first destroys the previous ball, paddles
 * and level, shows the one-based level number on the HUD, then creates fresh ones and gives the
 * ball its level so that it can report passes. OnDestroy unloads as well, so removing the manager
 * clears the scene.
 */
using UnityEngine;


public class LevelManager : MonoBehaviour
{
    public GameObject _goBall;
    public GameObject _goPaddleUp;
    public GameObject _goPaddleDown;
    public GameObject _goSplash;

    public GameObject[] _goLevelArray;


    GameObject mgoBall;
    GameObject mgoPaddleUp;
    GameObject mgoPaddleDown;
    GameObject mgoCurrentLevel;

	void Start ()
    {
	}

    public void LoadLevel(int iLevel)
    {
        UnloadLevel();

        GameObject.Find("HUDScreen(Clone)").GetComponent<HUDScreen>().SetLevel(iLevel + 1);

        mgoBall = Instantiate(_goBall);
        mgoPaddleUp = Instantiate(_goPaddleUp);
        mgoPaddleDown = Instantiate(_goPaddleDown);
        // iLevel must be a valid index into _goLevelArray.
        mgoCurrentLevel = Instantiate(_goLevelArray[iLevel]);
        mgoBall.GetComponent<PlayerBall>()._goCurrentLevel = mgoCurrentLevel;
    }

    public void FlashScreen()
    {
        Instantiate(_goSplash);
    }

    public void UnloadLevel()
    {
        if (mgoCurrentLevel)
        {
            Destroy(mgoCurrentLevel);
        }

        if (mgoBall)
        {
            Destroy(mgoBall);
        }

        if (mgoPaddleUp)
        {
            Destroy(mgoPaddleUp);
        }

        if (mgoPaddleDown)
        {
            Destroy(mgoPaddleDown);
        }
    }

    void OnDestroy()
    {
        UnloadLevel();
    }
}
