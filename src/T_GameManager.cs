/*
 * Front end for taking pooled effect and unit objects. Each Get method looks up the pool for one
 * item name through T_ObjPoolManager, takes the next object from it with NewActive, and sets its
 * layer before returning it. Three names come from entries 1 to 3 of the inspector-filled
 * PoolList, and the rest come from Shared name helpers. The first request for a name builds its
 * pool, so that call pays the cost of instantiating every copy.
 */
using UnityEngine;
using System.Collections.Generic;

public class T_GameManager : MonoBehaviour
{
	/// <summary>
	/// This only caches the pool used by the latest Get call; each method overwrites it before use.
	/// </summary>
	T_ObjPool objpool;
	public List<T_ReadyPoolInfo> PoolList = new List<T_ReadyPoolInfo>();
	void Start()
    {
    }
    public GameObject GetSoldierColor()
    {        
        // PoolList must hold at least four entries, since indices 1, 2 and 3 are read here and
        // below. Entry 0 is not used in this class.
        objpool = T_ObjPoolManager.Instance.GetPool(PoolList[1].srcName);
        GameObject SoliderObj = objpool.NewActive(PoolList[1].srcName);
        // Setting GameObject.layer changes only this object, not its children.
        SoliderObj.layer = Shared.layerInGame;
        return SoliderObj;
    }
    public GameObject GetStraightObj()
    {
        objpool = T_ObjPoolManager.Instance.GetPool(PoolList[2].srcName);
        GameObject Straight = objpool.NewActive(PoolList[2].srcName);
        Straight.layer = Shared.layerInGame;
        return Straight;
    }
    public GameObject GetDeadAnim()
    {
        objpool = T_ObjPoolManager.Instance.GetPool(PoolList[3].srcName);
        GameObject DeadAnim = objpool.NewActive(PoolList[3].srcName);
        DeadAnim.layer = Shared.layerInGame;
        return DeadAnim;
    }
    public GameObject GetEnemy()
    {
        objpool = T_ObjPoolManager.Instance.GetPool(Shared.Enemy());
        // NewActive applies extra rules for the enemy and enemy-soul names, so these two may skip
        // a slot or come back inactive.
        GameObject Enemy = objpool.NewActive(Shared.Enemy());
        Enemy.layer = Shared.layerInGame;
        return Enemy;
    }
    public GameObject GetEnemySoul()
    {
        objpool = T_ObjPoolManager.Instance.GetPool(Shared.EnemySoul());
        GameObject EnemySoul = objpool.NewActive(Shared.EnemySoul());
        EnemySoul.layer = Shared.layerInGame;
        return EnemySoul;
    }
    public GameObject GetS_Red()
    {
        // Each skill pool is keyed by Shared.Skill for one bullet colour, matching the names that
        // T_ObjPoolManager maps to skill prefabs.
        objpool = T_ObjPoolManager.Instance.GetPool(Shared.Skill(GameManager.BulletColor.red));
        GameObject S_Red = objpool.NewActive(Shared.Skill(GameManager.BulletColor.red));
        S_Red.layer = Shared.layerInGame;
        return S_Red;
    }
    public GameObject GetS_Yellow()
    {
        objpool = T_ObjPoolManager.Instance.GetPool(Shared.Skill(GameManager.BulletColor.yellow));
        GameObject S_Yellow = objpool.NewActive(Shared.Skill(GameManager.BulletColor.yellow));
        S_Yellow.layer = Shared.layerInGame;
        return S_Yellow;
    }
    public GameObject GetS_Blue()
    {
        objpool = T_ObjPoolManager.Instance.GetPool(Shared.Skill(GameManager.BulletColor.blue));
        GameObject S_Blue = objpool.NewActive(Shared.Skill(GameManager.BulletColor.blue));
        S_Blue.layer = Shared.layerInGame;
        return S_Blue;
    }
    public GameObject GetS_Green()
    {
        objpool = T_ObjPoolManager.Instance.GetPool(Shared.Skill(GameManager.BulletColor.green));
        GameObject S_Green = objpool.NewActive(Shared.Skill(GameManager.BulletColor.green));
        S_Green.layer = Shared.layerInGame;
        return S_Green;
    }
    public GameObject Get_RedZone()
    {
        objpool = T_ObjPoolManager.Instance.GetPool(Shared.RedZone());
        GameObject RedZone = objpool.NewActive(Shared.RedZone());
        RedZone.layer = Shared.layerInGame;
        return RedZone;
    }
    public GameObject Get_GreenZone()
    {
        objpool = T_ObjPoolManager.Instance.GetPool(Shared.GreenZone());
        GameObject GreenZone = objpool.NewActive(Shared.GreenZone());
        GreenZone.layer = Shared.layerInGame;
        return GreenZone;
    }
    public GameObject Get_Lightning()
    {
        objpool = T_ObjPoolManager.Instance.GetPool(Shared.Lightining());
        GameObject Lightining = objpool.NewActive(Shared.Lightining());
        Lightining.layer = Shared.layerInGame;
        return Lightining;
    }
    public GameObject Get_Healing()
    {
        objpool = T_ObjPoolManager.Instance.GetPool(Shared.Healing());
        GameObject healing = objpool.NewActive(Shared.Healing());
        healing.layer = Shared.layerInGame;
        return healing;
    }
    public GameObject Get_PlayerDead()
    {
        objpool = T_ObjPoolManager.Instance.GetPool(Shared.PlayerDead());
        GameObject playerDead = objpool.NewActive(Shared.PlayerDead());
        // The player death effect, the double unit and the boss creation effect go on the UI
        // layer; the other Get methods use the in-game layer.
        playerDead.layer = Shared.layerUI;
        return playerDead;
    }
    public GameObject Get_DoubleUnit()
    {
        objpool = T_ObjPoolManager.Instance.GetPool(Shared.DoubleUnit());
        GameObject doubleUnit = objpool.NewActive(Shared.DoubleUnit());
        doubleUnit.layer = Shared.layerUI;
        return doubleUnit;
    }
    public GameObject Get_bossCreateEffect()
    {
        objpool = T_ObjPoolManager.Instance.GetPool(Shared.bossCreateEffect());
        GameObject effect = objpool.NewActive(Shared.bossCreateEffect());
        effect.layer = Shared.layerUI;
        return effect;
    }
    void OnDestroy()
    {
        Debug.Log("T_GameManager OnDestroy");
    }
}
