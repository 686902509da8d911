/*
 * Lightning bolt whose two endpoint transforms are placed by PosSetting and which destroys itself
 * lifeTime seconds after Start.
 */
using UnityEngine;

public class Lightning : MonoBehaviour {

	public Transform _StartTrans, _EndTrans;
	public float lifeTime;

	void Start()
	{
		GameObject.Destroy (this.gameObject, lifeTime);


	}

	public void PosSetting(Vector3 StartPos, Vector3 EndPos)
	{
		_StartTrans.position = StartPos;
		_EndTrans.position = EndPos;
	}




}
