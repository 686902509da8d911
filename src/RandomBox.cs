/*
 * Random reward box for socket stones. BoxOpen hides the loading screen, blocks touch input and
 * picks one of four colors. A coroutine then plays the shake, sound and opening animation, shows
 * the reward text, grants the stones, and restores the BGM and touch input.
 */
using UnityEngine;
using System.Collections;

public class RandomBox : MonoBehaviour {

	public UI2DSprite OpenBox,CloseBox;
	public UI2DSpriteAnimation _anim;
	public UISprite get_sorket;
	public UILabel explain;

	void OnEnable()
	{

	}

	public void BoxOpen(int getCount)
	{
		this.gameObject.SetActive (true);
		Singleton<GameManager> .Instance.LoadingObj.SetActive (false);
		// Touch input stays disabled until the end of E_RandomBox, so the coroutine has to run to
		// completion to re-enable it.
		Singleton<GameManager>.Instance.touchEvent.enabled = false;

		OpenBox.gameObject.SetActive (false);
		CloseBox.gameObject.SetActive (false);
		_anim.gameObject.SetActive(false);
		get_sorket.gameObject.SetActive (false);
		explain.gameObject.SetActive (false);

		// The integer Random.Range excludes 5, so index is 1 to 4 with equal odds. It picks both
		// the color and the socket view pulsed later.
		int index = Random.Range (1, 5);
		GameManager.BulletColor color = GameManager.BulletColor.none;

		if (index == 1) {
			color = GameManager.BulletColor.red;
			get_sorket.spriteName = "stone_1";
		}

		if (index == 2) {
			color = GameManager.BulletColor.yellow;
			get_sorket.spriteName = "stone_2";
		}

		if (index == 3) {
			color = GameManager.BulletColor.green;
			get_sorket.spriteName = "stone_3";
		}

		if (index == 4) {
			color = GameManager.BulletColor.blue;
			get_sorket.spriteName = "stone_4";
		}

		StartCoroutine(E_RandomBox (color,index,getCount));
	}
		

	IEnumerator E_RandomBox(GameManager.BulletColor color, int index, int _getCount)
	{
		CloseBox.gameObject.SetActive (true);
		ShakeEvent shake =  CloseBox.GetComponent<ShakeEvent> ();
		// The closed box is shown and shaken, and the first wait of 2 seconds covers the shake
		// before the opening animation starts.
		shake.ShakeCamera (2, 5,1);
		yield return new WaitForSeconds (2);
		Singleton<GameManager>.Instance.SoundManager.Play (Singleton<GameManager>.Instance.SoundManager.heal, 1f);
		_anim.gameObject.SetActive (true);
		yield return new WaitForSeconds (0.3f);
		// The open box appears 0.3 s after the opening animation starts, and the closed box is
		// hidden at the same moment.
		OpenBox.gameObject.SetActive (true);
		CloseBox.gameObject.SetActive (false);

		string _str = string.Empty;

		if (color == GameManager.BulletColor.red) {
			_str = string.Format ("+{0} FIRE STONE", _getCount);
		}

		if (color==GameManager.BulletColor.yellow) {
			_str = string.Format ("+{0} THUNDER STONE", _getCount);
		}

		if (color ==  GameManager.BulletColor.green) {
			_str = string.Format ("+{0} WIND STONE", _getCount);
		}

		if (color == GameManager.BulletColor.blue) {
			_str = string.Format ("+{0} WATER STONE", _getCount);
		}

		explain.text= _str;
		// The label color comes from the socket color table, which is separate from the bullet
		// colors used elsewhere.
		explain.color = Shared.SorketGetColor (color);

		explain.gameObject.SetActive (true);



		TweenScale _ex_ts = explain.GetComponent<TweenScale>();
		TweenScale _ts = get_sorket.GetComponent<TweenScale>();

		TweenPosition _tp = get_sorket.GetComponent<TweenPosition> ();

		_ts.ResetToBeginning ();
		_ts.enabled = true;


		_tp.ResetToBeginning ();
		_tp.enabled = true;

		_ex_ts.ResetToBeginning ();
		_ex_ts.enabled = true;

		get_sorket.gameObject.SetActive (true);
		yield return new WaitForSeconds (2.5f);
		// The stones are granted only after the 2.5 s display, so disabling this object earlier
		// means nothing is granted.
		Singleton<GameManager>.Instance.SL.SorketeUpgrade(color, _getCount);

		// SorketViewList is indexed with 1 to 4 directly, so the list needs at least five entries.
		TweenScale _viewTs = Singleton<GameManager>.Instance._uiRoot.SorketViewList[index].GetComponent<TweenScale> ();
		_viewTs.ResetToBeginning ();
		_viewTs.enabled = true;
		Singleton<GameManager> .Instance.SoundManager.BGMPlay (Singleton<GameManager> .Instance.SoundManager.InGameBGM);
		this.gameObject.SetActive (false);
		Singleton<GameManager>.Instance.touchEvent.enabled = true;
	}
}
