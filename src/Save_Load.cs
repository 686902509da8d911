/*
 * Saves and restores the player's progress with ObscuredPrefs and loads it into the GameManager
 * singleton and its UI. The saved values are wave, money, the four color levels, purchase flags,
 * sound settings, a tutorial counter, socket levels and a list of grid nodes. Load and ReStartLoad
 * read the stored keys, rebuild the grid through NodeLoad, and refresh the views last. Save and
 * PrevWaveSave run as coroutines that show a loading object and set isSaveSuc only when they
 * finish. A second, in-memory checkpoint is held in the prev_ fields and prev_node_Save, taken by
 * PrevWaveSave and restored by PrevLoad. Node lists on both paths are pipe-separated
 * number|color|hp triples.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

using CodeStage.AntiCheat.ObscuredTypes;

public class Save_Load : MonoBehaviour {

    /// <summary>
    /// The prev_ fields hold the in-memory checkpoint that PrevWaveSave fills and PrevLoad reads
    /// back; nothing in this class writes them to ObscuredPrefs.
    /// </summary>
    public int prev_red_lv;
    public int prev_yellow_lv;
    public int prev_green_lv;
    public int prev_blue_lv;
    public int prev_wave;
    /// <summary>
    /// Holds the checkpoint wave plus one, e.g. 8 when the snapshot is taken at wave 7.
    /// </summary>
    public int prev_best_wave;
    public int prev_price;
    /// <summary>
    /// Built by PrevNodeSave in the same triple format as the stored node key; when it is empty,
    /// PrevNodeLoad falls back to PlayerSetting instead of parsing.
    /// </summary>
    public string prev_node_Save;
    /// <summary>
    /// Set once a checkpoint has been restored; while true, PrevWaveSave takes no new checkpoint,
    /// and DeleteHome clears it.
    /// </summary>
    public bool prev_save;

    /// <summary>
    /// Starts false. Save and PrevWaveSave set it to false when they start and back to true once
    /// their coroutine has finished, so callers can poll it to see when a save is done.
    /// </summary>
    public bool isSaveSuc;

    public struct NodeLoads
    {
        public int direction;
        public int nodeNumber;
        public GameManager.BulletColor color;
    }

    public NodeLoads _nodeLoad;

    public bool _isNoADS;
    public bool _isCoinBooster;

    /// <summary>
    /// Read by Load: when a color's level key is missing, this flag decides whether the level
    /// starts at 5 instead of 1.
    /// </summary>
    public bool _isUpgradePack;

    /// <summary>
    /// Restores the whole persisted state into GameManager and the UI. The tutorial counter is
    /// incremented on every call, so each extra call per launch moves the tutorial closer to being
    /// switched off. The grid nodes are rebuilt by NodeLoad near the end, and the view refreshes
    /// run after that so they see the restored grid.
    /// </summary>
    public void Load()
    {
        //noads
        if ( ObscuredPrefs.HasKey(Shared.IsNoAds() ) && ObscuredPrefs.GetBool(Shared.IsNoAds() ))
        {
            // Besides the purchase call, the banner is hidden straight away.
            Singleton<GameManager>.Instance.mainWindows.BuyIsNoADS(true);
            Singleton<GameManager>.Instance._uiRoot.banner.SetActive(false);
        }

        //coinbooster
        if (ObscuredPrefs.HasKey(Shared.coinbooster()) && ObscuredPrefs.GetBool(Shared.coinbooster()))
        {
            Singleton<GameManager>.Instance.mainWindows.BuyCoinBooster(true);
        }

        if (ObscuredPrefs.HasKey(Shared.upgradepack()) && ObscuredPrefs.GetBool(Shared.upgradepack()))
        {
            Singleton<GameManager>.Instance.mainWindows.BuyUpgradePack(true);
        }

        // Upgrade
        if (ObscuredPrefs.HasKey(Shared.Red_Lv()))
        {
            Singleton<GameManager>.Instance.PM.red_lv = ObscuredPrefs.GetInt(Shared.Red_Lv());
        }
        else
        {
            // The level key is missing, so this is a fresh game: with the upgrade pack the level
            // starts at 5 and UpgradeCoinCheck runs, otherwise it starts at 1. Once a level has
            // been saved, the stored value is used whether or not the pack is owned.
            if (_isUpgradePack)
            {
                Singleton<GameManager>.Instance.PM.red_lv = 5;
                Singleton<GameManager>.Instance._uiRoot.UpgradeCoinCheck();
            }
            else
                Singleton<GameManager>.Instance.PM.red_lv = 1;

        }

        if (ObscuredPrefs.HasKey(Shared.yellow_Lv()))
        {
            Singleton<GameManager>.Instance.PM.yellow_lv = ObscuredPrefs.GetInt(Shared.yellow_Lv());
        }
        else
        {
            if (_isUpgradePack)
            {
                Singleton<GameManager>.Instance.PM.yellow_lv = 5;
                Singleton<GameManager>.Instance._uiRoot.UpgradeCoinCheck();
            }
            else
                Singleton<GameManager>.Instance.PM.yellow_lv = 1;

        }


        if (ObscuredPrefs.HasKey(Shared.Green_Lv()))
        {
            Singleton<GameManager>.Instance.PM.green_lv = ObscuredPrefs.GetInt(Shared.Green_Lv());
        }
        else
        {
            if (_isUpgradePack)
            {
                Singleton<GameManager>.Instance.PM.green_lv = 5;
                Singleton<GameManager>.Instance._uiRoot.UpgradeCoinCheck();
            }
            else
                Singleton<GameManager>.Instance.PM.green_lv = 1;

        }
        if (ObscuredPrefs.HasKey(Shared.Blue_Lv()))
        {
            Singleton<GameManager>.Instance.PM.blue_lv = ObscuredPrefs.GetInt(Shared.Blue_Lv());
        }
        else
        {
            if (_isUpgradePack)
            {
                Singleton<GameManager>.Instance.PM.blue_lv = 5;
                Singleton<GameManager>.Instance._uiRoot.UpgradeCoinCheck();
            }
            else
                Singleton<GameManager>.Instance.PM.blue_lv = 1;
        }

        // A missing wave key gives 1 and a missing money key gives 0.
        Singleton<GameManager>.Instance.wave = ObscuredPrefs.GetInt(Shared.Wave_Lv(), 1);
        Singleton<GameManager>.Instance.money = ObscuredPrefs.GetInt(Shared.Prive(), 0);
        
        // Sound settings are stored as ints where 1 means on. A missing key leaves them on, and
        // any stored value other than 1 turns them off.
        int bgm = 1;
        int effect = 1;

        if (ObscuredPrefs.HasKey(Shared.BGM()))
        {
            bgm = ObscuredPrefs.GetInt(Shared.BGM());
        }

        if (ObscuredPrefs.HasKey(Shared.EffectSound()))
        {
            effect = ObscuredPrefs.GetInt(Shared.EffectSound());
        }

        // bgm, effect 세팅
        if (bgm == 1)
        {

            // Each setting has two image pairs (On/Off and UnOn/UnOff) that are kept in step. Only
            // BGM also mutes its AudioSource; for effect sound only isEffect is set.
            Singleton<GameManager>.Instance._uiRoot.bgmToggleOff.enabled = false;
            Singleton<GameManager>.Instance._uiRoot.bgmToggleOn.enabled = true;

            Singleton<GameManager>.Instance._uiRoot.bgmUnToggleOff.enabled = false;
            Singleton<GameManager>.Instance._uiRoot.bgmUnToggleOn.enabled = true;
            Singleton<GameManager>.Instance.SoundManager.as_BGM.mute = false;
            Singleton<GameManager>.Instance.SoundManager.isBGM = true;

        }
        else
        {
            Singleton<GameManager>.Instance._uiRoot.bgmToggleOff.enabled = true;
            Singleton<GameManager>.Instance._uiRoot.bgmToggleOn.enabled = false;

            Singleton<GameManager>.Instance._uiRoot.bgmUnToggleOff.enabled = true;
            Singleton<GameManager>.Instance._uiRoot.bgmUnToggleOn.enabled = false;

            Singleton<GameManager>.Instance.SoundManager.as_BGM.mute = true;
            Singleton<GameManager>.Instance.SoundManager.isBGM = false;

        }

        if (effect == 1)
        {

            Singleton<GameManager>.Instance._uiRoot.effectSoundToggleOff.enabled = false;
            Singleton<GameManager>.Instance._uiRoot.effectSoundToggleOn.enabled = true;

            Singleton<GameManager>.Instance._uiRoot.effectSoundUnToggleOff.enabled = false;
            Singleton<GameManager>.Instance._uiRoot.effectSoundUnToggleOn.enabled = true;
            Singleton<GameManager>.Instance.SoundManager.isEffect = true;

        }
        else
        {
            Singleton<GameManager>.Instance._uiRoot.effectSoundToggleOff.enabled = true;
            Singleton<GameManager>.Instance._uiRoot.effectSoundToggleOn.enabled = false;

            Singleton<GameManager>.Instance._uiRoot.effectSoundUnToggleOff.enabled = true;
            Singleton<GameManager>.Instance._uiRoot.effectSoundUnToggleOn.enabled = false;
            Singleton<GameManager>.Instance.SoundManager.isEffect = false;

        }



        // Tutorial
        if (ObscuredPrefs.HasKey(Shared.tutorial()))
        {
            // Counts loads. The first load goes through the else branch and stores 1, then loads
            // two and three store 2 and 3 and leave isTutorial as it is. On the fourth load the
            // count is 4, which is greater than 3, so the tutorial is turned off.
            int load = ObscuredPrefs.GetInt(Shared.tutorial());
            load += 1;
            ObscuredPrefs.SetInt(Shared.tutorial(), load);

            if (load > 3)
            {
                Singleton<GameManager>.Instance.isTutorial = false;
            }
        }
        else
        {
            // The key is absent here, so GetInt returns its default and the first stored count
            // becomes 1 while the tutorial is enabled.
            int load = ObscuredPrefs.GetInt(Shared.tutorial());
            load += 1;

            Debug.Log("tutorial count : " + load);

            ObscuredPrefs.SetInt(Shared.tutorial(), load);

            Singleton<GameManager>.Instance.isTutorial = true;
        }

        Singleton<GameManager>.Instance.mainWindows.SorketViewListReFlash();

        // nodeSave
        NodeLoad();

        // load
        Singleton<GameManager>.Instance._uiRoot.UpgradeLoad();
        // These refreshes come after NodeLoad so they reflect the rebuilt grid and the loaded
        // levels.
        Singleton<GameManager>.Instance.ViewUpdate();
        Singleton<GameManager>.Instance._uiRoot.UpgradeCheck();
    }

    /// <summary>
    /// Blocks touch input and shows the loading object, then does the writing in E_Save. isSaveSuc
    /// stays false until that coroutine finishes.
    /// </summary>
    public void Save()
    {
        isSaveSuc = false;
        Singleton<GameManager>.Instance.touchEvent.enabled = false;
        Singleton<GameManager>.Instance.LoadingObj.SetActive(true);
        StartCoroutine(E_Save());
    }

    IEnumerator E_Save()
    {
        // Waits one frame so the loading object becomes active before the save work starts.
        yield return null;

        // Node
        if (ObscuredPrefs.HasKey(Shared.PlayerNode()))
        {
            // NodeSave appends to whatever is stored under this key, so the key is cleared before
            // a new node list is written. Without this, the entries from the previous save would
            // remain in front of the new ones.
            ObscuredPrefs.DeleteKey(Shared.PlayerNode());
        }

        // bestWave
        if (ObscuredPrefs.HasKey(Shared.BestWave()))
        {
            // The best wave only ever rises, and the score is reported only when an existing
            // record is beaten. For example, with best 10 and wave 12, 12 is stored and reported;
            // wave 8 leaves it unchanged. The very first save stores the wave without reporting
            // it.
            int best_wave = ObscuredPrefs.GetInt(Shared.BestWave());
            int current_wave = Singleton<GameManager>.Instance.wave;
            if (current_wave > best_wave)
            {
                ObscuredPrefs.SetInt(Shared.BestWave(), current_wave);
                SocialPlatformManager.Instance.ScoreReport(ObscuredPrefs.GetInt(Shared.BestWave()));
            }
        }
        else
        {
            ObscuredPrefs.SetInt(Shared.BestWave(), Singleton<GameManager>.Instance.wave);
        }

        ObscuredPrefs.SetInt(Shared.Wave_Lv(), Singleton<GameManager>.Instance.wave);
        ObscuredPrefs.SetInt(Shared.Prive(), Singleton<GameManager>.Instance.money);

        ObscuredPrefs.SetInt(Shared.Red_Lv(), Singleton<GameManager>.Instance.PM.red_lv);
        ObscuredPrefs.SetInt(Shared.yellow_Lv(), Singleton<GameManager>.Instance.PM.yellow_lv);
        ObscuredPrefs.SetInt(Shared.Green_Lv(), Singleton<GameManager>.Instance.PM.green_lv);
        ObscuredPrefs.SetInt(Shared.Blue_Lv(), Singleton<GameManager>.Instance.PM.blue_lv);

        Singleton<GameManager>.Instance._uiRoot.UpgradeSave();

        // soldier Save

        while (true)
        {
            // The WaitUntil predicate calls color_Grid.Save() every frame until it returns true;
            // the break makes the surrounding loop run only once.
            yield return null;
            yield return new WaitUntil(() =>
            {
                if (Singleton<GameManager>.Instance.PM.color_Grid.Save())
                {
                    return true;

                }
                return false;
            });
            break;
        }

        // Touch input and the loading object are restored only after the grid save has completed,
        // and isSaveSuc is set last.
        Singleton<GameManager>.Instance.touchEvent.enabled =true;
        Singleton<GameManager>.Instance.LoadingObj.SetActive(false);
        isSaveSuc = true;

    }

    /// <summary>
    /// Takes an in-memory snapshot of wave, money and levels, then E_PrevSave collects the grid
    /// nodes through color_Grid.PrevSave. Unlike Save, touch input stays enabled and nothing is
    /// written to prefs.
    /// </summary>
    public void PrevWaveSave()
    {
        // 이전 웨이브 이미 플레이어가 이전 웨이브로 실패했다면 임시 저장 진행 안함
        if (!prev_save )
        {
            isSaveSuc = false;
            Singleton<GameManager>.Instance.LoadingObj.SetActive(true);

            prev_wave = Singleton<GameManager>.Instance.wave;
            prev_price = Singleton<GameManager>.Instance.money;
            prev_best_wave = Singleton<GameManager>.Instance.wave + 1;

            prev_red_lv = Singleton<GameManager>.Instance.PM.red_lv;
            prev_yellow_lv = Singleton<GameManager>.Instance.PM.yellow_lv;
            prev_green_lv = Singleton<GameManager>.Instance.PM.green_lv;
            prev_blue_lv = Singleton<GameManager>.Instance.PM.blue_lv;

            StartCoroutine(E_PrevSave());
        }
    }

    IEnumerator E_PrevSave()
    {
        // Cleared first because PrevNodeSave appends while the string is non-empty; otherwise the
        // old checkpoint's nodes would remain in front of the new ones.
        prev_node_Save = string.Empty;

        while (true)
        {
            yield return null;
            // The coroutine resumes only after Unity has finished waiting on the value PrevSave
            // returns.
            yield return Singleton<GameManager>.Instance.PM.color_Grid.PrevSave();
            break;
        }

        Singleton<GameManager>.Instance.LoadingObj.SetActive(false);
        isSaveSuc = true;

    }

    /// <summary>
    /// Rolls back to the checkpoint and marks it used, so the next PrevWaveSave is skipped until
    /// DeleteHome clears the flag.
    /// </summary>
    public void PrevLoad()
    {
        Debug.Log("wave : " + Singleton<GameManager>.Instance.wave);
        Debug.Log("money : " + Singleton<GameManager>.Instance.money);
        Debug.Log("ObscuredPrefs_wave : " + ObscuredPrefs.GetInt(Shared.Wave_Lv()));
        Debug.Log("ObscuredPrefs_money : " + ObscuredPrefs.GetInt(Shared.Prive()));
        // When DeleteSaveAll is set, the current wave and money are kept and only the levels and
        // nodes roll back to the checkpoint.
        if (Singleton<GameManager>.Instance.DeleteSaveAll)
        {

        }
        else
        {
            Singleton<GameManager>.Instance.wave = prev_wave;
            Singleton<GameManager>.Instance.money = prev_price;
        }

        Singleton<GameManager>.Instance.PM.red_lv = prev_red_lv;
        Singleton<GameManager>.Instance.PM.yellow_lv = prev_yellow_lv;
        Singleton<GameManager>.Instance.PM.green_lv = prev_green_lv;
        Singleton<GameManager>.Instance.PM.blue_lv = prev_blue_lv;

        // nodeSave
        PrevNodeLoad();

        // load
        Singleton<GameManager>.Instance._uiRoot.UpgradeLoad();
        Singleton<GameManager>.Instance.ViewUpdate();
        Singleton<GameManager>.Instance._uiRoot.UpgradeCheck();

        // effect
        Singleton<GameManager>.Instance._playerAlpha.from = 0;
        Singleton<GameManager>.Instance._playerAlpha.to = 1;
        // Resetting the tween before enabling it makes the player fade replay from 0 to 1 even if
        // it has run before.
        Singleton<GameManager>.Instance._playerAlpha.ResetToBeginning();
        Singleton<GameManager>.Instance._playerAlpha.enabled = true;

        // sorket
        Singleton<GameManager>.Instance.BA.ViewUpgrade();
        Singleton<GameManager>.Instance._uiRoot.DoubleScoreViewUpdate();

        // From here on, PrevWaveSave does nothing until DeleteHome clears this flag.
        prev_save = true;
    }

    /// <summary>
    /// Reloads state from ObscuredPrefs rather than from the checkpoint. Missing level keys fall
    /// back to 1 here, and unlike Load the upgrade pack is not consulted. The tutorial counter is
    /// also left untouched.
    /// </summary>
    public void ReStartLoad()
    {
        if (Singleton<GameManager>.Instance.DeleteSaveAll)
        {

        }
        else
        {
            // When the game-over flag is set, the game is reset once and the flag is cleared so
            // the reset is not repeated on the next call.
            if (ObscuredPrefs.GetBool(Shared.GameOverAc()))
            {
                Singleton<GameManager>.Instance.Reset(true);
                ObscuredPrefs.SetBool(Shared.GameOverAc(), false);
            }

            // Wave Player Money
            Singleton<GameManager>.Instance.wave = ObscuredPrefs.GetInt(Shared.Wave_Lv() ,1);
            // Money rule: past wave 1 the saved money is used. At wave 1 the saved money is used
            // only if a node list exists; otherwise Clamp(x, 5000, 5000) always yields 5000, so a
            // fresh start gets 5000 whatever was stored.
            if (Singleton<GameManager>.Instance.wave > 1)
            {
                Singleton<GameManager>.Instance.money = ObscuredPrefs.GetInt(Shared.Prive());
            }
            else
            {
                if (ObscuredPrefs.HasKey(Shared.PlayerNode()))
                {
                    Singleton<GameManager>.Instance.money = ObscuredPrefs.GetInt(Shared.Prive());
                }
                else
                {
                    Singleton<GameManager>.Instance.money = Mathf.Clamp(ObscuredPrefs.GetInt(Shared.Prive()),5000,5000);
                }
            }
        }
        

        // Upgrade
        Singleton<GameManager>.Instance.PM.red_lv = ObscuredPrefs.GetInt(Shared.Red_Lv(),1);
        Singleton<GameManager>.Instance.PM.yellow_lv = ObscuredPrefs.GetInt(Shared.yellow_Lv(), 1);
        Singleton<GameManager>.Instance.PM.green_lv = ObscuredPrefs.GetInt(Shared.Green_Lv(), 1);
        Singleton<GameManager>.Instance.PM.blue_lv = ObscuredPrefs.GetInt(Shared.Blue_Lv(), 1);

        // nodeSave
        NodeLoad();

        // load
        Singleton<GameManager>.Instance._uiRoot.UpgradeLoad();
        Singleton<GameManager>.Instance.ViewUpdate();
        Singleton<GameManager>.Instance._uiRoot.UpgradeCheck();

        // effect
        Singleton<GameManager>.Instance._playerAlpha.from = 0;
        Singleton<GameManager>.Instance._playerAlpha.to = 1;
        Singleton<GameManager>.Instance._playerAlpha.ResetToBeginning();
        Singleton<GameManager>.Instance._playerAlpha.enabled = true;

        // sorket
        Singleton<GameManager>.Instance.BA.ViewUpgrade();
        Singleton<GameManager>.Instance._uiRoot.DoubleScoreViewUpdate();
    }

    /// <summary>
    /// Appends one triple to the stored node string, leaving out the leading pipe for the first
    /// entry. For example, "3|red|10" followed by (5, blue, 7) becomes "3|red|10|5|blue|7". None of
    /// the arguments may contain '|', or NodeLoad would split the fields at the wrong places.
    /// </summary>
    public void NodeSave(string nodeNumber, string color, string CurrentHp)
    {
        if (ObscuredPrefs.HasKey(Shared.PlayerNode()))
        {
            string load = ObscuredPrefs.GetString(Shared.PlayerNode());
            load += string.Format("|{0}|{1}|{2}", nodeNumber, color, CurrentHp);
            ObscuredPrefs.SetString(Shared.PlayerNode(), load);
        }
        else
        {
            ObscuredPrefs.SetString(Shared.PlayerNode(), string.Format("{0}|{1}|{2}", nodeNumber, color, CurrentHp));
        }
    }

    /// <summary>
    /// Builds the checkpoint node string in memory, using the same format and pipe rule as
    /// NodeSave.
    /// </summary>
    public void PrevNodeSave(string nodeNumber, string color, string CurrentHp)
    {
        if (prev_node_Save != string.Empty)
        {
            prev_node_Save += string.Format("|{0}|{1}|{2}", nodeNumber, color, CurrentHp);
        }
        else
        {
            prev_node_Save = string.Format("{0}|{1}|{2}", nodeNumber, color, CurrentHp);
        }
    }

    /// <summary>
    /// Deletes the run's progress keys: wave, money, the four levels and the node list. Best wave,
    /// purchases, sound settings, the tutorial count, socket levels and the game-over flag are
    /// kept, so afterwards Load and ReStartLoad fall back to their defaults only for the deleted
    /// keys.
    /// </summary>
    public void DeleteHome()
    {
        // wave, money
        if (ObscuredPrefs.HasKey( Shared.Wave_Lv()))
        {
            ObscuredPrefs.DeleteKey( Shared.Wave_Lv());
        }

        if (ObscuredPrefs.HasKey(Shared.Prive()))
        {
            ObscuredPrefs.DeleteKey( Shared.Prive());
        }

        if (ObscuredPrefs.HasKey(Shared.Red_Lv()))
        {
            ObscuredPrefs.DeleteKey(Shared.Red_Lv());
        }

        if (ObscuredPrefs.HasKey(Shared.yellow_Lv()))
        {
            ObscuredPrefs.DeleteKey(Shared.yellow_Lv());
        }

        if (ObscuredPrefs.HasKey(Shared.Green_Lv()))
        {
            ObscuredPrefs.DeleteKey(Shared.Green_Lv());
        }

        if (ObscuredPrefs.HasKey(Shared.Blue_Lv()))
        {
            ObscuredPrefs.DeleteKey(Shared.Blue_Lv());
        }
        

        // Soldier
        if (ObscuredPrefs.HasKey(Shared.PlayerNode()))
        {
            ObscuredPrefs.DeleteKey(Shared.PlayerNode());
        }
        
        // prev save 
        if (prev_save)
        {
            // The checkpoint is cleared only if it was used; an unused checkpoint keeps its
            // values. prev_wave goes back to 1 rather than 0.
            prev_red_lv = 0;
            prev_yellow_lv = 0;
            prev_green_lv = 0;
            prev_blue_lv = 0;
            prev_wave = 1;
            prev_price = 0;
            prev_node_Save = string.Empty;
            prev_save = false;
        }
        
    }

    /// <summary>
    /// Splits the stored string and hands each number/color/hp group of three to LoadApply. The
    /// number of fields must be a multiple of three, or indexing i + 1 or i + 2 goes past the end
    /// of the array. When there is no stored node list, PlayerSetting builds the default setup
    /// instead.
    /// </summary>
    public void NodeLoad()
    {
        string load = string.Empty;

        if (ObscuredPrefs.HasKey(Shared.PlayerNode()))
        {
            load = ObscuredPrefs.GetString(Shared.PlayerNode());

            string[] splitLoad = load.Split('|');
            for (int i = 0; i < splitLoad.Length; i = i + 3)
            {
                string nodeNumber = splitLoad[i];
                string color = splitLoad[i + 1];
                string currentHp = splitLoad[i + 2];

                Singleton<GameManager>.Instance.PM.color_Grid.LoadApply(nodeNumber, color, currentHp);
            }
        }
        else
        {
            Singleton<GameManager>.Instance.PM.PlayerSetting();

        }
    }

    /// <summary>
    /// Does the same as NodeLoad but reads from the in-memory checkpoint string instead of prefs.
    /// </summary>
    public void PrevNodeLoad()
    {

        string load = string.Empty;
        string indexSave = string.Empty;

        if (prev_node_Save != string.Empty)
        {
            load = prev_node_Save;

            string[] splitLoad = load.Split('|');
            for (int i = 0; i < splitLoad.Length; i = i + 3)
            {
                string nodeNumber = splitLoad[i];
                string color = splitLoad[i + 1];
                string currentHp = splitLoad[i + 2];

                Singleton<GameManager>.Instance.PM.color_Grid.LoadApply(nodeNumber, color, currentHp);
            }
        }
        else
        {
            Singleton<GameManager>.Instance.PM.PlayerSetting();
        }
    }
    
    /// <summary>
    /// Hides the icon and banner now and stores the flag, so Load hides the banner on later
    /// launches.
    /// </summary>
    public void isNoAds()
    {
        Singleton<GameManager>.Instance.mainWindows.IsNoadsIcon.gameObject.SetActive(false);
        Singleton<GameManager>.Instance._uiRoot.banner.gameObject.SetActive(false);
        ObscuredPrefs.SetBool(Shared.IsNoAds() ,true);
        _isNoADS = true;
    }

    /// <summary>
    /// Stores the purchase and refreshes the socket list so the booster shows at once.
    /// </summary>
    public void CoinBooster()
    {
        ObscuredPrefs.SetBool(Shared.coinbooster(), true);
        _isCoinBooster = true;

        Singleton<GameManager>.Instance.mainWindows.SorketViewListReFlash();
    }

    /// <summary>
    /// The in-memory flag only matters in Load, where it raises the starting level for any color
    /// whose level key is missing.
    /// </summary>
    public void UpgradePack()
    {
        ObscuredPrefs.SetBool(Shared.upgradepack(), true);
        _isUpgradePack = true;
    }

    /// <summary>
    /// Socket levels add up across calls and are kept apart from the main save, so DeleteHome never
    /// resets them.
    /// </summary>
    public void SorketeUpgrade(GameManager.BulletColor color, int plusLv)
    {
        // Adds plusLv to the stored level, for example stored 2 plus 3 gives 5. A color that
        // matches none of the four cases writes nothing, but the UI refresh and LoadingOff still
        // run.
        int saveLv = 0;
        switch (color)
        {

            case GameManager.BulletColor.red:

                saveLv = ObscuredPrefs.GetInt(Shared.sorket_red() , 0);
                saveLv += plusLv;

                ObscuredPrefs.SetInt(Shared.sorket_red(), saveLv);
                break;

            case GameManager.BulletColor.yellow:

                saveLv = ObscuredPrefs.GetInt(Shared.sorket_yellow(), 0);
                saveLv += plusLv;

                ObscuredPrefs.SetInt(Shared.sorket_yellow(), saveLv);
                break;

            case GameManager.BulletColor.green:
                
                saveLv = ObscuredPrefs.GetInt(Shared.sorket_green(), 0);
                saveLv += plusLv;

                ObscuredPrefs.SetInt(Shared.sorket_green(), saveLv);
                break;

            case GameManager.BulletColor.blue:

                saveLv = ObscuredPrefs.GetInt(Shared.sorket_blue(), 0);
                saveLv += plusLv;

                ObscuredPrefs.SetInt(Shared.sorket_blue(), saveLv);
                break;
        }

        Singleton<GameManager>.Instance.mainWindows.SorketViewListReFlash();
        Singleton<GameManager>.Instance._uiRoot.SorketViewListReFlash();
        Singleton<GameManager>.Instance.LoadingOff();
    }

    /// <summary>
    /// Returns the stored socket level, or 0 if that color has never been upgraded or matches none
    /// of the four cases.
    /// </summary>
    public int SorketLv(GameManager.BulletColor color)
    {
        int result = 0;
        switch (color)
        {

            case GameManager.BulletColor.red:

                result = ObscuredPrefs.GetInt(Shared.sorket_red(), 0);
                break;

            case GameManager.BulletColor.yellow:

                result = ObscuredPrefs.GetInt(Shared.sorket_yellow(), 0);
                break;

            case GameManager.BulletColor.blue:
                
                result = ObscuredPrefs.GetInt(Shared.sorket_blue(), 0);
                break;

            case GameManager.BulletColor.green:

                result = ObscuredPrefs.GetInt(Shared.sorket_green(), 0);
                break;
        }

        return result;
    }

}
