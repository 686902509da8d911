/*
 * Central scene controller, reached through Singleton<GameManager>.Instance. It holds the scene
 * references and prefabs, the wave, score and money counters, and the play and game-over flags
 * that other components read. A round starts in GameStart, which is guarded by isPlay and
 * PM.PlayerCheck. The round then ends either in GameClear, which advances the wave, pays the coin
 * reward and may offer a random box, or in GameOver, which fades the player and shows the
 * game-over panel. Reset, ReStart, HomeReset and GoMainWindows return to a non-playing state with
 * speed-up off. Coin gains update money at once, while a coroutine rolls the displayed figure up
 * over about half a second.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using CodeStage.AntiCheat.ObscuredTypes;
public class GameManager : Singleton<GameManager>
{
    #region Variable
    /// <summary>
    /// The numeric values run from none = 0 to black = 7. GetRandomColor casts an int straight to
    /// this enum, so the order of red through blue matters.
    /// </summary>
    public enum BulletColor
    {
        none = 0,
        red,
        yellow,
        green,
        blue,
        purple,
        orange,
        black
    }
    public GameObject soldierColor;
    public GameObject EnemyColor;

    public GameObject _Damage_Label;
    public GameObject _Number_Label;
    public GameObject _OrangeExplosion;
    public GameObject _Explosion;
    public GameObject _Lightning;
    public GameObject _GameOverObj;
    public GameObject _LineObj;
    public GameObject _DeadEffect;
    public GameObject _Critical;
    public GameObject _RedZone;
    public GameObject _LightningSolo;
    public GameObject _GreenZone;
    public RandomBox _randombox;

    public GameObject bossCreateEffect;
    public GameObject LoadingObj;

    public GameObject RecommendObj;
    public GameObject QuitObj;
    public GameObject windowsObj;
    public SoundManager SoundManager;
    public MainWindows mainWindows;
    public TouchEvent touchEvent;
    public Save_Load save_Load;
    public ExpandCameraScript _expandCamera;
    public Camera UICamera;
    public Camera GameCamera;
    public GameObject GameClrearObj;
    public GameObject cureObj;
    public GameObject EnemyWayInfoObj;
    public UI_root _uiRoot;
    public Transform _TopLayer;
    public UILabel label_Score;
    public T_GameManager pool_bundle;
    public GameObject _PauseObj;
    public ColorBoxActive _UpgradeBox;
    public Save_Load SL;
    public ColorBoxActive _playerTrans;
    public GameObject _RedExplosionObj;
    public GameObject _GreenPoisonObj;
    public GameObject _BlueIceObj;
    public GameObject _YellowLightingObj;
    public GameObject _enemySoulObj;
    public GameObject _healingEffect;
    public GameObject _coinObj;
    public GameObject _PlayerDeadEffect;
    public GameObject _DoubleUnit;
    public TweenAlpha _playerAlpha;

    /// <summary>
    /// GameStart refuses to run while isPlay is set. GameClear, GameOver and every reset path clear
    /// it.
    /// </summary>
    public bool isPlay;
    public bool isGameOver;


    public PlayerManager PM;
    public EnemyManager EM;
    public ButtonAction BA;
    public BattleAction Battle_Action;

    public string percentURL = "https://store.example/apps/dev";
    public string facebookURL = "https://social.example/studio";
    public string youtobeURL = "https://video.example/channel/studio";
    public float m_During = 0.5f;

    public bool isTutorial;
    #region SpeedUp
    private bool _isGameSpeedUp = false;
    /// <summary>
    /// Setting true shows icon_speed, starts a 0.3-to-1 alpha blink and sets GameSpeed to 3.
    /// Setting false restores icon_play, stops the tween and sets GameSpeed to 1. The setter does
    /// this work even when the value is unchanged, which is how GameStart, GameClear and the reset
    /// paths force normal speed.
    /// </summary>
    public bool IsGameSpeedUp
    {
        get { return _isGameSpeedUp; }
        set
        {
            _isGameSpeedUp = value;
            TweenAlpha alpha = _uiRoot.SpeedUp_sprite.GetComponent<TweenAlpha>();
            if (_isGameSpeedUp)
            {
                _uiRoot.SpeedUp_sprite.spriteName = "icon_speed";
                alpha.from = 0.3f;
                alpha.to = 1f;
                alpha.ResetToBeginning();
                alpha.enabled = true;
                GameSpeed = 3f;
            }
            else
            {
                _uiRoot.SpeedUp_sprite.spriteName = "icon_play";
                alpha.from = 1f;
                alpha.to = 1f;
                alpha.ResetToBeginning();
                alpha.enabled = false;
                GameSpeed = 1f;
            }

            Singleton<GameManager>.Instance._uiRoot.SpeedUp_sprite.Invalidate(true);
        }
    }
    private float _GameSpeed;
    /// <summary>
    /// A multiplier for elapsed time; GameObject_Alpha scales its timer by it. Start sets it to 1,
    /// and IsGameSpeedUp switches it between 1 and 3.
    /// </summary>
    public float GameSpeed
    {
        get { return _GameSpeed; }
        set
        {
            _GameSpeed = value;
        }
    }
    #endregion
    #region 로딩
    /// <summary>
    /// Blocks touch input and shows the loading overlay. Start hands this method to IapManager as
    /// its loading-block hook.
    /// </summary>
    public void LoadingOn()
    {
        touchEvent.enabled = false;
        LoadingObj.SetActive(true);
    }
    public void LoadingOff()
    {
        // Touch is re-enabled only when the main menu window is hidden, so closing the overlay
        // over the menu leaves touches off.
        if(Singleton<GameManager>.Instance.mainWindows.gameObject.activeSelf)
        {
            touchEvent.enabled = false;
        }
        else
        {
            touchEvent.enabled = true;
        }
        LoadingObj.SetActive(false);
    }
    #endregion
    #region WaveProperty
    private int _wave;
    /// <summary>
    /// Every write refreshes the wave and coin labels through ViewUpdate.
    /// </summary>
    public int wave
    {
        get
        {
            return _wave;
        }
        set
        {
            _wave = value;
            ViewUpdate();
        }
    }

    private int _score;
    /// <summary>
    /// Setting score refreshes the labels, although ViewUpdate shows only wave and money.
    /// </summary>
    public int score
    {
        get
        {
            return _score;
        }
        set
        {
            _score = value;
            ViewUpdate();
        }
    }

    private int _money;
    /// <summary>
    /// Unlike wave and score, writing money does not refresh the label; callers run ViewUpdate or
    /// the coin roll-up themselves.
    /// </summary>
    public int money
    {
        get
        {
            return _money;
        }
        set
        {
            _money = value;
        }
    }

    //초기
    public int DefalutMoney;
    #endregion

    /// <summary>
    /// An inspector switch read once in Start; when set, saved progress keys are erased instead of
    /// loading the save.
    /// </summary>
    public bool DeleteSaveAll;
    #endregion

    void Start()
    {
        // runInBackground is on during this setup and is turned off again before EnemyWarning.
        Application.runInBackground = true;
        Screen.sleepTimeout = SleepTimeout.NeverSleep;
        GameSpeed = 1f;
        // The listed ObscuredPrefs keys are deleted, the player is rebuilt with PM.PlayerSetting,
        // and windowsObj is shown instead of the main window.
        if (DeleteSaveAll)
        {
            ObscuredPrefs.DeleteKey(Shared.upgradepack());
            ObscuredPrefs.DeleteKey(Shared.coinbooster());
            ObscuredPrefs.DeleteKey(Shared.IsNoAds());
            ObscuredPrefs.DeleteKey(Shared.isRecommend());
            ObscuredPrefs.DeleteKey(Shared.tutorial());
            ObscuredPrefs.DeleteKey(Shared.sorket_red());
            ObscuredPrefs.DeleteKey(Shared.sorket_yellow());
            ObscuredPrefs.DeleteKey(Shared.sorket_green());
            ObscuredPrefs.DeleteKey(Shared.sorket_blue());
            PM.PlayerSetting();
            windowsObj.SetActive(true);
        }
        else
        {
            SL.Load();
            mainWindows.gameObject.SetActive(true);
        }

        BA.ViewUpgrade();
        Application.runInBackground = false;
        EM.EnemyWarning();
        // In the normal path this flag was just filled by SL.Load, so a saved no-ads state
        // suppresses the cross-promotion ad.
        if (!this.SL._isNoADS)
        {
            Percent.CrossPromotion.showAds();
        }

        // Any exception while wiring the IAP hooks is swallowed, so Start completes but LoadingOn
        // and LoadingOff may stay unconnected.
        try
        {
            IapManager.Instance.loadingBlockOn = new System.Action(LoadingOn);
            IapManager.Instance.loadingBlockOff = new System.Action(LoadingOff);
        }
        catch
        {
        }
    }

    #region GameStart
    public BulletColor GetRandomColor()
    {
        BulletColor _tempColor = BulletColor.none;

        // Random.Range with int bounds excludes the upper bound, so ranColor is 1 to 4 and the
        // result is red, yellow, green or blue. The values none, purple, orange and black are
        // never returned.
        int ranColor = Random.Range(1, 5);
        _tempColor = (BulletColor)ranColor;

        return _tempColor;
    }
    public void GameStart()
    {
        // Ignored while a round is running or when PM.PlayerCheck() fails.
        if (isPlay.Equals(false) && PM.PlayerCheck())
        {
            GoogleAnalyticsV3.instance.LogScreen("GameStart");
            isPlay = true;
            isGameOver = false;
            PM.GameStart();
            EM.GameStart();
            ViewUpdate();
            _UpgradeBox.UpgradeToggle();
            _playerTrans.UpgradeToggle();
            _uiRoot.PlayUIReset();
            cureObj.SetActive(false);
            EnemyWayInfoObj.SetActive(false);
            // The pre-wave state is saved before play; ReStart later calls SL.PrevLoad.
            Singleton<GameManager>.Instance.SL.PrevWaveSave();

            IsGameSpeedUp = false;
        }
    }
    #endregion

    // ===============================
    #region 템샷
    public void NerFOn()
    {
        // One color is drawn and handed to both the battle logic and the UI indicator, so the two
        // match.
        BulletColor color = GetRandomColor();
        Battle_Action.NerfColor(color);
        _uiRoot.NerfActive(color);
    }
    // ================================
    // 게임 완료
    public void GameClear()
    {
        // Sequencing lives in E_GameClear so the UI work can wait one second while the zoom-out
        // runs.
        StartCoroutine(E_GameClear());
    }
    IEnumerator E_GameClear()
    {
        // Tested before wave++, so clearing wave 10 (which becomes 11) opens a box at the end.
        bool getRandomBox = wave % 10 == 0 ? true : false;

        wave++;
        PM.LineReset();

        // GetMoney runs after wave++, so the reward uses the new wave: clearing wave 10 pays 11 ×
        // 100 = 1,100. It has no wait before its final yield, so the payout, the label roll-up
        // start and SL.Save all happen right here.
        StartCoroutine(GetMoney());
        isGameOver = false;
        isPlay = false;
        PM.PlayerClear();
        PM.wayPointTrans = null;
        ViewClearCheck();
        IsGameSpeedUp = false;

        StartCoroutine(E_ZoomOut());
        yield return new WaitForSeconds(1f);

        //RecommendCheck
        if (!ObscuredPrefs.HasKey(Shared.isRecommend()) && !ObscuredPrefs.GetBool(Shared.isRecommend()) && wave >= 11)
        {
            // Writing the key makes HasKey true on later clears, so the recommend popup appears
            // once, on the first clear that reaches wave 11 or more. Touch stays disabled while
            // the popup is open.
            ObscuredPrefs.SetBool(Shared.isRecommend(), true);
            RecommendObj.SetActive(true);
            touchEvent.enabled = false;
        }
        // ActionUI runs after isPlay was cleared, so it shows the play button and hides speed-up.
        ActionUI();
        HealingCheck();
        if(isTutorial)
        {
            tutorial();
        }
        Singleton<GameManager>.Instance.SoundManager.BGMPlay(Singleton<GameManager>.Instance.SoundManager.InGameBGM);
        Singleton<GameManager>.Instance._uiRoot.PlayUIReset();
        _uiRoot.DoubleScoreViewUpdate();
        ADManager.Instance.ShowInterstitialAd();

        if(getRandomBox)
        {
            // Random.Range(1, 6) yields a box type of 1 to 5.
            _randombox.BoxOpen(UnityEngine.Random.Range(1, 6));
        }
    }



    //Game Eover
    public void GameOver()
    {
        isPlay = false;
        isGameOver = true;
        _uiRoot.enemyCount_label.gameObject.SetActive(false);
        Singleton<GameManager>.Instance._uiRoot.BossProgressBar(0);
        _uiRoot.TopTweenToggle(false);
        // Both coroutines start together: the camera zooms out while E_GameOver fades the player.
        // The GameOverAc flag is stored as soon as the round is lost.
        StartCoroutine(E_ZoomOut());
        StartCoroutine(E_GameOver());
        ObscuredPrefs.SetBool(Shared.GameOverAc(), true);
    }
    IEnumerator E_GameOver()
    {
        PM.GameOver();

        touchEvent.enabled = false;
        PM.PlayerClear();
        _playerAlpha.from = 1f;
        _playerAlpha.to = 0f;
        _playerAlpha.ResetToBeginning();
        _playerAlpha.enabled = true;
        yield return new WaitForSeconds(1f);
        // The game-over panel appears after the one-second wait that follows the start of the
        // player fade.
        _GameOverObj.SetActive(true);
        _uiRoot._UpgradeTween.gameObject.SetActive(false);
    }
    IEnumerator E_ZoomOut()
    {
        yield return null;
        float rateTime = 0;
        // This runs one frame after the start and acts only when the orthographic size is below 1.
        // It then keeps calling ZoomOut until a call returns true, with an extra call roughly
        // every 0.1 s.
        if (_expandCamera.expandCamera.orthographicSize < 1f)
        {
            while (_expandCamera.ZoomOut().Equals(false))
            {
                yield return null;
                rateTime += Time.deltaTime * 1f;
                if (rateTime > 0.1f)
                {
                    rateTime = 0;
                    _expandCamera.ZoomOut();
                }
            }
        }

    }

    //일시 정지
    public void GamePause(bool pause)
    {
        // Passing true shows btn_Pause and hides GamePauseObj; passing false does the reverse.
        if (pause)
        {
            _uiRoot.btn_Pause.gameObject.SetActive(true);
            _uiRoot.GamePauseObj.SetActive(false);
        }
        else
        {
            _uiRoot.btn_Pause.gameObject.SetActive(false);
            _uiRoot.GamePauseObj.SetActive(true);
        }
    }

    public void ActionUI()
    {
        _UpgradeBox.UpgradeToggle();
        _playerTrans.UpgradeToggle();
        // The play button is visible only while no round runs, and the speed-up button only while
        // one does.
        _uiRoot.btn_Play.gameObject.SetActive(!isPlay);
        _uiRoot.GameSpeedUp.SetActive(isPlay);
    }
    #endregion
    #region View
    public void DamageCreate_View(Vector3 StartPos, GameManager.BulletColor color, int damage)
    {
        // Each call clones the template, sets position, color and damage on its Damage_View, then
        // activates the copy.
        GameObject labelObj = Instantiate(_Damage_Label.gameObject);
        Damage_View damageView = labelObj.GetComponent<Damage_View>();
        damageView.SetDamage(StartPos, color, damage);
        labelObj.gameObject.SetActive(true);
    }

    public void Number_View(Vector3 StartPos, string str)
    {
        GameObject labelObj = Instantiate(_Number_Label.gameObject);
        Damage_View damageView = labelObj.GetComponent<Damage_View>();
        damageView.SetNumber(StartPos, str);
        labelObj.gameObject.SetActive(true);
    }

    //웨이브 / 골드  업데이트
    public void ViewUpdate()
    {
        // The [FFB300FF]…[-] markup colours only the word WAVE in the NGUI label. Money goes
        // through getCommaPrice, so 12345 shows as 12,345 in an English culture.
        _uiRoot.wave_label.text = string.Format("[FFB300FF]WAVE[-] {0}", wave);
        _uiRoot.prive_label.text = getCommaPrice(money);
    }

    public void EnemyDeadCountView(int deadCount, int totalCount)
    {
        Singleton<GameManager>.Instance._uiRoot.enemyCount_label.text = string.Format("{0}/{1}", deadCount, totalCount);
    }
    #endregion

    #region 코인 관련 있는 곳

    public void ViewClearCheck()
    {
        // GetComponentsInChildren skips inactive objects by default, so only the active effects
        // under _TopLayer are reset.
        EffectSpriteAnim[] allEffect = _TopLayer.GetComponentsInChildren<EffectSpriteAnim>();

        if (allEffect.Length > 0)
        {
            for (int i = 0; i < allEffect.Length; i++)
            {
                allEffect[i].Reset();
            }
        }

    }
    public static string getDeleteDot(string value)
    {
        // Splitting on '.' and concatenating the pieces removes every dot, so "1.234.567" becomes
        // "1234567". Text without dots comes back unchanged.
        string[] str = value.Split('.');
        string data = string.Empty;

        for (int i = 0; i < str.Length; i++)
        {
            data += str[i];
        }

        return data;
    }
    public static string getDeleteComma(string value)
    {
        // Same approach with commas: "1,234,567" becomes "1234567".
        string[] str = value.Split(',');
        string data = string.Empty;

        for (int i = 0; i < str.Length; i++)
        {
            data += str[i];
        }

        return data;
    }

    public static string getCommaPrice(object price)
    {
        string _value = string.Empty;
        if (price.ToString() != "0" || price.ToString() != string.Empty || price.ToString() != " ")
        {
            // N0 prints the integer with group separators and no decimals. Convert.ToInt32 throws
            // if the text is not a whole number in Int32 range.
            _value = string.Format("{0:N0}", System.Convert.ToInt32(price.ToString()));
        }
        else
        {
            _value = "0";
        }

        return _value;
    }
    #endregion

    public void tutorial()
    {
        StartCoroutine(E_tutorial());
    }
    IEnumerator E_tutorial()
    {
        // Waits half a second, then shows the finger hint only on wave 1.
        yield return new WaitForSeconds(0.5f);

        if (Singleton<GameManager>.Instance.wave == 1)
        {
            StartCoroutine(E_FingerCreate());
        }
    }
    IEnumerator E_NodeChange()
    {
        Vector3 startPos = Vector3.zero;
        Vector3 endPos = Vector3.zero;

        // The last live slot sets startPos and the last non-live slot sets endPos. If every slot
        // is live, endPos stays at the origin.
        for (int i = 0; i < PM.myPlayers.Count; i++)
        {
            if (PM.myPlayers[i].isLive)
            {
                startPos = PM.myPlayers[i].transform.position;
            }
            else if (!PM.myPlayers[i].isLive)
            {
                endPos = PM.myPlayers[i].transform.position;
            }
        }

        // The direction is normalised, so the finger moves 0.3 units per second whatever the gap.
        Vector3 moveVec = endPos - startPos;
        moveVec.Normalize();
        float distance = Vector3.Distance(_uiRoot.fingerObj.transform.position, endPos);

        _uiRoot.fingerObj.gameObject.SetActive(true);
        _uiRoot.fingerObj.transform.position = startPos;

        _uiRoot.finger_1.gameObject.SetActive(true);
        yield return new WaitForSeconds(0.5f);
        _uiRoot.finger_1.gameObject.SetActive(false);
        _uiRoot.finger_2.gameObject.SetActive(true);

        int loopCount = 0;

        while (true)
        {
            yield return null;
            distance = Vector3.Distance(_uiRoot.fingerObj.transform.position, endPos);

            // Within 0.01 of endPos the finger jumps back to startPos and replays the press,
            // counting one pass. After 3 passes the loop ends, the sprites are hidden and
            // isTutorial is cleared.
            if (distance < 0.01f)
            {
                _uiRoot.fingerObj.transform.position = startPos;
                _uiRoot.finger_2.gameObject.SetActive(false);
                _uiRoot.finger_1.gameObject.SetActive(true);
                yield return new WaitForSeconds(0.5f);
                _uiRoot.finger_1.gameObject.SetActive(false);
                _uiRoot.finger_2.gameObject.SetActive(true);

                loopCount++;
            }

            if (loopCount >= 3)
            { break; }

            _uiRoot.fingerObj.transform.Translate((moveVec) * Time.deltaTime * 0.3f);
        }

        _uiRoot.finger_1.gameObject.SetActive(false);
        _uiRoot.finger_2.gameObject.SetActive(false);
        _uiRoot.fingerObj.gameObject.SetActive(false);

        isTutorial = false;

    }
    IEnumerator E_FingerCreate()
    {
        // Runs only when money covers PM.GetCreateNeedMoney(); the finger is placed on
        // myPlayers[14].
        if (Singleton<GameManager>.Instance.money >= PM.GetCreateNeedMoney())
        {

            int toggleCount = 0;
            float rateTime = 0;

            Color_Grid _colorGrid = PM.color_Grid;


            Vector3 Startpos = Vector3.zero;



            Startpos = PM.myPlayers[14].transform.position;

            _uiRoot.fingerObj.gameObject.transform.position = Startpos;
            _uiRoot.fingerObj.gameObject.SetActive(true);
            _uiRoot.finger_1.gameObject.SetActive(true);
            _uiRoot.finger_2.gameObject.SetActive(false);

            while (true)
            {
                // Each 0.5 s tick advances toggleCount. On the second tick finger_2 replaces
                // finger_1, and on the third finger_1 returns. On the fourth the count passes 3,
                // so after a 0.2 s pause both sprites are hidden, about 2.2 s in all.
                rateTime += Time.deltaTime * 1f;
                if (rateTime > 0.5f)
                {
                    if (toggleCount == 1)
                    {
                        _uiRoot.finger_1.gameObject.SetActive(false);
                        _uiRoot.finger_2.gameObject.SetActive(true);
                    }

                    if (toggleCount == 2)
                    {
                        _uiRoot.finger_1.gameObject.SetActive(true);
                        _uiRoot.finger_2.gameObject.SetActive(false);
                    }

                    rateTime = 0;
                    toggleCount++;
                }

                if (toggleCount > 3)
                {
                    yield return new WaitForSeconds(0.2f);
                    break;
                }


                yield return null;
            }//While end

            _uiRoot.finger_1.gameObject.SetActive(false);
            _uiRoot.finger_2.gameObject.SetActive(false);
        }
    }
    #region 기타
    public void GoMainWindows()
    {
        // Stops play and removes all enemies; wave, money and the player are left as they are.
        Singleton<GameManager>.Instance.isPlay = false;
        IsGameSpeedUp = false;
        EM.AllDestroyEnemy();
    }
    public void Reset(bool isReset)
    {
        Singleton<GameManager>.Instance.isPlay = false;
        IsGameSpeedUp = false;
        // With isReset true, wave goes back to 1 (which also refreshes the labels), money goes to
        // DefalutMoney and SL.DeleteHome runs. Either way, PM.Reset(true) runs and the game-over
        // panel is closed.
        if (isReset)
        {
            wave = 1;
            money = DefalutMoney;

            _uiRoot.Reset();

            SL.DeleteHome();
        }
        PM.Reset(true);
        EM.AllDestroyEnemy();
        ViewUpdate();
        BA.ViewUpgrade();
        _uiRoot.ColorExplainViewUpdate();
        ActionUI();
        StartCoroutine(E_ZoomOut());
        Singleton<GameManager>.Instance._uiRoot.BossProgressBar(0);
        _GameOverObj.SetActive(false);

    }
    public void HomeReset()
    {
        Singleton<GameManager>.Instance.isPlay = false;
        IsGameSpeedUp = false;

        PM.HomeSetting();
        PM.PlayerClear();

    }
    public void ReStart()
    {
        Singleton<GameManager>.Instance.isPlay = false;
        IsGameSpeedUp = false;

        // Retries without a wipe. PM.Reset(false) is used, and SL.PrevLoad runs after the views
        // are refreshed.
        PM.Reset(false);
        EM.AllDestroyEnemy();
        ViewUpdate();
        BA.ViewUpgrade();
        ActionUI();
        _GameOverObj.SetActive(false);

        SL.PrevLoad();

        //BannerAd
        ADManager.Instance.ShowBanner();
    }
    #endregion
    #region 그외 기타
    public IEnumerator GetMoney()
    {
        // Reward is wave × 100, for example wave 7 gives 700. The booster share is 10% (70); it is
        // shown on the clear display and added to money with the reward.
        int reward = Singleton<GameManager>.Instance.wave * 100;
        int booster = 0;
        if (SL._isCoinBooster)
        {
            booster = reward / 10;
        }

        _uiRoot.GameClearActive(reward, booster);

        // ClearCoinEffect reads money before CoinNumberPlusStart adds to it, so the coin count
        // reflects the old balance.
        ClearCoinEffect(reward);
        CoinNumberPlusStart(reward + booster);

        _uiRoot.UpgradeCheck();
        Singleton<GameManager>.Instance.SoundManager.Play(Singleton<GameManager>.Instance.SoundManager.ui_getcoin, 0.7f);
        // Saved after money has grown, so the stored balance includes the reward and booster.
        SL.Save();
        yield return null;
    }
    void ClearCoinEffect(int reward)
    {
        // Integer division makes this 5 while money is under 1,000 and 10 from 1,000 up. For
        // example, 999 gives 0, clamped to 5, and 2,500 gives 20, clamped to 10.
        int effectCount = Mathf.Clamp((money / 1000) * 10, 5, 10);

        for (int i = 0; i < effectCount; i++)
        {
            GameObject _coin = Instantiate(_coinObj.gameObject);
            _coin.transform.parent = _uiRoot.CoinView.transform;
            // Each coin is parented under CoinView and reset to its centre at unit scale, whatever
            // the template's transform.
            _coin.transform.localPosition = Vector3.zero;
            _coin.transform.localScale = new Vector3(1, 1, 1);
            _coin.SetActive(true);
        }
    }

    public void CoinNumberPlusStart(long _value)
    {
        m_During = 0.5f;
        // Money jumps to the final amount at once; only the label animates from prevMoney to
        // newMoney.
        long prevMoney = Singleton<GameManager>.Instance.money;
        long newMoney = Singleton<GameManager>.Instance.money + _value;

        Singleton<GameManager>.Instance.money = (int)newMoney;
        StartCoroutine(CoinUpdateMoveTotime(newMoney, prevMoney));
    }

    IEnumerator CoinUpdateMoveTotime(double f_value, double prevPrice)
    {
        double value = f_value;
        double prevValue = prevPrice;
        double distance = Abs(prevValue - value);

        double limitTime = 0.5f;
        while (true)
        {
            yield return null;

            // Each frame moves the shown value by distance × deltaTime / 0.5, so the gap closes in
            // about half a second. Going from 1,000 to 1,700 at 60 fps moves about 23 per frame.
            double step = distance * (Time.deltaTime / 0.5);
            prevValue = GetMovedValue(prevValue, value, step);
            CoinViewUpdate((int)prevValue);

            // limitTime is checked before it is reduced, so the loop can run slightly past 0.5 s.
            // The final CoinViewUpdate sets the label to the exact target.
            if (limitTime < 0)
            {
                break;
            }
            limitTime -= Time.deltaTime;
        }
        CoinViewUpdate(value);
    }
    void CoinViewUpdate(double Gold)
    {
        _uiRoot.prive_label.text = getCommaPrice(Gold);
    }

    double Abs(double _value)
    {
        return _value > 0 ? _value : -_value;
    }

    double GetMovedValue(double _start, double _end, double _distance)
    {
        // Steps _start toward _end by _distance and returns _end once it is equal or less than one
        // step away, so the value never overshoots.
        if (_start == _end)
        {
            return _end;
        }

        double t_distance = Abs(_start - _end);

        if (t_distance < _distance)
        {
            return _end;
        }

        if (_start < _end)
        {
            return _start + _distance;
        }
        else
        {
            return _start - _distance;
        }
    }

    public void HealingCheck()
    {
        // Random.Range(0, 100) gives 0 to 99, so values 61 to 99 show the random box button: 39
        // chances in 100.
        int ranCnt = Random.Range(0, 100);

        if (ranCnt > 60)
        {
            _uiRoot.RandomBoxObj.SetActive(true);
        }
    }

    public void RandomBox()
    {
        // Opens a box of type 1 to 3 (upper bound excluded) and hides the button that offered it.
        _randombox.BoxOpen(Random.Range(1, 4));
        _uiRoot.RandomBoxObj.SetActive(false);
    }

    #endregion
}
