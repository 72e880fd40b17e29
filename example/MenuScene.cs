using UnityEngine;
using UnityEngine.UI;
using LT = LocalizationManager.TextItems;

// Scene 0 "Menu": camera, the managers kept across scenes (sound, ads, analytics), the menu panel
// and its buttons, progress and loading panels, the bonus panel, the settings panel and the
// scrolling background layers.
public static class MenuScene
{
    public static void Build()
    {
        Make.Obj("Main Camera", null, 0f, 1f, -10f).AddComponent<Camera>().tag = "MainCamera";
        BuildSoundManager();
        Make.Obj("AdsManager").Add<AdsManager>("AppKey", "example-app-key");
        Make.Obj("AnalyticManager").AddComponent<AnalyticManager>();

        var canvas = Make.UI("Canvas", null).transform;
        Make.UI("HeadMenuBack", canvas).AddComponent<HeadMenuBack>();
        for (int i = 1; i <= 3; i++) Make.UI("MenuBack" + i, canvas).Add<MenuBack>("_layerIndex", i);

        var manager = Make.Obj("MenuManager").AddComponent<MenuManager>();
        var progress = Make.UI("ProgressPanel", canvas);
        Make.Localized(progress.transform, "ProgressText", LT.Loading);
        var menu = Make.UI("MenuPanel", canvas, false);
        Make.Localized(menu.transform, "TapToBegin", LT.TapToBegin);
        Make.Button(menu.transform, "Play", manager.Play);
        var vk = Make.Button(menu.transform, "VK", manager.OnVkClick, false);
        var fb = Make.Button(menu.transform, "Facebook", manager.OnFbClick, false);
        var noAds = Make.Button(menu.transform, "NoAds", () => { }, false);
        var loading = Make.UI("LoadingPanel", canvas, false);
        Make.Localized(loading.transform, "LoadingText", LT.Loading);
        var settings = BuildSettingsPanel(canvas);
        Make.Button(menu.transform, "Settings", () => settings.SetActive(true));
        manager.ProgressPanel = progress;
        manager.LoadingPanel = loading;
        manager.MenuPanel = menu;
        Make.Set(manager, "_rewardPanel", BuildRewardPanel(canvas));
        Make.Set(manager, "_progressSlider", Make.Slider(progress.transform, "ProgressBar"));
        Make.Set(manager, "_vkButton", vk);
        Make.Set(manager, "_fbButton", fb);
        Make.Set(manager, "_noAdsButton", noAds);
    }

    private static void BuildSoundManager()
    {
        var sounds = Make.Obj("SoundManager");
        sounds.AddComponent<SoundManager>();
        var music = Make.Obj("Music", sounds.transform);
        music.AddComponent<AudioSource>().loop = true;
        music.Add<MusicBaseScript>("_musicClips", new[] { Make.Clip("MenuMusic"), Make.Clip("GameMusic") });
        foreach (SoundManager.SoundName name in System.Enum.GetValues(typeof(SoundManager.SoundName)))
        {
            if (name == SoundManager.SoundName.None) continue;
            var sound = Make.Obj("Sound " + name, sounds.transform);
            sound.AddComponent<AudioSource>().clip = Make.Clip(name.ToString(), 0.5f);
            sound.Add<SoundBase>("SoundName", name);
        }
    }

    // The bonus panel with Watch and Close and its no-internet notice; the Game scene has one too.
    public static RewardedAdPanelScript BuildRewardPanel(Transform canvas, UnityEngine.Events.UnityAction close = null)
    {
        var go = Make.UI("BonusPanel", canvas, false);
        var panel = go.AddComponent<RewardedAdPanelScript>();
        panel.PanelTitle = Make.Label(go.transform, "BonusTitle");
        panel.PanelText = Make.Label(go.transform, "BonusText");
        panel.NoInternetPanel = Make.UI("NoInternetPanel", go.transform, false);
        Make.Localized(panel.NoInternetPanel.transform, "NoInternetText", LT.NoInternetText);
        Make.Localized(Make.Button(go.transform, "Watch", panel.OnAdClick).transform, "WatchText", LT.WatchButton);
        Make.Button(go.transform, "Close", close ?? panel.ClosePanel);
        return panel;
    }

    // Sound and music groups, each with its toggle button and slider; Back closes the panel.
    public static GameObject BuildSettingsPanel(Transform canvas, UnityEngine.Events.UnityAction back = null)
    {
        var go = Make.UI("SettingsPanel", canvas, false);
        Make.Localized(go.transform, "SettingsTitle", LT.Settings);
        var panel = go.AddComponent<SettingsPanel>();
        var soundGroup = Make.UI("SoundGroup", go.transform);
        var musicGroup = Make.UI("MusicGroup", go.transform);
        panel.SoundGroup = soundGroup.AddComponent<CanvasGroup>();
        panel.MusicGroup = musicGroup.AddComponent<CanvasGroup>();
        Make.Localized(soundGroup.transform, "SoundLabel", LT.Sound);
        Make.Localized(musicGroup.transform, "MusicLabel", LT.Music);
        panel.SoundButton = Make.UI("SoundButton", soundGroup.transform).AddComponent<Button>();
        panel.MusicButton = Make.UI("MusicButton", musicGroup.transform).AddComponent<Button>();
        panel.SoundButton.gameObject.AddComponent<ButtonScript>();
        panel.MusicButton.gameObject.AddComponent<ButtonScript>();
        panel.SoundSlider = Make.Slider(soundGroup.transform, "SoundSlider");
        panel.MusicSlider = Make.Slider(musicGroup.transform, "MusicSlider");
        Make.Button(go.transform, "Back", back ?? (() => go.SetActive(false)));
        return go;
    }
}
