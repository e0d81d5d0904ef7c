/*
 * Tracks the passes within one level. Each successful paddle-to-paddle shot calls NextPass, which
 * updates the HUD and switches every child obstacle to the new pass's movement. Once the
 * configured total is reached, it flashes the screen and loads the next level. Progress is kept in
 * PlayerPrefs, under LevelNo normally or under SelectedLevelNo in level selection mode.
 */
using UnityEngine;
using UnityEngine.UI;

public class Level : MonoBehaviour
{
    private GameObject mgoHUDScreen;

    public int _iTotalPassNo;
    public bool[] _bSlowMotionEnabled;

    private int miPassNo;

	void Start ()
    {
        mgoHUDScreen = GameObject.Find("HUDScreen(Clone)");
        miPassNo = 0;
        mgoHUDScreen.GetComponent<HUDScreen>().SetPassNo(miPassNo, _iTotalPassNo);
	}

    public void NextPass()
    {
        Time.timeScale = 1.0f;

        miPassNo++;
        mgoHUDScreen.GetComponent<HUDScreen>().SetPassNo(miPassNo, _iTotalPassNo);

        // With _iTotalPassNo of 3, the third call makes miPassNo 3 and starts the level change
        // after a 0.4 s delay.
        if (miPassNo == _iTotalPassNo)
        {
            GameObject.Find("LevelManager(Clone)").GetComponent<LevelManager>().FlashScreen();
            Invoke("LoadNextLevel", 0.4f);
        }

        foreach (Transform child in this.transform)
        {
            child.GetComponent<Obstacle>().SetObstacleMovement(miPassNo);
        }
    }

    private void LoadNextLevel()
    {
        if (PlayerPrefs.GetInt("LevelSelectionMode") != 1)
        {
            PlayerPrefs.SetInt("LevelTryCount", 0);

            int iLevelNo = PlayerPrefs.GetInt("LevelNo");
            iLevelNo++;

            Interactor.CallStaticFun("Leaderboard Score,1," + iLevelNo);

            // Index 49 is the last level; reaching 50 ends the run with the GameComplete screen
            // and unloads gameplay.
            if (iLevelNo < 50)
            {
                GameObject.Find("LevelManager(Clone)").GetComponent<LevelManager>().LoadLevel(iLevelNo);
            }
            else
            {
                UIHandler.ShowScreen("GameComplete");
                GameObject.Find("GameManager").GetComponent<GameManager>().UnloadGame();
            }


            PlayerPrefs.SetInt("LevelNo", iLevelNo);
        }
        else
        {
            int iLevelNo = PlayerPrefs.GetInt("SelectedLevelNo");
            iLevelNo++;                       

            if (iLevelNo < 50)
            {
                GameObject.Find("LevelManager(Clone)").GetComponent<LevelManager>().LoadLevel(iLevelNo);
            }
            else
            {
                UIHandler.ShowScreen("GameComplete");
                GameObject.Find("GameManager").GetComponent<GameManager>().UnloadGame();
            }


            PlayerPrefs.SetInt("SelectedLevelNo", iLevelNo);
        }
    }

    /// <summary>
    /// The array is indexed by the current pass count, so _bSlowMotionEnabled needs one entry for
    /// each pass, counting from 0.
    /// </summary>
    public bool GetSlowMotion()
    {
        return _bSlowMotionEnabled[miPassNo];
    }
}
