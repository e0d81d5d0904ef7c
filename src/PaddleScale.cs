/*
 * StartScaleDown shows the particles and shrinks the paddle's x scale from its current value to
 * zero over 15 s; ResetPaddle hides them and tweens the x scale back to 1 over 0.5 s.
 */
using UnityEngine;
using UnityEngine.UI;

public class PaddleScale : MonoBehaviour
{
    public GameObject _goParticle1;
    public GameObject _goParticle2;

	// Use this for initialization
	void Start ()
    {
	}
	
    public void ResetPaddle()
    {
        SetParticle(false);
        iTween.ScaleTo(gameObject, iTween.Hash("x", 1, "time", 0.5f, "easetype", iTween.EaseType.linear));
    }

    public void StartScaleDown()
    {
        SetParticle(true);
        iTween.ScaleTo(gameObject, iTween.Hash("x", 0, "time", 15, "easetype", iTween.EaseType.linear));
    }

    public void SetParticle(bool val)
    {
        _goParticle1.SetActive(val);
        _goParticle2.SetActive(val);
    }
}
