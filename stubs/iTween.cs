// Replacement for iTween: written from the game's calls, not iTween's code. Only MoveTo, moving
// in straight lines from point to point at an even pace (every ease type is taken as linear).
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// One movement, run as a component on the moving object. Arguments (keys of the Hashtable):
/// "path" (Vector3[] or Transform[]) or "position" (Vector3 or Transform); "movetopath" (default
/// true: the move starts from where the object stands, else it starts at the path's first point);
/// "time" (seconds, default 1) or "speed" (units a second, wins over time); "delay"; "islocal"
/// (localPosition instead of position); "looptype" (none, loop: start over, pingPong: back and
/// forth); "easetype" (ignored); "onstart", "onupdate", "oncomplete": names of methods sent to the
/// object with SendMessage when the move starts (after the delay), each frame it moves, and when it
/// ends (never, when it loops). A new MoveTo on an object stops the move it had.
/// </summary>
public class iTween : MonoBehaviour
{
    public enum EaseType { linear, spring }
    public enum LoopType { none, loop, pingPong }

    Hashtable mArgs;
    List<Vector3> mPoints;
    float mTime, mDelay, mElapsed;
    bool mLocal, mStarted, mDone, mBack;
    LoopType mLoop;

    public static Hashtable Hash(params object[] args)
    {
        Hashtable table = new Hashtable();
        for (int i = 0; i + 1 < args.Length; i += 2)
            table[args[i]] = args[i + 1];
        return table;
    }

    public static void MoveTo(GameObject target, Hashtable args)
    {
        foreach (iTween old in target.GetComponents<iTween>())
        {
            if (!old.mDone)
            {
                old.mDone = true;
                Destroy(old);
            }
        }
        iTween tween = target.AddComponent<iTween>();
        tween.mArgs = args;
        tween.mLocal = args["islocal"] is bool local && local;
        tween.mDelay = Number(args["delay"], 0f);
        tween.mLoop = args["looptype"] is LoopType loop ? loop : LoopType.none;
    }

    static float Number(object value, float otherwise)
    {
        return value == null ? otherwise : Convert.ToSingle(value);
    }

    static Vector3 Point(object value)
    {
        return value is Transform t ? t.position : (Vector3)value;
    }

    Vector3 Position
    {
        get { return mLocal ? transform.localPosition : transform.position; }
        set { if (mLocal) transform.localPosition = value; else transform.position = value; }
    }

    void Begin()
    {
        mPoints = new List<Vector3>();
        object path = mArgs["path"];
        if (path is IEnumerable points)
        {
            foreach (object p in points)
                mPoints.Add(Point(p));
            if (!(mArgs["movetopath"] is bool toPath) || toPath)
                mPoints.Insert(0, Position);
        }
        else
        {
            mPoints.Add(Position);
            if (mArgs["position"] != null)
                mPoints.Add(Point(mArgs["position"]));
        }
        float length = 0f;
        for (int i = 1; i < mPoints.Count; i++)
            length += Vector3.Distance(mPoints[i - 1], mPoints[i]);
        mTime = mArgs["speed"] != null ? length / Number(mArgs["speed"], 1f) : Number(mArgs["time"], 1f);
        Send("onstart");
    }

    void Update()
    {
        if (mDone)
            return;
        if (mArgs == null)
        {
            mDone = true;
            Destroy(this);
            return;
        }
        if (!mStarted)
        {
            mDelay -= Time.deltaTime;
            if (mDelay > 0f)
                return;
            mStarted = true;
            mElapsed = -mDelay;
            Begin();
            if (mDone)
                return;
        }
        else
        {
            mElapsed += Time.deltaTime;
        }
        float t = mTime > 0f ? Mathf.Clamp01(mElapsed / mTime) : 1f;
        Position = At(mBack ? 1f - t : t);
        Send("onupdate");
        if (t < 1f || mDone)
            return;
        if (mLoop == LoopType.none)
        {
            mDone = true;
            Destroy(this);
            Send("oncomplete");
            return;
        }
        mElapsed = 0f;
        if (mLoop == LoopType.pingPong)
            mBack = !mBack;
    }

    /// <summary>The point at fraction t of the path's length.</summary>
    Vector3 At(float t)
    {
        if (mPoints.Count == 1)
            return mPoints[0];
        float total = 0f;
        for (int i = 1; i < mPoints.Count; i++)
            total += Vector3.Distance(mPoints[i - 1], mPoints[i]);
        float left = t * total;
        for (int i = 1; i < mPoints.Count; i++)
        {
            float d = Vector3.Distance(mPoints[i - 1], mPoints[i]);
            if (left <= d && d > 0f)
                return Vector3.Lerp(mPoints[i - 1], mPoints[i], left / d);
            left -= d;
        }
        return mPoints[mPoints.Count - 1];
    }

    void Send(string key)
    {
        if (mArgs[key] is string method)
            gameObject.SendMessage(method);
    }
}
