/*
 * Fixed-size ring of inactive copies of one source object. ReadyPool instantiates the copies as
 * children, and NewActive hands them out in rotation, activating each one without checking whether
 * it is still in use.
 */
using UnityEngine;

public class T_ObjPool : MonoBehaviour
{
    public GameObject srcObj;
    GameObject[] poolingObjs;
    public int poolNum = 100;
    public int activeCount = 0;    

    void Awake()
    {
        this.transform.position = Vector3.zero;
        this.transform.rotation = Quaternion.identity;
        this.transform.localScale = new Vector3(1, 1, 1);
    }
    public void ReadyPool(GameObject srcObj, int poolNum)
    {       
        this.srcObj = srcObj;
        this.poolNum = poolNum;
        this.poolingObjs = new GameObject[this.poolNum];
        for (int n = 0; n < poolNum; n++)
        {
            GameObject poolobj = GameObject.Instantiate(this.srcObj, Vector3.zero, Quaternion.identity);
            poolobj.SetActive(false);
            poolobj.transform.parent = this.transform;
            this.poolingObjs[n] = poolobj;
        }
    }
    public GameObject NewActive(string itemName)
    {        
        // For enemies, a slot whose EnemyColor has isBoss set is skipped once, wrapping at
        // poolNum. The slot after it is used even if it also has isBoss set.
        if (itemName == Shared.Enemy())
        {
            EnemyColor enemy = poolingObjs[activeCount].GetComponent<EnemyColor>();
            if (enemy.isBoss)
            {
                activeCount++;
                if (this.activeCount >= this.poolNum)
                {
                    this.activeCount = 0;
                }
            }
        }

        GameObject pooledObject = this.poolingObjs[this.activeCount];
        pooledObject.SetActive(true);
        // Enemy souls are returned inactive after this brief activation.
        if(itemName == Shared.EnemySoul())
        {
            pooledObject.SetActive(false);
        }
        this.activeCount++;        
        // Wrap example: with poolNum 100, the call that hands out slot 99 resets activeCount to 0.
        if (this.activeCount >= this.poolNum)
        {
            this.activeCount = 0;
        }        
        return pooledObject;
    }
}
