/*
 * Drives the main menu. On enable it hides the banner ad, shows the saved best wave and slides the
 * logo, start grid and bottom grid in while the background fades in. GridStart runs the same
 * tweens in reverse and then hands over to the in-game UI through GameStart. Each transition
 * reuses the same tween components by rewriting their from and to values and restarting them, so
 * each In position must stay paired with its Out partner. The class also slides the shop open and
 * closed, switches purchase markers for three store items, and pages between three stage panels
 * with arrow buttons.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using CodeStage.AntiCheat.ObscuredTypes;
public class MainWindows : MonoBehaviour {
	public UILabel bestScore;
	public TweenPosition _logoTp;
	public TweenPosition _StartGridTP;
	public TweenPosition _BottomGridTP;
	public TweenPosition _shopTp;
	public TweenAlpha _backALpha;
	public TweenAlpha _backPlayerALpha;
	public TweenAlpha _BestScore;
	public TweenPosition _StoreCanclePos;
	public GameObject ShopObj;
	public GameObject IsNoadsIcon;
	/// <summary>
	/// backAlphaOut and _backPlayerALphaOut are never assigned here, so both stay at their default
	/// 0 and act as the transparent end of their fades.
	/// </summary>
	private float backAlphaOut;
	private float _backPlayerALphaOut;
	public BoxCollider _adsCol;
	public BoxCollider _coinboosterCol;
	public BoxCollider _upgradePackadsCol;
	public GameObject isnoads;
	public GameObject coinbooster;
	public GameObject hitobj;
	public GameObject upgradepack;

	public GameObject main_arrow_right;
	public GameObject main_arrow_left;

	public GameObject main_stage1;
	public GameObject main_stage2;
	public GameObject main_stage3;

	public UILabel animalExplain_label;
	public UILabel humanExplain_label;
	/// <summary>
	/// Each In value is where an element rests on screen and its Out partner is where it hides;
	/// E_moveTween moves Out to In and GridStart moves In to Out.
	/// </summary>
	Vector3 logoIn = new Vector3 (0f, 200f, 0f);
	Vector3 logoOut = new Vector3 (0f, 900f, 0f);
	Vector3 StartGridIn = new Vector3 (0f, -200f, 0f);
	Vector3 StartGridOut = new Vector3 (900f, -200f, 0f);
	Vector3 BottomGridIn = new Vector3 (0f, -550f, 0f);
	Vector3 BottomGridOut = new Vector3 (0f, -755f, 0f);

	/// <summary>
	/// Store moves the shop from shopIn (x -700) to shopOut (x 0), so shopOut is its open position;
	/// the close button comes in from x 450 to x 280.
	/// </summary>
	Vector3 shopIn = new Vector3 (-700f, 0f, 0f);
	Vector3 shopOut = new Vector3 (0f, 0f, 0f);
	Vector3 shopCancleIn = new Vector3 (280f, 445f, 0f);
	Vector3 shopCancleOut = new Vector3 (450f, 445f, 0f);
	float backAlphaIn = 0.65f;
	float  _backPlayerALphaIn = 1f;

	public List<SorketView> SorketViewList = new List<SorketView>();
	void OnEnable()
	{
		ADManager.Instance.HideBanner ();
		StartCoroutine (E_moveTween ());
	}
	IEnumerator E_moveTween()
	{
		yield return new WaitForSeconds (0.1f);
		// Defaults to 1 when no best wave has been saved yet.
		int bestscore = 1;
		if (ObscuredPrefs.HasKey (Shared.BestWave ())) {
			bestscore = ObscuredPrefs.GetInt (Shared.BestWave ());
		} 
		// At a best wave of 100 or more the animal explanation label is replaced; below 100 it
		// keeps whatever text it already has.
		if(bestscore>=100)
		{
			animalExplain_label.text = "COMMING SOON";
		}
		if (!GameManager.Instance.SL._isNoADS) {
			IsNoadsIcon.SetActive (true);
		} else {
			IsNoadsIcon.SetActive (false);
		}
		bestScore.text = string.Format ("[FF004FFF]BEST[-] [ACACACFF]{0}[-]", bestscore);
		// Intro direction: positions go Out to In, the background fades from 0 to 0.65, the best
		// score fades in after a 0.5s delay and the player layer fades out in 0.1s.
		_logoTp.from = logoOut;
		_logoTp.to = logoIn;
		_StartGridTP.from = StartGridOut;
		_StartGridTP.to = StartGridIn;
		_BottomGridTP.from = BottomGridOut;
		_BottomGridTP.to = BottomGridIn;
		_backALpha.from = backAlphaOut;
		_backALpha.to = backAlphaIn;

		_BestScore.from = _backPlayerALphaOut;
		_BestScore.to = _backPlayerALphaIn;
		_BestScore.delay = 0.5f;
		_backPlayerALpha.from = _backPlayerALphaIn;
		_backPlayerALpha.to = _backPlayerALphaOut;
		_backPlayerALpha.duration = 0.1f;

		// ResetToBeginning before enabling restarts each tween from its new from value, even if it
		// had already finished.
		_logoTp.ResetToBeginning ();
		_logoTp.enabled = true;
		_StartGridTP.ResetToBeginning ();
		_StartGridTP.enabled = true;
		_BottomGridTP.ResetToBeginning ();
		_BottomGridTP.enabled = true;
		_backALpha.ResetToBeginning ();
		_backALpha.enabled = true;
		_BestScore.ResetToBeginning ();
		_BestScore.enabled = true;
		_backPlayerALpha.ResetToBeginning ();
		_backPlayerALpha.enabled = true;

		// Touch input is switched off while the menu is shown; no method in this class switches it
		// back on.
		GameManager.Instance.touchEvent.enabled = false;

		yield return new WaitForSeconds (0.5f);
		_BestScore.gameObject.SetActive (true);
	}
	public void GridStart()
	{
		// A still-enabled logo tween means an intro or outro is playing, so the press is ignored
		// instead of restarting every tween midway.
		if (_logoTp.enabled == true)
			return;
		
		_logoTp.from = logoIn;
		_logoTp.to = logoOut;
		_StartGridTP.from = StartGridIn;
		_StartGridTP.to = StartGridOut;
		_BottomGridTP.from = BottomGridIn;
		_BottomGridTP.to = BottomGridOut;
		_backALpha.from = backAlphaIn;
		_backALpha.to = backAlphaOut;
		// Outro direction: everything runs In to Out, the best score fades out after 0.1s and the
		// player layer fades back to full over 0.5s.
		_BestScore.from = _backPlayerALphaIn;
		_BestScore.to = _backPlayerALphaOut;

		_BestScore.delay = 0.1f;
		_backPlayerALpha.from =_backPlayerALphaOut;
		_backPlayerALpha.to = _backPlayerALphaIn;
		_backPlayerALpha.duration = 0.5f;


		_logoTp.ResetToBeginning ();
		_logoTp.enabled = true;
		_StartGridTP.ResetToBeginning ();
		_StartGridTP.enabled = true;
		_BottomGridTP.ResetToBeginning ();
		_BottomGridTP.enabled = true;
		_backALpha.ResetToBeginning ();
		_backALpha.enabled = true;
		_BestScore.ResetToBeginning ();
		_BestScore.enabled = true;
		_backPlayerALpha.ResetToBeginning ();
		_backPlayerALpha.enabled = true;

		// GameStart fires 0.6s later, just after the 0.5s player fade, and disables this window.
		Invoke ("GameStart",0.6f);
		GameManager.Instance.SoundManager.Play (GameManager.Instance.SoundManager.ui_btn_click01, 1f);
		bestScore.gameObject.SetActive (true);
		// Forces the player panel fully visible in case a fade left it partly transparent; a
		// transform without a UIPanel is skipped.
		UIPanel panel = GameManager.Instance._playerTrans.GetComponent<UIPanel>();
		if (panel != null) {
			if (panel.alpha < 1f) {
				panel.alpha = 1f;
			}
		}
	}
	public void GameStart()
	{
		// The window is hidden first, then the in-game UI is shown and refreshed, the banner
		// hidden in OnEnable is shown again, and SL.ReStartLoad runs last.
		this.gameObject.SetActive (false);
		GameManager.Instance._uiRoot.gameObject.SetActive (true);
		GameManager.Instance.SoundManager.BGMPlay (GameManager.Instance.SoundManager.InGameBGM);
		GameManager.Instance._uiRoot.UpgradeCheck();
		GameManager.Instance.BA.ViewUpgrade ();
		GameManager.Instance._uiRoot.PlayUIReset ();
		GameManager.Instance._uiRoot.SorketViewListReFlash ();
		ADManager.Instance.ShowBanner ();
		GameManager.Instance.SL.ReStartLoad ();
	}

	public void Store()
	{
		// Cancels a pending StoreObjOff from a recent StoreClose; otherwise reopening within 0.6s
		// would deactivate the shop in the middle of its slide-in.
		CancelInvoke ("StoreObjOff");
		_shopTp.from = shopIn;
		_shopTp.to = shopOut;
		_StoreCanclePos.from = shopCancleOut;
		_StoreCanclePos.to = shopCancleIn;

		_shopTp.ResetToBeginning ();
		_shopTp.enabled = true;
		_StoreCanclePos.ResetToBeginning ();
		_StoreCanclePos.enabled = true;
		ShopObj.SetActive (true);
		GameManager.Instance.SoundManager.Play (GameManager.Instance.SoundManager.ui_btn_click01, 1f);
	}
	public void StoreClose()
	{
		_shopTp.from = shopOut;
		_shopTp.to = shopIn;
		_StoreCanclePos.from = shopCancleIn;
		_StoreCanclePos.to = shopCancleOut;

		_shopTp.ResetToBeginning ();
		_shopTp.enabled = true;
		_StoreCanclePos.ResetToBeginning ();
		_StoreCanclePos.enabled = true;
		GameManager.Instance.SoundManager.Play (GameManager.Instance.SoundManager.ui_btn_click01, 1f);
		// The shop object is deactivated only after the slide-out has had 0.6s to play.
		Invoke ("StoreObjOff",0.6f);
	}
	void StoreObjOff() 
	{
		ShopObj.gameObject.SetActive (false);
	}
	/// <summary>
	/// Passing true marks no-ads as owned: the buy collider is disabled so it can't be tapped
	/// again, the owned marker shows, the menu icon hides and SL._isNoADS is set; false reverses
	/// each step.
	/// </summary>
	public void BuyIsNoADS(bool active)
	{
		_adsCol.enabled = !active;
		isnoads.gameObject.SetActive (active);
		IsNoadsIcon.SetActive (!active);
		GameManager.Instance.SL._isNoADS = active;
	}
	/// <summary>
	/// Same pattern for the coin booster, which also hides hitobj while owned.
	/// </summary>
	public void BuyCoinBooster(bool active)
	{
		_coinboosterCol.enabled = !active;
		hitobj.SetActive (!active);
		coinbooster.SetActive (active);
		GameManager.Instance.SL._isCoinBooster = active;
	}
	/// <summary>
	/// Same pattern for the upgrade pack, with no menu icon to toggle.
	/// </summary>
	public void BuyUpgradePack(bool active)
	{
		_upgradePackadsCol.enabled = !active;
		upgradepack.SetActive (active);
		GameManager.Instance.SL._isUpgradePack = active;
	}
	public void SorketViewListReFlash()
	{
		for (int i = 0; i < SorketViewList.Count; ++i) {
			SorketViewList [i].ViewBuy ();
		}
	}

	/// <summary>
	/// Steps from stage1 to stage2 to stage3; the right arrow hides on stage3. With stage3 active,
	/// or no stage active, nothing changes.
	/// </summary>
	public void mainRight()
	{

		if (main_stage1.gameObject.activeSelf) {
			main_arrow_left.SetActive (true);
			main_arrow_right.SetActive (true);

			main_stage1.SetActive (false);
			main_stage2.SetActive (true);
			main_stage3.SetActive(false);
		} else if (main_stage2.gameObject.activeSelf) {
			main_arrow_left.SetActive (true);
			main_arrow_right.SetActive (false);

			main_stage1.SetActive (false);
			main_stage2.SetActive (false);
			main_stage3.SetActive(true);
		}
	}

	/// <summary>
	/// Reverse of mainRight; the left arrow hides on stage1. With stage1 active, or no stage
	/// active, nothing changes.
	/// </summary>
	public void mainleft()
	{
		if (main_stage2.gameObject.activeSelf) {
			main_arrow_left.SetActive (false);
			main_arrow_right.SetActive (true);

			main_stage1.SetActive (true);
			main_stage2.SetActive (false);
			main_stage3.SetActive(false);
		} else if (main_stage3.gameObject.activeSelf) {
			main_arrow_left.SetActive (true);
			main_arrow_right.SetActive (true);

			main_stage1.SetActive (false);
			main_stage2.SetActive (true);
			main_stage3.SetActive(false);
		}
	}



}
