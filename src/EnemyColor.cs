/*
 * Runs one enemy object's hit points, looks, movement and status effects. Each enable restores the
 * default speed, marks the enemy alive and starts a coroutine that runs once a frame. For a normal
 * enemy that coroutine walks toward the nearest player; for a boss it draws the enemy to the
 * GameManager's position and then orbits it. GetAttack lowers hp through its setter, which resizes
 * the sprite and collider, flashes colour tweens and hands the enemy to the enemy manager at zero.
 * Disabling the object clears every effect, restores default visuals and stops all coroutines.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;

public class EnemyColor : MonoBehaviour
{
    private CircleCollider2D _col;
    /// <summary>
    /// Restored by OnEnable, so a speed lowered during one life (such as the 0.1 applied to the
    /// small boss look) does not carry into the next.
    /// </summary>
    private const float DefaultSpeed = 0.15f;
    private int _hp;
    /// <summary>
    /// Set to 100 in Awake; with MinSpriteSize (10) it bounds the sprite edge length the hp setter
    /// derives.
    /// </summary>
    private int MaxSpriteSize;
    private int MinSpriteSize;
    private bool _isBoss; // 보스여부
    private int _type;
    /// <summary>
    /// Picks the orbit pattern in E_Fight: 1 spins at a steady 5 degrees per second, 2 uses the
    /// random direction changes; the isBoss setter sets it to 2.
    /// </summary>
    private int _BossMoveType;

    //color
    public TweenColor bossmidColor;
    public TweenColor bossOutLineColor;
    public TweenColor normalTwColor;

    public UIProgressBar progressBar;

    public float speed;
    public UISprite _childSprite;
    public UISprite _Poison;
    public UISprite _Slow;
    public Transform _targetTrans;

    public GameManager.BulletColor myColor;

    public GameObject Normal;

    public GameObject Boss;
    public UISprite bossOutLine;
    public UISprite bossMid;

    Player _player;

    public bool isBoss
    {
        get { return _isBoss; }
        // Swaps between the Normal and Boss visual roots, and gives bosses a trigger collider;
        // OnTriggerEnter2D ignores bosses, so touching a boss never hurts a player.
        set
        {
            _isBoss = value;
            if (_isBoss)
            {
                Normal.gameObject.SetActive(false);
                Boss.gameObject.SetActive(true);
                _col.isTrigger = true;
                int spriteNumber = 2;
                string outLine = string.Format("boss{0}", spriteNumber);
                string mid = string.Format("boss{0}_1", spriteNumber);
                bossOutLine.spriteName = outLine;
                bossMid.spriteName = mid;
                bossOutLine.width = 234;
                bossOutLine.height = 224;
                bossMid.width = 164;
                bossMid.height = 164;
                _BossMoveType = 2;
            }
            else
            {
                Normal.gameObject.SetActive(true);
                Boss.gameObject.SetActive(false);
                _col.isTrigger = false;
            }
        }
    }

    public int type
    {
        get { return _type; }
        // Sprites are chosen only when isBoss is false, so isBoss has to be set first. Types 0 and
        // 1 get the same box sprite, type 3 gets the small "boss1" look with a full progress bar,
        // and any other value is only stored. Type 3 does not set isBoss, so it still uses the
        // normal movement branch.
        set
        {
            _type = value;
            if (!isBoss)
            {
                if (_type == 0)
                {
                    _childSprite.spriteName = "enemybox_2";
                }
                else if (_type == 1)
                {
                    _childSprite.spriteName = "enemybox_2";
                }
                else if (_type == 3)
                {
                    Normal.gameObject.SetActive(false);
                    Boss.gameObject.SetActive(true);
                    _col.isTrigger = true;
                    int spriteNumber = 1;
                    string outLine = string.Format("boss{0}", spriteNumber);
                    string mid = string.Format("boss{0}_1", spriteNumber);

                    if (progressBar != null)
                    {
                        progressBar.gameObject.SetActive(true);
                        progressBar.value = 1;
                    }

                    bossOutLine.spriteName = outLine;
                    bossMid.spriteName = mid;
                    bossOutLine.width = 100;
                    bossOutLine.height = 100;
                    bossMid.width = 80;
                    bossMid.height = 80;
                }
            }
        }
    }

    public int hp
    {
        get { return _hp; }
        set
        {
            if (!isBoss)
            {
                _hp = value;
            }
            else
            {
                _hp = value;
            }
            // Example: hp 600 gives 600/30 = 20, plus 5, a 25-pixel sprite; hp 90 gives 3+5 = 8,
            // clamped up to 10; hp 3000 gives 105, clamped down to 100. Negative hp truncates
            // toward zero and also ends at 10.
            float result = hp / 30f;
            _childSprite.width = (Mathf.Clamp((int)result + 5, MinSpriteSize, MaxSpriteSize));
            _childSprite.height = (Mathf.Clamp((int)result + 5, MinSpriteSize, MaxSpriteSize));
            // Width is an integer, so the radius is half rounded down: 25 gives 12.
            _col.radius = _childSprite.width / 2;
        }
    }

    void Awake()
    {
        _col = GetComponent<CircleCollider2D>();
        // Replaces whatever TweenColor was assigned in the inspector with the one on the child
        // sprite.
        normalTwColor = _childSprite.transform.GetComponent<TweenColor>();
        _rigid = GetComponent<Rigidbody2D>();

        MinSpriteSize = 10;
        MaxSpriteSize = 100;
    }

    void OnEnable()
    {
        _childSprite.Invalidate(true);
        // The sprite is invalidated first so the radius is taken from its current width; later hp
        // changes update both again.
        _col.radius = _childSprite.width / 2;
        speed = DefaultSpeed;
        isLive = true;
        FightStart();
    }

    void OnDisable()
    {
        Reset();
    }

    /// <summary>
    /// Ends the E_Fight loop when false and makes GetAttack ignore hits; Reset clears it.
    /// </summary>
    public bool isLive;

    public void SetColor(GameManager.BulletColor color)
    {
        myColor = color;
    }

    void FindTarget()
    {
        // Queries the player manager only while no target is cached; the catch in E_Fight clears
        // the cache to force a new lookup.
        if (_targetTrans == null)
            _targetTrans = Singleton<GameManager>.Instance.PM.ClosePlayer(transform);
    }

    ///보스용
    void FindPlayersc()
    {
        if (_player == null)
            _player = Singleton<GameManager>.Instance.PM.ClosePlayer_sc(transform);
    }

    void FightStart()
    {
        StartCoroutine(E_Fight());
    }

    IEnumerator E_Fight()
    {
        var rateTime = 0f;
        // Integer Random.Range excludes its maximum, so the first spin rate is -5 to 4; it is
        // multiplied by deltaTime and GameSpeed in RotateAround.
        var moveDir = Random.Range(-5, 5);
        var midcount = 0;
        while (isLive.Equals(true))
        {
            if (isBoss)
            {
                float dis = Vector2.Distance(transform.position, Singleton<GameManager>.Instance.transform.position);
                if (dis >= 0.65f) ///중앙으로 이동
                {
                    // Translate works in the object's own axes, so rotation is reset to make the
                    // world-space direction below move the boss straight toward the centre.
                    if (transform.localRotation != Quaternion.identity)
                        transform.localRotation = Quaternion.identity;

                    var dir = Singleton<GameManager>.Instance.transform.position - transform.position;
                    dir.Normalize();
                    // Beyond 0.65 units the boss glides to the centre at 0.3 units per second;
                    // orbiting starts only once it is inside that distance.
                    transform.Translate(dir * Time.deltaTime * 0.3f);
                }
                else
                {
                    // Counts GameSpeed-scaled time spent orbiting; it drives the five-second
                    // direction changes of move type 2.
                    rateTime += Time.deltaTime * Singleton<GameManager>.Instance.GameSpeed;
                    // 회전운동
                    if (_BossMoveType == 1)
                    {
                        transform.RotateAround(Singleton<GameManager>.Instance.transform.position, Vector3.forward,
                            Time.deltaTime * 5f);
                    }
                    else if (_BossMoveType == 2)
                    {
                        if (rateTime > 5f)
                        {
                            // One chance in three picks a faster rate whose range depends on which
                            // side of zero local x lies; otherwise the rate is -3 to 2.
                            if (Random.Range(0, 3) == 0)
                            {
                                if (transform.localPosition.x > 0f)
                                {
                                    moveDir = Random.Range(5, 10);
                                }
                                else
                                {
                                    moveDir = Random.Range(-5, -10);
                                }
                            }
                            else
                            {
                                moveDir = Random.Range(-3, 3);
                            }

                            rateTime = 0f;
                        }
                        else if (midcount > 20)
                        {
                            midcount++;
                            if (midcount % 10 == 0)
                            {
                                _player = null;
                            }
                        }

                        if (midcount < 20)
                        {
                            transform.RotateAround(Singleton<GameManager>.Instance.transform.position, Vector3.forward,
                                Time.deltaTime * moveDir * Singleton<GameManager>.Instance.GameSpeed);
                        }
                        else
                        {
                            if (_player == null || _player.isLive == false)
                                FindPlayersc();
                            transform.RotateAround(Singleton<GameManager>.Instance.transform.position, Vector3.forward,
                                Time.deltaTime * moveDir * Singleton<GameManager>.Instance.GameSpeed);
                        }
                    }

                    var localPos = transform.localPosition;
                    // Keeps the boss within half the camera's pixel width either side and between
                    // 0 and half its pixel height; with a 1080-wide camera, x stays in -540..540.
                    localPos.x = Mathf.Clamp(transform.localPosition.x,
                        -Singleton<GameManager>.Instance.GameCamera.pixelWidth * 0.5f,
                        Singleton<GameManager>.Instance.GameCamera.pixelWidth * 0.5f);
                    localPos.y = Mathf.Clamp(transform.localPosition.y, 0f,
                        Singleton<GameManager>.Instance.GameCamera.pixelHeight * 0.5f);
                    transform.localPosition = localPos;
                }
            }
            else
            {
				// The "boss1" outline is set only by type 3, so that look moves at 0.1 instead of
				// the default 0.15.
				if(Boss.gameObject.activeSelf && bossOutLine.spriteName == "boss1")
					{
						speed = 0.1f;
					}

                if (_targetTrans == null)  //target이 없다면
                {


                    FindTarget();

                }
                else
                {
                    try
                    {
                        // The enemy is handed to the enemy manager when play stops, but the rest
                        // of this frame's step still runs.
                        if (!Singleton<GameManager>.Instance.isPlay)
                        {
                            Singleton<GameManager>.Instance.EM.ResetEnemy(this);
                        }

                        // Only the child sprite turns to face the target; the body's own rotation
                        // stays as it is for Translate.
                        _childSprite.transform.localRotation =
                            Singleton<GameManager>.Instance.Battle_Action.Angle(_targetTrans.position,
                                _childSprite.transform.position);

                        // While slowed the enemy skips its movement for the frame, so the upward
                        // push from Slow is its only motion.
                        if (isSlow)
                        {
                        }
                        else
                        {
                            // Below local y 100 the enemy homes on the target; above it, it falls
                            // straight down. At speed 0.15 and GameSpeed 1 that is 0.15 units per
                            // second.
                            if (transform.localPosition.y < 100f)
                            {
                                var dir = _targetTrans.position - transform.position;
                                dir.Normalize();
                                transform.Translate(dir * Time.deltaTime * speed * Singleton<GameManager>.Instance.GameSpeed);
                            }
                            else
                            {
                                transform.Translate(Vector3.down * Time.deltaTime * speed * Singleton<GameManager>.Instance.GameSpeed);
                            }

                        }
                    }
                    catch
                    {
                        // Any exception in the step drops the target so the next frame looks one
                        // up again.
                        _targetTrans = null;
                    }
                }


            }


            yield return new WaitForEndOfFrame();
        }
    }

    /// <summary>
    /// With a non-zero levelcount the base damage is halved by integer division and multiplied
    /// back: base 25 and levelcount 2 give 12 × 2 = 24. A zero levelcount applies the base damage
    /// whole.
    /// </summary>
    public void GetAttack(GameManager.BulletColor color, bool isOrizin, int levelcount)
    {
        if (!isLive)
            return;

        int damage = 0;
        if (levelcount != 0)
        {
            damage = Singleton<GameManager>.Instance.Battle_Action.GetDamage(color, levelcount) / 2;
            damage *= levelcount;
        }
        else
        {
            damage = Singleton<GameManager>.Instance.Battle_Action.GetDamage(color, levelcount);
        }

        // Goes through the hp setter, so every hit also resizes the sprite and collider.
        hp -= damage;

        if (isBoss)
        {
            Singleton<GameManager>.Instance._uiRoot.BossProgressBar(hp);

            bossmidColor.ResetToBeginning();
            bossmidColor.enabled = true;
            bossOutLineColor.ResetToBeginning();
            bossOutLineColor.enabled = true;
        }
        else if (type == 3)
        {
            bossmidColor.ResetToBeginning();
            bossmidColor.enabled = true;
            bossOutLineColor.ResetToBeginning();
            bossOutLineColor.enabled = true;
            // Example: a wave hp of 100 gives a total of 1000, so 400 hp left shows the bar at
            // 0.4.
            float total = Singleton<GameManager>.Instance.Battle_Action.EnemyWaveHp() * 10;
            float per = hp / total;
            progressBar.value = per;
        }
        else
        {
            normalTwColor.ResetToBeginning();
            normalTwColor.enabled = true;
        }

        if (hp <= 0)
        {
            // Passes true here, while contact with a player passes false; the damage number below
            // is still shown after this call.
            Singleton<GameManager>.Instance.EM.DestroyEnemy(this, true);
        }

        Singleton<GameManager>.Instance.DamageCreate_View(transform.position, color, damage);
    }

    #region Poison
    bool isPoison;
    float poisonLateTime;
    float poisonEndTime = 5f;
    Coroutine poisonDamage;
    /// <summary>
    /// The first application shows the green icon and starts the expiry and damage loops, but only
    /// while hp is above zero. Extending from the default 5 seconds reaches the 8-second cap in one
    /// call.
    /// </summary>
    public void Poison()
    {
        if (isPoison)
        {
            poisonEndTime += 3f;
            // Each re-poison adds 3 seconds to the end time, up to 8.
            if (poisonEndTime > 8f)
            {
                poisonEndTime = 8f;
            }
        }
        else
        {
            isPoison = true;
            _Poison.color = Shared.GetColor(GameManager.BulletColor.green);
            _Poison.spriteName = Shared.GetColorSpriteName(GameManager.BulletColor.green);
            _Poison.gameObject.SetActive(true);
            if (hp > 0)
            {
                StartCoroutine(E_poison());
                poisonDamage = StartCoroutine(E_poisonDamage());
            }
        }
    }

    /// <summary>
    /// The poison length is counted in GameSpeed-scaled time, while the damage ticks wait 0.5
    /// seconds of ordinary game time; at GameSpeed 1 the default 5 seconds gives about ten ticks.
    /// </summary>
    IEnumerator E_poison()
    {
        yield return null;
        while (isPoison.Equals(true))
        {
            yield return null;
            if (poisonLateTime > poisonEndTime)
            {
                poisonLateTime = 0f;
                isPoison = false;
                _Poison.gameObject.SetActive(false);
                // The running damage loop is stopped, so a poison applied again before its next
                // tick does not leave it running beside a new one.
                StopCoroutine(poisonDamage);
            }
            else
            {
                poisonLateTime += Time.deltaTime * Singleton<GameManager>.Instance.GameSpeed;
            }
        }
    }

    IEnumerator E_poisonDamage()
    {
        while (isPoison.Equals(true))
        {
            yield return new WaitForSeconds(0.5f);
            // Checked again after the wait so no tick lands after the poison has expired.
            if (isPoison)
            {
                // A levelcount of 2 sends each tick through the halve-and-multiply damage path.
                GetAttack(GameManager.BulletColor.green, false, 2);
            }
        }
    }
    #endregion

    #region Slow
    float slowCount;
    bool isSlow;

    /// <summary>
    /// Every call pushes the body upward, even while already slowed; only the first call starts the
    /// two-second timer.
    /// </summary>
    public void Slow()
    {
        _rigid.AddForce(Vector2.up * 5f);
        if (!isSlow)
        {
            isSlow = true;
            StartCoroutine(E_Slow());
        }
    }

    float slowTime;
    IEnumerator E_Slow()
    {
        // Counts GameSpeed-scaled seconds until it passes 2, then straightens the rotation and
        // lifts the slow.
        var slowTime = 0f;
        while (true)
        {
            yield return null;
            slowTime += Time.deltaTime * Singleton<GameManager>.Instance.GameSpeed;
            if (slowTime > 2)
            {
                transform.rotation = Quaternion.identity;
                isSlow = false;
                break;
            }
        }
    }
    #endregion

    /// <summary>
    /// Random.Range(0, 100) gives 0 to 99, so values below 10 make a 10% chance to return the full
    /// current hp (enough to bring it to zero) and spawn the critical effect; otherwise 0. The
    /// caller applies the damage.
    /// </summary>
    public int PurpleCritical()
    {
        int damage = 0;
        int per = Random.Range(0, 100);
        if (10 > per)
        {
            damage = hp;
            Singleton<GameManager>.Instance.Battle_Action.CreateCriticalEffect(transform.position);
        }
        return damage;
    }



    void Reset()
    {
        if (isSlow)
        {
            isSlow = false;
            slowCount = 0f;
            slowTime = 0f;
        }

        if (isPoison)
        {
            isPoison = false;
            poisonLateTime = 0f;
            poisonEndTime = 5f;
        }

        if (progressBar != null)
        {
            progressBar.gameObject.SetActive(false);
        }
        _Poison.gameObject.SetActive(false);
        _Slow.gameObject.SetActive(false);
        _targetTrans = null;
        // Goes through the setter, so the sprite shrinks to its 10-pixel minimum and the collider
        // radius becomes 5.
        hp = 0;
        isLive = false;
        // Cleared before type is set, so the type setter takes its non-boss branch and the Normal
        // visuals return.
        isBoss = false;
        type = 0;
        _player = null;
        normalTwColor.ResetToBeginning();
        normalTwColor.enabled = false;
        _childSprite.color = Color.white;
        transform.localRotation = Quaternion.identity;
        // Also ends E_Fight and any poison or slow loops still running.
        StopAllCoroutines();
    }

    void OnTriggerEnter2D(Collider2D collision)
    {
        // Only non-boss enemies hurt on contact, and only players that are alive; the enemy's type
        // is passed along as the kind of hit.
        if (collision.gameObject.tag == Shared.Player() && !isBoss && collision.GetComponent<Player>() != null)
        {
            Player player = collision.gameObject.GetComponent<Player>();
            if (player.isLive)
            {
                Singleton<GameManager>.Instance.PM.PlayerHit(player, type);
                Singleton<GameManager>.Instance.EM.DestroyEnemy(this, false);
            }
        }
    }

    /// <summary>
    /// Cached in Awake; used only by Slow for its upward push.
    /// </summary>
    Rigidbody2D _rigid;
}
