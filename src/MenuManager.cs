/*
 * Drives the main menu scene. Start resets time, shows the menu, offers one social button when
 * online and starts menu music. Pressing Play opens the armor rewarded panel with this object as
 * its IShowVideo callback. When that panel reports closing, the menu switches to the loading panel
 * and loads the next scene. Escape quits the application from here.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class MenuManager : MonoBehaviour, IShowVideo
{
    public static MenuManager Instance;

    public GameObject ProgressPanel;
    public GameObject LoadingPanel;
    public GameObject MenuPanel;

    [SerializeField] private RewardedAdPanelScript _rewardPanel;

    [SerializeField] private Slider _progressSlider;
    [SerializeField] private GameObject _vkButton, _fbButton, _noAdsButton;

    void Awake()
    {
        Instance = this;
    }
	
    void Start()
    {
        // The game scene sets timeScale to 0 on pause or end, and timeScale carries over scene
        // loads, so it is reset here.
        Time.timeScale = 1;
        ShowMenu();

        // At most one social button is shown, and only with network access: _vkButton for a
        // Russian system language, _fbButton for any other.
        if (Application.internetReachability != NetworkReachability.NotReachable)
        {
            if (Application.systemLanguage == SystemLanguage.Russian)
            {
                _vkButton.SetActive(true);
            }
            else
            {
                _fbButton.SetActive(true);
            }
        }

        if (SoundManager.Instance)
        {
            SoundManager.Instance.SwitchMusic(SoundManager.MusicName.MainMenu);
        }
    }

    void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            Application.Quit();
        }
    }

    public void SetLoadingProgress(float value)
    {
        _progressSlider.value = value;
        // Any value of 1 or more counts as finished and swaps the progress panel for the menu.
        if (value >= 1)
        {
            ShowMenu();
        }
    }

    void ShowMenu()
    {
        ProgressPanel.SetActive(false);
        MenuPanel.SetActive(true);
    }

    /// <summary>
    /// Play does not load at once; loading continues in OnRewardedPanelClosed after the panel calls
    /// back.
    /// </summary>
    public void Play()
    {
        _rewardPanel.ShowPanel(RewardPanelTypes.Armor, this);
    }

    public void OnPromoClosed()
    {
        _rewardPanel.ShowPanel(RewardPanelTypes.Armor, this);
    }

    public void OnRewardedPanelClosed()
    {
        MenuPanel.SetActive(false);
        LoadingPanel.SetActive(true);
        // Loads build index 1. UIManager.Menu goes back to index 0.
        SceneManager.LoadScene(1);
    }

    public void OnVkClick()
    {
        Application.OpenURL("https://vk.com/example_game_news");
    }

    public void OnFbClick()
    {
        Application.OpenURL("https://www.facebook.com/example-game-page/");
    }
}
