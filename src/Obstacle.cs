/*
 * Moves an obstacle by the ObstacleBehaviour entry for the current pass: ping-pong sliding from
 * its start position, spinning about its own axis and revolving around a point. Each pass change
 * fades it out and back in and snaps it to its start pose after 0.1 s, while mbReset keeps Update
 * idle in the meantime.
 */
using UnityEngine;
using UnityEngine.UI;

public class Obstacle : MonoBehaviour
{
    private bool mbReset;

    public ObstacleBehaviour[] _mObstacleBehaviour;

    private int miPassNo;

    Vector3 mvInitialPos;
    Vector3 mvInitialRot;
	void Start ()
    {
        miPassNo = 0;

        mvInitialPos = transform.localPosition;
        mvInitialRot = transform.localEulerAngles;

        mbReset = true;
        Invoke("EnableUpdate", 0.1f);
	}

    void ResetInitialPos()
    {
        iTween.FadeTo(gameObject, iTween.Hash("alpha", 0.0f, "time", 0.2f, "easetype", iTween.EaseType.linear));
        iTween.FadeTo(gameObject, iTween.Hash("alpha", 1.0f, "time", 1, "delay", 0.2f, "easetype", iTween.EaseType.linear));
        Debug.Log(mvInitialRot);
        Invoke("EnableUpdate", 0.1f);
    }

    void EnableUpdate()
    {
        transform.localPosition = mvInitialPos;
        transform.localEulerAngles = mvInitialRot;
        mbReset = false;
    }

    public void SetObstacleMovement(int iPassNo)
    {
        mbReset = true;
        miPassNo = iPassNo;
        ResetInitialPos();
    }

	// Update is called once per frame
	void Update ()
    {
        if (mbReset == true)
        {
            return;
        }

        // Passes beyond the configured behaviours leave the obstacle still.
        if (miPassNo >= _mObstacleBehaviour.Length)
        {
            return;
        }

        // Sliding applies only when the entry does not revolve. For example, a move speed x of 2
        // and a distance x of 1 make the offset run from 0 to 1 and back each second, scaled by
        // the direction x.
        if (_mObstacleBehaviour[miPassNo]._fRevolutionSpeed == 0.0f)
        {
            transform.localPosition = new Vector3(mvInitialPos.x + _mObstacleBehaviour[miPassNo]._vMoveDirection.x * Mathf.PingPong(Time.time * _mObstacleBehaviour[miPassNo]._vMoveSpeed.x, _mObstacleBehaviour[miPassNo]._vMoveDistance.x),
            mvInitialPos.y + _mObstacleBehaviour[miPassNo]._vMoveDirection.y * Mathf.PingPong(Time.time * _mObstacleBehaviour[miPassNo]._vMoveSpeed.y, _mObstacleBehaviour[miPassNo]._vMoveDistance.y),
            transform.localPosition.z);
        }

        // Spin and revolution apply on every frame, whether or not the obstacle slides.
        transform.Rotate(new Vector3(0.0f, 0.0f, Time.deltaTime * _mObstacleBehaviour[miPassNo]._fRotationSpeed));

        transform.RotateAround(_mObstacleBehaviour[miPassNo]._vRevolutionPoint,
                          new Vector3(0.0f, 0.0f, 1.0f),
                          Time.deltaTime * _mObstacleBehaviour[miPassNo]._fRevolutionSpeed);
        
	}
}
