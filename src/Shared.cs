/*
 * Central lookup for fixed string keys and names, layer indices resolved once, and mappings from
 * GameManager.BulletColor to RGB colors, sprite names and sprite sizes. GetStringColor maps text
 * back to a BulletColor. Lookups that meet an unlisted color fall back to an empty string, a zero
 * size or opaque black instead of throwing. GetDoubleColorSpriteName is the exception, because it
 * indexes two array entries.
 */
using UnityEngine;

public static class Shared {

	/// <summary>
	/// Resolved once, when Shared is first accessed; NameToLayer returns -1 for a layer name that
	/// is missing from the project's settings.
	/// </summary>
	public static int layerInGame = LayerMask.NameToLayer("InGame");
	public static int layerUI = LayerMask.NameToLayer("UI");
	public static int layerCatch = LayerMask.NameToLayer("Water");
	public static string Enemy()
	{
		return "Enemy";
	}

	#region Collider
	public static string Player()
	{
		return "Player";
	}
	public static string DeadAnim()
	{
		return "DeadAnim";
	}
	public static string PlayerSearChingBox()
	{
		return "PlayerSearchingBox";
	}
	#endregion
	public static string SoldierColor()
	{
		return "SoldierColor";
	}
	#region skill
	/// <summary>
	/// Colors not listed, such as none, purple or orange, return an empty string.
	/// </summary>
	public static string Skill(GameManager.BulletColor color)
	{
		string temp = string.Empty;
		switch (color) 
		{
		case GameManager.BulletColor.red:
			temp = "S_Red";
			break;
		case GameManager.BulletColor.yellow:
			temp = "S_Yellow";
			break;
		case GameManager.BulletColor.green:
			temp = "S_Green";
			break;
		case GameManager.BulletColor.blue:
			temp = "S_Blue";
			break;
		}
		
		return temp;
	}
	#endregion
	#region Effect
	public static string EnemySoul()
	{
		return "EnemySoul";
	}
	#endregion

	#region Target
	public static string RedZone()
	{
		return "RedZone";
	}
	public static string GreenZone()
	{
		return "GreenZone";
	}
	#endregion

	public static string Lightining()
	{
		return "Lightining";
	}
	public static string Healing()
	{
		return "Healing";
	}
	#region constant
	/// <summary>
	/// string.Format with no arguments returns its text unchanged, so each of these calls yields
	/// the same fixed key every time.
	/// </summary>
	public static string Red_Lv()
	{
		return string.Format("Red_Lv_111");
	}
	public static string yellow_Lv()
	{
		return string.Format("yellow_Lv_111");
	}
	public static string Blue_Lv()
	{
		return string.Format("Blue_Lv_111");
	}
	public static string Green_Lv()
	{
		return string.Format("Green_Lv_111");
	}
	public static string Purple_Lv()
	{
		return string.Format("Purple_Lv_111");
	}
	public static string Orange_Lv()
	{
		return string.Format("Orange_Lv_111");
	}
	public static string Wave_Lv()
	{
		return string.Format("HC_Wave_Lv_111");
	}
	public static string Prive()
	{
		return string.Format("HC_Price");
	}

	public static string PlayerNode()
	{
		return string.Format("NodePlayer");
	}
	/// <summary>
	/// MainWindows reads the saved best wave from ObscuredPrefs under this key.
	/// </summary>
	public static string BestWave()
	{
		return string.Format("BestWave_akjndk");
	}
	public static string tutorial()
	{
		return string.Format("tutorial");
	}
	public static string EffectSound()
	{
		return string.Format ("EffectSound");
	}
	public static string BGM()
	{
		return string.Format ("BGM");
	}
	public static string PlayerDead()
	{
		return string.Format ("PlayerDead");
	}

	#region NoADS
	public static string DoubleUnit()
	{
		return string.Format("doubleUnit");
	}
	public static string IsNoAds()
	{
		return string.Format ("IsNoAds");
	}
	public static string coinbooster()
	{
		return string.Format ("coinbooster");
	}
	public static string upgradepack()
	{
		return string.Format ("upgradepack");
	}
	#endregion

	public static string isRecommend()
	{
		return string.Format ("isRecommend");
	}

	public static string onemoreChance()
	{
		return string.Format ("onemoreChance");
	}

	#region Sorket
	public static string sorket_red()
	{
		return string.Format ("sorket_red");
	}
	public static string sorket_yellow()
	{
		return string.Format ("sorket_yellow");
	}
	public static string sorket_green()
	{
		return string.Format ("sorket_green");
	}
	public static string sorket_blue()
	{
		return string.Format ("sorket_blue");
	}
	#endregion



	public static string bossCreateEffect()
	{
		return string.Format ("bossCreateEffect");
	}
	public static string GameOverAc()
	{
		return string.Format ("GameOverAc");
	}
	#endregion

	/// <summary>
	/// Converts 0 to 255 channel values to Unity's 0 to 1 range; for example, red (255, 0, 92)
	/// becomes (1, 0, about 0.36, 1). none returns white early, while purple or orange leave every
	/// channel at 0 and give opaque black.
	/// </summary>
	public static Color GetColor(GameManager.BulletColor _color)
	{
		Color temp = Color.black;
		float r = 0f;
		float g = 0f;
		float b = 0f;
		switch (_color) {
		case GameManager.BulletColor.none:
			temp = Color.white;
			return temp;
		case GameManager.BulletColor.red:
			r = 255;
			g = 0;
			b = 92;
			break;
		case GameManager.BulletColor.yellow:
			r = 255;
			g = 179;
			b = 0;
			break;
		case GameManager.BulletColor.green:
			r = 0;
			g = 116;
			b = 194;
			break;
		case GameManager.BulletColor.blue:
			r = 17;
			g = 142;
			b = 17;
			break;
		}
		r /= 255f;
		g /= 255f;
		b /= 255f;
		temp = new Color(r,g,b,1);
		return temp;
	}

	/// <summary>
	/// Uses the same conversion as GetColor, but the green and blue cases take each other's
	/// triples: green gives (17, 142, 17) here and (0, 116, 194) in GetColor.
	/// </summary>
	public static Color SorketGetColor(GameManager.BulletColor _color)
	{
		Color temp = Color.black;
		float r = 0f;
		float g = 0f;
		float b = 0f;
		switch (_color) {
		case GameManager.BulletColor.none:
			temp = Color.white;
			return temp;
		case GameManager.BulletColor.red:
			r = 255;
			g = 0;
			b = 92;
			break;
		case GameManager.BulletColor.yellow:
			r = 255;
			g = 179;
			b = 0;
			break;
		case GameManager.BulletColor.green:
			r = 17;
			g = 142;
			b = 17;
			break;
		case GameManager.BulletColor.blue:
			r = 0;
			g = 116;
			b = 194;
			break;
		}
		r /= 255f;
		g /= 255f;
		b /= 255f;
		temp = new Color(r,g,b,1);
		return temp;
	}
	/// <summary>
	/// (20, 21, 25) becomes about (0.078, 0.082, 0.098), with full alpha.
	/// </summary>
	public static Color Color_Black()
	{
		float _r = 20;
		float _g = 21;
		float _b = 25;
		_r /= 255f;
		_g /= 255f;
		_b /= 255f;
		return new Color (_r,_g,_b,1);
	}

	/// <summary>
	/// Only exact, case-sensitive matches of the four lowercase names are recognized; anything
	/// else, including null or "Red", returns none.
	/// </summary>
	public static GameManager.BulletColor GetStringColor(string _color)
	{
		GameManager.BulletColor temp = GameManager.BulletColor.none;
		if (_color == "red") {
			temp = GameManager.BulletColor.red;
		}
		if(_color == "yellow")
		{
			temp = GameManager.BulletColor.yellow; 
		}
		if(_color == "green")
		{
			temp = GameManager.BulletColor.green; 
		}
		if(_color == "blue")
		{
			temp = GameManager.BulletColor.blue; 
		}
		return temp;
	}

	/// <summary>
	/// Each of the seven colors listed gets a sprite name; any other value returns an empty string.
	/// </summary>
	public static string GetColorSpriteName(GameManager.BulletColor color)
	{
		string temp = string.Empty;
		switch (color) 
		{
		case GameManager.BulletColor.none:
			temp = "hackcell_btn_bunker_in_off";
			break;
		case GameManager.BulletColor.red:
			temp = "icon_fire";
			break;
		case GameManager.BulletColor.yellow:
			temp = "icon_lighting";
			break;
		case GameManager.BulletColor.green:
			temp = "icon_water2";
			break;
		case GameManager.BulletColor.blue:
			temp = "icon_wind";
			break;
		case GameManager.BulletColor.purple:
			temp = "unit_purple";
			break;
		case GameManager.BulletColor.orange:
			temp = "unit_star";
			break;
		}
		
		return temp;
	}

	/// <summary>
	/// purple and orange are not listed, so they get Vector2.zero.
	/// </summary>
	public static Vector2 GetColorSpriteSize(GameManager.BulletColor color)
	{
		Vector2 temp = Vector2.zero;
		switch (color) 
		{
		case GameManager.BulletColor.none:
			temp = new Vector2(18f,18f);
			break;
		case GameManager.BulletColor.red:
			temp = new Vector2(52f,78f);
			break;
		case GameManager.BulletColor.yellow:
			temp = new Vector2(54f,74f);
			break;
		case GameManager.BulletColor.green:
			temp = new Vector2(52f,86f);
			break;
		case GameManager.BulletColor.blue:
			temp = new Vector2(70f,80f);
			break;
		}
		return temp;
	}

	/// <summary>
	/// Reads only color[0] and color[1], so the array needs at least two entries or indexing
	/// throws. Mixed pairs don't depend on order: {red, yellow} and {yellow, red} give the same
	/// name, while two equal colors get their own sprite. A first entry of none, purple or orange,
	/// or an unlisted second entry, returns an empty string.
	/// </summary>
	public static string GetDoubleColorSpriteName(GameManager.BulletColor[] color)
	{
		string temp = string.Empty;
		switch (color [0]) {
		case GameManager.BulletColor.red:
			if (color [1] == GameManager.BulletColor.red) {
				temp = "hackcell_img_unit_fire_fire";
			}
			if (color [1] == GameManager.BulletColor.yellow) {
				temp = "fire_thunder";
			}
			if (color [1] == GameManager.BulletColor.green) {
				temp = "fire_water";
			}
			if (color [1] == GameManager.BulletColor.blue) {
				temp = "fire_wind";
			}
			break;
		case GameManager.BulletColor.blue:
			if (color [1] == GameManager.BulletColor.red) {
				temp = "fire_wind";
			}
			if (color [1] == GameManager.BulletColor.yellow) {
				temp = "wind_thunder";
			}
			if (color [1] == GameManager.BulletColor.green) {
				temp = "wind_water";
			}
			if (color [1] == GameManager.BulletColor.blue) {
				temp = "hackcell_img_unit_ice_ice";
			}
			break;
		case GameManager.BulletColor.yellow:
			if (color [1] == GameManager.BulletColor.red) {
				temp = "fire_thunder";
			}
			if (color [1] == GameManager.BulletColor.yellow) {
				temp = "hackcell_img_unit_thunderthunder";
			}
			if (color [1] == GameManager.BulletColor.green) {
				temp = "water_thunder";
			}
			if (color [1] == GameManager.BulletColor.blue) {
				temp = "wind_thunder";
			}
			break;
		case GameManager.BulletColor.green:
			if (color [1] == GameManager.BulletColor.red) {
				temp = "fire_water";
			}
			if (color [1] == GameManager.BulletColor.yellow) {
				temp = "water_thunder";
			}
			if (color [1] == GameManager.BulletColor.green) {
				temp = "hackcell_img_unit_poison_poison";
			}
			if (color [1] == GameManager.BulletColor.blue) {
				temp = "wind_water";
			}
			break;
		}
		return temp;
	}
}
