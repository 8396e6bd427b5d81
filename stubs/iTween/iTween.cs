// Stand-in for iTween, the tweening script the game calls: ValueTo drives a value from "from" to "to" over "time"
// (after "delay") on an eased curve, sending "onupdate" with each value and "oncomplete" at the end by SendMessage;
// Hash, PointOnPath (a Catmull-Rom path through the transforms), Pause/Resume of every tween and Stop of a target's
// tweens. Not the library's code; written from the game's callers.
using System;
using System.Collections;
using UnityEngine;

public class iTween : MonoBehaviour
{
    public enum EaseType
    {
        linear,
        easeInSine,
        easeOutSine,
        easeInOutSine,
        easeOutExpo
    }

    #region Variables
    private object m_oFrom;
    private object m_oTo;
    private float m_fTime;
    /// <summary>
    /// Time run so far; starts at minus the delay.
    /// </summary>
    private float m_fElapsed;
    private EaseType m_eEaseType;
    private bool m_bIgnoreTimeScale;
    private string m_sOnUpdate;
    private GameObject m_oOnUpdateTarget;
    private string m_sOnComplete;
    private GameObject m_oOnCompleteTarget;
    private object m_oOnCompleteParams;
    private bool m_bPaused;
    private bool m_bStopped;
    #endregion

    #region Methods
    /// <summary>
    /// The arguments as key, value, key, value…
    /// </summary>
    public static Hashtable Hash(params object[] args)
    {
        if (args.Length % 2 != 0)
        {
            throw new ArgumentException("iTween.Hash needs key and value pairs.");
        }
        Hashtable oHash = new Hashtable(args.Length / 2);
        for (int i = 0; i < args.Length; i += 2)
        {
            oHash[args[i]] = args[i + 1];
        }
        return oHash;
    }

    /// <summary>
    /// Adds a tween to the target. Keys (any case): from, to (float, Vector3 or Color), time (default 1), delay,
    /// easetype (EaseType or its name; default easeOutExpo), ignoretimescale, onupdate/onupdatetarget,
    /// oncomplete/oncompletetarget/oncompleteparams; the targets default to the tweened object.
    /// </summary>
    public static void ValueTo(GameObject target, Hashtable args)
    {
        Hashtable oArgs = new Hashtable();
        foreach (DictionaryEntry oEntry in args)
        {
            oArgs[oEntry.Key.ToString().ToLowerInvariant()] = oEntry.Value;
        }
        if (!oArgs.ContainsKey("from") || !oArgs.ContainsKey("to"))
        {
            throw new ArgumentException("iTween.ValueTo needs from and to.");
        }
        iTween oTween = target.AddComponent<iTween>();
        oTween.m_oFrom = oArgs["from"];
        oTween.m_oTo = oArgs["to"];
        oTween.m_fTime = oArgs.ContainsKey("time") ? Convert.ToSingle(oArgs["time"]) : 1f;
        oTween.m_fElapsed = oArgs.ContainsKey("delay") ? -Convert.ToSingle(oArgs["delay"]) : 0f;
        object oEase = oArgs["easetype"];
        oTween.m_eEaseType = oEase == null ? EaseType.easeOutExpo : oEase is string ? (EaseType)Enum.Parse(typeof(EaseType), (string)oEase, true) : (EaseType)oEase;
        oTween.m_bIgnoreTimeScale = oArgs.ContainsKey("ignoretimescale") && (bool)oArgs["ignoretimescale"];
        oTween.m_sOnUpdate = oArgs["onupdate"] as string;
        oTween.m_oOnUpdateTarget = (oArgs["onupdatetarget"] as GameObject) ?? target;
        oTween.m_sOnComplete = oArgs["oncomplete"] as string;
        oTween.m_oOnCompleteTarget = (oArgs["oncompletetarget"] as GameObject) ?? target;
        oTween.m_oOnCompleteParams = oArgs["oncompleteparams"];
    }

    /// <summary>
    /// Pauses every tween.
    /// </summary>
    public static void Pause()
    {
        foreach (iTween oTween in FindObjectsOfType<iTween>())
        {
            oTween.m_bPaused = true;
        }
    }

    /// <summary>
    /// Resumes every tween.
    /// </summary>
    public static void Resume()
    {
        foreach (iTween oTween in FindObjectsOfType<iTween>())
        {
            oTween.m_bPaused = false;
        }
    }

    /// <summary>
    /// Stops and removes the tweens on the target, without completing them.
    /// </summary>
    public static void Stop(GameObject target)
    {
        foreach (iTween oTween in target.GetComponents<iTween>())
        {
            oTween.m_bStopped = true;
            Destroy(oTween);
        }
    }

    /// <summary>
    /// The point at percent (0..1) along a Catmull-Rom curve through the transforms' positions, each section taking
    /// an equal share; the curve is extended past both ends by mirroring the end sections.
    /// </summary>
    public static Vector3 PointOnPath(Transform[] path, float percent)
    {
        int iCount = path.Length;
        if (iCount == 1)
        {
            return path[0].position;
        }
        Vector3[] av3Points = new Vector3[iCount + 2];
        for (int i = 0; i < iCount; i++)
        {
            av3Points[i + 1] = path[i].position;
        }
        av3Points[0] = av3Points[1] + (av3Points[1] - av3Points[2]);
        av3Points[iCount + 1] = av3Points[iCount] + (av3Points[iCount] - av3Points[iCount - 1]);

        int iSections = iCount - 1;
        float fAlong = Mathf.Clamp01(percent) * iSections;
        int iSection = Mathf.Min(Mathf.FloorToInt(fAlong), iSections - 1);
        float fU = fAlong - iSection;
        Vector3 a = av3Points[iSection];
        Vector3 b = av3Points[iSection + 1];
        Vector3 c = av3Points[iSection + 2];
        Vector3 d = av3Points[iSection + 3];
        return 0.5f * ((-a + 3f * b - 3f * c + d) * (fU * fU * fU) + (2f * a - 5f * b + 4f * c - d) * (fU * fU) + (c - a) * fU + 2f * b);
    }

    private void Update()
    {
        if (m_bPaused || m_bStopped)
        {
            return;
        }
        m_fElapsed += m_bIgnoreTimeScale ? Time.unscaledDeltaTime : Time.deltaTime;
        if (m_fElapsed < 0f)
        {
            return;
        }
        float fPercent = m_fTime > 0f ? Mathf.Clamp01(m_fElapsed / m_fTime) : 1f;
        if (m_sOnUpdate != null)
        {
            m_oOnUpdateTarget.SendMessage(m_sOnUpdate, ValueAt(Ease(m_eEaseType, fPercent)));
        }
        if (fPercent >= 1f)
        {
            m_bStopped = true;
            Destroy(this);
            if (m_sOnComplete != null)
            {
                if (m_oOnCompleteParams != null)
                {
                    m_oOnCompleteTarget.SendMessage(m_sOnComplete, m_oOnCompleteParams);
                }
                else
                {
                    m_oOnCompleteTarget.SendMessage(m_sOnComplete);
                }
            }
        }
    }

    /// <summary>
    /// The value between from and to at the eased fraction (same type as from).
    /// </summary>
    private object ValueAt(float fT)
    {
        if (m_oFrom is Vector3)
        {
            return Vector3.LerpUnclamped((Vector3)m_oFrom, (Vector3)m_oTo, fT);
        }
        if (m_oFrom is Color)
        {
            Color oFrom = (Color)m_oFrom;
            Color oTo = (Color)m_oTo;
            return new Color(oFrom.r + (oTo.r - oFrom.r) * fT, oFrom.g + (oTo.g - oFrom.g) * fT, oFrom.b + (oTo.b - oFrom.b) * fT, oFrom.a + (oTo.a - oFrom.a) * fT);
        }
        float fFrom = Convert.ToSingle(m_oFrom);
        return fFrom + (Convert.ToSingle(m_oTo) - fFrom) * fT;
    }

    private static float Ease(EaseType eType, float fT)
    {
        switch (eType)
        {
            case EaseType.easeInSine:
                return 1f - Mathf.Cos(fT * Mathf.PI * 0.5f);
            case EaseType.easeOutSine:
                return Mathf.Sin(fT * Mathf.PI * 0.5f);
            case EaseType.easeInOutSine:
                return 0.5f * (1f - Mathf.Cos(fT * Mathf.PI));
            case EaseType.easeOutExpo:
                return fT >= 1f ? 1f : 1f - Mathf.Pow(2f, -10f * fT);
            default:
                return fT;
        }
    }
    #endregion
}
