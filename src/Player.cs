using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// One colour unit in a PlayerSlot. While a wave runs and it lives it fires a soldier every cooldown
/// of its colour; enemies that reach it take its hp, and at 0 it dies through PlayerManager.
/// </summary>
public class Player : MonoBehaviour
{
    public bool isLive = false;
    public GameManager.BulletColor myColor;
    public float hp = 0f;
    public PlayerSlot _ps;
    public ShakeEvent _shake;
    UISprite _sprite;
    List<SoldierColor> mySoldier = new List<SoldierColor>();

    void Awake()
    {
        _sprite = GetComponent<UISprite>();
        _shake = GetComponent<ShakeEvent>();
    }

    public void SetColor(GameManager.BulletColor color)
    {
        myColor = color;
        _sprite.color = Shared.GetColor(color);
        _sprite.spriteName = Shared.GetColorSpriteName(color);
    }

    /// <summary>
    /// A saved unit comes back alive with its saved hp.
    /// </summary>
    public void LoadSetColor(GameManager.BulletColor color, float _hp)
    {
        SetColor(color);
        hp = _hp;
        isLive = true;
    }

    public void GameStart()
    {
        StartCoroutine(E_CreateSoldier());
    }

    /// <summary>
    /// Fires once per cooldown of GameSpeed-scaled time, read each frame so upgrades and nerfs
    /// apply at once.
    /// </summary>
    private IEnumerator E_CreateSoldier()
    {
        float rateTime = 0f;
        while (Singleton<GameManager>.Instance.isPlay && isLive)
        {
            yield return null;
            rateTime += Time.deltaTime * Singleton<GameManager>.Instance.GameSpeed;
            if (rateTime >= Singleton<GameManager>.Instance.Battle_Action.ColorCoolTime(myColor))
            {
                rateTime = 0f;
                GameObject _obj = Singleton<GameManager>.Instance.pool_bundle.GetSoldierColor();
                _obj.transform.position = transform.position;
                _obj.transform.localScale = new Vector3(1, 1, 1);
                SoldierColor _soldier = _obj.GetComponent<SoldierColor>();
                _soldier._player = this;
                _soldier.SetColor(myColor, new int[4]);
                mySoldier.Add(_soldier);
            }
        }
    }

    /// <summary>
    /// Reset runs even when the soldier is not in this unit's list.
    /// </summary>
    public void DeadSoldier(SoldierColor soldier)
    {
        if (mySoldier.Contains(soldier))
        {
            mySoldier.Remove(soldier);
        }
        soldier.Reset();
    }

    private void AllDeadSoldier()
    {
        foreach (SoldierColor soldier in mySoldier)
        {
            soldier.Reset();
        }
        mySoldier.Clear();
    }

    /// <summary>
    /// Enemy types 0 and 1 take 1 hp, the large type 3 takes 5.
    /// </summary>
    public void GetAttack(int type)
    {
        if (type == 0 || type == 1)
        {
            hp -= 1f;
        }
        else if (type == 3)
        {
            hp -= 5f;
        }
        Singleton<GameManager>.Instance.SoundManager.Play(Singleton<GameManager>.Instance.SoundManager.NodeHit, 1f);
        if (hp <= 0)
        {
            Singleton<GameManager>.Instance.PM.DeadPlayer(this);
        }
    }

    public void DeadPlayer()
    {
        isLive = false;
        Clear();
        _sprite.color = Shared.Color_Black();
    }

    /// <summary>
    /// Stops firing and returns its soldiers; colour, hp and life stay.
    /// </summary>
    public void Clear()
    {
        StopAllCoroutines();
        AllDeadSoldier();
    }

    public void PlayerCure()
    {
        hp = 10f;
    }

    /// <summary>
    /// Empties the slot: the unit is cleared and shows the empty cell.
    /// </summary>
    public void HomeToResetPlayer()
    {
        Clear();
        isLive = false;
        SetColor(GameManager.BulletColor.none);
        hp = 0f;
    }

    public void WayPointSetting()
    {
        Vector2 dir = Singleton<GameManager>.Instance.PM.wayPointTrans.position - transform.position;
        _ps.targetDir = dir.normalized;
    }
}
