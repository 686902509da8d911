/*
 * Spins a boss around the GameManager's position until its hp reaches zero. BossSetting has to set
 * isLive before the first frame of the coroutine started in Start, or the loop exits at once.
 */
using UnityEngine;
using System.Collections;

public class EnemyBoss : MonoBehaviour {

	public bool UpDown;
	Vector3 targetVec;
	int hp;
	bool isLive;

	void Start()
	{
		StartCoroutine (E_move ());
	}



	public void BossSetting(int hp, int type)
	{
		this.hp = hp;
		this.isLive = true;
	}

	IEnumerator E_move()
	{
		while (isLive.Equals(true)) {
			yield return null;
			// The integer Random.Range picks 1 to 4 degrees each frame, so the orbit speed varies
			// frame to frame.
			transform.RotateAround (Singleton<GameManager>.Instance.transform.position, Vector3.forward, Random.Range (1, 5));

			if (hp <= 0) {
				isLive = false;
			}
		}
	}
}
