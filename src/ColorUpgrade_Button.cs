/*
 * Shop button for upgrading one bullet color. It shows that color's level, price, damage and cool
 * time, and keeps its price in ObscuredPrefs under a key built from the GameObject's name.
 * UpgradePackBuyPriceUp sets a new price from the color's current level, saves it and refreshes
 * the labels. Buttons must have distinct GameObject names so their saved prices do not collide.
 */
using HedgehogTeam.EasyTouch;
using UnityEngine;

public class ColorUpgrade_Button : MonoBehaviour {

	public UILabel needCoin,Lv,name;
	public GameManager.BulletColor myColor;
	public int _buyPrice = 10;
	public UILabel powerLabel, timeLabel;
	public GameObject explain;
	public GameObject EffetObj;
	public ShakeEvent _shake;
	public GameObject _blind;
	private int count;

	public void buyPriceUp()
	{
		_buyPrice += 100;
	}

	public void UpgradePackBuyPriceUp()
	{
		// The loop makes the same level check five times. Level 51 and up gives 100, 21 to 50
		// gives 50, 11 to 20 gives 30, 1 to 10 adds 10 five times for 150, and below 1 keeps 100.
		int count = 100;
		for (int i = 0; i < 5; i++) {
			if (Singleton<GameManager>.Instance.PM.Get_Level (myColor) >= 51) {
				count = 100;
			} else if (Singleton<GameManager>.Instance.PM.Get_Level (myColor) >= 41) {
				count = 50;
			} else if (Singleton<GameManager>.Instance.PM.Get_Level (myColor) >= 31) {
				count = 50;
			} else if (Singleton<GameManager>.Instance.PM.Get_Level (myColor) >= 21) {
				count = 50;
			} else if (Singleton<GameManager>.Instance.PM.Get_Level (myColor) >= 11) {
				count = 30;
			} else if (Singleton<GameManager>.Instance.PM.Get_Level (myColor) >= 1) {
				count += 10;
			}
		}



		_buyPrice = count;
		SavePrice ();
		viewUpdate ();
	}

	void Awake()
	{
		_shake = GetComponent<ShakeEvent> ();
	}

	// Use this for initialization
	void Start () {
	
		viewUpdate ();
	}

	public void viewUpdate()
	{
		// Every value shown is read live from GameManager except the price, so call this after any
		// level or price change.
		Lv.text = string.Format ("Lv.{0}", Singleton<GameManager>.Instance.PM.Get_Level (myColor).ToString ());
		needCoin.text = string.Format ("{0}", GameManager.getCommaPrice (_buyPrice));
		powerLabel.text = Singleton<GameManager> .Instance.Battle_Action.GetDamage (myColor, 0).ToString();
		name.color = Shared.GetColor (myColor);
		timeLabel.text = Singleton<GameManager>.Instance.Battle_Action.ColorCoolTime(myColor).ToString("F1");
	}

	public void SavePrice()
	{
		// The key is the GameObject name followed by "Price". Renaming the object in the scene
		// loses its saved price.
		string _key = string.Format ("{0}Price", this.gameObject.name);
		CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.SetInt (_key, _buyPrice);

	}

	public void LoadPrice()
	{
		string _key = string.Format ("{0}Price", this.gameObject.name);
		// If nothing is saved, the price keeps its current value, which is 10 from the field
		// initializer or the inspector.
		if (CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.HasKey (_key)) {
			_buyPrice = CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.GetInt (_key);

		}
	}

	public void DeletePrice()
	{
		string _key = string.Format ("{0}Price", this.gameObject.name);
		if (CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.HasKey (_key)) {
			CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.DeleteKey (_key);
			// The price falls back to 100 only when a saved key existed. Otherwise the in-memory
			// price stays as it is.
			_buyPrice = 100;
		}
	}
}
