/*
 * Spawns a LevelManager when created and loads the stored level: LevelNo while it is below 50,
 * otherwise SelectedLevelNo. Destroying this handler also destroys its LevelManager, which clears
 * the level objects.
 */
using UnityEngine;
using UnityEngine.UI;

public class GameplayHandler : MonoBehaviour
{
    public GameObject _goLevelManager;

    GameObject mgoLevelManager;

	void Start ()
    {
        LoadLevelManager();

        int iLevelNo = PlayerPrefs.GetInt("LevelNo");
        if (iLevelNo < 50)
        {
            LoadLevel(iLevelNo);
        }
        else
        {
            LoadLevel(PlayerPrefs.GetInt("SelectedLevelNo"));
        }        
	}

    private void LoadLevelManager()
    {
        mgoLevelManager = Instantiate(_goLevelManager);
    }

    private void LoadLevel(int iLevelNo)
    {
        mgoLevelManager.GetComponent<LevelManager>().LoadLevel(iLevelNo);
    }

    void OnDestroy()
    {
        if (mgoLevelManager)
        {
            Destroy(mgoLevelManager);
        }
    }
}
