/*
 * Short-lived explosion. It sizes its trigger circle to the sprite, destroys itself after 0.5 s,
 * and plays its scale tween only at normal or slower time scale.
 */
using UnityEngine;

public class Explosion : MonoBehaviour {

	public UISprite _sprite;
	public CircleCollider2D _col;

	TweenScale _ts;
	public GameManager.BulletColor myColor = GameManager.BulletColor.red;

	// Use this for initialization
	void Awake () {
	
		_sprite = GetComponent<UISprite> ();
		_col = GetComponent<CircleCollider2D> ();
		_ts = GetComponent<TweenScale> ();
	}

	void Start()
	{
		// A radius of half the sprite width makes the hit circle match the drawn sprite, so a
		// 100-wide sprite gives radius 50.
		_col.radius = _sprite.width * 0.5f;

		Destroy (this.gameObject, 0.5f);

		if (Time.timeScale <= 1) {
			_ts.enabled = true;
		}
	}

	void OnTriggerEnter2D(Collider2D col)
	{
		if (col != null) {
			if (col.gameObject.tag == Shared.Enemy ()) {

				EnemyColor _enemy = col.gameObject.GetComponent<EnemyColor> ();
			}
		}
	}
}
