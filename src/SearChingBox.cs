/*
 * Finds same-colored groups among neighboring players. Each box records the boxes its trigger
 * touches, then CheckColor and DragColorCheck walk up to two further hops through those lists,
 * counting matching colors. SearchedBoxs holds boxes already counted during one search so they are
 * skipped, and it is cleared when the search ends. GridReset rebuilds the neighbor list by briefly
 * disabling the collider.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class SearChingBox : MonoBehaviour {
	
	Player _myPlayer;
	public Player _Player{get{return _myPlayer;}}
	public BoxCollider2D _col;
	public List<SearChingBox> _CloseSearchBoxList = new List<SearChingBox>();
	public List<GameManager.BulletColor> MaxColors = new List<GameManager.BulletColor>();
	/// <summary>
	/// Filled by the Second… methods during a search started from this box. It is only meaningful
	/// inside one CheckColor or DragColorCheck call.
	/// </summary>
	List<SearChingBox> SearchedBoxs = new List<SearChingBox>();
	void Awake()
	{
		_myPlayer = GetComponentInParent<Player>();
		_col = GetComponent<BoxCollider2D>();
	}
	
	/// <summary>
	/// Disabling the collider and re-enabling it at the end of the frame lets OnTriggerEnter2D fire
	/// again for current overlaps, which refills the cleared list.
	/// </summary>
	public void GridReset()
	{
		_col.enabled = false;
		_CloseSearchBoxList.Clear();
		StartCoroutine(E_GridReset());		
	}
	
	IEnumerator E_GridReset()
	{
		yield return new WaitForEndOfFrame();
		_col.enabled = true;
	}
	
	
	/// <summary>
	/// Checks the color.
	/// </summary>
	/// <returns>The color.</returns>
	public List<GameManager.BulletColor> CheckColor()
	{
		if(MaxColors.Count > 0)
		{
			MaxColors.Clear();
		}
		
		if(this._myPlayer.myColor != GameManager.BulletColor.none)
		{
			MaxColors.Add(this._myPlayer.myColor);
		}

		// Each count starts at 1, so a color passes the test below after three more matches.
		int _redCount = 1;
		int _yellowCount = 1;
		int _greenCount = 1;
		int _blueCount = 1;
		int _purpleCount = 1;
		int _orangeCount = 1;
		
		for(int i = 0; i < _CloseSearchBoxList.Count; i++)
		{
			
			if(SearchedBoxs.Contains(_CloseSearchBoxList[i]))
				continue;

			switch(_CloseSearchBoxList[i]._Player.myColor)
			{
			case GameManager.BulletColor.red:
				_redCount++;
				// Adds the neighbor, then neighbors of the neighbor via FirstCheckColor. Example:
				// this box is red, its red neighbor A has a red neighbor B, and B touches two red
				// boxes. The count is 1 + 1 + 2 = 4, which is above 3, so red is added.
				_redCount += _CloseSearchBoxList[i].FirstCheckColor(this);
				break;
				
			case GameManager.BulletColor.yellow:
				_yellowCount++;
				_yellowCount += _CloseSearchBoxList[i].FirstCheckColor(this);
				break;
				
			case GameManager.BulletColor.green:
				_greenCount++;
				_greenCount += _CloseSearchBoxList[i].FirstCheckColor(this);
				break;
				
			case GameManager.BulletColor.blue:
				_blueCount++;				
				_blueCount += _CloseSearchBoxList[i].FirstCheckColor(this);
				break;
				
			case GameManager.BulletColor.purple:
				_purpleCount++;				
				_purpleCount += _CloseSearchBoxList[i].FirstCheckColor(this);
				break;
				
			case GameManager.BulletColor.orange:
				_orangeCount++;				
				_orangeCount += _CloseSearchBoxList[i].FirstCheckColor(this);
				break;
			}
			
		}

		int _CheckCount = 3;
		if(_redCount > _CheckCount)
		{
			MaxColorAdd(GameManager.BulletColor.red);
		}
		
		if(_yellowCount > _CheckCount)
		{
			MaxColorAdd(GameManager.BulletColor.yellow);
		}

		if(_greenCount > _CheckCount)
		{
			MaxColorAdd	(GameManager.BulletColor.green);
		}

		if(_blueCount > _CheckCount)
		{
			MaxColorAdd(GameManager.BulletColor.blue);
		}

		if(_purpleCount > _CheckCount)
		{
			MaxColorAdd(GameManager.BulletColor.purple);
		}

		if(_orangeCount > _CheckCount)
		{
			MaxColorAdd	(GameManager.BulletColor.orange);
		}
		SearchedBoxs.Clear();
		return MaxColors;
	}
	
	public int FirstCheckColor(SearChingBox _scb)
	{
		int _count = 0;
		for(int i = 0; i < _CloseSearchBoxList.Count; i++)
		{
			
			// The box that started the search is excluded at this hop, but SecondCheckColor does
			// not exclude it.
			if(_CloseSearchBoxList[i] != _scb)
			{
				if(this._myPlayer.myColor == _CloseSearchBoxList[i]._Player.myColor)
				{
					_count = _CloseSearchBoxList[i].SecondCheckColor(_count, _scb);
				}			
			}
		}
		
		return _count;
	}
	
	/// <summary>
	/// Seconds the check color.
	/// </summary>
	/// <returns>The check color.</returns>
	/// <param name="CurrentCount">Current count.</param>
	/// <param name="_scb">Scb.</param>
	public int SecondCheckColor(int CurrentCount, SearChingBox _scb)
	{
		int _count = CurrentCount;
		for(int i = 0; i < _CloseSearchBoxList.Count; i++)
		{
			if(this._myPlayer.myColor == _CloseSearchBoxList[i]._Player.myColor)
			{
				Vector3 _dir = _CloseSearchBoxList[i]._Player.transform.position - this._myPlayer.transform.position;
				Debug.DrawRay(this._myPlayer.transform.position, _dir, Color.red, 1f);
				
				_count++;
				// Adds this box to the origin's skip list, so a later direct neighbor already
				// counted this way is not counted again.
				_scb.SearchedBoxs.Add(this);
			}
		}
		
		return _count;
	}
	
	
	/// <summary>
	/// Drags the color check.
	/// </summary>
	/// <returns>The color check.</returns>
	/// <param name="CatchColor">Catch color.</param>
	/// <param name="_scb">Scb.</param>
	public int DragColorCheck(GameManager.BulletColor CatchColor, SearChingBox _scb)
	{
		int count = 1;
		
		// For the duration of the count, the dragged box takes this box's color. Afterwards it is
		// set to CatchColor, whatever color it had before.
		_scb._Player.myColor =  this._Player.myColor;
		
		for(int i = 0; i < _CloseSearchBoxList.Count; i++)
		{
			if(SearchedBoxs.Contains(_CloseSearchBoxList[i]))
				continue;

			
			// A CatchColor of none never matches, so the result stays 1.
			if(this._CloseSearchBoxList[i]._Player.myColor == CatchColor && CatchColor != GameManager.BulletColor.none)
			{
				count++;
				count += _CloseSearchBoxList[i].FirstChangeCheckColor(this);			
			}
		}
		
		_scb._Player.myColor = CatchColor;
		
		SearchedBoxs.Clear();
		
		return count;
	}
	
	
	/// <summary>
	/// E_s the first check color.
	/// </summary>
	/// <returns>The first check color.</returns>
	/// <param name="_scb">Scb.</param>
	public int FirstChangeCheckColor(SearChingBox _scb)
	{
		int _count = 0;
		
		for(int i = 0; i < _CloseSearchBoxList.Count; i++)
		{
			if(this._myPlayer.myColor == _CloseSearchBoxList[i]._Player.myColor)
			{
				_count = _CloseSearchBoxList[i].SecondChangeCheckColor(_count, _scb);
			}
		}
		
		return _count;
	}


	/// <summary>
	/// E_s the secend check color.
	/// </summary>
	/// <returns>The secend check color.</returns>
	/// <param name="CurrentCount">Current count.</param>
	/// <param name="_scb">Scb.</param>
	public int SecondChangeCheckColor(int CurrentCount,SearChingBox _scb)
	{
		int _count = CurrentCount;
		for(int i = 0; i < _CloseSearchBoxList.Count; i++)
		{
			if(this._myPlayer.myColor == _CloseSearchBoxList[i]._Player.myColor)
			{
				Vector3 _dir = _CloseSearchBoxList[i]._Player.transform.position - this._myPlayer.transform.position;
				Debug.DrawRay(this._myPlayer.transform.position, _dir, Color.red, 1f);
				
				_count++;
				_scb.SearchedBoxs.Add(this);
				
			}
		}
		return _count;
	}
	
	/// <summary>
	/// Maxs the color add.
	/// </summary>
	/// <param name="color">Color.</param>
	void MaxColorAdd(GameManager.BulletColor color)
	{
		if(!MaxColors.Contains(color))
		{
			MaxColors.Add(color);
			
		}
	}
	
	
	void OnTriggerEnter2D(Collider2D col)
	{
		if(col != null)
		{
			if(col.GetComponent<SearChingBox>() != null)
			{
				SearChingBox scb = col.GetComponent<SearChingBox>();
				// Duplicate contacts are ignored.
				if(!_CloseSearchBoxList.Contains(scb))
				{
					_CloseSearchBoxList.Add(scb);
				}
			}
		}
	}
}
