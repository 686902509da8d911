/*
 * Drives the in-game interface: it shows and hides groups of objects as play, pause, boss and
 * game-clear states change, and passes price work to each upgrade button. Tweens are reused
 * instead of created: from and to are assigned, then ResetToBeginning and enabled = true replay
 * the tween from its start. Layout depends on Singleton<GameManager>.Instance.SL._isNoADS, which
 * picks between two rest positions for the top bar, the colour explanation and the boss bar.
 * GameManager's touchEvent is switched off when the colour explanation opens. It is switched back
 * on when that panel or the how-to-play panel closes.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using DG.Tweening;
using UnityEngine.SceneManagement;
using CodeStage.AntiCheat.ObscuredTypes;

public class UI_root : MonoBehaviour {
    // 인게임 내 코인 버튼 효과
    public GameObject ColorExplain;
    public GameObject banner;
    public Transform CoinView;
    public TweenScale _coinScale;
    public UILabel prive_label;
    public UILabel wave_label;    
    public UILabel enemyCount_label;
    public UISprite btn_Play;
    public UISprite btn_Pause;
    public UISprite SpeedUp_sprite;
    public TweenAlpha playerDead_alpha;
    public UILabel LoadingTime_label;
    public UILabel ClearMoney_label;
    public UILabel DoubleScore_Label;
    public GameClear gameClear_sc;
    public GameObject GamePauseObj;
    public GameObject GamePlayPaues;
    public GameObject GameUnPlayPaues;
    public GameObject GameOverObj;
    public GameObject GameSpeedUp;
    public GameObject GameClearObj;
    public GameObject HealingObj;
    public GameObject RandomBoxObj;
    public GameObject OneMoreChance;
    public UI2DSprite fingerSprite;
    public GameObject fingerObj;

    public UISprite bgmToggleOn;
    public UISprite bgmToggleOff;
    public UISprite bgmUnToggleOn;
    public UISprite bgmUnToggleOff;

    public UISprite effectSoundToggleOn;
    public UISprite effectSoundToggleOff;
    public UISprite effectSoundUnToggleOn;
    public UISprite effectSoundUnToggleOff;

    #region 웨이브 색 설명

    public GameObject ColorExplainObj;
    public UI2DSprite finger_1;
    public UI2DSprite finger_2;
    public TweenPosition _topTween;
    public TweenPosition _UpgradeTween;
    /// <summary>
    /// UpgradePack_Apply indexes entries 0 to 3 as red, yellow, green and blue, so the array needs
    /// at least four buttons; the other loops cover every entry.
    /// </summary>
    public ColorUpgrade_Button[] upgrateBtn;
    #endregion

    #region 게임방법
    public GameObject howtoPlayObj;
    public TweenPosition hotTp;
    public TweenPosition howtoCancle;
    #endregion

    #region 보스전
    public GameObject bossEffect;
    public GameObject nerfObj;
    public UISprite nerfOut;
    public UISprite nerfIn;
    public UIProgressBar bossProgressBar;
    public ColorExplain color_Explain;
    #endregion

    int howToPlayCount;
    /// <summary>
    /// Rest positions for the top bar: bannerTopToggleIn (y 550) is used when SL._isNoADS is true
    /// and unbannerTopToggleIn (y 433) otherwise, so the bar rests 117 units lower in the second
    /// case.
    /// </summary>
    Vector3 bannerTopToggleIn = new Vector3(0, 550f, 0);
    Vector3 unbannerTopToggleIn = new Vector3(0f, 433f, 0f);

    /// <summary>
    /// Start of every slide-in and end of every slide-out of the top bar.
    /// </summary>
    Vector3 topToggleOut = new Vector3(0, 700f, 0);

    // 소켓
    public GameObject SorketGridObj;
    public List<SorketView> SorketViewList = new List<SorketView>();

    /// <summary>
    /// Each time the interface is enabled it replays the upgrade tween, refreshes the colour
    /// explanation and slides the top bar in.
    /// </summary>
    private void OnEnable()
    {
        _UpgradeTween.ResetToBeginning();
        _UpgradeTween.enabled = true;

        ColorExplainViewUpdate();
        TopTweenToggle(true);

        // A stored best wave below 2, including the default 0 when nothing is saved, opens the
        // how-to-play panel, and input comes back only when that panel closes.
        if(ObscuredPrefs.GetInt(Shared.BestWave(), 0) < 2)
        {
            HowToPlay_Open();
        }
        else if (Singleton<GameManager>.Instance.touchEvent.enabled == false)
        {
            Singleton<GameManager>.Instance.touchEvent.enabled = true;

            if (Singleton<GameManager>.Instance.isTutorial)
            {
                Singleton<GameManager>.Instance.tutorial();
            }
        }

        Vector3 obj = Vector3.zero;
        // The colour explanation sits 100 units higher (y 365 against 265) when SL._isNoADS is
        // true.
        if (Singleton<GameManager>.Instance.SL._isNoADS)
        {
            obj = new Vector3(0f, 365f, 0f);
        }
        else
        {
            obj = new Vector3(0f, 265f, 0f);
        }

        color_Explain.transform.localPosition = obj;
        
    }

    /// <summary>
    /// With isIn true the bar slides from y 700 to its rest position. Both branches choose the rest
    /// position from SL._isNoADS, so a slide-out starts where the matching slide-in ended.
    /// </summary>
    public void TopTweenToggle(bool isIn)
    {
        if (isIn)
        {
            _topTween.from = topToggleOut;
            if(Singleton<GameManager>.Instance.SL._isNoADS)
            {
                _topTween.to = bannerTopToggleIn;
            }
            else
            {
                _topTween.to = unbannerTopToggleIn;
            }
        }
        else
        {
            if (Singleton<GameManager>.Instance.SL._isNoADS)
            {
                _topTween.from = bannerTopToggleIn;
            }
            else
            {
                _topTween.from = unbannerTopToggleIn;
            }
            // The slide-out starts at the banner-dependent rest position and always ends at 700.
            _topTween.to = topToggleOut;
            
        }

        _topTween.ResetToBeginning();
        _topTween.enabled = true;
    }

    /// <summary>
    /// Clears the price of every upgrade button; UpgradeLoad and UpgradeSave below run the same
    /// loop with LoadPrice and SavePrice. Unity also calls a method named Reset in the editor when
    /// the component is added or reset.
    /// </summary>
    public void Reset()
    {


        for (int i = 0; i < upgrateBtn.Length; i++)
        {
            upgrateBtn[i].DeletePrice();
        }
    }

    public void UpgradeLoad()
    {
        for (int i = 0; i < upgrateBtn.Length; i++)
        {
            upgrateBtn[i].LoadPrice();
        }
    }

    public void UpgradeSave()
    {
        for (int i = 0; i < upgrateBtn.Length; i++)
        {
            upgrateBtn[i].SavePrice();
        }
    }

    public void ColorExplainViewUpdate()
    {
        color_Explain.ViewUpdate();
    }
    

    /// <summary>
    /// Activates the panel and slides it in from x 700 to the centre while the cancel button moves
    /// from x 450 to 280. Restarting both tweens makes a reopen replay the animation.
    /// </summary>
    public void HowToPlay_Open()
    {
        howtoPlayObj.SetActive(true);
        howtoCancle.from = new Vector3(450f, 400f, 0f);
        howtoCancle.to = new Vector3(280, 400f, 0f);
        hotTp.from = new Vector3(700, 0f, 0);
        hotTp.to = Vector3.zero;

        

        howtoCancle.ResetToBeginning();
        howtoCancle.enabled = true;
        hotTp.ResetToBeginning();
        hotTp.enabled = true;
    }
    public void HowToPlay_Close()
    {
        HowToObjOff();
    }

    /// <summary>
    /// Turns input back on and hides the panel, and the tutorial step runs when isTutorial is set.
    /// </summary>
    public void HowToObjOff()
    {
        Singleton<GameManager>.Instance.touchEvent.enabled = true;
        if(Singleton<GameManager>.Instance.isTutorial)
        {
            Singleton<GameManager>.Instance.tutorial();
        }
        howtoPlayObj.SetActive(false);
    }


    #region 업그레이드 

    /// <summary>
    /// A button's _blind cover is hidden when money is at least its _buyPrice and shown otherwise;
    /// with a price of 300, money 300 uncovers it and 299 covers it.
    /// </summary>
    public void UpgradeCheck()
    {
        for (int i = 0; i < upgrateBtn.Length; i++ )
        {
            if(Singleton<GameManager>.Instance.money >= upgrateBtn[i]._buyPrice)
            {
                upgrateBtn[i]._blind.SetActive(false);
            }
            else if (Singleton<GameManager>.Instance.money < upgrateBtn[i]._buyPrice)
            {
                upgrateBtn[i]._blind.SetActive(true);
            }
        }
    }

    /// <summary>
    /// Raises each colour level to at least 5. A level above 5 is left alone, while a level of 5 or
    /// less becomes 5 and the matching button's price is zeroed before UpgradePackBuyPriceUp works
    /// it out again.
    /// </summary>
    public void UpgradePack_Apply()
    {
        if (Singleton<GameManager>.Instance.PM.red_lv <= 5)
        {
            Singleton<GameManager>.Instance.PM.red_lv = 5;
            upgrateBtn[0]._buyPrice = 0;
            upgrateBtn[0].UpgradePackBuyPriceUp();
        }
        if (Singleton<GameManager>.Instance.PM.yellow_lv <= 5)
        {
            Singleton<GameManager>.Instance.PM.yellow_lv = 5;
            upgrateBtn[1]._buyPrice = 0;
            upgrateBtn[1].UpgradePackBuyPriceUp();
        }
        if (Singleton<GameManager>.Instance.PM.green_lv <= 5)
        {
            Singleton<GameManager>.Instance.PM.green_lv = 5;
            upgrateBtn[2]._buyPrice = 0;
            upgrateBtn[2].UpgradePackBuyPriceUp();
        }
        if (Singleton<GameManager>.Instance.PM.blue_lv <= 5)
        {
            Singleton<GameManager>.Instance.PM.blue_lv = 5;
            upgrateBtn[3]._buyPrice = 0;
            upgrateBtn[3].UpgradePackBuyPriceUp();
        }

    }

    /// <summary>
    /// Calls UpgradePackBuyPriceUp on every button without first changing any level or price.
    /// </summary>
    public void UpgradeCoinCheck()
    {
        for (int i = 0; i < upgrateBtn.Length; i++ )
        {
            upgrateBtn[i].UpgradePackBuyPriceUp();
        }

    }
    #endregion   

    #region 경고

    /// <summary>
    /// Plays one 0.2 s fade of the overlay from full to zero alpha.
    /// </summary>
    public void PlayerDeadEffect()
    {
        playerDead_alpha.from = 1f;
        playerDead_alpha.to = 0f;
        playerDead_alpha.duration = 0.2f;
        playerDead_alpha.ResetToBeginning();
        playerDead_alpha.enabled = true;

    }

    public void PlayerWarning()
    {
        StartCoroutine(E_PlayerWarning());
    }

    /// <summary>
    /// Adds game-speed-scaled time each frame and replays a 2 s fade whenever the total passes 3,
    /// until isPlay turns false. At GameSpeed 2 and 60 fps each frame adds about 0.033, so a flash
    /// comes about every 1.5 real seconds.
    /// </summary>
    IEnumerator E_PlayerWarning()
    {
        float rateTime = 0f;
        while (Singleton<GameManager>.Instance.isPlay.Equals(true))
        {
            rateTime += Singleton<GameManager>.Instance.GameSpeed * Time.deltaTime;
            if (rateTime > 3f)
            {
                // Setting the total back to 0 instead of subtracting 3 drops the overshoot, so
                // flashes are never less than 3 scaled units apart.
                rateTime = 0f;

                playerDead_alpha.from = 1f;
                playerDead_alpha.to = 0f;
                playerDead_alpha.duration = 2f;
                playerDead_alpha.ResetToBeginning();
                playerDead_alpha.enabled = true; ;
            }
            yield return null;
        }

    }

    #endregion

    #region 게임종료

    /// <summary>
    /// The bonus label is written only when booster is positive, so with booster 0 it keeps the
    /// text it held before.
    /// </summary>
    public void GameClearActive(int _money, int booster)
    {
        gameClear_sc.gameObject.SetActive(true);
        if (booster > 0)
        {
            gameClear_sc.Getmoney_label.text = GameManager.getCommaPrice(_money);
            gameClear_sc.GetPlusMoney_label.text = GameManager.getCommaPrice(booster);
            
        }
        else
        {
            gameClear_sc.Getmoney_label.text = GameManager.getCommaPrice(_money);
        }

        // GameClearObj's own TweenAlpha fades from 1 to 0 over 0.5 s as the object is activated.
        TweenAlpha _tw = GameClearObj.GetComponent<TweenAlpha>();
        _tw.from = 1f;
        _tw.to = 0f;
        _tw.duration = 0.5f;
        _tw.ResetToBeginning();
        _tw.enabled = true;

        GameClearObj.SetActive(true);
        
    }

    #endregion

    #region 보스전 경고
    
    /// <summary>
    /// Tweens are looked up under bossEffect through GameManager's _uiRoot, and only the first
    /// TweenPosition found is driven. Showing slides it from x 900 to the centre in 0.2 s and
    /// activates the object.
    /// </summary>
    public void BossEffect(bool isactive)
    {
        TweenAlpha[] _ta = Singleton<GameManager>.Instance._uiRoot.bossEffect.GetComponentsInChildren<TweenAlpha>();
        TweenPosition[] _tp = Singleton<GameManager>.Instance._uiRoot.bossEffect.GetComponentsInChildren<TweenPosition>();
        if (isactive)
        {
            _tp[0].from = new Vector3(900f, 0f, 0f);
            _tp[0].to = Vector3.zero;
            _tp[0].duration = 0.2f;
            _tp[0].ResetToBeginning();
            _tp[0].enabled = true;

            bossEffectActive(true);
        }
        else
        {
            // The hide tween slides the banner out; the object is turned off 2 s later by
            // E_bossEffectOff.
            _tp[0].from = Vector3.zero;
            _tp[0].to = new Vector3(-900f, 0f, 0f);
            _tp[0].duration = 0.5f;
            _tp[0].ResetToBeginning();
            _tp[0].enabled = true;

            // Invoke takes the method name as a string, so renaming E_bossEffectOff would break
            // this call without any compile error.
            Invoke("E_bossEffectOff", 2f);
        }
    }

    void E_bossEffectOff()
    {
        bossEffectActive(false);
    }

    public void bossEffectActive(bool isactive)
    {
        Singleton<GameManager>.Instance._uiRoot.bossEffect.SetActive(isactive);
    }

    /// <summary>
    /// While the bar is hidden, a call places it at y 500 when SL._isNoADS is true or at 360
    /// otherwise, activates it and fades it in. The fill is currentHp divided by EM.BossMaxHp, so
    /// 250 against 1000 gives 0.25.
    /// </summary>
    public void BossProgressBar(int currentHp)
    {
        if (bossProgressBar.gameObject.activeSelf == false)
        {
            if (Singleton<GameManager>.Instance.SL._isNoADS)
            {
                bossProgressBar.transform.localPosition = new Vector3(0, 500f, 0);
            }
            else
            {
                bossProgressBar.transform.localPosition = new Vector3(0, 360f, 0);
            }
            bossProgressBar.gameObject.SetActive(true);

            TweenAlpha _ta = bossProgressBar.GetComponent<TweenAlpha>();
            _ta.from = 0f;
            _ta.to = 1f;
            _ta.ResetToBeginning();
            _ta.enabled = true;
        }

        // If the bar is hidden and the value is zero or less, one call activates it, starts the
        // fade and turns it off again; PlayUIReset uses BossProgressBar(0) this way to hide the
        // bar.
        if (currentHp <= 0)
        {
            bossProgressBar.gameObject.SetActive(false);
        }

        bossProgressBar.value = ((float)currentHp) / ((float)Singleton<GameManager>.Instance.EM.BossMaxHp);
    }


    #endregion

    #region 게임오버 UI조절
    /// <summary>
    /// The groups switch on GameManager.isPlay. When not playing, it restores the colour
    /// explanation and socket grid and clears the boss interface. While playing, it shows the pause
    /// and speed-up controls and hides the healing, nerf, socket, random box, one-more-chance and
    /// explanation objects.
    /// </summary>
    public void PlayUIReset()
    {
        if(Singleton<GameManager>.Instance.isPlay == false)
        {
            ColorExplain.gameObject.SetActive(true);
            enemyCount_label.gameObject.SetActive(false);

            BossProgressBar(0);
            bossEffectActive(false);
            SorketGridObj.SetActive(true);

            if (Singleton<GameManager>.Instance.SL.prev_save)
            {
                Singleton<GameManager>.Instance._uiRoot.OneMoreChance.SetActive(false);
            }
            else if (Singleton<GameManager>.Instance.SL.prev_node_Save != string.Empty)
            {
            }
        }
        else
        {
            btn_Play.gameObject.SetActive(false);
            btn_Pause.gameObject.SetActive(true);

            GameSpeedUp.gameObject.SetActive(true);
            HealingObj.gameObject.SetActive(false);
            nerfObj.SetActive(false);  
            SorketGridObj.SetActive(false);
            RandomBoxObj.gameObject.SetActive(false);
            Singleton<GameManager>.Instance._uiRoot.OneMoreChance.SetActive(false);

            ColorExplainObj.gameObject.SetActive(false);
            ColorExplain.gameObject.SetActive(false);
        }
    }
    #endregion

    #region 인게임 펄루즈

    /// <summary>
    /// Pausing hides both pause variants first and then turns on one of them, chosen by isPlay.
    /// Unpausing restores the pause button and hides the container, but leaves the variants as they
    /// were.
    /// </summary>
    public void PauseOn(bool pause)
    {
        if (pause)
        {
            btn_Pause.gameObject.SetActive(false);
            GamePauseObj.SetActive(true);
            GamePlayPaues.SetActive(false);
            GameUnPlayPaues.SetActive(false);
            if (Singleton<GameManager>.Instance.isPlay)
            {
                GamePlayPaues.SetActive(true);                

            }
            else
            {
                GameUnPlayPaues.SetActive(true);                
            }
        }
        else
        {
            btn_Pause.gameObject.SetActive(true);
            GamePauseObj.SetActive(false);
        }
    }

    #endregion

    #region 배너 UI
    /// <summary>
    /// Toggles only the banner object; showing is skipped when SL._isNoADS is true, while hiding
    /// always applies.
    /// </summary>
    public void ShowBanner()
    {
        if(!Singleton<GameManager>.Instance.SL._isNoADS)
            banner.SetActive(true);
    }
    public void HideBanner()
    {
        banner.SetActive(false);
    }
    #endregion

    #region 컬러 설명

    /// <summary>
    /// A pending ColorExplain_obj_off is cancelled first because, if the panel is reopened during
    /// its close tween, that delayed call would hide it and turn input back on while it is open.
    /// </summary>
    public void ExplainOpen()
    {
        CancelInvoke("ColorExplain_obj_off");
        TweenScale _scale = ColorExplainObj.GetComponentInChildren<TweenScale>();
        _scale.from = new Vector3(0.1f, 0.1f, 0.1f);
        _scale.to = new Vector3(1f, 1f, 1f);
        _scale.ResetToBeginning();
        _scale.enabled = true;
        ColorExplainObj.SetActive(true);
        Singleton<GameManager>.Instance.touchEvent.enabled = false;
    }

    public void ExplainClose()
    {
        TweenScale _scale = ColorExplainObj.GetComponentInChildren<TweenScale>();
        _scale.from = new Vector3(1f, 1f, 1f);
        _scale.to = new Vector3(0.1f, 0.1f, 0.1f);
        _scale.ResetToBeginning();
        _scale.enabled = true;

        // The object is turned off and input turned back on only after the scale-down tween's
        // duration has passed.
        Invoke("ColorExplain_obj_off", _scale.duration);
    }

    void ColorExplain_obj_off()
    {
        ColorExplainObj.gameObject.SetActive(false);
        Singleton<GameManager>.Instance.touchEvent.enabled = true;
    }

    #endregion

    #region 보스 디버프 아이콘

    /// <summary>
    /// The colour's sprite name and size both come from Shared, and the size is cut to whole
    /// numbers for the widget.
    /// </summary>
    public void NerfActive(GameManager.BulletColor color)
    {
        nerfIn.spriteName = Shared.GetColorSpriteName(color);
        Vector2 _size = Shared.GetColorSpriteSize(color);

        nerfIn.width = (int)_size.x;
        nerfIn.height = (int)_size.y;

        nerfObj.SetActive(true);
    }

    #endregion

    #region 타워 2배 획득
    public void DoubleScoreViewUpdate()
    {
        Singleton<GameManager>.Instance.PM.LineDoubleCheck();
    }

    #endregion
    
    #region 소켓기능

    /// <summary>
    /// Calls ViewBuy on each entry of SorketViewList; an empty list does nothing.
    /// </summary>
    public void SorketViewListReFlash()
    {
        for (int i = 0; i < SorketViewList.Count; ++i)
        {
            SorketViewList[i].ViewBuy();
        }
    }
    #endregion
}
