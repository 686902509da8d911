using UnityEngine;
using System.Collections;
using System.Collections.Generic;
/// <summary>
/// One grid cell that holds a player object and links that player back to the slot through _ps.
/// </summary>
public class PlayerSlot : MonoBehaviour {
	public GameObject myPlayerObj;
	private bool bFocused = false;
	public Player _player;
	public UIPanel _panel;
	public Vector3 CreateDir;
	public List<PlayerSlot> _CloseColor = new List<PlayerSlot>();
	public UISprite _BackSprite;
	BoxCollider2D _col;
	public Vector2 targetDir;
	
	void Awake()
	{
		_player = GetComponentInChildren<Player>();
		_col = GetComponent<BoxCollider2D>();
	}
	/// <summary>
	/// Catcheds the item.
	/// </summary>
	/// <param name="_myPlayerObj">_my player object.</param>
	public void CatchedItem(GameObject _myPlayerObj)
	{
		// The object is parented at local z 0.5 with unit scale. _player is rebound only when the
		// object has a Player, so otherwise the previous binding stays.
		myPlayerObj = null;
		myPlayerObj = _myPlayerObj;
		if (myPlayerObj != null) {
			myPlayerObj.gameObject.SetActive(true);
			myPlayerObj.transform.parent = transform;
			myPlayerObj.transform.localPosition = new Vector3(0,0,0.5f);
			myPlayerObj.transform.localScale = new Vector3(1f,1f,1f);			
			
			if(myPlayerObj.GetComponent<Player>() != null)
			{
				_player = myPlayerObj.GetComponent<Player>();
				_player._ps = this;
			}
		}
	}
	/// <summary>
	/// Moves the item.
	/// </summary>
	/// <param name="_myPlayerObj">_my player object.</param>
	public void moveItem(GameObject _myPlayerObj)
	{
		myPlayerObj = _myPlayerObj;
		if (myPlayerObj != null) {
			myPlayerObj.gameObject.SetActive(true);
			myPlayerObj.transform.parent = transform;
			// Same as CatchedItem, but the object sits 60 units higher at 1.5x scale.
			myPlayerObj.transform.localPosition = new Vector3(0,60,0.5f);
			myPlayerObj.transform.localScale = new Vector3(1.5f,1.5f,1f);			
			
			if(myPlayerObj.GetComponent<Player>() != null)
			{
				_player = myPlayerObj.GetComponent<Player>();
				_player._ps = this;
			}
		}
	}
	/// <summary>
	/// Players the setting.
	/// </summary>
	/// <param name="color">Color.</param>
	public void SetPlayer(GameManager.BulletColor color)
	{
		// Revives the slot's unit with the given color and 10 hp.
		_player.SetColor(color);
		_player.isLive = true;
		_player.hp = 10f;
	}
	
	/// <summary>
	/// Deads the player.
	/// </summary>
	public void DeadPlayer()
	{
		_player.DeadPlayer();
	}
	/// <summary>
	/// Gets the player.
	/// </summary>
	/// <returns>The player.</returns>
	public Player GetPlayer()
	{
		// Reads from myPlayerObj, not the cached _player, so it throws while no object is held.
		return myPlayerObj.GetComponent<Player> ();
	}
	/// <summary>
	/// Gets the item.
	/// </summary>
	/// <returns>The item.</returns>
	public GameObject GetItem()
	{
		return myPlayerObj;
	}
	/// <summary>
	/// Games the start.
	/// </summary>
	public void GameStart()
	{
		_player.GameStart();
	}
	/// <summary>
	/// Backs the color alpha.
	/// </summary>
	/// <param name="isActive">If set to <c>true</c> is active.</param>
	public void BackGroundAlpha(bool isActive)
	{
		// Fades start from the current alpha. Calling again before one finishes runs two fades at
		// once.
		StartCoroutine(E_BackAlphaDepth(isActive));
	}

	/// <summary>
	/// Players the color.
	/// </summary>
	/// <param name="isActive">If set to <c>true</c> is active.</param>
	public void PlayerSlotAlpha(bool isActive)
	{
		StartCoroutine(E_GameOjectAlphaDepth(isActive));
	}
	/// <summary>
	/// E_s the black alpha depth.
	/// </summary>
	/// <returns>The black alpha depth.</returns>
	private IEnumerator E_BackAlphaDepth(bool isActive)
	{
		yield return null;
		Color _CurrentColor = _BackSprite.color;
		bool isAlphaSuc = false;
		while(isAlphaSuc.Equals(false))
		{
			yield return null;
			if(isActive)
			{
				// Alpha changes by the frame time, so a full 0 to 1 fade takes about one second.
				// The loop ends at the first frame at or past the limit.
				_CurrentColor.a += Time.deltaTime;
				_BackSprite.color = _CurrentColor;
				if(_CurrentColor.a >= 1)
				{
					isAlphaSuc = true;
				}
			}else
			{
				_CurrentColor.a -= Time.deltaTime;
				_BackSprite.color = _CurrentColor;
				if(_CurrentColor.a <= 0)
				{
					isAlphaSuc = true;
				}
			}
		}
	}

	/// <summary>
	/// E_s the game oject alpha depth.
	/// </summary>
	/// <returns>The game oject alpha depth.</returns>
	private IEnumerator E_GameOjectAlphaDepth(bool isActive)
	{
		yield return null;
		bool isAlphaSuc = false;
		while(isAlphaSuc.Equals(false))
		{
			yield return null;
			if(isActive)
			{
				_panel.alpha += Time.deltaTime;
				if(_panel.alpha >= 1)
				{
					isAlphaSuc = true;
				}
			}else
			{
				_panel.alpha -= Time.deltaTime;
				if(_panel.alpha <= 0)
				{
					isAlphaSuc = true;
				}
			}
		}
	}
}
