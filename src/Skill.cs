using UnityEngine;
using System.Collections;

/// <summary>
/// Pooled colour skill (the red, yellow and green prefabs; Blue_Ice overrides it for blue). It hits
/// each enemy its collider touches in its first 0.5 s and hides after lifeTime or when play stops.
/// </summary>
public class Skill : MonoBehaviour
{
    public GameManager.BulletColor myColor;
    public float range;
    public int levelCount;
    public bool isOrizin;
    public int gridCount;
    public float lifeTime = 1f;
    public AudioSource _audioSource;
    Collider2D _col;

    void Awake()
    {
        _col = GetComponent<Collider2D>();
    }

    void OnEnable()
    {
        _col.enabled = true;
        AudioClip clip = Singleton<GameManager>.Instance.SoundManager.Red;
        if (myColor == GameManager.BulletColor.yellow)
        {
            clip = Singleton<GameManager>.Instance.SoundManager.Yellow;
        }
        else if (myColor == GameManager.BulletColor.green)
        {
            clip = Singleton<GameManager>.Instance.SoundManager.Green;
        }
        Singleton<GameManager>.Instance.SoundManager.EffectSound(_audioSource, clip, 0.6f);
        StartCoroutine(E_ColSize());
    }

    /// <summary>
    /// Cast from a unit: hits at the level it is given.
    /// </summary>
    public virtual void SkillAbility(int levelCount)
    {
        this.levelCount = levelCount;
        isOrizin = true;
    }

    /// <summary>
    /// Cast from a cluster of gridCount units.
    /// </summary>
    public virtual void SkillServe(int _gridCount)
    {
        gridCount = _gridCount;
        isOrizin = false;
    }

    /// <summary>
    /// Same timing as Blue_Ice: hits only during the first 0.5 s of GameSpeed time.
    /// </summary>
    private IEnumerator E_ColSize()
    {
        float rateTime = 0f;
        while (true)
        {
            yield return null;
            if (rateTime > lifeTime || Singleton<GameManager>.Instance.isPlay.Equals(false))
            {
                break;
            }
            if (rateTime > 0.5f)
            {
                _col.enabled = false;
            }
            rateTime += Time.deltaTime * Singleton<GameManager>.Instance.GameSpeed;
        }
        gameObject.SetActive(false);
    }

    void OnTriggerEnter2D(Collider2D other)
    {
        if (other.gameObject.tag == Shared.Enemy())
        {
            EnemyColor _e = other.GetComponent<EnemyColor>();
            _e.GetAttack(myColor, isOrizin, levelCount);
            if (myColor == GameManager.BulletColor.green)
            {
                _e.Poison();
            }
        }
    }
}
