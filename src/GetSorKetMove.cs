/*
 * Pickup effect for a socket stone. Each enable restarts its scale and position tweens, waits out
 * the scale tween, then moves the object with iTween at speed 2 to the socket view at TargetIndex.
 */
using UnityEngine;
using System.Collections;

public class GetSorKetMove : MonoBehaviour {

	TweenScale _ts;
	TweenPosition _tp;
	float duration;
	public int TargetIndex;

	void Awake()
	{
		_ts = transform.GetComponent<TweenScale> ();
		_tp = transform.GetComponent<TweenPosition> ();
	}

	void OnEnable()
	{
		_ts.ResetToBeginning ();
		_tp.ResetToBeginning ();
		_ts.enabled = true;
		_tp.enabled = true;

		// The wait length is read from the scale tween, so the move only begins after the pop-in
		// finishes.
		duration = _ts.duration;

		StartCoroutine (E_Move ());
	}

	IEnumerator E_Move()
	{

		yield return new WaitForSeconds (duration);

		// TargetIndex must be a valid index into the UI root's SorketViewList.
		Transform TargetTrans = Singleton<GameManager> .Instance._uiRoot.SorketViewList [TargetIndex].transform;
	

		float endX = TargetTrans.position.x;
		float endY = TargetTrans.position.y;
		float startX = this.transform.position.x;
		float startY = this.transform.position.y;

		float offsetY = (endY - startY) / Random.Range(2f, 3f);

		Vector3[] paths = new Vector3[2];
		paths[0] = TargetTrans.position;
		paths[1] = TargetTrans.transform.position;

		Hashtable hash = new Hashtable();
		// iTween sends the callback names as messages to this object, so any handlers have to be
		// on a script attached to it.
		hash.Add("speed", 2);
		hash.Add("path", paths);
		hash.Add("easetype", iTween.EaseType.linear);
		hash.Add("onstart", "OnItweenStart");
		hash.Add("onupdate", "OnItweenUpdate");
		hash.Add("oncomplete", "OnItweenEnd");

		iTween.MoveTo(this.gameObject, hash);
	}
}
