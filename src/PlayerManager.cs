/*
 * Coordinates the player units. On Awake it gathers the Player, PlayerSlot and Color_LineCreate
 * components under PlayerParent into lists, and later calls loop over those lists to reset, start,
 * heal, retarget or count the players. It keeps one upgrade level per bullet color, which
 * Get_Level reads and Reset sets from a stored upgrade flag. Nearest-player queries scan live,
 * active players within a fixed radius. DeadPlayer chooses between a normal death and a
 * game-ending path; the game-ending path runs as a coroutine that waits one second before calling
 * GameManager.GameOver.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using CodeStage.AntiCheat.ObscuredTypes;

public class PlayerManager : MonoBehaviour
{
	public Color_Grid color_Grid;
	public Transform wayPointTrans;
	public Transform SoldierTrans;
	public Transform PlayerParent;
	public List<Player> myPlayers = new List<Player>();
	public List<PlayerSlot> myPlayerSlots = new List<PlayerSlot>();
	public List<Color_Grid>ColorGrids = new List<Color_Grid>();
	public List<Color_LineCreate>ColorLineList = new List<Color_LineCreate>();
	/// <summary>
	/// Levels start at 1. The properties below turn a stored 0 into 1 when read, but any other
	/// value, negatives included, is returned as set.
	/// </summary>
	private int _red_lv = 1;
	private int _yellow_lv = 1;
	private int _blue_lv = 1;
	private int _green_lv = 1;
	private int _purple_lv = 1;
	private int _orange_lv = 1;
	#region Property
	public int red_lv {
		get {
			if (_red_lv == 0) {
				_red_lv = 1;
			}
			return _red_lv;
		}
		set {
			_red_lv = value;
		}
	}

	public int yellow_lv {
		get {
			if (_yellow_lv == 0) {
				_yellow_lv = 1;
			}
			return _yellow_lv;
		}
		set {
			_yellow_lv = value;
		}
	}

	public int blue_lv {
		get {
			if (_blue_lv == 0) {
				_blue_lv = 1;
			}
			return _blue_lv;
		}
		set {
			_blue_lv = value;
		}
	}

	public int green_lv {
		get {
			if (_green_lv == 0) {
				_green_lv = 1;
			}
			return _green_lv;
		}
		set {
			_green_lv = value;
		}
	}

	public int purple_lv {
		get {
			if (_purple_lv == 0) {
				_purple_lv = 1;
			}
			return _purple_lv;
		}
		set {
			_purple_lv = value;
		}
	}

	public int orange_lv {
		get {
			if (_orange_lv == 0) {
				_orange_lv = 1;
			}
			return _orange_lv;
		}
		set {
			_orange_lv = value;
		}
	}
	#endregion
	/// <summary>
	/// GetComponentsInChildren without arguments skips inactive objects and returns results in
	/// hierarchy order. Only components active at Awake are registered, and PlayerSetting depends
	/// on that slot order.
	/// </summary>
	void Awake()
	{
		Player[] players = PlayerParent.GetComponentsInChildren<Player>();
		PlayerSlot[] Slots = PlayerParent.GetComponentsInChildren<PlayerSlot>();
		Color_LineCreate[] LineColors = PlayerParent.GetComponentsInChildren<Color_LineCreate>();
		 
		for (int i = 0; i < players.Length; i++) {
			myPlayers.Add (players [i]);
		}

		for (int i = 0; i < Slots.Length; i++) {
			myPlayerSlots.Add (Slots [i]);
		}

		for(int i = 0; i < LineColors.Length; i++)
		{
			ColorLineList.Add(LineColors[i]);
		}
	}

	public void LineReset()
	{
		for(int i = 0; i < ColorLineList.Count; i++)
		{
			ColorLineList[i].Reset();
		}
	}

	public void LineColorGradeActive(bool isactive)
	{
		for(int i = 0; i < ColorLineList.Count; i++)
		{
			ColorLineList[i].m_ColorGrade.gameObject.SetActive(isactive);
		}
	}

	/// <summary>
	/// Adds up what DoubleDamageSetting returns for each line, given that line's ClosePlayerSlot.
	/// LineDoubleCheck makes the same calls and ignores the values.
	/// </summary>
	public int LineDoubleScore()
	{
		int total = 0;
		for(int i = 0; i < ColorLineList.Count; i++)
		{
			total += ColorLineList[i].DoubleDamageSetting(ColorLineList[i].ClosePlayerSlot);
		}
		return total;
	}
	
	public void LineDoubleCheck()
	{
		for(int i = 0; i < ColorLineList.Count; i++)
		{
			ColorLineList[i].DoubleDamageSetting(ColorLineList[i].ClosePlayerSlot);
		}
	}

	/// <summary>
	/// Colors the level.
	/// </summary>
	/// <returns>The level.</returns>
	/// <param name="color">Color.</param>
	public int Get_Level(GameManager.BulletColor color)
	{
		// Reads through the properties, so a stored level of 0 comes back as 1.
		switch(color)
		{
		case GameManager.BulletColor.red:
			return red_lv;

		case GameManager.BulletColor.yellow:
			return yellow_lv;

		case GameManager.BulletColor.green:
			return green_lv;

		case GameManager.BulletColor.blue:
			return blue_lv;

		case GameManager.BulletColor.purple:
			return purple_lv;

		case GameManager.BulletColor.orange:
			return orange_lv;
		}
		// Any color without a case, such as none, gets level 1.
		return 1;
	}

	public Transform ClosePlayer(Transform orizinTrans)
	{
		Transform closest = null;
		float distance;
		// Only players nearer than 50 units count. With none in range, or all of them inactive or
		// dead, the result is null. The comparison is strict, so when two distances are equal the
		// earlier player in myPlayers wins.
		float closestDistance = 50f;
		for(int i = 0; i < myPlayers.Count; i++)
		{
			if(myPlayers[i].gameObject.activeSelf)
			{
				Player _p = myPlayers[i].GetComponent<Player>();
				if(_p.isLive == true)
				{
					distance = Vector2.Distance(orizinTrans.transform.position, _p.transform.position);
					if(distance < closestDistance)
					{
						closest = myPlayers[i].transform;
						closestDistance = distance;
					}
				}
			}
		}
		return closest;
	}
	
	public Player ClosePlayer_sc(Transform orizinTrans)
	{
		Transform closest = null;
		Player _player = null;
		float distance;
		float closestDistance = 50f;
		for(int i = 0; i < myPlayers.Count; i++)
		{
			if(myPlayers[i].gameObject.activeSelf)
			{
				_player = myPlayers[i].GetComponent<Player>();
				if(_player.isLive == true)
				{
					distance = Vector2.Distance(orizinTrans.transform.position, _player.transform.position);
					if(distance < closestDistance)
					{
						closest = myPlayers[i].transform;
						closestDistance = distance;
					}
				}
			}
		}
		// Same search as ClosePlayer, but it returns the winner's Player component, or null when
		// nothing was in range.
		return closest != null ? closest.GetComponent<Player>() : null;
	}

	/// <summary>
	/// Games the over.
	/// </summary>
	public void GameOver()
	{
		foreach (Player p in myPlayers) {
			p.isLive = false;
		}
	}

	/// <summary>
	/// Games the start.
	/// </summary>
	public void GameStart()
	{
		LineColorGradeActive(false);
		foreach(PlayerSlot p in myPlayerSlots)
		{
			p.GameStart ();
		}
	}

	/// <summary>
	/// Players the check.
	/// </summary>
	/// <returns>The check.</returns>
	public bool PlayerCheck()
	{
		// Returns true once any player is both alive and colored other than none.
		bool _checker = false;
		foreach(Player p in myPlayers)
		{
			if (p.isLive == true && p.myColor != GameManager.BulletColor.none) {
				if (p.myColor == GameManager.BulletColor.none) {
					_checker = false;
				} else {
					_checker = true;
				}

			}
		}
		return _checker;
	}

	public void PlayerHit(Player _player, int type)
	{
		if (myPlayers.Contains (_player)) {
			foreach (Player p in myPlayers) {
				if(p == _player)
				{
					p.GetAttack(type);
				}
			}

		}
	}

	/// <summary>
	/// Players the clear.
	/// </summary>
	public void PlayerClear()
	{
		foreach (Player p in myPlayers) {
			p.Clear();
		}
		color_Grid.InGameGoHome ();
	}
	/// <summary>
	/// Deads the player.
	/// </summary>
	/// <param name="_player">Player.</param>
	public void DeadPlayer(Player _player)
	{
		if (myPlayers.Contains (_player)) {
			// LivePlayer counts every player whose isLive is set right now. When exactly one is
			// counted, the game-ending coroutine runs instead of the normal death.
			if(LivePlayer() == 1)
			{
				Debug.Log("one live Player");
				StartCoroutine(E_DeadLastPlayer(_player));
			}else
			{
				// Normal death: the slot kills its player, and a pooled death effect is placed at
				// 0.6 scale on that spot. The sound plays, EM.ReTargetting is given this player,
				// and the UI effect runs.
				_player._ps.DeadPlayer();
				
				GameObject deadEff = Singleton<GameManager>.Instance.pool_bundle.Get_PlayerDead();
				deadEff.transform.position = _player.transform.position;
				deadEff.transform.localScale = new Vector3(0.6f,0.6f,1f);
				Singleton<GameManager>.Instance.SoundManager.Play(Singleton<GameManager>.Instance.SoundManager.unit_dead,1f);
				Singleton<GameManager>.Instance.EM.ReTargetting(_player);
				Singleton<GameManager>.Instance._uiRoot.PlayerDeadEffect();
			}


			// Checked after either branch, so the warning also fires right after the game-ending
			// coroutine starts.
			if(this.LivePlayer() <= 2)
			{
				Singleton<GameManager>.Instance._uiRoot.PlayerWarning();
			}
		}
	}

	/// <summary>
	/// E_s the dead last player.
	/// </summary>
	/// <returns>The dead last player.</returns>
	private IEnumerator E_DeadLastPlayer(Player _player)
	{
		if(Singleton<GameManager>.Instance.IsGameSpeedUp)
		{
			Singleton<GameManager>.Instance.IsGameSpeedUp = false;
		}

		Singleton<GameManager>.Instance.isGameOver = true;
		Singleton<GameManager>.Instance.EM.AllDestroyEnemy();
		_player.StopAllCoroutines();
		_player._shake.ShakeCamera(5,10,1f);
		// WaitForSeconds uses scaled time, so this pause lasts one second of game time.
		yield return new WaitForSeconds(1f);
		GameObject playerDead = Singleton<GameManager>.Instance.pool_bundle.Get_PlayerDead();
		playerDead.transform.position = _player.transform.position;
		// Unlike a normal death, this effect is full size. GameOver is called only after the
		// effect and the sound.
		playerDead.transform.localScale = new Vector3(1f,1f,1f);
		Singleton<GameManager>.Instance.SoundManager.Play(Singleton<GameManager>.Instance.SoundManager.unit_dead,1f);
		Singleton<GameManager>.Instance.GameOver();
		yield return null;
	}

	/// <summary>
	/// Waypoints the setting.
	/// </summary>
	/// <param name="_wayTrans">_way trans.</param>
	public void WayPointSetting(Transform _wayTrans)
	{
		// A null transform is ignored and the previous wayPointTrans is kept.
		if (_wayTrans != null) {
			wayPointTrans = _wayTrans;
			foreach (Player p in myPlayers) {
				p.WayPointSetting();
			}
		}
	}

	/// <summary>
	/// Colors the count.
	/// </summary>
	/// <returns>The count.</returns>
	/// <param name="color">Color.</param>
	public int ColorCount(GameManager.BulletColor color)
	{
		// Only live players are counted; passing none counts live players that have no color.
		int count = 0;
		foreach (Player p in myPlayers) {
			if (p.isLive == true && p.myColor == color) {
				count++;
			}
		}
		return count;
	}

	/// <summary>
	/// Plyaers the cure.
	/// </summary>
	public void PlayerCure()
	{
		foreach(Player p in myPlayers)
		{
			if(p.isLive)
			{
				p.PlayerCure();
				
				GameObject healEff = Singleton<GameManager>.Instance.pool_bundle.Get_Healing();
				healEff.transform.position = p.transform.position;
				healEff.transform.localScale = new Vector3(1f,1f,1f);
			}
		}
	}

	/// <summary>
	/// Homes the setting.
	/// </summary>
	public void HomeSetting()
	{
		foreach (PlayerSlot p in myPlayerSlots) {
			p.GetPlayer().HomeToResetPlayer();
		}
	}

	/// <summary>
	/// Reset this instance.
	/// </summary>
	public void Reset(bool isRestart)
	{
		// On restart, the four base colors take their levels from the stored upgradepack flag. A
		// stored true sets them to 5 and refreshes the upgrade UI, a stored false leaves them
		// unchanged, and a missing key sets them to 1. Purple and orange are not touched.
		if(isRestart)
		{
			if(ObscuredPrefs.HasKey(Shared.upgradepack()))
			{
				if(ObscuredPrefs.GetBool(Shared.upgradepack()))
				{
					red_lv = 5;
					yellow_lv = 5;
					green_lv = 5;
					blue_lv = 5;
					Singleton<GameManager>.Instance._uiRoot.UpgradePack_Apply();
					Singleton<GameManager>.Instance._uiRoot.UpgradeCheck();
				}
			}else
			{
				red_lv = 1;
				yellow_lv = 1;
				green_lv = 1;
				blue_lv = 1;

			}
		}

		// Every slot's player is sent home on both a restart and a plain reset. Only a restart
		// then recolors and revives the players through PlayerSetting.
		foreach (PlayerSlot p in myPlayerSlots) {
			p.GetPlayer().HomeToResetPlayer();
		}

		if(isRestart)
			PlayerSetting ();
	}

	/// <summary>
	/// Players the setting.
	/// </summary>
	public void PlayerSetting()
	{
		// Needs at least four slots. Slots 0 to 3 become red, yellow, green and blue, and
		// PlayerSlot.SetPlayer makes each one alive with hp 10.
		myPlayerSlots[0].SetPlayer(GameManager.BulletColor.red);
		myPlayerSlots[1].SetPlayer(GameManager.BulletColor.yellow);
		myPlayerSlots[2].SetPlayer(GameManager.BulletColor.green);
		myPlayerSlots[3].SetPlayer(GameManager.BulletColor.blue);
	}

	public int GetCreateNeedMoney()
	{
		// turn starts at 1 and grows by one per live player, so the cost is (live + 1) × 200. For
		// example, three live players cost 4 × 200 = 800.
		int count = 0;
		int turn = 1;
		foreach(Player p in myPlayers)
		{
			if(p.isLive)
			{
				count++;
				turn++;
			}
		}
		return turn * 200;
	}
	
	public int GetChangeNeedMoney()
	{
		int count = 0;
		int _value = 0;
		int extraTurn = 0;
		foreach(Player p in myPlayers)
		{
			if(p.isLive)
			{
				count++;

				if(count > 3)
				{
					extraTurn++;
				}
			}
		}
		_value = extraTurn * 250;
		if(count <= 3)
		{
			_value = 250;
		}
		
		_value = 500;
		return _value;
	}

	public int LivePlayer()
	{
		int count = 0;
		foreach(Player p in myPlayers)
		{
			if(p.isLive)
			{
				count++;
			}	
		}
		return count;
	}
}
