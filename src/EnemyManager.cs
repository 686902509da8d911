/*
 * Runs the enemy spawning for each wave and tracks the live enemies until the wave is cleared.
 * GameStart derives a pattern, an enemy count and a cycle count from GameManager's wave number,
 * then starts E_CreateEnemy. That coroutine either launches one spawn coroutine (directly or
 * through the child CreateEnemy_Way spawners), or, on boss waves, spawns a boss and then periodic
 * minions until play stops. Enemies this class spawns come from CreateEnemyObject and are listed
 * in _enemys. DestroyEnemy removes each one, updates the dead-count label and calls GameClear when
 * the list is empty and isCreate is false, or at once when the boss dies. Because isCreate,
 * _totalCount, DeadCount, _CreateTime and BossTrans are shared between coroutines, their reset
 * order matters.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public class EnemyManager : MonoBehaviour
{
	public Transform[] UpEnemyBossTrans;
	public Transform[] DownEnemyBossTrans;

	public Transform _enemyTrans;
	public EnemyColor _Ec;

	/// <summary>
	/// Live enemies of the current wave. The search helpers and destroy methods iterate this list,
	/// and an empty list is one of the two conditions for clearing the wave.
	/// </summary>
	public List<EnemyColor> _enemys = new List<EnemyColor>();

	/// <summary>
	/// Patterns address the spawners by index: 0–2 for the three-spawner patterns and 3 and 4 for
	/// the width spawn. Reordering the children changes which spawner fires.
	/// </summary>
	public CreateEnemy_Way[] _StartTrans;

	private int _enemyCount;

	private float _loadingTime;
	private float _CreateTime;

	private bool doublePattern;
	private int _createIndexCount;
	private int _enemyCreateCount;
	/// <summary>
	/// Total enemies expected this wave, shown as the denominator of the dead-count label.
	/// E_CreateEnemy resets it for each non-boss wave.
	/// </summary>
	private int _totalCount;

	/// <summary>
	/// True while a spawn coroutine is still producing enemies. DestroyEnemy clears the wave only
	/// when this is false, so killing every enemy spawned so far does not end a wave mid-spawn.
	/// </summary>
	bool isCreate = false;

	public int BossMaxHp;
	/// <summary>
	/// Set by BossEnemyCreate and cleared by AllDestroyEnemy. While it is set, E_NormalCreateEnemy
	/// spawns at the boss's position with a 0.2 s interval.
	/// </summary>
	private Transform BossTrans;

	/// <summary>
	/// Kills this wave, counted for every listed enemy passed to DestroyEnemy, the boss included.
	/// CreateEnemySetting resets it.
	/// </summary>
	int DeadCount = 0;

	void Awake()
	{
		_StartTrans = GetComponentsInChildren<CreateEnemy_Way>();

		doublePattern = false;
	}

	void Start()
	{
		// _CreateTime starts at 0.1 s between spawns.
		_loadingTime = 5f;
		_enemyCount = 10;
		_CreateTime = 0.1f;
	}

	#region - EnemyCreateSetting

	/// <summary>
	/// Entry point for a wave; each call starts another E_CreateEnemy coroutine.
	/// </summary>
	public void GameStart()
	{
		CreateEnemySetting();
	}

	/// <summary>
	/// On waves that are not multiples of 10, starts at a random spawner and, for each of
	/// _createIndexCount steps, advances the index and warns that spawner. Index 3 jumps to 5, 4
	/// moves to 5, every other index moves up one, and 7 or more wraps to 0. A start of 2 warns 3,
	/// 5, 6, 0 in four steps, so no step lands on spawner 4.
	/// </summary>
	public void EnemyWarning()
	{
		int index = 0;
		if (Singleton<GameManager>.Instance.wave % 10 != 0)
		{

			index = UnityEngine.Random.Range(0, _StartTrans.Length);
			for (int i = 0; i < _createIndexCount; i++)
			{

				if (index == 3)
				{
					index += 2;
				}
				else if (index == 4)
				{
					index += 1;
				}
				else
				{
					index += 1;
				}

				if (index >= 7)
				{
					index = 0;
				}
				_StartTrans[index].Warning();
			}
		}
	}

	/// <summary>
	/// Picks the count from the wave's position in its decade. Multiples of 10 keep 30 and other
	/// multiples of 5 give 4. Otherwise remainder 1–2 gives 20, 3–4 gives 40, 6 gives 60, 7–8 gives
	/// 80 and 9 gives 90, so wave 13 gives 40.
	/// </summary>
	int GetEnemyCount()
	{
		int a = Singleton<GameManager>.Instance.wave % 5;
		int _ecount = 30;
		if (a == 0)
		{
			if (Singleton<GameManager>.Instance.wave % 10 == 0)
			{
			}
			else
			{
				_ecount = 4;
			}
		}
		else
		{
			a = Singleton<GameManager>.Instance.wave % 10;
			if (a <= 2)
			{
				_ecount = 20;
			}
			else if (a <= 4)
			{
				_ecount = 40;
			}
			else if (a <= 6)
			{
				_ecount = 60;
			}
			else if (a <= 8)
			{
				_ecount = 80;
			}
			else if (a == 9)
			{
				_ecount = 90;
			}
		}

		return _ecount;
	}

	/// <summary>
	/// Uses the remainder of the wave by 5, which is 1 to 4 outside multiples of 5. Remainders 1–2
	/// give 4 cycles, 3–4 give 6, and multiples of 5 give 1. Wave 13 (remainder 3) gives 6 cycles,
	/// which E_CreateEnemy turns into a total of 90.
	/// </summary>
	int GetCycleCount()
	{
		int a = Singleton<GameManager>.Instance.wave % 5;
		int cycleCount = 1;
		if (a == 0)
		{
			if (Singleton<GameManager>.Instance.wave % 10 == 0)
			{
			}
			else
			{
				cycleCount = 1;
			}
		}
		else
		{

			if (a <= 2)
			{
				cycleCount = 4;
			}
			else if (a <= 4)
			{
				cycleCount = 6;
			}
			else if (a <= 6)
			{
				cycleCount = 8;
			}
			else if (a <= 8)
			{
				cycleCount = 10;
			}
			else if (a == 9)
			{
				cycleCount = 12;
			}
		}
		return cycleCount;
	}

	/// <summary>
	/// Multiples of 10 pick boss pattern 8, and other multiples of 5 pick pattern 7. Odd remainders
	/// by 5 (1, 3) pick the plain stream 1. Even remainders (2, 4) pick 2 to 5 at random, because
	/// Random.Range's integer upper bound is exclusive.
	/// </summary>
	int GetWavePattern()
	{
		int a = Singleton<GameManager>.Instance.wave % 5;

		int pattern = 1;
		if (a == 0)
		{
			if (Singleton<GameManager>.Instance.wave % 10 == 0)
			{
				pattern = 8;
			}
			else
			{
				pattern = 7;
			}
		}
		else
		{
			if (a % 2 == 1)
			{

				pattern = 1;
			}
			else
			{
				pattern = UnityEngine.Random.Range(2, 6);
			}
		}
		return pattern;
	}

	/// <summary>
	/// 웨이브당 얼마나 생성할지, 생성 패턴 ,쿨타임 설정
	/// </summary>
	void CreateEnemySetting()
	{

		int t_wavePattern = GetWavePattern();

		int t_EnemyCount = GetEnemyCount();
		int t_cycleCount = GetCycleCount();

		// Reset before the coroutine starts, because a non-boss E_CreateEnemy shows the label with
		// 0 dead straight away.
		DeadCount = 0;
		StartCoroutine(E_CreateEnemy(t_wavePattern, t_EnemyCount, t_cycleCount));
	}

	/// <summary>
	/// isCreate stays true while this runs so DestroyEnemy does not clear the wave before spawning
	/// starts; non-boss patterns run as separate coroutines that reset the flag when their spawning
	/// ends, and the boss wave resets it on exit.
	/// </summary>
	IEnumerator E_CreateEnemy(int wavePattern, int enemyCount, int cycleCount)
	{
		isCreate = true;
		if (wavePattern != 8){
			// Reset before the pattern coroutine starts. StartCoroutine runs a coroutine up to its
			// first yield at once, so E_NormalWave has already added its count by the time the
			// lines below read _totalCount.
			_totalCount = 0;
			switch (wavePattern)
			{
				case 1:
					StartCoroutine(E_NormalCreateEnemy(enemyCount));
					break;
				case 2:
					StartCoroutine(E_CreateUnityEnemy(cycleCount, 10f));
					break;
				case 3:
					StartCoroutine(E_CreateLineEnemy(cycleCount, UnityEngine.Random.Range(0.02f, 0.04f)));
					break;
				case 4:
					// - OnTop
					StartCoroutine(E_CreateOnTopEnemy(cycleCount));
					break;
				case 5:
					StartCoroutine(E_CreateUnityEnemy(cycleCount, 30f));
					break;
				case 6:
					StartCoroutine(E_CreateLineEnemy(cycleCount, 0.08f));
					break;
				case 7:
					StartCoroutine(E_NormalWave(enemyCount));
					break;
			}
			float _GameTimer = 0f;
			int _allCount = 0;

			// Pattern 1 spawns exactly enemyCount and pattern 7 counts its big enemies itself; the
			// others are counted as 15 per cycle, so with 4 cycles the label shows 60.
			if (wavePattern == 1)
			{
				_totalCount += enemyCount;
			}
			else if (wavePattern != 7)
			{
				/// 스폰  마리
				_totalCount += (cycleCount * 15);
			}

			// Shows the label at 0 of the total; DestroyEnemy updates it on each kill.
			Singleton<GameManager>.Instance._uiRoot.enemyCount_label.gameObject.SetActive(true);
			Singleton<GameManager>.Instance.EnemyDeadCountView(0, _totalCount);
			yield break;
		}
		else
		{
			// Boss wave: the boss effect plays for 2 seconds, and the boss spawns only if the game
			// is still running afterwards.
			Singleton<GameManager>.Instance._uiRoot.BossEffect(true);
			yield return new WaitForSeconds(2f);
			Singleton<GameManager>.Instance._uiRoot.BossEffect(false);
			if (Singleton<GameManager>.Instance.isPlay == true)
			{
				BossEnemyCreate();

				float _Time = 0f;
				float _maxTime = 10f;

				int _count = 20;
				int _Cycle = 1;
				// Runs every frame for as long as play continues. isCreate therefore stays true
				// for the whole boss fight, and only the boss's own death (DestroyEnemy with type
				// true) clears the wave.
				while (Singleton<GameManager>.Instance.isPlay.Equals(true))
				{
					yield return null;
					// The timer advances in game-speed-scaled seconds.
					_Time += Time.deltaTime * Singleton<GameManager>.Instance.GameSpeed;

					if (_Time > _maxTime)
					{
						int spawnCount;
						// Minions per burst by wave tier, with an exclusive upper bound. Wave 45
						// gives 4 to 11; waves 51 to 60 give 6 to 11.
						if (Singleton<GameManager>.Instance.wave > 70)
						{
							spawnCount = UnityEngine.Random.Range(5, 10);
						}
						else if (Singleton<GameManager>.Instance.wave > 60)
						{
							spawnCount = UnityEngine.Random.Range(5, 10);
						}
						else if (Singleton<GameManager>.Instance.wave > 50)
						{
							spawnCount = UnityEngine.Random.Range(6, 12);
						}
						else if (Singleton<GameManager>.Instance.wave > 40)
						{
							spawnCount = UnityEngine.Random.Range(4, 12);
						}
						else if (Singleton<GameManager>.Instance.wave > 30)
						{
							spawnCount = UnityEngine.Random.Range(4, 12);
						}
						else
						{
							spawnCount = UnityEngine.Random.Range(5, 12);
						}

						StartCoroutine(E_NormalCreateEnemy(spawnCount));

						// The roll is 0–99, so values 61–99 (39 of 100) add a width spawn on
						// spawners 3 and 4.
						int roll = UnityEngine.Random.Range(0, 100);

						if (roll > 60)
						{
							StartCoroutine(E_CreateWidthEnemy(2));
						}

						_Time = 0f;

						_count += 10;
						_Cycle += UnityEngine.Mathf.Clamp(++_Cycle, 1, 3);
						// _maxTime cycles 10, 20, 30 and back to 10 once it reaches 35 (40 becomes
						// 10). Bursts therefore come after 10, 20, then 30 scaled seconds and
						// repeat.
						_maxTime += 10;
						if (_Cycle >= 3)
						{
							_Cycle = 1;
						}
						if (_count >= 50)
						{
							_count = 30;
						}
						if (_maxTime >= 35)
						{
							_maxTime = 10f;
						}
					}
				}
			}
		}
		// Only the boss branch reaches this line, after play stops; non-boss patterns leave
		// isCreate to their own coroutines.
		isCreate = false;
	}

	/// <summary>
	/// 보스 생성
	/// </summary>
	void BossEnemyCreate()
	{
		// Takes an enemy from CreateEnemyObject and makes it the boss with 50 times the wave hp.
		// BossMaxHp feeds the progress bar, and BossTrans makes later minion bursts spawn from the
		// boss.
		BossMaxHp = 0;

		EnemyColor _mNormal = CreateEnemyObject();

		_mNormal.isBoss = true;
		_mNormal.hp = Singleton<GameManager>.Instance.Battle_Action.EnemyWaveHp() * 50;
		Debug.Log("Boss Hp : " + _mNormal.hp);
		BossMaxHp = _mNormal.hp;
		BossTrans = _mNormal.transform;
		Singleton<GameManager>.Instance._uiRoot.BossProgressBar(BossMaxHp);

		// X starts in -360..359, and half the time it is pushed out to plus or minus half the
		// screen width, keeping its sign. The local Y ends at 640.
		int randomPosX = UnityEngine.Random.Range(-360, 360);
		int randomPosY = UnityEngine.Random.Range(-640, 640);

		int Width = Screen.width / 2;
		int Height = Screen.height / 2;

		if (UnityEngine.Random.Range(0, 2) == 0)
		{
			if (randomPosX >= 0)
			{
				randomPosX = Width;
			}
			else
			{
				randomPosX = -Width;
			}
		}
		else
		{
			if (randomPosY >= 0)
			{
				randomPosY = Height;
			}
			else
			{
				randomPosY = -Height;
			}
		}

		randomPosY = 640;
		Vector3 StartPos = new Vector3(randomPosX, randomPosY, 0f);
		_mNormal.transform.localPosition = StartPos;
	}
	#endregion
	/// <summary>
	/// 노말 EnemyCreate
	/// </summary>
	/// <returns></returns>
	IEnumerator E_NormalWave(int enemycount)
	{
		// Spawns 2 enemies up to wave 20, 3 up to wave 40 and 4 beyond, each with ten times the
		// wave hp and type 3. They are placed left to right from local X -100 in steps of 100 at Y
		// 600, _CreateTime apart; wave 25 places them at -100, 0 and 100.
		isCreate = true;

		int randomPosX = -100;

		int count = 0;
		if (Singleton<GameManager>.Instance.wave > 40)
		{
			count = 4;
		}
		else if (Singleton<GameManager>.Instance.wave > 30)
		{
			count = 3;
		}
		else if (Singleton<GameManager>.Instance.wave > 20)
		{
			count = 3;
		}
		else if (Singleton<GameManager>.Instance.wave > 10)
		{
			count = 2;
		}
		else
		{
			count = 2;
		}
		_totalCount += count;

		for (int i = 0; i < count; i++)
		{
			EnemyColor _mNormal = CreateEnemyObject();

			_mNormal.hp = Singleton<GameManager>.Instance.Battle_Action.EnemyWaveHp() * 10;
			_mNormal.isBoss = false;
			_mNormal.type = 3;

			Vector3 StartPos = new Vector3(randomPosX, 600f, 0f);
			_mNormal.transform.localPosition = StartPos;
			randomPosX += 100;
			// The enemy just placed stays; only further spawns stop once play ends.
			if (!Singleton<GameManager>.Instance.isPlay)
			{
				break;
			}
			yield return new WaitForSeconds(_CreateTime);
		}

		isCreate = false;

	}

	IEnumerator E_NormalCreateEnemy(int enemycount)
	{
		isCreate = true;

		int VerWave = (Singleton<GameManager>.Instance.wave / 10);

		// The spread grows by 50 per full decade of waves and is clamped to 50..300. Wave 35 gives
		// 150, so X is drawn from -150..149.
		int posXRange = UnityEngine.Mathf.Clamp((VerWave * 50), 50, 300);
		int RandomPosX = 0;

		// _CreateTime is a shared field, so this interval also applies to a later E_NormalWave
		// until AllDestroyEnemy restores 0.1.
		if (BossTrans != null)
		{
			_CreateTime = 0.2f;
		}
		else
		{
			_CreateTime = 0.1f;
		}

		for (int i = 0; i < enemycount; i++)
		{
			EnemyColor _mNormal = CreateEnemyObject();

			_mNormal.hp = Singleton<GameManager>.Instance.Battle_Action.EnemyWaveHp() * UnityEngine.Random.Range(1, 3);
			_mNormal.hp = Singleton<GameManager>.Instance.Battle_Action.EnemyWaveHp();
			_mNormal.isBoss = false;
			_mNormal.type = 0;

			// During a boss fight minions appear at the boss, with a pooled 150×150 double-unit
			// sprite placed on it. Otherwise they enter from a random X at local Y 600.
			if (BossTrans != null)
			{
				_mNormal.transform.position = BossTrans.position;

				GameObject _double = Singleton<GameManager>.Instance.pool_bundle.Get_DoubleUnit();
				UI2DSprite _sprite = _double.GetComponent<UI2DSprite>();
				_sprite.width = 150;
				_sprite.height = 150;

				_double.transform.position = BossTrans.position;
				_double.transform.localScale = new Vector3(1f, 1f, 1f);
			}
			else
			{
				RandomPosX = UnityEngine.Random.Range(-posXRange, posXRange);
				Vector3 StartPos = new Vector3(RandomPosX, 600f, 0f);
				_mNormal.transform.localPosition = StartPos;
			}

			if (!Singleton<GameManager>.Instance.isPlay)
			{
				break;
			}
			yield return new WaitForSeconds(_CreateTime);
		}
		isCreate = false;
	}




	#region - Unity Enemy Pattern

	/// <summary>
	/// Uses spawners 0, 1, 2 (the skip after 3 never matters in three steps) and then waits until
	/// no spawner is still creating.
	/// </summary>
	IEnumerator E_CreateUnityEnemy(int _cycleCount, float distance)
	{
		int CurrentIndex = 0;
		isCreate = true;
		for (int i = 0; i < 3; i++)
		{
			if (!Singleton<GameManager>.Instance.isPlay)
			{
				break;
			}
			// The distance argument is 10 for pattern 2 and 30 for pattern 5.
			_StartTrans[CurrentIndex].CreateUnityEnemy(_cycleCount, distance);
			CurrentIndex++;

			if (CurrentIndex == 3)
			{
				CurrentIndex += 2;
			}
			else if (CurrentIndex == 4)
			{
				CurrentIndex += 1;
			}
			else if (CurrentIndex > 7)
			{
				CurrentIndex = 0;
			}

		}

		while (_StartTrans.Any(t => t.isCreate))
		{
			yield return null;
		}
		isCreate = false;
	}

	#endregion

	#region - Line Enemy Pattern
	/// ▼ 큐브 하나씩 연결해서 움직이는 패턴

	IEnumerator E_CreateLineEnemy(int cycleCount, float speed)
	{
		// Starts a line spawn at the given speed on spawners 0, 1 and 2: pattern 3 uses a random
		// 0.02–0.04 and pattern 6 uses 0.08. It then waits until no spawner reports isCreate
		// before releasing the flag that E_CreateEnemy set.
		int CurrentIndex = 0;
		for (int i = 0; i < 3; i++)
		{
			if (!Singleton<GameManager>.Instance.isPlay)
			{
				break;
			}
			_StartTrans[CurrentIndex].CreateLineEnemy(cycleCount, speed);
			CurrentIndex++;
			if (CurrentIndex == 3)
			{
				CurrentIndex += 2;
			}
			else if (CurrentIndex == 4)
			{
				CurrentIndex += 1;
			}
			else if (CurrentIndex > 7)
			{
				CurrentIndex = 0;
			}
		}

		while (_StartTrans.Any(t => t.isCreate))
		{
			yield return null;
		}
		isCreate = false;
	}

	/// <summary>
	/// Boss-wave extra: starts a speed-0 line spawn on spawners 3 and 4 with the cycleCount passed
	/// in (2 from the boss loop), shows their warnings, then clears isCreate once the wait ends.
	/// </summary>
	IEnumerator E_CreateWidthEnemy(int cycleCount)
	{
		int CurrentIndex = 3;
		for (int i = 0; i < 2; i++)
		{
			if (!Singleton<GameManager>.Instance.isPlay)
			{
				break;
			}
			_StartTrans[CurrentIndex].CreateLineEnemy(cycleCount, 0f);
			_StartTrans[CurrentIndex].Warning();

			CurrentIndex++;
		}
		while (_StartTrans[CurrentIndex].isCreate.Equals(true))
		{
			yield return null;
		}
		isCreate = false;
	}

	#endregion

	#region - Dounble Enemy Pattern
	/// <summary>
	/// Pattern 4: walks spawners 0, 1 and 2 as the other patterns do, but calls CreateOnTopEnemy,
	/// then waits for every spawner to finish.
	/// </summary>
	IEnumerator E_CreateOnTopEnemy(int _cycleCount)
	{
		int CurrentIndex = 0;
		for (int i = 0; i < 3; i++)
		{
			if (!Singleton<GameManager>.Instance.isPlay)
			{
				break;
			}
			_StartTrans[CurrentIndex].CreateOnTopEnemy(_cycleCount);
			CurrentIndex++;
			if (CurrentIndex == 3)
			{
				CurrentIndex += 2;
			}
			else if (CurrentIndex == 4)
			{
				CurrentIndex += 1;
			}
			else if (CurrentIndex > 7)
			{
				CurrentIndex = 0;
			}
		}

		while (_StartTrans.Any(t => t.isCreate))
		{
			yield return null;
		}
		isCreate = false;
	}
	#endregion


	/// <summary>
	/// With a nonzero index, only that spawner gets its warning object and a line spawn; index 0
	/// walks spawners 0, 1 and 2 instead. It then waits while the spawner at CurrentIndex is still
	/// creating.
	/// </summary>
	IEnumerator E_CreateLineSpeedEnemy(int cycleCount, float speed, int index)
	{
		isCreate = true;
		int CurrentIndex = index;

		if (index != 0)
		{
			_StartTrans[index].WarningObj.SetActive(true);
			_StartTrans[CurrentIndex].CreateLineEnemy(cycleCount, speed);
		}
		else
		{
			CurrentIndex = 0;
			for (int i = 0; i < 3; i++)
			{
				if (!Singleton<GameManager>.Instance.isPlay)
				{
					isCreate = false;
					break;
				}
				_StartTrans[CurrentIndex].CreateLineEnemy(cycleCount, speed);
				CurrentIndex++;
				if (CurrentIndex == 3)
				{
					CurrentIndex += 2;
				}
				else if (CurrentIndex == 4)
				{
					CurrentIndex += 1;
				}
				else if (CurrentIndex > 7)
				{
					CurrentIndex = 0;
				}
			}

		}

		while (_StartTrans[CurrentIndex].isCreate.Equals(true))
		{
			yield return null;
		}
		isCreate = false;
	}

	#region - Enemy Point
	// - normal attack to near
	public Transform StraightAttack(Transform StartTrans)
	{
		// Returns the nearest other enemy within 10 units (2D distance) of StartTrans, skipping
		// StartTrans itself. With a null StartTrans or nothing in range, it returns the
		// GameManager transform rather than null. An enemy 3 units away beats one 7 units away,
		// and one 12 units away is ignored.
		Transform t_Target = StartTrans;
		Transform t_trans = null;

		float distance = 10f;
		float _Tempdistance = 0f;

		if (StartTrans == null)
		{
			t_trans = Singleton<GameManager>.Instance.transform;
		}
		else
		{
			foreach (EnemyColor t in _enemys)
			{
				if (t.transform != t_Target)
				{
					_Tempdistance = Vector2.Distance(t_Target.transform.position, t.transform.position);
					if (_Tempdistance < distance)
					{
						distance = _Tempdistance;
						t_trans = t.transform;
					}
				}
			}
			if (t_trans == null)
			{
				t_trans = Singleton<GameManager>.Instance.transform;
			}
		}
		return t_trans;
	}
	#endregion

	#region  - EnemyManager - Function

	#region - Destroy / Reset
	/// <summary>
	/// Bullet Collider 충돌시 Destroy
	/// </summary>
	public void DestroyEnemy(EnemyColor enemyColor, bool type)
	{
		// Enemies not in _enemys are ignored, so a second hit on a removed enemy is not counted
		// again. A boss ends the stage only when type is true; with type false it takes the normal
		// path and is removed like any other enemy.
		if (_enemys.Contains(enemyColor))
		{
			DeadCount++;
			if (enemyColor.isBoss && type == true)
			{
				Singleton<GameManager>.Instance.SoundManager.Play(Singleton<GameManager>.Instance.SoundManager.boss_dead, 1f);
				// AllDestroyEnemy clears the list and stops the spawners before GameClear runs.
				AllDestroyEnemy();
				Singleton<GameManager>.Instance.GameClear();
			}
			else
			{
				_enemys.Remove(enemyColor);
				Singleton<GameManager>.Instance.Battle_Action.CreateDeadEffectAnim(enemyColor.transform.position, enemyColor._childSprite.width);
				enemyColor.gameObject.SetActive(false);
				Singleton<GameManager>.Instance.EnemyDeadCountView(DeadCount, _totalCount);
				// The wave clears only once the list is empty and no spawn coroutine holds
				// isCreate.
				if (_enemys.Count == 0 && (!isCreate))
				{
					AllDestroyEnemy();
					Singleton<GameManager>.Instance.GameClear();
				}
			}
		}
	}

	/// <summary>
	/// 전체 Enemy Destroy
	/// </summary>
	public void AllDestroyEnemy()
	{
		// Plays the death effect on every listed enemy and hides it, then empties the list. It
		// also stops every spawner's coroutines and resets their flags, and restores BossTrans,
		// _CreateTime and isCreate so the next wave spawns normally.
		foreach (EnemyColor t in _enemys)
		{

			if (_enemys.Contains(t))
			{
				Singleton<GameManager>.Instance.Battle_Action.CreateDeadEffectAnim(t.transform.position, t._childSprite.width);
				t.gameObject.SetActive(false);
			}
		}
		_enemys.Clear();
		for (int i = 0; i < _StartTrans.Length; i++)
		{
			_StartTrans[i].StopAllCoroutines();
			_StartTrans[i].isCreate = false;
		}

		if (_enemys.Count > 0)
		{
			foreach (EnemyColor t in _enemys)
			{

				if (_enemys.Contains(t))
				{
					Singleton<GameManager>.Instance.Battle_Action.CreateDeadEffectAnim(t.transform.position, t._childSprite.width);
					t.gameObject.SetActive(false);
				}
			}
		}

		if (BossTrans != null)
		{
			BossTrans = null;
		}

		_CreateTime = 0.1f;
		isCreate = false;
	}


	/// <summary>
	/// ReTargetting if it is dead
	/// </summary>
	public void ResetEnemy(EnemyColor _ec)
	{
		// Removes the enemy as DestroyEnemy's normal path does, but without counting a kill,
		// updating the label or checking for a wave clear.
		if (_enemys.Contains(_ec))
		{
			Singleton<GameManager>.Instance.Battle_Action.CreateDeadEffectAnim(_ec.transform.position, _ec._childSprite.width);
			_ec.gameObject.SetActive(false);
			_enemys.Remove(_ec);
		}
	}
	#endregion

	#region - Find By Target Tracking
	/// <summary>
	/// Every enemy whose target is this player gets the nearest player from PM.ClosePlayer instead.
	/// </summary>
	public void ReTargetting(Player _player)
	{
		foreach (EnemyColor t in _enemys)
		{
			if (t._targetTrans == _player.transform)
			{
				t._targetTrans = Singleton<GameManager>.Instance.PM.ClosePlayer(t.transform);
			}
		}
	}

	/// <summary>
	/// Coin or Enemy추적 함수
	/// </summary>
	public Transform GetEnemy(Transform _SoldierTrans)
	{
		// Only enemies closer than 0.1 units qualify, so this returns the nearest enemy
		// practically on top of the soldier, or null.
		Transform reTrans = null;
		float distance = 0f;
		float nearestDistance = 10f;
		// 솔져 주위 가까운 적 찾아가기.
		foreach (EnemyColor t in _enemys)
		{
			distance = Vector2.Distance(t.transform.position, _SoldierTrans.transform.position);
			if (distance < 0.1f && distance < nearestDistance)
			{
				nearestDistance = distance;
				reTrans = t.transform;
			}
		}
		return reTrans;
	}
	/// <summary>
	/// Returns the nearest enemy within 10 units of Startpos by 2D distance, or null when none is
	/// that close.
	/// </summary>
	public Transform GetEnemyFromPlayer(Vector3 Startpos)
	{
		Transform reTrans = null;
		float distance = 0f;
		float nearestDistance = 10f;
		// 솔져 주위 가까운 적 찾아가기.
		foreach (EnemyColor t in _enemys)
		{
			distance = Vector2.Distance(t.transform.position, Startpos);
			if (distance < nearestDistance && distance < nearestDistance)
			{
				nearestDistance = distance;
				reTrans = t.transform;
			}
		}
		return reTrans;
	}
	#endregion

	#endregion
	/// <summary>
	/// Every spawn in this class goes through here, so each pooled enemy is listed in _enemys and
	/// visible to the destroy and search methods. Its scale is set to 1 each time it leaves the
	/// pool.
	/// </summary>
	private EnemyColor CreateEnemyObject()
	{
		GameObject _tempObject = Singleton<GameManager>.Instance.pool_bundle.GetEnemy();
		_tempObject.transform.localScale = new Vector3(1f, 1f, 1f);

		EnemyColor enemy = _tempObject.GetComponent<EnemyColor>();

		_enemys.Add(enemy);

		return enemy;
	}
}
