/*
 * Relays child-collider triggers: hands the parent SoldierColor an "Enemy"-tagged collider as
 * target, only while it has none.
 */
using UnityEngine;

public class SoldierColor_Col : MonoBehaviour {

	public SoldierColor _Soldier;

	void Awake() {
		_Soldier = GetComponentInParent<SoldierColor>();
	}
		
	void OnTriggerEnter2D (Collider2D col) {
		if (col != null && col.tag == "Enemy" && _Soldier.TargetTrans == null) {
			_Soldier.TargetTrans = col.transform;
		}
	}

	void OnTriggerStay2D (Collider2D col) {
		// Stay repeats the check, so a target is picked up after the previous one clears.
		if (col != null && col.tag == "Enemy" && _Soldier.TargetTrans == null) {
			_Soldier.TargetTrans = col.transform;
		}
	}
}
