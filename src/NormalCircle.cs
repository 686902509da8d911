/*
 * On start, turns this circle green and sizes its collider and inner sprite from its own sprite.
 */
using UnityEngine;

/// <summary>
/// - 일반 캡슐 생성
/// </summary>
public class NormalCircle : MonoBehaviour
{
	private CircleCollider2D _col;
	private UISprite _sprite;
	public UISprite _childSprite;

	public GameManager.BulletColor myColor;

	void Awake()
	{
		_col = GetComponent<CircleCollider2D>();
		_sprite = GetComponent<UISprite>();
	}

	void Start()
	{
		myColor = GameManager.BulletColor.green;
		// Halving uses integers: a sprite 101 wide gives radius 50 and a child 50 wide.
		_col.radius = _sprite.width / 2;

		_sprite.color = Shared.GetColor(myColor);

		_childSprite.width = _sprite.width / 2;
		_childSprite.height = _sprite.height / 2;

		_childSprite.gameObject.SetActive(true);
		_childSprite.Invalidate(true);

	}
}
