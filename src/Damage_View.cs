/*
 * Floating combat text. SetDamage or SetNumber moves the label onto the top UI layer and fills in
 * its text. Each enable restarts the scale, rise and fade tweens and schedules the object's
 * destruction. The label's lifetime is the position tween's duration plus liefTime.
 */
using UnityEngine;

public class Damage_View : MonoBehaviour {

	private TweenAlpha _ta;
	private TweenScale _ts;
	private TweenPosition _tp;
	private UILabel _label;
	private GameManager.BulletColor mycolor;
	public float liefTime;
	public float liveTime;
	public int damage;
	bool labelType;

	void Awake()
	{
		_ts = GetComponent<TweenScale> ();
		_tp = GetComponent<TweenPosition> ();
		_ta = GetComponent<TweenAlpha> ();
		_label = GetComponent<UILabel> ();
	}

	void OnEnable()
	{
		liveTime = _tp.duration;

		liveTime += liefTime;

		if (_ts != null) {
			_ts.ResetToBeginning ();
			_ts.enabled = true;
		}

		if (_tp != null) {
			// The rise is rebuilt from the current local position on each enable, so the text
			// always floats 10 units up from wherever it was placed.
			_tp.from = transform.localPosition;
			_tp.to = _tp.from;
			_tp.to.y = transform.localPosition.y + 10f;
			_tp.ResetToBeginning ();
			_tp.enabled = true;
		}
		if (_ta != null) {
			_ta.ResetToBeginning ();
			_ta.enabled = true;
		}

	
			// Invoke runs the private Destroy method below by name, which destroys the whole
			// GameObject.
			Invoke ("Destroy", liveTime);
	}

	public void SetDamage(Vector3 StartPos,GameManager.BulletColor color,int damage)
	{
		// Position is set both before and after re-parenting so the label keeps the given world
		// position under the new parent.
		transform.position = StartPos;

		transform.parent = Singleton<GameManager> .Instance._TopLayer.transform;

		transform.position = StartPos;

		transform.localScale = new Vector3 (1, 1, 1);

		mycolor = color;

		this.damage = damage;

		// If the label was not cached yet, it is looked up again and the text is set once more.
		try {
			_label.text = this.damage.ToString();
			_label.color = Shared.GetColor (mycolor);
		} catch {
			_label = GetComponent<UILabel>();
			_label.text = this.damage.ToString();
			_label.color = Shared.GetColor (mycolor);
		}

		//Damage Text type
		labelType = true;
	}

	public void SetNumber(Vector3 StartPos, string str)
	{
        transform.position = StartPos;

		transform.parent =Singleton<GameManager> .Instance._TopLayer.transform;
		transform.position = StartPos;

		transform.localScale = new Vector3 (1, 1, 1);

		damage = damage;

		try {
			// The normal path prefixes the number with "*", while the fallback path uses "X".
			_label.text = string.Format("*{0}" , str);
		} catch {
			_label = GetComponent<UILabel>();
			_label.text = string.Format("X{0}" , str);
		}

		labelType = false;
	}


	void Destroy()
	{
		Destroy (this.gameObject);
	}

}
