using UnityEngine;
using UnityEngine.UI;

public class TitleRotate : MonoBehaviour
{
    public float _fSpeed;

    // Use this for initialization
    void Start ()
    {
	
	}
	
	// Update is called once per frame
	void Update ()
    {
        // Turns by a fixed amount each frame, so the speed depends on frame rate.
        transform.Rotate(new Vector3(0.0f, 0.0f, _fSpeed));
    }
}
