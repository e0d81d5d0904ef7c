/*
 * Plays the game's sound effects through one AudioSource, reached by way of the static Instance.
 * Each effect plays as a one-shot only when the Sound preference is 1, while PauseBGM and PlayBGM
 * control the source's own clip whatever that setting is.
 */
using UnityEngine;
using UnityEngine.UI;

public class SoundHandler : MonoBehaviour
{
    public AudioClip _audBtnClick;
    public AudioClip _audHit;
    public AudioClip _audSlow;
    public AudioClip _audFast;


    /// <summary>
    /// Set in Awake, so the last SoundHandler to wake is the one used, and Instance returns null
    /// until one has woken.
    /// </summary>
    private static SoundHandler mSoundHandler;

	// Use this for initialization
	void Awake ()
    {
        mSoundHandler = this;
		
	}

    public static SoundHandler Instance
    {
        get { return mSoundHandler; }
    }

    public void PlayBtnClick()
    {
        if (PlayerPrefs.GetInt("Sound") == 1)
        {
            gameObject.GetComponent<AudioSource>().PlayOneShot(_audBtnClick);
        }
    }

    public void Playhit()
    {
        if (PlayerPrefs.GetInt("Sound") == 1)
        {
            gameObject.GetComponent<AudioSource>().PlayOneShot(_audHit);
        }
        
    }

    public void PlayShootSlow()
    {
        if (PlayerPrefs.GetInt("Sound") == 1)
        {
            gameObject.GetComponent<AudioSource>().PlayOneShot(_audSlow);
        }
        
    }

    public void PlayShootFast()
    {
        if (PlayerPrefs.GetInt("Sound") == 1)
        {
            gameObject.GetComponent<AudioSource>().PlayOneShot(_audFast);
        }
        
    }

    public void PauseBGM()
    {
        gameObject.GetComponent<AudioSource>().Pause();
    }

    public void PlayBGM()
    {
        gameObject.GetComponent<AudioSource>().Play();
    }

}
