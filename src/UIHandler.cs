using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Shows one screen at a time from its prefabs; the main menu first.
/// </summary>
public class UIHandler : MonoBehaviour
{
    public GameObject[] _goScreenArray;

    private static UIHandler mUIHandler;

    private GameObject mgoCurrentScreen;

    void Awake()
    {
        mUIHandler = this;
    }

    void Start()
    {
        ShowScreen("MainMenu");
    }

    /// <summary>
    /// Destroys the screen shown and instantiates the prefab named strScreen, e.g. "HUDScreen"
    /// shows as "HUDScreen(Clone)".
    /// </summary>
    public static void ShowScreen(string strScreen)
    {
        if (mUIHandler.mgoCurrentScreen)
        {
            Destroy(mUIHandler.mgoCurrentScreen);
        }

        for (int i = 0; i < mUIHandler._goScreenArray.Length; i++)
        {
            if (mUIHandler._goScreenArray[i].name == strScreen)
            {
                mUIHandler.mgoCurrentScreen = Instantiate(mUIHandler._goScreenArray[i]);
            }
        }
    }
}
