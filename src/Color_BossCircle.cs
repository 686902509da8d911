/*
 * Pulses the alpha of every UISprite under this object once per soul. Each TweenAlpha fades from
 * 0.1 to 0.4 over 0.1 s, holds, then fades back, and the isAddsoul flag drops any pulse requested
 * while one is still running.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class Color_BossCircle : MonoBehaviour
{   
    UISprite[] circles;
    bool isAddsoul = false;
    void Awake()
    {
        // GetComponentsInChildren also returns a UISprite on this object itself, and every sprite
        // found needs a TweenAlpha.
        circles = GetComponentsInChildren<UISprite>();
    }
    public void AddSoul()
    {
        if(isAddsoul == false)
            StartCoroutine(E_AddSoul());
    }
    IEnumerator E_AddSoul()
    {
        // The flag is set before the first frame passes, so AddSoul calls in that same frame are
        // ignored too.
        isAddsoul = true;
        yield return null;
        for (int n = 0; n < circles.Length; n++)
        {
            TweenAlpha tweenAlpha = circles[n].GetComponent<TweenAlpha>();
            tweenAlpha.from = 0.1f;
            tweenAlpha.to = 0.4f;
            tweenAlpha.duration = 0.1f;
            tweenAlpha.ResetToBeginning();
            tweenAlpha.enabled = true;
        }
        yield return new WaitForSeconds(0.2f);
        for (int n = 0; n < circles.Length; n++)
        {
            TweenAlpha tweenAlpha = circles[n].GetComponent<TweenAlpha>();
            tweenAlpha.from = 0.4f;
            tweenAlpha.to = 0.1f;
            tweenAlpha.duration = 0.1f;
            tweenAlpha.ResetToBeginning();
            tweenAlpha.enabled = true;
            // The flag is cleared only inside this loop, so with no sprites it stays set and later
            // pulses never start.
            if(n == circles.Length -1)
            {
                isAddsoul = false;
            }
        }
    }
}
