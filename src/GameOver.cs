/*
 * When enabled, fills the game-over panel. The current and best waves count up from 1, the best
 * wave is read from ObscuredPrefs (default 1), and money is shown comma-formatted. It also fades a
 * developer info panel in and out.
 */
using System.Collections;
using System.Collections.Generic;
using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine;

public class GameOver : MonoBehaviour
{
    public UILabel BestWave;
    public UILabel CurrentWave;
    public UILabel money;
    public GameObject devInfo;
    public GameObject OnemorChance;

    void OnEnable()
    {
        int currentwave = Singleton<GameManager>.Instance.wave;
        int bestwave = 1;

        if (ObscuredPrefs.HasKey(Shared.BestWave()))
        {
            bestwave = ObscuredPrefs.GetInt(Shared.BestWave(), 1);
        }

        BestWave.text = "0";
        StartCoroutine(Current_RollingNumber(currentwave));
        StartCoroutine(Best_RollingNumber(bestwave));

        money.text = GameManager.getCommaPrice(Singleton<GameManager>.Instance.money) ;
    }

    IEnumerator Current_RollingNumber(int rollingCount)
    {
        // Counts from 1 to rollingCount at 0.05 s per step, so wave 40 takes about 2 s. With 0 the
        // label keeps its old text.
        int count = 1;
        for (int i = 0; i < rollingCount; i++)
        {
            CurrentWave.text = count.ToString();
            count++;
            yield return new WaitForSeconds(0.05f);
        }
    }

    IEnumerator Best_RollingNumber(int rollingCount)
    {
        // Starts a frame later and steps every 0.01 s, so the best wave usually settles before the
        // current wave.
        yield return null;
        int count = 1;
        for (int i = 0; i < rollingCount; i++)
        {
            BestWave.text = count.ToString();
            count++;
            yield return new WaitForSeconds(0.01f);

        }
    }

    public void DevInfoOpen()
    {
        TweenAlpha alpha = devInfo.GetComponent<TweenAlpha>();
        alpha.from = 0f;
        alpha.to = 1f;
        alpha.ResetToBeginning();
        alpha.enabled = true;

        devInfo.gameObject.SetActive(true);
    }

    public void devInfoClose()
    {
        TweenAlpha alpha = devInfo.GetComponent<TweenAlpha>();
        alpha.from = 1f;
        alpha.to = 0f;
        alpha.ResetToBeginning();
        alpha.enabled = true;
        // The panel is deactivated 2 s after the fade-out starts, set by Invoke rather than by the
        // tween.
        Invoke("devInfoOFf", 2f);
        
        
    }

    void devInfoOFf()
    {
        devInfo.gameObject.SetActive(false);
    }
}
