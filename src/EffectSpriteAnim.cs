/*
 * Plays a UI sprite animation once per enable. A coroutine polls every frame until the last frame
 * is shown, then Reset rewinds to frame 0 and deactivates the object so it can be reused.
 */
using UnityEngine;
using System.Collections;

public class EffectSpriteAnim : MonoBehaviour {

	public UI2DSpriteAnimation UIspriteAnim;
	public Transform _ParentTrans;
	public float time;
	// Use this for initialization
	void Awake () {
	
		UIspriteAnim = GetComponent<UI2DSpriteAnimation>();
		T_ObjPool _Poolbundle = GetComponentInParent<T_ObjPool>();

		if (_Poolbundle != null) {
			_ParentTrans = _Poolbundle.transform;
		}
	}
	
	void OnEnable()
	{
		UIspriteAnim.frameIndex = 0;

		StartCoroutine (E_anim ());
	}

	IEnumerator E_anim()
	{
		// This waits for the exact last index. An animation that loops back before that frame is
		// polled would never hit it.
		while(UIspriteAnim.frameIndex != UIspriteAnim.frames.Length-1)
		{
			yield return null;
		}

		Reset ();
	}

	public void Reset()
	{
		UIspriteAnim.frameIndex = 0;
		this.gameObject.SetActive (false);
	}
}
