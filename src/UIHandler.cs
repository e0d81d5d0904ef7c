using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Shows one screen at a time from its prefabs; the main menu first.
/// </summary>
public class UIHandler : MonoBehaviour
{
    public GameObject[] _goScreenArray;

    private static UIHandler mgoUIHandler;

    private GameObject mgoCurrentScreen;

    void Awake()
    {
        mgoUIHandler = this;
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
        if (mgoUIHandler.mgoCurrentScreen)
        {
            Destroy(mgoUIHandler.mgoCurrentScreen);
        }

        for (int i = 0; i < mgoUIHandler._goScreenArray.Length; i++)
        {
            if (mgoUIHandler._goScreenArray[i].name == strScreen)
            {
                mgoUIHandler.mgoCurrentScreen = Instantiate(mgoUIHandler._goScreenArray[i]);
            }
        }
    }
}
