/*
 * Lingering explosion area. It sizes its trigger circle to the sprite and destroys itself after
 * lifeTime seconds, 2 by default.
 */
using UnityEngine;

public class OrangeExplosion : MonoBehaviour {

	public UISprite _sprite;
	public CircleCollider2D _col;
	TweenAlpha _ta;
	private float attackTime;
	public GameManager.BulletColor myColor  = GameManager.BulletColor.red;

	public float lifeTime = 2f;

	// Use this for initialization
	void Awake () {
	
		_sprite = GetComponent<UISprite> ();
		_col = GetComponent<CircleCollider2D> ();
		_ta = GetComponent<TweenAlpha> ();
	}

	void Start()
	{
		_col.radius = _sprite.width * 0.5f;
		Destroy (this.gameObject, lifeTime);


	}

	void OnEnable()
	{
		// The timer is cleared on each enable so an earlier activation's count is not carried
		// over.
		attackTime = 0;
	}

	void OnTriggerStay2D(Collider2D col)
	{
		if (col != null) {
			if (col.tag == Shared.Enemy ()) {

				// One timer is shared by every enemy inside the area, so two enemies in the circle
				// fill it about twice as fast as one.
				attackTime +=  Time.deltaTime* 1;

				if (attackTime >= 0.3f) {
					
					EnemyColor _enemy = col.GetComponent<EnemyColor> ();
					attackTime = 0;
				}
			}
		}
	}
}
