/*
 * Spawner placed on one enemy entry point. Each public Create method starts a coroutine that draws
 * enemies from the shared pool and registers them with the enemy manager. The shared isCreate flag
 * lets only one wave run per spawner at a time, and later calls are ignored until it clears. Every
 * wave stops early on game over. Otherwise it runs its pattern cycleCount times, and a count of
 * zero or less still runs one cycle because count is checked after the decrement.
 */
using UnityEngine;
using System.Collections;

public class CreateEnemy_Way : MonoBehaviour {

	public GameObject WarningObj;
	public bool isCreate;
	int count = 0;

	public void Warning()
	{
		WarningObj.SetActive(true);
	}

	/// <summary>
	/// count is reset only when a new wave starts, so a running wave keeps its cycles.
	/// </summary>
	public void CreateLineEnemy(int cycleCount, float speed)
	{
		if (!isCreate) {
			count = 0;
			StartCoroutine (E_CreateLine (cycleCount, speed));
		}
	}

	/// <summary>
	/// Each cycle spawns five enemies at the spawner, 0.5 s apart. Cycles are 1 s apart, so one
	/// cycle takes about 3.5 s.
	/// </summary>
	IEnumerator E_CreateLine( int cycleCount, float speed)
	{
		isCreate = true;
		float _distance = Singleton<GameManager>.Instance.Battle_Action.EnemyWaveHp() / 30;
		float enemySpeed = speed;

		count = cycleCount;

		while (true) {



			if (Singleton<GameManager>.Instance.isGameOver) {
				isCreate = false;
				break;
			}

			for (int i = 0; i < 5; i++) {
				EnemyColor _enemy = CreateEnemyObject ();
				_enemy.transform.position = this.transform.position;
				_enemy.hp = Singleton<GameManager>.Instance.Battle_Action.EnemyWaveHp ();
				_enemy.isBoss = false;
				_enemy.type = 1;

				// A positive speed is added to the enemy's own speed, and zero or negative values
				// leave it unchanged.
				if (enemySpeed > 0) {
					_enemy.speed += enemySpeed;
				}
				yield return new WaitForSeconds (0.5f);
			}
			count--;
			if (count <= 0) {
				break;
			}
			yield return new WaitForSeconds (1f);
		}

		isCreate = false;
	}

	public void CreateUnityEnemy(int _cycleCount ,float distance)
	{



		if (!isCreate) {
			StartCoroutine (E_UnityCreate (_cycleCount, distance));
		}
	}

	/// <summary>
	/// Each cycle spawns five enemies at once in a plus shape around the spawner: one in the centre
	/// and one above, right, below and left. Cycles are 3 s apart.
	/// </summary>
	IEnumerator E_UnityCreate(int _cycleCount,float distance)
	{
		isCreate = true;
		count = _cycleCount;

		float x = 0;
		float y = 0;

		int offset = 0;

		while (true) {

			if (Singleton<GameManager>.Instance.isGameOver) {
				isCreate = false;
				break;
			}

			for (int i = 0; i < 5; i++) {
				EnemyColor _enemy = CreateEnemyObject ();



				_enemy.hp = Singleton<GameManager>.Instance.Battle_Action.EnemyWaveHp ();
				_enemy.isBoss = false;
				_enemy.type = 0;


				Transform parentTr = _enemy.transform.parent;
				// The enemy is briefly made a child of the spawner so its offset is set in the
				// spawner's local space, then its original parent is put back.
				_enemy.transform.parent = this.transform;
				_enemy.transform.localPosition = Vector2.zero;

				// The spacing is recomputed from each enemy's hp. Hp 300 gives 300/30 + 50 = 60
				// units from the centre.
				distance = (_enemy.hp / 30) + 50;


				// Because i runs from 0 to 4, offset equals i and each case is used exactly once
				// per cycle.
				offset = i % 5;
				switch (offset) {
				case 0:

					x = 0f;
					y = 0f;

					break;
				case 1:

					x = 0f;
					y = distance;

					break;
				case 2:

					x = distance;
					y = 0;
					break;
				case 3:

					x = 0f;
					y = -distance;
					break;
				case 4:
					x = -distance;
					y = 0f;
					break;
				}
			
				_enemy.transform.localPosition = new Vector2 (x, y);
				_enemy.transform.parent = parentTr;

			}
			count--;
			if (count <= 0) {
				break;
			}
			yield return new WaitForSeconds (3f);
		}
		isCreate = false;
	}

	public void CreateOnTopEnemy(int cycleCount)
	{
		if (!isCreate) {
			StartCoroutine (E_CreateOnTopEnemy (cycleCount));
		}
	}

	/// <summary>
	/// Each cycle makes one central enemy with seven times the wave hp, plus four normal-hp enemies
	/// 40 units around it. The offsets are set in the central enemy's local space, so they follow
	/// its rotation and scale.
	/// </summary>
	IEnumerator E_CreateOnTopEnemy(int cycleCount)
	{
		count = cycleCount;
		isCreate = true;

		while (true) {

			if (Singleton<GameManager>.Instance.isGameOver) {
				isCreate = false;
				break;
			}

			EnemyColor _mBoss = CreateEnemyObject ();

			_mBoss.transform.position = this.transform.position;
			_mBoss.hp = Singleton<GameManager>.Instance.Battle_Action.EnemyWaveHp () *7;
			_mBoss.isBoss = false;
			_mBoss.type = 0;

			float x = 0;
			float y = 0;
			float distance = 40;

			for (int i = 0; i < 4; i++) {
				// Game over during the ring stops only the remaining escorts, and the outer check
				// then ends the wave.
				if (Singleton<GameManager>.Instance.isGameOver) {
					break;
				}
				EnemyColor _enemy = CreateEnemyObject ();

				_enemy.hp = Singleton<GameManager> .Instance.Battle_Action.EnemyWaveHp ();
				_enemy.isBoss = false;
				_enemy.type = 0;

				Transform parentTr = _enemy.transform.parent;
				_enemy.transform.parent = _mBoss.transform;
				_enemy.transform.localPosition = Vector2.zero;

				if (i == 0) {
					x = 0;
					y = distance;
				}else if (i == 1){
					x = distance;
					y = 0;
				}else if (i == 2) {
					x = 0;
					y = -distance;
				}else if (i == 3)  {
					x = -distance;
					y = 0;
				}
				_enemy.transform.localPosition = new Vector2 (x, y);
				_enemy.transform.parent = parentTr;

			}
			count--;
			if (count <= 0) {
				break;
			}
			yield return new WaitForSeconds (3f);
		}
		isCreate = false;
	}

	/// <summary>
	/// Takes an enemy from the pool, resets its scale to 1 and adds it to EnemyManager's list. That
	/// list is how spawned enemies are tracked.
	/// </summary>
	EnemyColor CreateEnemyObject()
	{
		GameObject _enemyObj = Singleton<GameManager>.Instance.pool_bundle.GetEnemy ();
		_enemyObj.transform.localScale = new Vector3 (1, 1, 1);

		EnemyColor _mColor = _enemyObj.GetComponent<EnemyColor> ();

		Singleton<GameManager>.Instance.EM._enemys.Add (_mColor);

		return _mColor;
	}
}
