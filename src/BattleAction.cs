/*
 * Holds the combat arithmetic and spawning for colour bullets. NerfColor stores a nerf state, and
 * both GetDamage and ColorCoolTime read it. Damage and cooldown come from the per-colour levels in
 * GameManager.PM, and damage is then scaled by the SL socket level. AttackType turns a colour, or
 * a two-colour skill name, into calls to the S_ spawners and YellowLightning. Those take objects
 * from GameManager.pool_bundle, place them and start their Skill component. The last methods size
 * effects and derive enemy HP and enemy count from GameManager.wave.
 */
using UnityEngine;

public class BattleAction : MonoBehaviour
{
    public GameObject _Explosion;
    public Transform _TopLayer;
    public GameObject _Lightning;
    public GameObject _Straight;
    public int OneMoreChangeCount;

    /// <summary>
    /// Shared nerf state, written only by NerfColor. While nerfColorActive is false, the stored
    /// nerfColor is ignored.
    /// </summary>
    bool nerfColorActive = false;
    GameManager.BulletColor nerfColor;
    //너프시키는 색상
    public void NerfColor(GameManager.BulletColor color)
    {
        // Black switches the nerf off. Any other colour switches it on and becomes the nerfed
        // colour.
        if (color != GameManager.BulletColor.black)
        {
            nerfColorActive = true;
            nerfColor = color;
        }
        else
        {
            nerfColorActive = false;
            nerfColor = color;
        }
    }

    #region 데미지, 쿨타임
    public int GetDamage(GameManager.BulletColor color, int levelCount)
    {
        int Damage = 0;

        int redDmg = 70;
        int yellowDmg = 20;
        int greenDmg = 50;
        int blueDmg = 30;
        int redIncrease = 3;
        int yellowIncrease = 1;
        int greenIncrease = 2;
        int blueIncrease = 3;

        #region BulletColorLevelArea
        // Each formula is base - step + level * step, so level 1 yields the base itself. Red at
        // red_lv 5 gives 70 - 3 + 15 = 82. A colour outside these four cases leaves Damage at 0,
        // which the floor below raises to 10.
        switch (color)
        {
            case GameManager.BulletColor.red:
                Damage += redDmg - redIncrease + Singleton<GameManager>.Instance.PM.red_lv * redIncrease;
                break;
            case GameManager.BulletColor.yellow:
                Damage += yellowDmg - yellowIncrease + Singleton<GameManager>.Instance.PM.yellow_lv * yellowIncrease;
                break;
            case GameManager.BulletColor.green:
                Damage += greenDmg - greenIncrease + Singleton<GameManager>.Instance.PM.green_lv * greenIncrease;
                break;
            case GameManager.BulletColor.blue:
                Damage += blueDmg - blueIncrease + Singleton<GameManager>.Instance.PM.blue_lv * blueIncrease;
                break;
        }
        #endregion
        if (nerfColorActive)
        {
            // The amount taken off is chosen by the nerfed colour, not by the colour being
            // computed, and it shrinks as that colour's level rises. With red nerfed at red_lv 5,
            // 60 - 15 = 45 is removed.
            switch (nerfColor)
            {
                case GameManager.BulletColor.red:
                    Damage -= 60 - Singleton<GameManager>.Instance.PM.red_lv * redIncrease;
                    break;
                case GameManager.BulletColor.yellow:
                    Damage -= 10 - Singleton<GameManager>.Instance.PM.yellow_lv;
                    break;
                case GameManager.BulletColor.green:
                    Damage -= 40 - Singleton<GameManager>.Instance.PM.green_lv * 3;
                    break;
                case GameManager.BulletColor.blue:
                    Damage -= blueDmg - Singleton<GameManager>.Instance.PM.blue_lv * blueIncrease;
                    break;
            }
        }

        // SorketLv is used as a percentage of the damage so far, and the bonus is truncated when
        // added. For example, 82 damage with a value of 10 gives 8.2, so 8 is added for a total of
        // 90.
        float sorketPow = Singleton<GameManager>.Instance.SL.SorketLv(color);
        sorketPow = Damage * (sorketPow * 0.01f);
        Damage += (int)sorketPow;

        // Any total of 0 or less, such as one wiped out by the nerf, becomes exactly 10.
        if (Damage <= 0)
        {
            Damage = 10;
        }

        return Damage;
    }

    //총알의 쿨타임
    public float ColorCoolTime(GameManager.BulletColor color)
    {
        float CoolTime = 0f;
        float LvPower = 0;

        //합체공격의 각 총알 쿨타임
        float redCool = 7f;
        float yellowCool = 1f;
        float greenCool = 4f;
        float blueCool = 4.0f;

        // lv / 2 is integer division, so the cooldown drops by 0.01 per two full levels. For
        // example, red_lv 5 gives 2 * 0.01 = 0.02, so 6.98. Yellow loses a further 0.01, giving
        // 0.99 at level 0 or 1. An unknown colour returns 0.
        switch (color)
        {
            case GameManager.BulletColor.red:
                LvPower = Singleton<GameManager>.Instance.PM.red_lv / 2 * 0.01f;
                CoolTime += redCool - LvPower;
                break;
            case GameManager.BulletColor.yellow:
                LvPower = Singleton<GameManager>.Instance.PM.yellow_lv / 2 * 0.01f;
                CoolTime += yellowCool - (LvPower + 0.01f);
                break;
            case GameManager.BulletColor.green:
                LvPower = Singleton<GameManager>.Instance.PM.green_lv / 2 * 0.01f;
                CoolTime += greenCool - LvPower;
                break;
            case GameManager.BulletColor.blue:
                LvPower = Singleton<GameManager>.Instance.PM.blue_lv / 2 * 0.01f;
                CoolTime += blueCool - LvPower;
                break;
        }

        // The penalty applies only when the requested colour is the nerfed one. It replaces the
        // level-based value with a flat 10.
        if (nerfColorActive)
        {
            if (nerfColor == color)
            {
                CoolTime = 10f;
            }
        }
        return CoolTime;
    }
    #endregion

    #region 색상별 공격형태
    public void AttackType(EnemyColor enemy, Vector3 StartPos, GameManager.BulletColor color, string skillName)
    {
        // Names must match exactly, and a name that matches no branch spawns nothing. "Circle"
        // fires the single colour. Each pair name fires both parts with plusLevel 1, 3 or 5.
        // Yellow's hit goes straight through enemy.GetAttack, and YellowLightning adds only the
        // visual and sound, so enemy is read only on yellow paths.
        if (skillName == "Circle")
        {
            switch (color)
            {
                case GameManager.BulletColor.red:
                    S_Red(StartPos, 0, false, 0);
                    break;
                case GameManager.BulletColor.yellow:
                    enemy.GetAttack(color, true, 0);
                    YellowLightning(StartPos);
                    break;
                case GameManager.BulletColor.green:
                    S_Green(StartPos, 0, false, 0);
                    break;
                case GameManager.BulletColor.blue:
                    S_Blue(StartPos, 0, false, 0);
                    break;
            }
        }

        else if (skillName == "fire_water")
        {
            S_Red(StartPos, 0, false, 1);
            S_Green(StartPos, 0, false, 1);
        }
        else if (skillName == "wind_thunder")
        {
            enemy.GetAttack(color, true, 1);
            YellowLightning(StartPos);
            S_Blue(StartPos, 0, false, 1);
        }
        else if (skillName == "fire_thunder")
        {
            S_Red(StartPos, 0, false, 3);
            enemy.GetAttack(color, true, 3);
            YellowLightning(StartPos);
        }
        else if (skillName == "wind_water")
        {
            S_Green(StartPos, 0, false, 3);
            S_Blue(StartPos, 0, false, 3);
        }
        else if (skillName == "fire_wind")
        {
            S_Red(StartPos, 0, false, 5);
            S_Blue(StartPos, 0, false, 5);
        }
        else if (skillName == "water_thunder")
        {
            S_Green(StartPos, 0, false, 5);
            enemy.GetAttack(color, true, 5);
            YellowLightning(StartPos);
        }
    }

    /// <summary>
    /// serveColor counts the soldier's source colours in the order red, yellow, blue, green: two
    /// colours named hit as their pair, any other as the soldier's own colour.
    /// </summary>
    public void AttackType(EnemyColor enemy, Vector3 StartPos, GameManager.BulletColor color, int[] serveColor)
    {
        GameManager.BulletColor[] order = { GameManager.BulletColor.red, GameManager.BulletColor.yellow, GameManager.BulletColor.blue, GameManager.BulletColor.green };
        System.Collections.Generic.List<GameManager.BulletColor> named = new System.Collections.Generic.List<GameManager.BulletColor>();
        // serveColor may hold at most four entries, one per slot of order. For example, {1, 0, 1,
        // 0} names red and blue, and the pair name comes from Shared.GetDoubleColorSpriteName.
        for (int i = 0; i < serveColor.Length; i++)
        {
            if (serveColor[i] > 0)
                named.Add(order[i]);
        }
        AttackType(enemy, StartPos, color, named.Count == 2 ? Shared.GetDoubleColorSpriteName(named.ToArray()) : "Circle");
    }
    #endregion

    public int ResultDoubleDamage(int type)
    {
        int DoubleDamage = 0;
        int color1 = GetDamage(GameManager.BulletColor.red, 0);
        int color2 = GetDamage(GameManager.BulletColor.yellow, 0);

        // Each pair averages two GetDamage results with integer division, then multiplies by 3 or
        // 5, so nerf and socket effects carry through. For example, damages of 70 and 20 give (90
        // / 2) * 3 = 135. Types outside 0 to 3 yield 0.
        switch (type)
        {
            case 0:
                color1 = GetDamage(GameManager.BulletColor.red, 0);
                color2 = GetDamage(GameManager.BulletColor.yellow, 0);
                DoubleDamage = ((color1 + color2) / 2) * 3;
                break;
            case 1:
                color1 = GetDamage(GameManager.BulletColor.red, 0);
                color2 = GetDamage(GameManager.BulletColor.blue, 0);
                DoubleDamage = ((color1 + color2) / 2) * 5;
                break;
            case 2:
                color1 = GetDamage(GameManager.BulletColor.yellow, 0);
                color2 = GetDamage(GameManager.BulletColor.green, 0);
                DoubleDamage = ((color1 + color2) / 2) * 5;
                break;
            case 3:
                color1 = GetDamage(GameManager.BulletColor.green, 0);
                color2 = GetDamage(GameManager.BulletColor.blue, 0);
                DoubleDamage = ((color1 + color2) / 2) * 3;
                break;
            default:
                DoubleDamage = 0;
                break;
        }

        return DoubleDamage;
    }
    public Quaternion Angle(Vector3 _Target, Vector3 _AngleTrans)
    {
        float _dirX = _Target.x - _AngleTrans.x;
        float _dirY = _Target.y - _AngleTrans.y;
        // Atan2 gives the heading from _AngleTrans to _Target, in degrees counterclockwise from
        // +x, using only x and y. Adding 270 turns local up onto that heading: a target straight
        // to the right gives 270 about z, which points local up along +x.
        float _angle = Mathf.Atan2(_dirY, _dirX) * Mathf.Rad2Deg;
        Quaternion _lookToward = Quaternion.Euler(0, 0, _angle + 270);

        return _lookToward;
    }
    #region 색상별 클래스 생산
    public void S_Red(Vector3 StartPos, int count, bool serveType, int plusLevel)
    {
        GameObject red = Singleton<GameManager>.Instance.pool_bundle.GetS_Red();
        red.transform.position = StartPos;
        red.transform.localScale = new Vector3(1,1,1);
        Skill skill = red.GetComponent<Skill>();
        // serveType decides which argument counts. False passes plusLevel to SkillAbility and
        // ignores count; true passes count to SkillServe and ignores plusLevel. S_Yellow, S_Blue
        // and S_Green follow the same rule.
        if (serveType == false)
        {
            skill.SkillAbility(plusLevel);
        }
        else
        {
            skill.SkillServe(count);
        }
    }
    public void S_Yellow(Vector3 StartPos, int count, bool serveType, int plusLevel)
    {
        // Aims at the transform EM.StraightAttack returns for the enemy nearest StartPos, using
        // Angle through the singleton. AttackType never calls this method.
        Transform nearEnemy = Singleton<GameManager>.Instance.EM.GetEnemyFromPlayer(StartPos);

        GameObject Yellow = Singleton<GameManager>.Instance.pool_bundle.GetS_Yellow();
        Transform _target = Singleton<GameManager>.Instance.EM.StraightAttack(nearEnemy.transform);
        Yellow.transform.position = StartPos;
        Yellow.transform.localScale = new Vector3(1, 1, 1);
        Yellow.transform.localRotation = Singleton<GameManager>.Instance.Battle_Action.Angle(_target.position, StartPos);

        Skill skill = Yellow.GetComponent<Skill>();

        if (serveType == false)
        {
            skill.SkillAbility(plusLevel);
        }
        else
        {
            skill.SkillServe(count);
        }
    }
    public void S_Blue(Vector3 StartPos, int count, bool serveType, int plusLevel)
    {
        GameObject Blue = Singleton<GameManager>.Instance.pool_bundle.GetS_Blue();
        Blue.transform.position = StartPos;
        Blue.transform.localScale = new Vector3(1, 1, 1);
        Skill skill = Blue.GetComponent<Skill>();
        if (serveType == false)
        {
            skill.SkillAbility(plusLevel);
        }
        else
        {
            skill.SkillServe(count);
        }
    }
    public void S_Green(Vector3 StartPos, int count, bool serveType, int plusLevel)
    {
        GameObject Green = Singleton<GameManager>.Instance.pool_bundle.GetS_Green();
        Green.transform.position = StartPos;
        Green.transform.localScale = new Vector3(1, 1, 1);
        Skill skill = Green.GetComponent<Skill>();
        if (serveType == false)
        {
            skill.SkillAbility(plusLevel);
        }
        else
        {
            skill.SkillServe(count);
        }
    }

    public void YellowLightning(Vector3 _StartPos)
    {
        GameObject Lightning = Singleton<GameManager>.Instance.pool_bundle.Get_Lightning();
        Lightning.transform.position = _StartPos;
        // The world position is set first, so the 20-unit rise is applied in the parent's local
        // space above the start point.
        Vector3 lightningVec = Lightning.transform.localPosition;
        lightningVec.y = lightningVec.y + 20;
        Lightning.transform.localPosition = lightningVec;
        Lightning.transform.localScale = new Vector3(0.1f, 0.1f, 1);
        Lightning.gameObject.SetActive(true);
        // The sound plays only while SoundManager.isEffect is on, through the lightning's own
        // AudioSource.
        if (Singleton<GameManager>.Instance.SoundManager.isEffect)
        {
            AudioSource _aSource = Lightning.GetComponent<AudioSource>();
            Singleton<GameManager>.Instance.SoundManager.EffectSound(_aSource, 
                Singleton<GameManager>.Instance.SoundManager.Yellow, 0.6f);
        }            
    }
    #endregion


    //지글지글 터지는 모션
    #region 이펙트 생산품
    public void CreateDeadEffectAnim(Vector3 _Startpos, int size)
    {
        // Scale grows by 0.02 per unit of size, so size 50 gives 1.0 on x and y while z stays 1.
        float scaleSize = size * 0.02f;
        GameObject explosion = Singleton<GameManager>.Instance.pool_bundle.GetDeadAnim();
        explosion.transform.position = _Startpos;
        
        explosion.transform.localScale = new Vector3(scaleSize, scaleSize, 1);
    }

    public void CreateCriticalEffect(Vector3 _StartPos)
    {
        // This effect is a new Instantiate copy rather than a pooled one. It is parented to
        // _TopLayer before placement, so the unit scale is relative to that layer.
        GameObject obj = Instantiate(Singleton<GameManager>.Instance._Critical.gameObject);
        obj.transform.parent = Singleton<GameManager>.Instance._TopLayer;
        obj.transform.position = _StartPos;
        obj.transform.localScale = new Vector3(1, 1, 1);
        obj.SetActive(true);
    }
    #endregion

    #region 웨이브 계산
    public int EnemyWaveHp()
    {
        float hp = 0;
        
        // HP is 8 per wave, then raised by a bracket bonus: 10% from wave 10, 20% from 20, 30%
        // from 30 to 49, 40% from 50 and 50% from 60. For example, wave 25 gives 200 * 1.2 = 240.
        // The cast truncates any fraction.
        hp = hp + (Singleton<GameManager>.Instance.wave * 8);

        if(Singleton<GameManager>.Instance.wave >= 60)
        {
            hp = hp + (hp * 0.5f);
        }
        else if(Singleton<GameManager>.Instance.wave >= 50)
        {
            hp = hp + (hp * 0.4f);
        }
        else if(Singleton<GameManager>.Instance.wave >= 40)
        {
            hp = hp + (hp * 0.3f);
        }
        else if(Singleton<GameManager>.Instance.wave >= 30)
        {
            hp = hp + (hp * 0.3f);
        }
        else if(Singleton<GameManager>.Instance.wave >= 20)
        {
            hp = hp + (hp * 0.2f);
        }
        else if(Singleton<GameManager>.Instance.wave >= 10)
        {
            hp = hp + (hp * 0.1f);
        }
        return (int)hp;
    }

    public int WaveEnemyCount()
    {
        int EnemyCount = 0;

        // Two enemies per wave, capped at 300 from wave 150 on.
        EnemyCount = Singleton<GameManager>.Instance.wave * 2;

        if(EnemyCount > 300)
        {
            EnemyCount = 300;
        }

        return EnemyCount;
    }
    #endregion
    //에너미의 공격타겟을 찾는 함수
    public Vector3 GetTargetDir(Vector3 dir)
    {
        Vector3 dirVec = Vector2.zero;

        dirVec = Vector3.up;

        return dirVec;
    }
}
