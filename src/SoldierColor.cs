/*
 * Drives one pooled projectile. OnEnable starts E_Move, which runs once per fixed step. Each step
 * asks the enemy manager for a target: with one it homes in at double speed, and without one it
 * flies along attackdir. Reaching a target, touching an enemy's trigger or leaving the camera area
 * hands the soldier back to its owning Player or Color_LineCreate through DeadSoldier. Reset
 * clears all state and deactivates the object, and OnDisable calls it, so a reused soldier always
 * starts clean.
 */
using UnityEngine;
using System.Collections;

public class SoldierColor : MonoBehaviour {

	public UISprite _childSprite;
	public Player _player;
	public Color_LineCreate color_Line;
	public GameManager.BulletColor myColor;
	Transform poolTrans;
	UISprite _sprite;
	const float minDistance = 0.07f;
	const float maxDistance = 0.09f;
	public float hp = 0f;
	public float speed = 0;
	const float defaultSpeed = 0.15f;
	const float yellowSpeed = 0.05f;
	public bool isLive = false;
	public bool isFight = false;
	public bool isInPlace = false;
	public Transform TargetTrans;
	public Vector3 attackdir;
	Rigidbody2D _rigid;
	
	private const float lifeRange = 1f;
	private int[] ServeColor;
	
	void Awake()
	{
		T_ObjPool _op = GetComponentInParent<T_ObjPool>();
		_rigid = GetComponent<Rigidbody2D>();
		
		if(_op != null)
		{
			poolTrans = _op.transform;
		}
		_sprite = GetComponent<UISprite>();		
	}
	/// <summary>
	/// Pool reuse: each activation clears the fight flags and starts a fresh movement coroutine.
	/// </summary>
	void OnEnable()
	{
		isLive = true;
		isFight = false;
		isInPlace = false;
		if (TargetTrans != null)
		{
			TargetTrans = null;
		}
		StartCoroutine(E_Move());
	}

	void OnDisable()
	{
		try
		{
			this.Reset();
		}
		catch
		{
			Debug.Log("Error");
		}
	}
	/// <summary>
	/// E_s the move.
	/// </summary>
	/// <returns>The move.</returns>
	IEnumerator E_Move()
	{
		while(isLive.Equals(true))
		{
			//Camera 밖으로 나갔을 떼
			bool isOutOfRange = transform.localPosition.x > Singleton<GameManager>.Instance.GameCamera.pixelWidth * 0.5f ||
				transform.localPosition.x < Singleton<GameManager>.Instance.GameCamera.pixelWidth * -0.5f ||
					transform.localPosition.y > Singleton<GameManager>.Instance.GameCamera.pixelHeight * 0.5f ||
						transform.localPosition.y < Singleton<GameManager>.Instance.GameCamera.pixelHeight * -0.5f;

			// The bounds are half the camera's pixel size on each side of the parent's origin; a
			// 1280-wide camera gives x outside ±640. The soldier goes to its player, else its
			// line, else Reset.
			if(isOutOfRange)
			{
				if(_player != null)
				{
					_player.DeadSoldier(this);
				}else if(color_Line != null)
				{
					color_Line.DeadSoldier(this);
				}else
				{
					Reset();
				}

				break;
			}
			//적을 찾음
			TargetTrans = Singleton<GameManager>.Instance.EM.GetEnemy(this.transform);


			//타겟이 잇다면
			if(TargetTrans != null)
			{
				// The target is looked up again every step, so a new one can replace the old or
				// interrupt straight flight.
				isFight = true;
				isInPlace = false;
			}

			if(isFight)
			{
				if(TargetTrans == null)
				{
					isFight = false;
				}

				// If the lookup gave no target or the target is gone, reading its position throws.
				// The catch clears the fight state so the soldier resumes straight flight on the
				// next step.
				try
				{
					if(this.transform.rotation != Quaternion.identity)
					{
						this.transform.rotation = Quaternion.identity;
					}
					float newDistance = Vector3.Distance(TargetTrans.position, this.transform.position);
					
					if(newDistance >= 0.02f)
					{
						Vector3 dir = TargetTrans.position - this.transform.position;
						dir.Normalize();
						// Chasing moves at twice the cruise rate, scaled by GameSpeed.
						this.transform.Translate(dir * Time.deltaTime * speed * Singleton<GameManager>.Instance.GameSpeed * 2);
					}else
					{
						if(TargetTrans != null)
						{
							EnemyColor _ec = TargetTrans.GetComponent<EnemyColor>();
						
							if(_sprite.enabled )
							{
								// The attack uses whichever sprite is showing: the single-color
								// circle or the double-color child sprite.
								Singleton<GameManager>.Instance.Battle_Action.AttackType(_ec, this.transform.position, this.myColor, _sprite.spriteName);
							}else if(_childSprite.gameObject.activeSelf)
							{
								Singleton<GameManager>.Instance.Battle_Action.AttackType(_ec, this.transform.position, this.myColor, _childSprite.spriteName);
							}

							if(_player != null)
							{
								_player.DeadSoldier(this);
							}else
							{
								color_Line.DeadSoldier(this);
							}
							break;
						}

					}
				}catch
				{
					isFight = false;
					isInPlace = false;
					this.transform.rotation = Quaternion.identity;
				}
			}else
			{
				// The direction is computed once and kept until Reset zeroes it. If both owners
				// are set, the line's first slot wins because it is assigned second.
				if(attackdir == Vector3.zero)
				{
					if(_player != null)
					{
						attackdir = _player._ps.targetDir;
					}			
					if(color_Line != null)
					{
						attackdir = color_Line._ps[0].targetDir;
					}
				
					attackdir = Singleton<GameManager>.Instance.Battle_Action.GetTargetDir(attackdir);
				}

				this.transform.rotation = Quaternion.identity;
				this.transform.Translate(attackdir * Time.deltaTime * speed * Singleton<GameManager>.Instance.GameSpeed);
			}
			
			yield return new WaitForFixedUpdate();
		}
	}
	/// <summary>
	/// Sets the color.
	/// </summary>
	/// <param name="color">Color.</param>
	public void SetColor(GameManager.BulletColor color, int[] _ServeColor)
	{
		if(!_sprite.enabled)
		{
			_sprite.enabled = true;
		}

		if(_childSprite.gameObject.activeSelf)
		{
			_childSprite.gameObject.SetActive(false);
		}
		myColor = color;
		ServeColor = _ServeColor;
		_sprite.color = Shared.GetColor(this.myColor);
		_sprite.spriteName = "Circle";
		if(myColor == GameManager.BulletColor.yellow)
		{
			// Yellow speeds up with its level: level 5 gives 0.2 + 0.05 = 0.25, while other colors
			// use 0.15.
			this.speed = 0.2f + (Singleton<GameManager>.Instance.PM.yellow_lv * 0.01f);
		}else
		{
			this.speed = defaultSpeed;
		}

		this.transform.localScale = new Vector2(1f, 1f);
		_sprite.width = 10;
		_sprite.height = 10;

		_sprite.enabled = true;
		_sprite.Invalidate(true);
	}

	public void SetColor(GameManager.BulletColor[] colors, int[] _ServeColor)
	{
		_sprite.enabled = false;
		_childSprite.gameObject.SetActive(true);
		myColor = colors[0];
		ServeColor = _ServeColor;
		Color _tempColor = Shared.GetColor(this.myColor);
		_childSprite.color = Color.white;
		_childSprite.spriteName = Shared.GetDoubleColorSpriteName(colors);

		if(_childSprite.spriteName == "fire_wind" || _childSprite.spriteName == "water_thunder") 
		{
			_childSprite.width = 25;
			_childSprite.height = 25;
		}else if(_childSprite.spriteName == "fire_thunder" || _childSprite.spriteName == "wind_water")
		{
			_childSprite.width = 20;
			_childSprite.height = 20;
		}else if(_childSprite.spriteName == "fire_water" || _childSprite.spriteName == "wind_thunder")
		{
			_childSprite.width = 10;
			_childSprite.height = 10;
		}else
		{
			_childSprite.width = 10;
			_childSprite.height = 10;
		}

		// Combinations containing thunder move at 0.2; all others use the default 0.15.
		if(_childSprite.spriteName == "water_thunder" 
		   || _childSprite.spriteName == "fire_thunder" 
		   || _childSprite.spriteName == "wind_thunder")
		{
			speed = 0.2f;
		}else
		{
			speed = defaultSpeed;
		}
	}

	/// <summary>
	/// Reset this instance.
	/// </summary>
	public void Reset()
	{
		color_Line = null;
		_player = null;
		myColor = GameManager.BulletColor.none;
		isLive = false;
		isFight = false;
		isInPlace = false;
		attackdir = Vector3.zero;
		_childSprite.gameObject.SetActive(false);
		_sprite.enabled = true;
		transform.localPosition = Vector3.zero;
		try
		{
			// ServeColor is the caller's array, so zeroing it here clears the caller's values too.
			// The empty catch covers a soldier that never received an array.
			if(ServeColor.Length > 0)
			{
				for(int i = 0; i < ServeColor.Length; i++)
				{
					ServeColor[i] = 0;
				}
			}
		}
		catch
		{
		}
		transform.rotation = Quaternion.identity;
		this.gameObject.SetActive(false);
	}

	void OnTriggerEnter2D(Collider2D other)
	{
		if(other.GetComponent<EnemyColor>())
		{
			EnemyColor _ec = other.GetComponent<EnemyColor>();
			// Contact damage uses the ServeColor overload rather than the sprite name, then the
			// soldier goes back to its owner.
			Singleton<GameManager>.Instance.Battle_Action.AttackType(_ec, this.transform.position, this.myColor, ServeColor);
			if(_player != null)
			{
				_player.DeadSoldier(this);
			}else
			{
				color_Line.DeadSoldier(this);
			}
		}
	}
}
