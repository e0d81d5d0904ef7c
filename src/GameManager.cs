/*
 * Owns the gameplay session: LoadGameplayHandler paints the background a random colour from the
 * configured list and spawns the gameplay handler prefab, keeping that instance so UnloadGame can
 * destroy it later.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class GameManager : MonoBehaviour
{
    public Color[] _colorArray;

    public GameObject _goGameplayHandler;
    public GameObject _goBg;

    private GameObject mgoGameplayHandler;

    void Start()
    {
        Application.targetFrameRate = 60;
    }

    public void LoadGameplayHandler()
    {
        _goBg.GetComponent<SpriteRenderer>().color = _colorArray[UnityEngine.Random.Range(0, _colorArray.Length)];
        mgoGameplayHandler = Instantiate(_goGameplayHandler);        
    }

    public void UnloadGame()
    {
        if (mgoGameplayHandler)
        {
            Destroy(mgoGameplayHandler);
        }        
    }
}
