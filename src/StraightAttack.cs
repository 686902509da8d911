/*
 * Pooled straight-line attack sprite. Each enable shows the sprite, restarts its fade and
 * schedules this_Disable after lifeTime. this_Disable returns the object to the pool's transform,
 * clears its rotation, hides the sprite and deactivates it.
 */
using UnityEngine;

public class StraightAttack : MonoBehaviour {


	public float lifeTime;

	public GameManager.BulletColor myColor = GameManager.BulletColor.yellow;

	TweenAlpha _ta;

	Transform _ParentTrans;

	UISprite _sprite;
	public int damage;

	void Awake()
	{
		_ta = GetComponent<TweenAlpha> ();	
		_sprite = GetComponent<UISprite> ();
		T_ObjPool _Poolbundle = GetComponentInParent<T_ObjPool>();

		if (_Poolbundle != null) {
			// The pool transform is remembered so this_Disable can re-parent the object there
			// after it was moved under something else.
			_ParentTrans = _Poolbundle.transform;
		}
	}

	void OnEnable()
	{
		Invoke ("this_Disable", lifeTime);

		_sprite.enabled = true;
		_ta.ResetToBeginning ();
		_ta.enabled = true;
	}

	void  this_Disable()
	{
		this.transform.parent = _ParentTrans;
		// Rotation is cleared because SetAngle changes it, and a reused instance would otherwise
		// start at the last angle.
		this.transform.rotation = Quaternion.identity;
		_sprite.enabled = false;
		this.gameObject.SetActive (false);
	}

	void OnTriggerEnter2D(Collider2D col)
	{
		if(col.gameObject.tag == Shared.Enemy() && col.gameObject.GetComponent<EnemyColor> () != null)
		{
			EnemyColor _attackTarget =  col.GetComponent<EnemyColor> ();
		}
		

	}

	/// <summary>
	/// Sets the local rotation, so the final direction also depends on the current parent's
	/// rotation.
	/// </summary>
	public void SetAngle(Quaternion rot)
	{
		this.transform.localRotation = rot;
	}

}
