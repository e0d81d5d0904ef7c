/*
 * Runs the player's ball: a tap or Space sends it to the opposite paddle, alternating up and down,
 * and a 15 second countdown restarts whenever it lands on a new paddle. Landing after a shot
 * reports a pass to the Level. Touching an obstacle blows the ball up, and running out of time
 * flings it off screen. Both failures restore normal time and, one second later, show GameOver or
 * LevelGameOver and unload gameplay.
 */
using UnityEngine;
using UnityEngine.UI;
public class PlayerBall : MonoBehaviour
{
    /// <summary>
    /// A value of 1 sends the next shot up and -1 sends it down; it flips after every shot.
    /// </summary>
    int miDirection;
    /// <summary>
    /// 0 before any paddle is touched, 1 for the lower paddle and 2 for the upper one.
    /// </summary>
    int miCurrentPaddle;

    public GameObject _goCurrentLevel;
    public GameObject _goBlast;

    bool mbMoving;
    bool mbGameOver;
    float mfTime;

    GameObject mgoCurrentPaddle;
	void Start ()
    {
        miCurrentPaddle = 0;
        mfTime = 15.0f;
        mbGameOver = false;
        Time.timeScale = 1.0f;

		miDirection = 1;
        mbMoving = false;
	}

    void MoveBall(int iDir)
    {
        mfTime = 15.0f;
        mbMoving = true;
        Time.timeScale = 1.0f;

        // In slow-motion passes the shot starts at normal speed and drops to quarter speed after
        // 0.25 s.
        if (_goCurrentLevel.GetComponent<Level>().GetSlowMotion() == true)
        {
            SoundHandler.Instance.PlayShootSlow();
            Invoke("AfterDelay", 0.25f);
        }
        else
        {
            SoundHandler.Instance.PlayShootFast();
        }

        if (iDir == 1)
        {
            iTween.MoveTo(gameObject, iTween.Hash("y", 3.52f, "time", 0.5f, "easetype", iTween.EaseType.linear));
        }

        if(iDir == -1)
        {
            iTween.MoveTo(gameObject, iTween.Hash("y", -3.52f, "time", 0.5f, "easetype", iTween.EaseType.linear));
        }
    }

    void AfterDelay()
    {
        Time.timeScale = 0.25f;
    }

	// Update is called once per frame
	void Update ()
    {
	    if(Input.GetKeyDown(KeyCode.Space) || Input.GetMouseButtonDown(0))
        {
            if(!mbGameOver)
            {
                // Input is ignored while a shot is in flight; the flag clears only when the ball
                // reaches a paddle.
                if (mbMoving == true)
                {
                    return;
                }            

                MoveBall(miDirection);
                if (miDirection == 1)
                {
                    miDirection = -1;
                }
                else if (miDirection == -1)
                {
                    miDirection = 1;
                }
            }
            
        }
        mfTime -= Time.deltaTime;

        // The countdown ends at 0.2 rather than zero, and the game-over flag stops OnTimeUp from
        // running again on later frames.
        if(mfTime <= 0.2f && !mbGameOver)
        {
            OnTimeUp();
        }
	}

    void OnTriggerEnter2D(Collider2D col)
    {
        Debug.Log("Enter" + col.tag);
        if (col.tag == "Obstacle")
        {
            SoundHandler.Instance.Playhit();

            gameObject.GetComponent<SpriteRenderer>().enabled = false;
            gameObject.GetComponent<TrailRenderer>().enabled = false;
            gameObject.GetComponent<CircleCollider2D>().enabled = false;
            Time.timeScale = 0.5f;

            GameObject goBlast = Instantiate(_goBlast);
            goBlast.transform.position = this.transform.position;

            Destroy(goBlast, 1.0f);

            CameraShake();
            Invoke("OnGameOver", 0.2f);
        }

        if (col.tag == "Paddle")
        {
            int iPaddle = 0;
            // The paddle is identified by the ball's side of y = 0, so repeated triggers from the
            // same paddle are ignored.
            if (transform.position.y < 0.0f)
            {
                iPaddle = 1;
            }
            else
            {
                iPaddle = 2;
            }

            if (miCurrentPaddle == iPaddle)
            {
                return;
            }

            SoundHandler.Instance.PlayBtnClick();

            miCurrentPaddle = iPaddle;
            mgoCurrentPaddle = col.gameObject;
            // The countdown matches PaddleScale's 15 second shrink, so the paddle is close to zero
            // width when time runs out.
            mfTime = 15.0f;

            col.GetComponent<PaddleScale>().ResetPaddle();
            col.GetComponent<PaddleScale>().StartScaleDown();

            // Only a landing with a shot in flight counts as a pass; other contact just sets the
            // current paddle.
            if (mbMoving == true)
            {
                mbMoving = false;
                _goCurrentLevel.GetComponent<Level>().NextPass();
            }

        }
    }

    void OnTriggerExit2D(Collider2D col)
    {
        Debug.Log("Exit" + col.tag + mbGameOver);
        if (col.tag == "Paddle")
        {
            if (!mbGameOver)
            {
                // Removing the iTween component stops the running shrink on the paddle just left,
                // before its width is restored.
                Destroy(col.GetComponent<iTween>());
                col.GetComponent<PaddleScale>().ResetPaddle();

            }
            else
            {
                col.GetComponent<PaddleScale>().SetParticle(false);
            }
            
        }
    }

    void OnTimeUp()
    {
        Debug.Log("Time Up");
        mbGameOver = true;

        // miDirection already points to the next shot, so -1 means the ball sits on the upper
        // paddle and is flung further up to 6.52.
        if (miDirection == -1)
        {
            iTween.MoveTo(gameObject, iTween.Hash("y", 6.52f, "time", 0.5f, "easetype", iTween.EaseType.linear));
        }
        if (miDirection == 1)
        {
            iTween.MoveTo(gameObject, iTween.Hash("y", -6.52f, "time", 0.5f, "easetype", iTween.EaseType.linear));
        }
        Time.timeScale = 0.5f;
        // Hides the paddle the ball last landed on.
        mgoCurrentPaddle.SetActive(false);
        Invoke("OnGameOver", 0.2f);
    }

    void CameraShake()
    {
        iTween.ShakePosition(Camera.main.gameObject, new Vector3(0.25f, 0.25f, 0.0f), 0.2f);
    }

    void OnGameOver()
    {
        // Restores normal speed, since both failure paths leave timeScale at 0.5.
        Time.timeScale = 1.0f;
        Invoke("ShowGameOverPopup", 1.0f);
    }

    void ShowGameOverPopup()
    {
        if (PlayerPrefs.GetInt("LevelNo") < 50)
        {
            PlayerPrefs.SetInt("LevelTryCount", PlayerPrefs.GetInt("LevelTryCount") + 1);
            UIHandler.ShowScreen("GameOver");
            GameObject.Find("GameManager").GetComponent<GameManager>().UnloadGame();
        }
        else
        {
            UIHandler.ShowScreen("LevelGameOver");
            GameObject.Find("GameManager").GetComponent<GameManager>().UnloadGame();
        }
        
    }
}
