// Stand-in for iTween, the tweening library for Unity that no registry serves: a small working
// replacement written from the game's calls. A tween is a component on its target, run in game time.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class iTween : MonoBehaviour
{
    public enum EaseType
    {
        linear,
        easeOutExpo
    }

    private string mstrKind;
    private float mfTo;
    private float mfTime;
    private float mfDelay;
    private float mfElapsed;
    private EaseType mEaseType;
    private bool mbRunning;

    private float[] mfFrom;
    private List<SpriteRenderer> mRenderers;
    private Vector3 mvShakeAmount;

    public static Hashtable Hash(params object[] args)
    {
        Hashtable hash = new Hashtable();
        for (int i = 0; i + 1 < args.Length; i += 2)
        {
            hash[args[i]] = args[i + 1];
        }
        return hash;
    }

    /// <summary>
    /// Moves the world position to "y".
    /// </summary>
    public static void MoveTo(GameObject target, Hashtable args)
    {
        Launch(target, "move", args, "y");
    }

    /// <summary>
    /// Scales the local scale to "x".
    /// </summary>
    public static void ScaleTo(GameObject target, Hashtable args)
    {
        Launch(target, "scale", args, "x");
    }

    /// <summary>
    /// Fades the sprites of the object and its children to "alpha".
    /// </summary>
    public static void FadeTo(GameObject target, Hashtable args)
    {
        Launch(target, "fade", args, "alpha");
    }

    /// <summary>
    /// Shakes the position within the amount for the time, then puts it back.
    /// </summary>
    public static void ShakePosition(GameObject target, Vector3 amount, float time)
    {
        Launch(target, "shake", Hash("time", time), null).mvShakeAmount = amount;
    }

    private static iTween Launch(GameObject target, string strKind, Hashtable args, string strKey)
    {
        iTween tween = target.AddComponent<iTween>();
        tween.mstrKind = strKind;
        tween.mfTo = strKey == null ? 0.0f : Convert.ToSingle(args[strKey]);
        tween.mfTime = Convert.ToSingle(args["time"]);
        tween.mfDelay = args.ContainsKey("delay") ? Convert.ToSingle(args["delay"]) : 0.0f;
        tween.mEaseType = args.ContainsKey("easetype") ? (EaseType)args["easetype"] : EaseType.linear;
        return tween;
    }

    void Update()
    {
        mfElapsed += Time.deltaTime;
        if (mfElapsed < mfDelay)
        {
            return;
        }
        if (!mbRunning)
        {
            Begin();
        }

        float fT = Math.Min(1.0f, (mfElapsed - mfDelay + 0.0001f) / Math.Max(mfTime, 0.0001f));
        float fEase = mEaseType == EaseType.linear || fT >= 1.0f ? fT : 1.0f - (float)Math.Pow(2.0, -10.0 * fT);

        if (mstrKind == "move")
        {
            Vector3 vPos = transform.position;
            vPos.y = mfFrom[0] + (mfTo - mfFrom[0]) * fEase;
            transform.position = vPos;
        }
        else if (mstrKind == "scale")
        {
            transform.localScale.x = mfFrom[0] + (mfTo - mfFrom[0]) * fEase;
        }
        else if (mstrKind == "fade")
        {
            for (int i = 0; i < mRenderers.Count; i++)
            {
                mRenderers[i].color.a = mfFrom[i] + (mfTo - mfFrom[i]) * fEase;
            }
        }
        else
        {
            float fShake = fT >= 1.0f ? 0.0f : 1.0f;
            transform.position = new Vector3(mfFrom[0] + fShake * UnityEngine.Random.Range(-mvShakeAmount.x, mvShakeAmount.x),
                mfFrom[1] + fShake * UnityEngine.Random.Range(-mvShakeAmount.y, mvShakeAmount.y), transform.position.z);
        }

        if (fT >= 1.0f)
        {
            enabled = false;
            Destroy(this);
        }
    }

    /// <summary>
    /// Takes the start values when the delay is over, and ends any tween of the same kind running
    /// on the object.
    /// </summary>
    private void Begin()
    {
        mbRunning = true;
        foreach (iTween tween in gameObject.mComponents.OfType<iTween>())
        {
            if (tween != this && tween.mbRunning && tween.mstrKind == mstrKind)
            {
                tween.enabled = false;
                Destroy(tween);
            }
        }

        if (mstrKind == "fade")
        {
            mRenderers = gameObject.Hierarchy().Select(go => go.GetComponent<SpriteRenderer>()).Where(renderer => renderer != null).ToList();
            mfFrom = mRenderers.Select(renderer => renderer.color.a).ToArray();
        }
        else if (mstrKind == "scale")
        {
            mfFrom = new float[] { transform.localScale.x };
        }
        else if (mstrKind == "move")
        {
            mfFrom = new float[] { transform.position.y };
        }
        else
        {
            mfFrom = new float[] { transform.position.x, transform.position.y };
        }
    }
}
