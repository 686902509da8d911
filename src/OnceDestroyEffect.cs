/*
 * Destroys its GameObject lifeTime seconds after Start.
 */
using UnityEngine;

public class OnceDestroyEffect : MonoBehaviour {

	public float lifeTime;

	void Start()
	{
		GameObject.Destroy (this.gameObject, lifeTime);
	}
}
