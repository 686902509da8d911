/*
 * Each enable plays the heal sound through GameManager's SoundManager, shows the animation object
 * and restarts the alpha tween from its start.
 */
using UnityEngine;

public class HealingEffect : MonoBehaviour {

    public UI2DSpriteAnimation animation;
    public TweenAlpha alpha;
    AudioSource _audio;

    void Awake()
    {
        _audio = GetComponent<AudioSource>();
    }

    void OnEnable()
    {
        Singleton<GameManager>.Instance.SoundManager.Play(Singleton<GameManager>.Instance.SoundManager.heal, 1f);
        animation.gameObject.SetActive(true);
        alpha.ResetToBeginning();
        alpha.enabled = true;
    }
}
