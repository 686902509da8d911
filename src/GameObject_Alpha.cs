/*
 * Each enable drives this object's UIPanel alpha. It starts at 0.1, blinks between 0.1 and 1 for
 * three seconds of game-speed-scaled time, then fades to 0 and deactivates the object.
 */
using UnityEngine;
using System.Collections;

public class GameObject_Alpha : MonoBehaviour {

    UIPanel _panel;
    public float duration;
    float From;
    float to;

    void Awake()
    {
        _panel = GetComponent<UIPanel>();
    }

    void OnEnable()
    {
        From = 0.1f;
        to = 1f;

        _panel.alpha = From ;
        StartCoroutine(E_TweenAlpha());
    }

    IEnumerator E_TweenAlpha()
    {
        float rateTime = 0;
        bool isDone = false;
        bool istoggle = false;

        while(isDone.Equals(false))
        {
            // Only this timer is scaled by GameSpeed, so at speed 3 the blink phase lasts about
            // one real second, while the alpha steps stay at 1 per real second.
            rateTime += Time.deltaTime * Singleton<GameManager>.Instance.GameSpeed;

            // Once play stops, this frame's step still runs, then the loop exits and the object is
            // deactivated.
            if (Singleton<GameManager>.Instance.isPlay == false) { isDone = true; }

            if (rateTime <= 3f)
            {
                // The direction flips at each end, so the panel blinks between From and 1.
                if (istoggle){
                    _panel.alpha += 1f * Time.deltaTime;
                }
                else{ _panel.alpha -= 1f * Time.deltaTime; }

                if (_panel.alpha >= to) { istoggle = false; }
                else if (_panel.alpha <= From) { istoggle = true; }

            }
            else
            {
                _panel.alpha -= 1f * Time.deltaTime;
                if (_panel.alpha <= 0) { isDone = true; }
            }

            yield return null;
        }//while end

        gameObject.SetActive(false);
    }
}
