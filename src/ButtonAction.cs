/*
 * Handles UI button presses and the Escape key, acting on shared state held by the GameManager
 * singleton. It covers pausing, the speed toggle, color upgrades paid with coins, leaving or
 * giving up a run, sound toggles saved in ObscuredPrefs, rewarded-ad and in-app purchase requests,
 * and external pages. Many methods set Time.timeScale and touchEvent.enabled together, so frozen
 * time and blocked touch go hand in hand. Leaving a run goes through coroutines that set timeScale
 * back to 1, wait 0.1 seconds, and then swap the play UI root for the main window.
 */
using UnityEngine;
using UnityEngine.UI;
using CodeStage.AntiCheat.ObscuredTypes;

public class ButtonAction : MonoBehaviour
{
    /// <summary>
    /// Upgrade buttons whose displays ViewUpgrade refreshes in array order; an empty array
    /// refreshes nothing.
    /// </summary>
    public ColorUpgrade_Button[] UP_Colors;

    /// <summary>
    /// Bound in Start to GameManager's loading handlers and null until then, which is why the
    /// purchase methods call them through ?.Invoke.
    /// </summary>
    public System.Action loadingBlockOn;
    public System.Action loadingBlockOff;

    void Start()
    {
        loadingBlockOn = Singleton<GameManager>.Instance.LoadingOn;
        loadingBlockOff = Singleton<GameManager>.Instance.LoadingOff;
    }

    public void Pause()
    {
        // Any scale of 1 or more pauses, and 0 or less resumes. A scale strictly between 0 and 1,
        // such as 0.5, matches neither branch, so only the click sound plays.
        if (Time.timeScale >= 1) //게임 멈추기
        {
            Time.timeScale = 0;
            Singleton<GameManager>.Instance._uiRoot.PauseOn(true);
            Singleton<GameManager>.Instance.touchEvent.enabled = false;
            Singleton<GameManager>.Instance.SoundManager.BGMPauseON();
        }
        else if (Time.timeScale <= 0) // 게임 시작
        {
            Time.timeScale = 1;
            Singleton<GameManager>.Instance._uiRoot.PauseOn(false);
            Singleton<GameManager>.Instance.touchEvent.enabled = true;
            Singleton<GameManager>.Instance.SoundManager.BGMPauseOFF();
        }
        Singleton<GameManager>.Instance.SoundManager.Play(Singleton<GameManager>.Instance.SoundManager.ui_btn_click01, 1f);
    }

    /// <summary>
    /// Flips IsGameSpeedUp with no sound and no other side effect.
    /// </summary>
    public void SpeedUp()
    {
        if (Singleton<GameManager>.Instance.IsGameSpeedUp == true)
            Singleton<GameManager>.Instance.IsGameSpeedUp = false;
        else
            Singleton<GameManager>.Instance.IsGameSpeedUp = true;
    }

    /// <summary>
    /// The purchase is refused if the price exceeds the money, if PM.PlayerCheck fails, or if a run
    /// is in progress. An equal amount passes: a price of 100 with 100 money is allowed. A refusal
    /// shakes the camera, plays a click, replays the coin tween and returns before any money or
    /// level changes.
    /// </summary>
    public void ColorUpgrade(ColorUpgrade_Button ButtonColor)//속성 업그레이드
    {
        //돈부족하거나 게임중이면 강화 못한다
        if ((ButtonColor._buyPrice > Singleton<GameManager>.Instance.money) || (Singleton<GameManager>.Instance.PM.PlayerCheck() == false) || (Singleton<GameManager>.Instance.isPlay == true))
        {
            //강화못해 진동
            ButtonColor._shake.ShakeCamera(0.2f, 5, 1);

            //강화못해 효과음
            Singleton<GameManager>.Instance.SoundManager.Play(Singleton<GameManager>.Instance.SoundManager.ui_btn_click01, 1f);

            // Rewinding before re-enabling makes the coin tween replay from its start on every
            // refused tap, even if an earlier run of it hasn't finished.
            Singleton<GameManager>.Instance._uiRoot._coinScale.ResetToBeginning();
            Singleton<GameManager>.Instance._uiRoot._coinScale.enabled = true;
            //강화불가
            return;
        }
        //돈 마이너스 하고 돈 표시
        Singleton<GameManager>.Instance.CoinNumberPlusStart(-ButtonColor._buyPrice);

        //해당 색상 강화 횟수 추가!?
        switch (ButtonColor.myColor)
        {
            // Only the level of the pressed button's color goes up by one, after the price has
            // already been taken above.
            case GameManager.BulletColor.red:
                Singleton<GameManager>.Instance.PM.red_lv += 1;
                break;
            case GameManager.BulletColor.yellow:
                Singleton<GameManager>.Instance.PM.yellow_lv += 1;
                break;
            case GameManager.BulletColor.green:
                Singleton<GameManager>.Instance.PM.green_lv += 1;
                break;
            case GameManager.BulletColor.blue:
                Singleton<GameManager>.Instance.PM.blue_lv += 1;
                break;
            case GameManager.BulletColor.purple:
                Singleton<GameManager>.Instance.PM.purple_lv += 1;
                break;
            case GameManager.BulletColor.orange:
                Singleton<GameManager>.Instance.PM.orange_lv += 1;
                break;
        }

        ButtonColor.EffetObj.SetActive(true); //적용되는 이펙트 키기
        // The price is raised before the refresh calls below, so they run after the price change.
        ButtonColor.buyPriceUp();//속성 업그레이드 가격  수정
        ViewUpgrade(); //강화관련 데이타 다시표시
        Singleton<GameManager>.Instance._uiRoot.UpgradeCheck();
        Singleton<GameManager>.Instance._uiRoot.ColorExplainViewUpdate(); //드라이브 강화 설명 및 강화비용 다시표시

        //강화 성공 사운드
        Singleton<GameManager>.Instance.SoundManager.Play(Singleton<GameManager>.Instance.SoundManager.ui_upgrade, 1f);
    }

    /// <summary>
    /// Calls viewUpdate on every entry of UP_Colors in turn.
    /// </summary>
    public void ViewUpgrade()//강화관련 데이타 다시표시
    {
        for (int i = 0; UP_Colors.Length > i; i++)
        {
            UP_Colors[i].viewUpdate();
        }
    }

    public void GameHome()
    {
        //홈 버튼 효과음
        Singleton<GameManager>.Instance.SoundManager.Play(Singleton<GameManager>.Instance.SoundManager.ui_btn_click01, 1f);
        StartCoroutine(E_GameHome());
    }

    /// <summary>
    /// The save must report success before anything is reset, so the run's state is saved first. If
    /// isSaveSuc never becomes true, the coroutine stays in this loop and the steps after it never
    /// run.
    /// </summary>
    System.Collections.IEnumerator E_GameHome()
    {
        Singleton<GameManager>.Instance.PM.LineColorGradeActive(false); // 진행중이던 색 변환 끄기

        Singleton<GameManager>.Instance.SL.Save();

        // yield return null re-checks the flag once per frame.
        while (Singleton<GameManager>.Instance.SL.isSaveSuc.Equals(false))
            yield return null;

        ADManager.Instance.HideBanner();

        Singleton<GameManager>.Instance.HomeReset();
        Singleton<GameManager>.Instance.EM.AllDestroyEnemy();

        //게임오버시 게임속도조정
        if (Singleton<GameManager>.Instance.IsGameSpeedUp == true)
            Singleton<GameManager>.Instance.IsGameSpeedUp = false;

        Singleton<GameManager>.Instance.touchEvent.enabled = false;

        Singleton<GameManager>.Instance._uiRoot.PlayUIReset();

        Singleton<GameManager>.Instance.ActionUI();

        // This ends with the same 0.1 second wait and UI swap as E_HomeWait, without the Reset
        // call.
        StartCoroutine(E_GoHomeWait());

    }

    /// <summary>
    /// Clears the saved game-over flag, then takes one of two paths. During a run, the game is
    /// reset in place and touch is turned back on. Outside a run, E_HomeWait returns to the main
    /// window. Both paths then hide the game-over panel, show the upgrade tween, reset the play UI
    /// and hide nerfObj.
    /// </summary>
    public void GameGiveUp()
    {
        ObscuredPrefs.SetBool(Shared.GameOverAc(), false);

        if (Singleton<GameManager>.Instance.isPlay == true) // 게임중이면 게임 정지후 초기화
        {
            Singleton<GameManager>.Instance.Reset(true);
            // timeScale is still 0 at this point when the game was paused. It is set to 1 only at
            // the end of the method, after this check has read it.
            if (Time.timeScale <= 0)
                Singleton<GameManager>.Instance.GamePause(true);
            //일시정지 창 꺼주고 클릭가능하게 하기
            if (Singleton<GameManager>.Instance._PauseObj.activeSelf == true)
                Singleton<GameManager>.Instance._PauseObj.SetActive(false);

            Singleton<GameManager>.Instance.touchEvent.enabled = true;
            Singleton<GameManager>.Instance.PM.color_Grid.InGameGoHome();
            Singleton<GameManager>.Instance.HealingCheck();
        }
        else // 게임중이 아니면 게임 정지후 초기화
        {
            // StartCoroutine runs E_HomeWait up to its first yield at once, so its Reset, pause
            // handling and touch lock happen before the next line. The window swap follows 0.1
            // seconds later.
            StartCoroutine(E_HomeWait(true));
            Singleton<GameManager>.Instance.PM.LineColorGradeActive(false);
            ADManager.Instance.HideBanner();
        }

        if (Singleton<GameManager>.Instance._uiRoot.GameOverObj.activeSelf == true)
            Singleton<GameManager>.Instance._uiRoot.GameOverObj.SetActive(false);

        Singleton<GameManager>.Instance._uiRoot._UpgradeTween.gameObject.SetActive(true);

        Singleton<GameManager>.Instance._uiRoot.PlayUIReset();

        Singleton<GameManager>.Instance._uiRoot.nerfObj.SetActive(false);

        // Forced to 1 on both paths, after the pause checks above have read the old value.
        Time.timeScale = 1;

        Singleton<GameManager>.Instance.SoundManager.Play(Singleton<GameManager>.Instance.SoundManager.ui_btn_click01, 1f);
    }



    /// <summary>
    /// Its only caller here, GameGiveUp, passes true, so Reset always runs on that path.
    /// </summary>
    System.Collections.IEnumerator E_HomeWait(bool IsReset)// 홈화면이라면 게임 정지후 초기화 시켜주기
    {
        if (IsReset == true)
            Singleton<GameManager>.Instance.Reset(true);
        // Unity's WaitForSeconds counts scaled time, so at a scale of 0 the wait below would never
        // end; time is restored before GamePause runs.
        if (Time.timeScale <= 0)
        {
            Time.timeScale = 1;
            Singleton<GameManager>.Instance.GamePause(true);
        }
        //일시정지 창 꺼주고 클릭가능하게 하기
        if (Singleton<GameManager>.Instance._PauseObj.activeSelf == true)
            Singleton<GameManager>.Instance._PauseObj.SetActive(false);

        // Touch stays off across the swap; nothing here turns it back on once the main window
        // shows.
        Singleton<GameManager>.Instance.touchEvent.enabled = false;

        yield return new WaitForSeconds(0.1f);

        Singleton<GameManager>.Instance._uiRoot.gameObject.SetActive(false);
        Singleton<GameManager>.Instance.mainWindows.gameObject.SetActive(true);
    }
    System.Collections.IEnumerator E_GoHomeWait()// 게임 정지후 초기화 시켜주기
    {
        // Same reason as in E_HomeWait: the scaled 0.1 second wait needs a scale above 0 to
        // finish.
        if (Time.timeScale <= 0)
        {
            Time.timeScale = 1;
            Singleton<GameManager>.Instance.GamePause(true);
        }
        //일시정지 창 꺼주고 클릭가능하게 하기
        if (Singleton<GameManager>.Instance._PauseObj.activeSelf == true)
            Singleton<GameManager>.Instance._PauseObj.SetActive(false);

        Singleton<GameManager>.Instance.touchEvent.enabled = false;

        yield return new WaitForSeconds(0.1f);

        Singleton<GameManager>.Instance._uiRoot.gameObject.SetActive(false);
        Singleton<GameManager>.Instance.mainWindows.gameObject.SetActive(true);
    }

    /// <summary>
    /// The stored value is 1 for music on and 0 for muted. Each state flips two pairs of toggle
    /// images, in the main UI and in the pause UI, so exactly one image of each pair is enabled.
    /// </summary>
    public void BGM()// 음악 끄기 On/Off
    {
        if (Singleton<GameManager>.Instance.SoundManager.as_BGM.mute == true)
        {
            Singleton<GameManager>.Instance.SoundManager.as_BGM.mute = false;
            Singleton<GameManager>.Instance._uiRoot.bgmToggleOff.enabled = false;
            Singleton<GameManager>.Instance._uiRoot.bgmToggleOn.enabled = true;
            Singleton<GameManager>.Instance._uiRoot.bgmUnToggleOff.enabled = false;
            Singleton<GameManager>.Instance._uiRoot.bgmUnToggleOn.enabled = true;
            ObscuredPrefs.SetInt(Shared.BGM(), 1);
        }
        else
        {
            Singleton<GameManager>.Instance.SoundManager.as_BGM.mute = true;
            Singleton<GameManager>.Instance._uiRoot.bgmToggleOff.enabled = true;
            Singleton<GameManager>.Instance._uiRoot.bgmToggleOn.enabled = false;
            Singleton<GameManager>.Instance._uiRoot.bgmUnToggleOff.enabled = true;
            Singleton<GameManager>.Instance._uiRoot.bgmUnToggleOn.enabled = false;
            ObscuredPrefs.SetInt(Shared.BGM(), 0);
        }
        Singleton<GameManager>.Instance.SoundManager.Play(Singleton<GameManager>.Instance.SoundManager.ui_btn_click01, 1f);
    }
    /// <summary>
    /// Uses the same 1 for on and 0 for off in its saved key. The flag is flipped after the toggle
    /// images and the saved value are updated, and the click sound plays after the new state is
    /// set.
    /// </summary>
    public void EffectSound()// 이펙트 사운드 끄기 On/Off
    {
        if (Singleton<GameManager>.Instance.SoundManager.isEffect == true)
        {
            Singleton<GameManager>.Instance._uiRoot.effectSoundToggleOff.enabled = true;
            Singleton<GameManager>.Instance._uiRoot.effectSoundToggleOn.enabled = false;
            Singleton<GameManager>.Instance._uiRoot.effectSoundUnToggleOff.enabled = true;
            Singleton<GameManager>.Instance._uiRoot.effectSoundUnToggleOn.enabled = false;
            ObscuredPrefs.SetInt(Shared.EffectSound(), 0);
            Singleton<GameManager>.Instance.SoundManager.isEffect = false;
        }
        else
        {
            Singleton<GameManager>.Instance._uiRoot.effectSoundToggleOff.enabled = false;
            Singleton<GameManager>.Instance._uiRoot.effectSoundToggleOn.enabled = true;
            Singleton<GameManager>.Instance._uiRoot.effectSoundUnToggleOff.enabled = false;
            Singleton<GameManager>.Instance._uiRoot.effectSoundUnToggleOn.enabled = true;
            ObscuredPrefs.SetInt(Shared.EffectSound(), 1);
            Singleton<GameManager>.Instance.SoundManager.isEffect = true;
        }
        Singleton<GameManager>.Instance.SoundManager.Play(Singleton<GameManager>.Instance.SoundManager.ui_btn_click01, 1f);
    }

    /// <summary>
    /// Shows the help panel without changing the time scale or touch state.
    /// </summary>
    public void Pause_HowtoPlay()// 게임 설명화면 ON
    {
        Singleton<GameManager>.Instance._uiRoot.howtoPlayObj.SetActive(true);
    }

    /// <summary>
    /// Passes RestartPlay as the callback for the rewarded video, so the continue steps below run
    /// only when the ad manager calls it.
    /// </summary>
    public void GameADS()//컨티뉴
    {
        ADManager.Instance.ShowRewardedVideo(RestartPlay);
    }

    void RestartPlay()//컨티뉴
    {
        ObscuredPrefs.SetBool(Shared.GameOverAc(), false);
        Singleton<GameManager>.Instance.ReStart();
        Singleton<GameManager>.Instance.touchEvent.enabled = true;
        Singleton<GameManager>.Instance._uiRoot._UpgradeTween.gameObject.SetActive(true);
        Singleton<GameManager>.Instance._uiRoot.TopTweenToggle(true);
        Singleton<GameManager>.Instance._uiRoot.PlayUIReset();
        // Hides nerfObj on waves that are multiples of 5 but not of 10. Wave 15 hides it, because
        // 15 % 5 is 0 and 15 % 10 is 5. Waves 10 and 20 leave it unchanged.
        if (Singleton<GameManager>.Instance.wave % 5 == 0 && Singleton<GameManager>.Instance.wave % 10 != 0)
            Singleton<GameManager>.Instance._uiRoot.nerfObj.SetActive(false);
    }

    public void PlayerCure()// 체력회복
    {
        ADManager.Instance.ShowRewardedVideo(CureSuccess);
    }

    void CureSuccess()
    {
        Singleton<GameManager>.Instance.PM.PlayerCure();
        Singleton<GameManager>.Instance._uiRoot.HealingObj.gameObject.SetActive(false);

    }

    /// <summary>
    /// The loading overlay goes up before the ad is requested; nothing in this class takes it down.
    /// </summary>
    public void RandomBox()
    {
        Singleton<GameManager>.Instance.LoadingObj.SetActive(true);
        ADManager.Instance.ShowRewardedVideo(RandomBox_Open);
    }

    void RandomBox_Open()
    {
        Singleton<GameManager>.Instance.RandomBox();
        Singleton<GameManager>.Instance.SoundManager.BGMPauseON();
    }

    public void youtube()//BGM 홈WE당 UI youtube아이콘 버튼
    {
        Application.OpenURL("https://www.youtube.com/channel/EXAMPLE_CHANNEL_ID");
        Singleton<GameManager>.Instance.SoundManager.Play(Singleton<GameManager>.Instance.SoundManager.ui_btn_click01, 1f);
    }
    public void Star()//BGM 홈WE당 UI star아이콘 버튼
    {
        Singleton<GameManager>.Instance.SoundManager.Play(Singleton<GameManager>.Instance.SoundManager.ui_btn_click01, 1f);
    }
    public void facebook()//BGM 홈WE당 UI facebook아이콘 버튼
    {
        Application.OpenURL("https://m.facebook.com/examplestudio");
        Singleton<GameManager>.Instance.SoundManager.Play(Singleton<GameManager>.Instance.SoundManager.ui_btn_click01, 1f);
    }
    public void percent()
    {
        Application.OpenURL("https://play.google.com/store/apps/dev?id=EXAMPLE_DEVELOPER_ID");
        Singleton<GameManager>.Instance.SoundManager.Play(Singleton<GameManager>.Instance.SoundManager.ui_btn_click01, 1f);
    }

    public void RateUs()// RateUs화면
    {
        Application.OpenURL("market://details?id=com.example.game");
        Singleton<GameManager>.Instance.SoundManager.Play(Singleton<GameManager>.Instance.SoundManager.ui_btn_click01, 1f);
        Singleton<GameManager>.Instance.RecommendObj.SetActive(false);
    }

    public void LeaderBoard()// 리더보드 화면
    {
        SocialPlatformManager.Instance.ShowLeaderBoard();
    }
    public void Analytics()
    {

    }
    /// <summary>
    /// Hands the restore request to IapManager.
    /// </summary>
    public void ReStore()// 서버연동
    {
        IapManager.Instance.MakeAndroidRestore();
    }
    public void QuitYes()// 게임 종료 화면 종료 버튼
    {
        Application.Quit();
    }
    /// <summary>
    /// Time and touch come back only when the pause panel isn't showing; touch also stays off while
    /// the main window or the game-over screen shows, since both keep input off.
    /// </summary>
    public void QuitNo()// 게임 종류 화면 취소 버튼
    {
        // Opening this dialog over the pause panel therefore leaves the game frozen after
        // cancelling, just as it was before.
        Time.timeScale = Singleton<GameManager>.Instance._PauseObj.activeSelf ? 0 : 1;
        Singleton<GameManager>.Instance.QuitObj.SetActive(false);
        if (!Singleton<GameManager>.Instance.mainWindows.gameObject.activeSelf && !Singleton<GameManager>.Instance._uiRoot.GameOverObj.activeSelf && !Singleton<GameManager>.Instance._PauseObj.activeSelf)
            Singleton<GameManager>.Instance.touchEvent.enabled = true;
    }

    /// <summary>
    /// Escape toggles the quit dialog. Pressing it while the dialog is open cancels it through
    /// QuitNo; pressing it otherwise freezes time, shows the dialog and blocks touch.
    /// </summary>
    void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            if (Singleton<GameManager>.Instance.QuitObj.activeSelf == true)
                QuitNo();
            else if (Singleton<GameManager>.Instance.QuitObj.activeSelf == false)
            {
                Time.timeScale = 0;
                Singleton<GameManager>.Instance.QuitObj.SetActive(true);
                Singleton<GameManager>.Instance.touchEvent.enabled = false;
            }
        }
    }

    public void RecommendOpen()// 추천화면 on
    {
        Time.timeScale = 0;
        Singleton<GameManager>.Instance.RecommendObj.SetActive(true);
        Singleton<GameManager>.Instance.touchEvent.enabled = false;
    }
    /// <summary>
    /// Both answers restore a time scale of 1 and enable touch without checking for other open
    /// panels.
    /// </summary>
    public void RecommendYes()// RateUs화면 긍정 버튼
    {
        Time.timeScale = 1;
        Singleton<GameManager>.Instance.RecommendObj.SetActive(false);
        Singleton<GameManager>.Instance.touchEvent.enabled = true;
    }
    public void RecommendNO()// RateUs화면 부정 버튼
    {
        Time.timeScale = 1;
        Singleton<GameManager>.Instance.RecommendObj.SetActive(false);
        Singleton<GameManager>.Instance.touchEvent.enabled = true;
    }
    /// <summary>
    /// Each purchase method raises the loading block first, and does so only if Start has already
    /// bound it.
    /// </summary>
    public void RemovalADS()// 광고 삭제
    {
        loadingBlockOn?.Invoke();
        IapManager.Instance.BuyNoADS();
    }

    public void CoinUpgrade()
    {
        loadingBlockOn?.Invoke();
        Debug.Log("CoinUpgrade");
        IapManager.Instance.ButCoinBooster();
    }

    public void UPGRADEPACK()
    {
        loadingBlockOn?.Invoke();
        IapManager.Instance.ButUpgradePack();
        Debug.Log("UPGRADEPACK");
    }

    /// <summary>
    /// Maps the chosen bullet color to the matching stone purchase on IapManager.
    /// </summary>
    public void Sorket_buy(GameManager.BulletColor color)
    {
        loadingBlockOn?.Invoke();

        switch (color)
        {
            case GameManager.BulletColor.red:
                IapManager.Instance.ButRedStone();
                break;
            case GameManager.BulletColor.yellow:
                IapManager.Instance.ButYellowStone();
                break;
            case GameManager.BulletColor.green:
                IapManager.Instance.ButGreenStone();
                break;
            case GameManager.BulletColor.blue:
                IapManager.Instance.ButBlueStone();
                break;
        }
    }
}
