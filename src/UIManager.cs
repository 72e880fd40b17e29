/*
 * Runs the in-game HUD and panels. Health, armor, experience, level, money and status displays are
 * refreshed from PlayerStats by the Set and Update methods. A small state machine (Game, Pause,
 * Settings, End) shows one panel at a time, driven by the buttons and by Escape through OnBack.
 * Pausing freezes timeScale and pauses audio through SoundManager. Popups and tips hide themselves
 * through Invoke by method name. The RestartQuest flag lives in PlayerPrefs so that it survives a
 * scene reload: Restart sets it and reloads, and Start consumes it to restart the current quest.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class UIManager : MonoBehaviour, IShowVideo
{
    public static UIManager Instance;
    
    [SerializeField] private Text _expTextField, _levelTextField, _moneyTextField;
    [SerializeField] private CustomSlider _healthSlider, _armorSlider, _expSlider;
    [SerializeField] private ArrowIndicator _statusIndicator;
    [SerializeField] private Image _heroIcon;
    [SerializeField] private Sprite[] _heroImages;

    [SerializeField] private CustomSlider _enemyHealthSlider;
    [SerializeField] private Image _enemyIcon;
    [SerializeField] private Sprite[] _enemyImages;

    [SerializeField] private GameObject _commonElements;
    [SerializeField] private GameObject _aimElements;
    [SerializeField] private GameObject _noFightElements, _fightElements;

    [SerializeField] private GameObject _hiddenObjectsTextContainer;
    [SerializeField] private Text _hidObjText;
    [SerializeField] private GameObject _popupTextObject;
    /// <summary>
    /// Taken from _popupTextObject in Awake, so that object must carry a Text component.
    /// </summary>
    private Text _popupText;

    [SerializeField] private TextWindow _textWindow;
    [SerializeField] private GameObject _noAdsButton;
    [SerializeField] private GameObject _gamePanel, _pausePanel, _settingsPanel;
    [SerializeField] private EndPanel _endPanel;
    [SerializeField] private QuestCompletePanel _questCompletePanel;
    [SerializeField] private QuestBorderWarning _questBorderWarning;
    [SerializeField] private RewardedAdPanelScript _rewardPanel;
    [SerializeField] private QuestDialogWindow _dialogWindow;
    [SerializeField] private TipsPanel _tipsPanel;

    private GameStates _state;

    /// <summary>
    /// Stored in PlayerPrefs as 1 or 0 and saved at once, because the scene reload in Restart would
    /// discard an ordinary field.
    /// </summary>
    public static bool RestartQuest
    {
        get {return PlayerPrefs.GetInt("RestartQuest", 0) == 1; }
        set
        {
            PlayerPrefs.SetInt("RestartQuest", value ? 1 : 0);
            PlayerPrefs.Save();
        }
    }
    
    enum GameStates
    {
        Game,
        Pause,
        Settings,
        End
    }

    [SerializeField] private List<UIQuestLighter> _questLighters = new List<UIQuestLighter>();

    void Awake()
    {
        Instance = this;
        _popupText = _popupTextObject.GetComponent<Text>();
    }

    // Use this for initialization
    void Start()
    {
        // timeScale is global and persists across scene loads, and Pause, End and OnMissionFailed
        // set it to 0, so it is restored here.
        Time.timeScale = 1;

        // Every scene start begins at full health.
        PlayerStats.CurrentHealth = PlayerStats.Health;

        SetHealth();
        SetArmor();
        SetExp();
        SetLevel();
        SetMoney();
        UpdateStatus();

        // The bonus is shown once, then the flag is cleared so a later scene start does not repeat
        // it.
        if (PlayerStats.ShowArmorBonus)
        {
            ShowArmorBonus();
            PlayerStats.ShowArmorBonus = false;
        }

        if (RestartQuest)
        {
            // Moves the player to the quest start before beginning the quest, then clears the flag
            // so only this reload restarts it.
            PlayerControl.Instance.transform.position = QuestManager.Instance.CurrentQuest.StartPosition;
            QuestManager.Instance.CurrentQuest.Begin();
            RestartQuest = false;
        }

        if (SoundManager.Instance)
        {
            SoundManager.Instance.SwitchMusic(SoundManager.MusicName.Game);
        }
    }

    // Update is called once per frame
    void Update()
    {
        //Debug
        if (Application.isEditor && Input.GetKeyDown(KeyCode.Space))
        {
            // Editor-only shortcut: Space wipes every saved preference, including volumes and
            // RestartQuest.
            PlayerPrefs.DeleteAll();
        }

        if (Input.GetKeyDown(KeyCode.Escape))
        {
            OnBack();
        }
    }

    /// <summary>
    /// Hides every panel, then shows only the one for the new state. It does not touch timeScale;
    /// callers pair it with Pause or set time themselves. The End state always shows the hero-death
    /// variant.
    /// </summary>
    void SwitchState(GameStates state)
    {
        _state = state;
        _gamePanel.SetActive(false);
        _pausePanel.SetActive(false);
        _settingsPanel.SetActive(false);
        _endPanel.Hide();
        switch (state)
        {
            case GameStates.Game:
                _gamePanel.SetActive(true);
                break;
            case GameStates.Pause:
                _pausePanel.SetActive(true);
                break;
            case GameStates.Settings:
                _settingsPanel.SetActive(true);
                break;
            case GameStates.End:
                _endPanel.Show(EndType.HeroDeath);
                break;
        }
    }

    public void Pause(bool pause)
    {
        // 0 freezes scaled time, which also stops the Invoke timers and the armor animation until
        // play resumes.
        Time.timeScale = pause ? 0 : 1;
        if (SoundManager.Instance)
        {
            if (pause)
            {
                SoundManager.Instance.PasueAllAudio();
            }
            else
            {
                SoundManager.Instance.ResumePauseAudio();
            }
        }
    }

    public void UpdateStatus()
    {
        // Status is read on a 0 to 100 scale. For example, 50 gives 0.5 and picks sprite 0, while
        // 49 gives 0.49 and picks sprite 1, so _heroImages needs two entries.
        var val = PlayerStats.Status / 100f;
        _statusIndicator.SetValue(val);
        _heroIcon.sprite = _heroImages[val >= 0.5f ? 0 : 1];
    }

    public void SetHealth()
    {
        // The cast makes the division floating-point, so 30 of 100 gives 0.3. A Health of 0 yields
        // infinity or NaN instead of an exception.
        _healthSlider.SetValue(((float) PlayerStats.CurrentHealth) / PlayerStats.Health);
    }

    public void SetArmor()
    {
        _armorSlider.SetValue(((float) PlayerStats.CurrentArmor) / PlayerStats.Armor);
    }

    public void SetExp()
    {
        _expSlider.SetValue(PlayerStats.Exp/PlayerStats.ExpToNextLevel);
        // The text shows both values truncated to whole numbers, so 12.7 of 40 reads "12/40".
        _expTextField.text = ((int) PlayerStats.Exp) + "/" + ((int) PlayerStats.ExpToNextLevel);
    }

    public void SetLevel()
    {
        _levelTextField.text = PlayerStats.Level.ToString();
    }

    public void SetMoney()
    {
        _moneyTextField.text = PlayerStats.Money.ToString();
    }

    public void LevelUp()
    {
        SetLevel();
        if (SoundManager.Instance)
        {
            SoundManager.Instance.PlaySound(SoundManager.SoundName.LevelUp);
        }
    }

    public void OnPromoClosed()
    {
        
    }

    public void EndFight()
    {
        // Without a FightManager in the scene this button does nothing.
        if (!FightManager.Instance)
        {
            return;
        }

        FightManager.Instance.StartFight(false);
    }
    
    public void OnFight(bool fight, int enemyIndex = -1)
    {
        _noFightElements.SetActive(!fight);
        _fightElements.SetActive(fight);
        // The default -1, or any index outside _enemyImages, leaves the current enemy icon
        // unchanged.
        if (enemyIndex >= 0 && enemyIndex < _enemyImages.Length)
        {
            _enemyIcon.sprite = _enemyImages[enemyIndex];
        }
    }

    public void SetEnemyHealth(float healthValue)
    {
        _enemyHealthSlider.SetValue(healthValue);
    }

    public void ShowHiddenObjectsText()
    {
        // Shows a count such as "3/10" for 3 seconds. Invoke uses scaled time, so the hide waits
        // while the game is paused.
        _hidObjText.text = PlayerStats.HiddenObjectsCollected + "/" + PlayerStats.TotalHidObjCount;
        _hiddenObjectsTextContainer.SetActive(true);
        Invoke("HideHidObjText", 3);
    }

    void HideHidObjText()
    {
        _hiddenObjectsTextContainer.SetActive(false);
    }

    public void ShowPopupText(LocalizationManager.TextItems textItem)
    {
        _popupText.text = LocalizationManager.GetText(textItem);
        _popupTextObject.SetActive(true);
        Invoke("HidePopupText", 3);
    }

    public void HidePopupText()
    {
        _popupTextObject.SetActive(false);
    }

    public void ShowTip(LocalizationManager.TextItems textItem, float autohideTime = -1)
    {
        _tipsPanel.ShowTip(LocalizationManager.GetText(textItem));
        if (autohideTime > 0)
        {
            Invoke("HideTip", autohideTime);
        }
    }

    public void HideTip()
    {
        // Deactivates the panel's object directly rather than calling into TipsPanel.
        _tipsPanel.gameObject.SetActive(false);
    }

    public void ShowTextWindow(LocalizationManager.TextItems title, LocalizationManager.TextItems text)
    {
        _textWindow.ShowText(LocalizationManager.GetText(title), LocalizationManager.GetText(text));
    }

    public void ShowQuestDialog(LocalizationManager.TextItems dialogText)
    {
        // Freezes the game and audio while the dialog is open; HideQuestDialog undoes this.
        Pause(true);
        _dialogWindow.InitiateDialog(LocalizationManager.GetText(QuestManager.Instance.GetCurrentQuestName()), LocalizationManager.GetText(dialogText));
    }

    public void HideQuestDialog()
    {
        Pause(false);
        _dialogWindow.gameObject.SetActive(false);
        // QuestManager is told only after time is resumed and the window is closed.
        QuestManager.Instance.OnDialogEnded();
    }

    public void ShowQuestLighter(int questId, int stageId, bool show = true)
    {
        foreach (UIQuestLighter light in _questLighters)
        {
            // Every lighter matching both ids is switched, so duplicates all change; if none
            // match, nothing happens.
            if (light.QuestId == questId && light.StageId == stageId)
            {
                light.Enable(show);
            }
        }
    }

    public void ShowAimImage(bool show)
    {
        // The aim and common element groups are always shown opposite each other.
        _commonElements.SetActive(!show);
        _aimElements.SetActive(show);
    }

    void ShowArmorBonus()
    {
        ShowPopupText(LocalizationManager.TextItems.ArmorBonusNotice);
        StartCoroutine(ArmorBarAnim());

        if (SoundManager.Instance)
        {
            SoundManager.Instance.PlaySound(SoundManager.SoundName.ArmorBonus);
            // The current music volume is remembered, then lowered to 0.1 so the bonus sound
            // stands out; ArmorBarAnim restores it afterwards.
            _musicVolume = SoundManager.Instance.MusicVolume;
            SoundManager.Instance.SetMusicVolume(0.1f);
        }
    }

    private float _musicVolume;

    IEnumerator ArmorBarAnim()
    {
        var amount = 0f;
        while (true)
        {
            _armorSlider.SetValue(amount);
            // Fills over about 3 seconds of scaled time, for example roughly 0.0056 per frame at
            // 60 frames per second. It stalls while timeScale is 0.
            amount += Time.deltaTime/3;
            if (amount > 1)
            {
                // Restores the music volume saved in ShowArmorBonus and closes the bonus notice
                // before the coroutine stops.
                if (SoundManager.Instance)
                    SoundManager.Instance.SetMusicVolume(_musicVolume);
                HidePopupText();
                yield break;
            }

            yield return new WaitForEndOfFrame();
        }
    }

    public void End()
    {
        Time.timeScale = 0;
        SwitchState(GameStates.End);
    }

    public void OnMissionFailed(EndType endType)
    {
        // Freezes time and shows the end panel with the given type, without going through
        // SwitchState.
        Time.timeScale = 0;
        _endPanel.Show(endType);
    }

    public void ShowQuestCompletePanel(QuestReward reward)
    {
        _questCompletePanel.Show(reward);
    }

    public void ShowQuestBorderWarning(bool show, QuestBase quest = null)
    {
        _questBorderWarning.Show(show, quest);
    }

    #region Действия кнопок

    public void Pause()
    {
        SwitchState(GameStates.Pause);
        Pause(true);
    }

    public void UnPause()
    {
        SwitchState(GameStates.Game);
        Pause(false);
    }
    public void Restart()
    {
        // The flag survives the reload, so Start moves the player to the quest start and begins
        // the quest again.
        RestartQuest = true;
        SceneManager.LoadScene(SceneManager.GetActiveScene().name);
    }

    public void Resume()
    {
        // Unfreezes time and closes the end panel.
        Time.timeScale = 1;
        _endPanel.Hide();
    }

    public void Revive()
    {
        // Opens the armor rewarded panel with this object as the IShowVideo callback; the reload
        // happens in OnRewardedPanelClosed.
        _rewardPanel.ShowPanel(RewardPanelTypes.Armor, this);
    }

    public void OnRewardedPanelClosed()
    {
        // Reloads the current scene without setting RestartQuest, so Start does not restart the
        // quest.
        SceneManager.LoadScene(SceneManager.GetActiveScene().name);
    }

    public void Menu()
    {
        // Loads build index 0, the scene MenuManager's load of index 1 starts from.
        SceneManager.LoadScene(0);
    }

    public void Settings()
    {
        SwitchState(GameStates.Settings);
    }

    public void OnBack()
    {
        // Escape steps back one level: from Game it pauses, from Settings it returns to Pause, and
        // from Pause it resumes. In the End state it does nothing.
        switch (_state)
        {
                case GameStates.Game:
                    Pause();
                    break;
                case GameStates.Settings:
                    SwitchState(GameStates.Pause);
                    break;
                case GameStates.Pause:
                    UnPause();
                    break;
        }
    }

    #endregion
}
