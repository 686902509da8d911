/*
 * Flies this object from the Color_Boss's position to TargetPos along a two-point iTween path.
 */
using System.Collections;
using UnityEngine;

public class EnemySoul : MonoBehaviour
{

	public Color_Boss TargetTrans;
	public Vector3 TargetPos;

	public void MoveToTarget()
	{
		this.transform.position = TargetTrans.transform.position;
		float _TargetPosX = TargetPos.x;
		float _TargetPosY = TargetPos.y;

		float _StartPosX = this.transform.position.x;
		float _StartPosY = this.transform.position.y;

		// The bend point sits a third to a half of the vertical distance toward the target, at a
		// random X kept 0.2 inside the span. iTween calls the callbacks by method name, so
		// renaming those methods breaks them.
		float _PosY = (_TargetPosY - _StartPosY) / Random.Range(2f, 3f);

		Vector3[] path = new Vector3[2];
		path[0] = new Vector3(Random.Range(_StartPosX + 0.2f, _TargetPosX - 0.2f), _StartPosY + _PosY, 0);
		path[1] = TargetPos;

		Hashtable ht = new Hashtable();

		ht.Add("speed", 1);
		ht.Add("path", path);
		ht.Add("easetype", iTween.EaseType.linear);
		ht.Add("onstart", "OnItweenStart");
		ht.Add("onupdate", "OnItweenUpdate");
		ht.Add("oncomplete", "OnItweenEnd");

		iTween.MoveTo(this.gameObject, ht);
	}

	void OnItweenStart()
	{
	}
	/// <summary>
	/// Soul 애니메이션 Update Function
	/// </summary>
	void OnItweenUpdate()
	{

	}
}
