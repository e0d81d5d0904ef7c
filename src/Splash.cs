/*
 * Fades its object in over 0.2 s, fades it out over 0.5 s starting at 0.25 s, and destroys it
 * after 1 s.
 */
using UnityEngine;
using UnityEngine.UI;

public class Splash : MonoBehaviour
{
    void Start()
    {
        iTween.FadeTo(gameObject, iTween.Hash("alpha",1, "time", 0.2f, "easetype", iTween.EaseType.linear));
        iTween.FadeTo(gameObject, iTween.Hash("alpha", 0, "time", 0.5, "delay", 0.25f, "easetype", iTween.EaseType.linear));
        Destroy(gameObject,1.0f);
    }
}
