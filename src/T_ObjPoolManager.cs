/*
 * Lazily created registry of object pools keyed by item name. Instance builds a manager object
 * under the GameManager pool bundle on first use. GetPool returns an existing pool or asks
 * ReadyPool to build one of 100 copies, choosing the source prefab from GameManager fields by
 * name. Each pool is parented under the manager object.
 */
using UnityEngine;
using System.Collections.Generic;

public class T_ObjPoolManager : MonoBehaviour
{
	static T_ObjPoolManager sInstance = null;	
    public static T_ObjPoolManager Instance
	{
		get	
		{
            if (sInstance == null)
            {                
                GameObject gameObj = new GameObject("_ObjPoolManager");
                gameObj.transform.parent = Singleton<GameManager>.Instance.pool_bundle.transform;
                gameObj.transform.localPosition = Vector3.zero;
                gameObj.transform.rotation = Quaternion.identity;
                gameObj.transform.localScale = new Vector3(1, 1, 1);
                // AddComponent runs Awake at once on this active object, and Awake stores
                // sInstance, which is why the getter can return it right after.
                gameObj.AddComponent<T_ObjPoolManager>();
            }
			return sInstance;
        }
	}
	void Awake()
	{
		// The most recently awakened manager replaces any earlier instance reference.
		sInstance = this;
	}
	Dictionary<string, T_ObjPool> ObjPoolMap = new Dictionary<string, T_ObjPool>();
	private int DefaultPoolNum = 100;	
	public T_ObjPool ReadyPool(string objName, int poolNum)
	{
		// A name already in the map returns its pool unchanged, so passing a different poolNum
		// later for the same name has no effect.
		if(ObjPoolMap.ContainsKey(objName))	
		{
			return ObjPoolMap[objName];	
		}				
		// The root is named after the item and its size, for example soldier_Pool_100.
		GameObject poolRootObj = new GameObject(string.Format("{0}_Pool_{1}", objName, poolNum));
		T_ObjPool newObjPool = poolRootObj.AddComponent<T_ObjPool>();
        GameObject GameObj = null;

        // Names are compared in sequence and the last match assigns the prefab; only the names
        // listed here get a pool.
        if (objName == "Line")
            GameObj = Singleton<GameManager>.Instance._LineObj;        
        else if(objName == "soldier")
            GameObj = Singleton<GameManager>.Instance.soldierColor;

        if (objName == "Straight")
            GameObj = Singleton<GameManager>.Instance.Battle_Action._Straight;
        if (objName == Shared.DeadAnim())
            GameObj = Singleton<GameManager>.Instance._DeadEffect;        
        if (objName == Shared.Enemy())
            GameObj = Singleton<GameManager>.Instance.EnemyColor;
        if (objName == Shared.Skill(GameManager.BulletColor.red))
            GameObj = Singleton<GameManager>.Instance._RedExplosionObj;
        if (objName == Shared.Skill(GameManager.BulletColor.yellow))
            GameObj = Singleton<GameManager>.Instance._YellowLightingObj;
        if (objName == Shared.Skill(GameManager.BulletColor.green))
            GameObj = Singleton<GameManager>.Instance._GreenPoisonObj;
        if (objName == Shared.Skill(GameManager.BulletColor.blue))
            GameObj = Singleton<GameManager>.Instance._BlueIceObj;
        if (objName == Shared.EnemySoul())
            GameObj = Singleton<GameManager>.Instance._enemySoulObj;
        if (objName == Shared.RedZone())
            GameObj = Singleton<GameManager>.Instance._RedZone;
        if (objName == Shared.GreenZone())
            GameObj = Singleton<GameManager>.Instance._GreenZone;
        if (objName == Shared.Lightining())
            GameObj = Singleton<GameManager>.Instance._LightningSolo;
        if(objName == Shared.Healing())
            GameObj = Singleton<GameManager>.Instance._healingEffect;
        if (objName == Shared.PlayerDead())
            GameObj = Singleton<GameManager>.Instance._PlayerDeadEffect;
        if(objName == Shared.DoubleUnit())
            GameObj = Singleton<GameManager>.Instance._DoubleUnit;

        if (objName == Shared.bossCreateEffect())
            GameObj = Singleton<GameManager>.Instance.bossCreateEffect;
        
        // An unknown name returns null and is not added to the map, so every later GetPool for it
        // goes through ReadyPool again.
        if (GameObj == null)
            return null;

        // Copies are instantiated and parented to the root first; moving the root under the
        // manager afterwards carries them with it.
        newObjPool.ReadyPool(GameObj, poolNum);
		ObjPoolMap.Add(objName, newObjPool);
		
		poolRootObj.transform.parent = this.transform;
		poolRootObj.transform.localPosition = Vector3.zero;
		poolRootObj.transform.rotation = Quaternion.identity;
		poolRootObj.transform.localScale = new Vector3(1, 1, 1);		
		return newObjPool;
	}
	public T_ObjPool GetPool(string objName)
	{		
		if(ObjPoolMap.ContainsKey(objName))	
			return ObjPoolMap[objName];
		return ReadyPool(objName, DefaultPoolNum); 
	}	
}
