/*
 * Relays this child collider's 2D trigger contacts to its parent EnemyColor. A soldier-tagged
 * collider with a SoldierColor that has no target gets this enemy as its target.
 */
using UnityEngine;

public class Enemy_col : MonoBehaviour
{

    private EnemyColor _enemyColor;

    void Awake()
    {
        _enemyColor = GetComponentInParent<EnemyColor>();
    }

    void OnTriggerEnter2D(Collider2D col)
    {

        if (col != null)
        {

            if (col.tag == Shared.SoldierColor() && col.GetComponent<SoldierColor>() != null)
            {
                SoldierColor sc = col.GetComponent<SoldierColor>();
                if (sc.TargetTrans == null)
                {
                    sc.TargetTrans = _enemyColor.transform;
                }
            }
        }
    }
    /// <summary>
    /// Stay repeats the check, so a soldier that loses its target while still overlapping picks
    /// this enemy again.
    /// </summary>
    void OnTriggerStay2D(Collider2D col)
    {

        if (col != null)
        {

            if (col.tag == Shared.SoldierColor() && col.GetComponent<SoldierColor>() != null)
            {
                SoldierColor sc = col.GetComponent<SoldierColor>();
                if (sc.TargetTrans == null)
                {
                    sc.TargetTrans = _enemyColor.transform;
                }
            }
        }
    }
}
