/*
 * Blue area skill: enabling it switches its circle collider on, plays a sound and starts a timer.
 * While the collider is on, every Enemy-tagged object it touches by trigger or collision gets a
 * blue attack carrying isOrizin and levelCount, both set by SkillAbility or SkillServe.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
public class Blue_Ice : Skill {
    CircleCollider2D _col;
    TweenScale _Ts;
	public UI2DSprite _sprite;
    void Awake()
    {
        _col = GetComponent<CircleCollider2D>();

    }
    void OnEnable()
    {
        _col.enabled = true;
        StartCoroutine(E_ColSize());
		Singleton<GameManager>.Instance.SoundManager.EffectSound(_audioSource, Singleton<GameManager>.Instance.SoundManager.Blue, 0.6f);

    }
    public override void SkillAbility(int levelCount)
    {
        range = 30f;
        this.levelCount = levelCount;
        // The radius is 30 plus half of 0.3 times the blue level. For example, level 10 gives
        // 31.5, so the sprite is 124 by 94 after the int cast.
        float _level = Singleton<GameManager>.Instance.PM.Get_Level(GameManager.BulletColor.blue) * 0.3f;
        range += _level / 2;
        _col.radius = range;
       
		int size = (int)(range * 3);

		_sprite.width = size + 30;
		_sprite.height = size;

        isOrizin = true;
    }
    public override void SkillServe(int _gridCount) {
        // A grid count of 3 gives a 130 by 130 sprite; this path leaves the collider radius as it
        // was.
        range = 100f;
        range += _gridCount * 10;
		_sprite.width = (int)range;
		_sprite.height = (int)range;
        gridCount = _gridCount;
        isOrizin = false;
    }

    private IEnumerator E_ColSize()
    {
        float rateTime = 0f;
        while (true)
        {
            yield return null;
            // Counts GameSpeed-scaled time and, once past lifeTime or once play stops, deactivates
            // the object.
            if (rateTime > lifeTime || Singleton<GameManager>.Instance.isPlay.Equals(false))
            {
                break;
            }
            // Hits can land only during the first half second; after that the collider stays off
            // until the next OnEnable.
            if (rateTime > 0.5f)
            {
                _col.enabled = false;
            }
            rateTime += Time.deltaTime * 1f*  Singleton<GameManager>.Instance.GameSpeed;
        }
        gameObject.SetActive(false);
    }
    void OnTriggerEnter2D(Collider2D other)
    {
        if (other.gameObject.tag == Shared.Enemy())
        {
            EnemyColor _e = other.GetComponent<EnemyColor>();
            _e.GetAttack(GameManager.BulletColor.blue,isOrizin,levelCount) ;
        }
    }
    void OnCollisionEnter2D(Collision2D col)
    {
        if (col.gameObject.tag == Shared.Enemy())
        {
            EnemyColor _e = col.gameObject.GetComponent<EnemyColor>();
            _e.GetAttack(GameManager.BulletColor.blue,isOrizin, levelCount);
        }
    }
}
