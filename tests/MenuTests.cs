/*
 * Drives the menu and game scenes through the Play harness, which takes text commands, reads
 * on-screen lines and collects an output log, and checks menu animation, social buttons, the
 * rewarded armor bonus, saved volumes, localization, audio, the colour palette and hidden objects.
 * Each test builds its own Play, sometimes with a language or offline flag, and reads shared state
 * in PlayerStats, PlayerPrefs and the manager singletons. Most tests end by requiring Host.Errors
 * to be empty, so any logged error fails them.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using LT = LocalizationManager.TextItems;

public class MenuTests
{
    /// <summary>
    /// Reads the anchored x offset of a named RectTransform; the menu test samples it once per step
    /// to follow the scrolling backgrounds.
    /// </summary>
    private static float X(Play play, string name)
    {
        return play.Get<RectTransform>(name).anchoredPosition.x;
    }

    /// <summary>
    /// Calls the random draw count times in a row without clearing, so the list shows whether
    /// consecutive draws repeat; the caller clears the palette's drawn list first.
    /// </summary>
    private static List<ReflectColor> Draw(int count)
    {
        return Enumerable.Range(0, count).Select(i => Palette.GetRandomReflectColor()).ToList();
    }

    [Fact]
    public void MenuShowsWithMusicFacebookScrollingBackgroundProgressAndEscapeQuits()
    {
        var play = new Play();
        Assert.True(play.Shows("TapToBegin: Tap to begin"));
        Assert.True(play.Shows("[Play]"));
        Assert.False(play.Obj("ProgressPanel").activeSelf);
        Assert.True(play.Heard("MenuMusic"));
        Assert.True(play.Shows("[Facebook]"));
        Assert.False(play.Shows("[VK]"));
        // 70 steps of 0.02 s cover 1.4 s of menu time, enough for the header offset to reach both
        // 0 and 210 and for the background to fall back at least once.
        var head = new List<float>();
        var back = new List<float>();
        for (int i = 0; i < 70; i++)
        {
            play.Do("wait 0.02");
            head.Add(X(play, "HeadMenuBack"));
            back.Add(X(play, "MenuBack1"));
        }
        Assert.Equal(210f, head.Max());
        Assert.Equal(0f, head.Min());
        Assert.True(head[^1] > head[^2]);
        // Zip pairs each sample with the next one, so this needs at least one step where the
        // background x drops, while the last step must still be rising.
        Assert.Contains(back.Zip(back.Skip(1)), p => p.Second < p.First);
        Assert.True(back[^1] > back[^2]);

        // The panels are switched by hand so SetLoadingProgress is tested alone: at 0.5 the bar
        // reads "0.50" and Play stays hidden, and at 1 the menu returns and the progress panel
        // closes.
        play.Obj("MenuPanel").SetActive(false);
        play.Obj("ProgressPanel").SetActive(true);
        MenuManager.Instance.SetLoadingProgress(0.5f);
        Assert.Equal("0.50", play.Line("ProgressBar"));
        Assert.False(play.Shows("[Play]"));
        MenuManager.Instance.SetLoadingProgress(1f);
        Assert.True(play.Shows("[Play]"));
        Assert.False(play.Obj("ProgressPanel").activeSelf);
        // Escape in the menu must request an application quit, which the host writes to the output
        // log.
        play.Do("key Escape");
        Assert.Contains("Application: quit", play.Output);
        Assert.Empty(Host.Errors);
    }

    [Fact]
    public void SocialButtonsOpenTheirPages()
    {
        // Which social button shows depends on system language and connectivity: English shows the
        // first one, Russian hides it and shows the other, and offline hides the first as well.
        var play = new Play().Do("tap Facebook");
        Assert.Contains("Application: open https://www.facebook.com/example-game-page/", play.Output);
        play = new Play(language: SystemLanguage.Russian);
        Assert.False(play.Shows("[Facebook]"));
        play.Do("tap VK");
        Assert.Contains("Application: open https://vk.com/example_game_news", play.Output);
        Assert.False(new Play(online: false).Shows("[Facebook]"));
    }

    [Fact]
    public void WatchFillsArmorAndLoadsTheGameCloseGoesStraightThere()
    {
        var play = new Play().Do("tap Play");
        Assert.Equal("BONUS", play.Line("BonusTitle"));
        Assert.Contains("superhero-armor", play.Line("BonusText"));
        Host.Tap("Watch");
        // Only lines starting with "A" are kept, which covers the analytics and video lines;
        // Distinct drops repeats, but the order must match exactly.
        Assert.Equal(new[] { "Analytics: RewardRequested", "Appodeal: rewarded video plays", "Analytics: RewardedVideoFinished", "Analytics: RewardShown" },
            play.Output.Where(l => l.StartsWith("A")).Distinct());
        // A finished video fills armor to its maximum and sets the flag for showing the armor
        // popup, then the loading panel replaces the menu and the Game scene is active 0.1 s
        // later.
        Assert.Equal(PlayerStats.Armor, PlayerStats.CurrentArmor);
        Assert.True(PlayerStats.ShowArmorBonus);
        Assert.True(play.Obj("LoadingPanel").activeSelf);
        Assert.False(play.Shows("BonusTitle") || play.Shows("[Play]"));
        play.Do("wait 0.1");
        Assert.Equal("Game", Host.ActiveSceneName);
        Assert.Equal("ARMOR IS SET!", play.Line("PopupText"));
        Assert.Empty(Host.Errors);

        // Entering the game directly plays no video, so armor stays at 0 and its bar reads "fill
        // 0.00".
        play = Play.InGame();
        Assert.Equal("Game", Host.ActiveSceneName);
        Assert.DoesNotContain(play.Output, l => l.StartsWith("Appodeal"));
        Assert.Equal(0, PlayerStats.CurrentArmor);
        Assert.Equal("fill 0.00", play.Line("ArmorBar"));
    }

    [Fact]
    public void SettingsSlidersAndTogglesInMenuAndFromPauseSetSaveAndApplyVolumes()
    {
        var play = new Play().Do("tap Settings", "slide SoundSlider 0.4", "slide MusicSlider 0.6");
        var music = play.Get<AudioSource>("Music");
        Assert.Equal(0.6f, music.volume);
        // The first SoundButton tap mutes: the slider drops to 0.00, its group dims to 0.5 and the
        // click source is silenced.
        play.Do("tap SoundButton");
        Assert.Equal("0.00", play.Line("SoundSlider"));
        Assert.Equal("dimmed 0.5", play.Line("SoundGroup"));
        Assert.Equal(0f, play.Get<AudioSource>("Sound Click").volume);
        // The second tap undoes the mute; after setting 0.4, the click played when Play is tapped
        // must use 0.40, so one-shot sounds follow the slider.
        play.Do("tap SoundButton", "slide SoundSlider 0.4", "tap Back", "wait 0.5", "tap Play");
        Assert.Contains("Speaker: Click at volume 0.40", play.Output);
        // Settings opened from the in-game pause screen must show the same 0.40 saved in the menu.
        play.Do("tap Close", "key Escape", "tap Settings");
        Assert.Equal("0.40", play.Line("SoundSlider"));
        play.Do("slide MusicSlider 0");
        Assert.Equal("dimmed 0.5", play.Line("MusicGroup"));
        Assert.Equal(0f, music.volume);
        Assert.Equal("GameMusic", music.clip.name);
        // From a music volume of 0, the MusicButton restores full volume, 1 and "1.00", rather
        // than a previous slider value.
        play.Do("tap MusicButton");
        Assert.Equal(1f, music.volume);
        Assert.Equal("1.00", play.Line("MusicSlider"));
        play.Do("slide MusicSlider 0.6", "key Escape");
        Assert.True(play.Shows("PauseTitle: PAUSE"));
        Assert.Equal(0.6f, music.volume);
        // Reloading prefs, resetting the host and restarting commands acts as a fresh launch, so
        // the 0.40 and 0.60 read back must have been saved.
        PlayerPrefs.Reload();
        Host.Reset();
        Commands.Start();
        play.Do("tap Settings");
        Assert.Equal(new[] { "0.40", "0.60" }, new[] { play.Line("SoundSlider"), play.Line("MusicSlider") });
        Assert.Equal(0.6f, play.Get<AudioSource>("Music").volume);
        Assert.Empty(Host.Errors);
    }

    [Fact]
    public void TextsAreEnglishOrRussianBySystemLanguage()
    {
        var play = new Play(language: SystemLanguage.Russian).Do("tap Play");
        Assert.Equal("Нажмите чтобы продолжить", play.Line("TapToBegin"));
        Assert.Equal("Бонус", play.Line("BonusTitle"));
        Assert.Equal("СМОТРЕТЬ", play.Line("WatchText"));
        play.Do("tap Close", "key Escape");
        Assert.Equal("ПАУЗА", play.Line("PauseTitle"));
        Assert.Equal("Добрый", play.Line("PauseStatus"));
        Assert.Equal("ДАЛЕЕ", play.Line("ResumeText"));
        // Play.InGame after a Russian session still shows English, so the in-game entry uses the
        // default language.
        play = Play.InGame().Do("key Escape");
        Assert.Equal("PAUSE", play.Line("PauseTitle"));
        Assert.Equal("Good", play.Line("PauseStatus"));
        Assert.Equal("RESUME", play.Line("ResumeText"));
        foreach (var language in new[] { SystemLanguage.English, SystemLanguage.Russian })
        {
            play = new Play(language: language).Do("tap Play", "tap Close", "key Escape");
            var labels = new[] { "MissionsLabel", "HiddenObjectsCaption", "EnemiesLabel", "CiviliansLabel", "StatusLabel", "ResumeText", "MenuText" };
            var items = new[] { LT.MissionsCompleted, LT.HiddenObjects, LT.EnemiesKilled, LT.CivilianKilled, LT.Status, LT.Resume, LT.Menu };
            // Pause labels are compared with LocalizationManager.GetText for each language, so
            // they must follow the text table in both.
            Assert.Equal(items.Select(LocalizationManager.GetText), labels.Select(play.Line));
            play.Do("tap Resume");
            // A mission death opens the end panel; the 0.02 s wait lets it fill its labels before
            // they are read.
            UIManager.Instance.OnMissionFailed(EndType.MissionDeath);
            play.Do("wait 0.02");
            Assert.Equal(new[] { LT.Revive, LT.Restart, LT.Menu }.Select(LocalizationManager.GetText),
                new[] { "ReviveText", "RestartText", "MenuText" }.Select(play.Line));
        }
    }

    [Fact]
    public void SoundsFollowEventsAndVolumeMusicSwitchesAndAudioPausesWithTheGame()
    {
        var play = new Play().Do("tap Settings", "slide SoundSlider 0.5", "tap Back", "wait 0.5", "tap Play");
        Assert.Contains("Speaker: Click at volume 0.50", play.Output);
        play.Do("tap Close", "tap Fly");
        Assert.True(play.Heard("GameMusic"));
        Assert.Contains("Speaker: Wings at volume 0.50", play.Output);
        var music = play.Get<AudioSource>("Music");
        var wings = play.Get<AudioSource>("Sound Wings");
        Assert.True(music.isPlaying && wings.isPlaying);
        play.Do("tap Pause");
        Assert.False(music.isPlaying || wings.isPlaying);
        Assert.Equal(0f, Time.timeScale);
        play.Do("tap Resume");
        Assert.True(music.isPlaying && wings.isPlaying);
        // Clearing the output makes Heard("MenuMusic") refer only to what plays after leaving
        // through the pause menu.
        play.Output.Clear();
        play.Do("tap Pause", "tap Menu");
        Assert.True(play.Heard("MenuMusic"));
        Assert.Equal("MenuMusic", music.clip.name);
        Assert.Empty(Host.Errors);
    }

    [Fact]
    public void PaletteDrawsPaletteColorsWithoutRepeatsAndGivesByIndex()
    {
        // Seeding Unity's random generator with 3 makes the draws repeatable, and clearing the
        // drawn list lets all 12 draws start fresh.
        UnityEngine.Random.InitState(3);
        Palette.ClearRandomColorsList();
        var all = Enumerable.Range(0, 16).Select(Palette.GetColorByIndex).ToList();
        // All 16 indexed colours must be distinct, and 12 draws must give 12 different members of
        // that set.
        Assert.Equal(16, all.Distinct().Count());
        var drawn = Draw(12);
        Assert.Equal(12, drawn.Distinct().Count());
        Assert.All(drawn, c => Assert.Contains(c, all));
        Assert.Equal(new Color(7 / 255f, 88 / 255f, 88 / 255f), all[2].MainColor);
    }

    [Fact]
    public void HiddenObjectsTextShowsForThreeSecondsAndCollectedObjectsAreKept()
    {
        var play = Play.InGame();
        PlayerStats.HiddenObjectsCollected = 7;
        // Sets the counter to 7 and marks hidden object 3 as collected; the text then reads
        // "7/20".
        PlayerStats.OnHidObjCollected(3);
        UIManager.Instance.ShowHiddenObjectsText();
        play.Do("wait 0.02");
        Assert.Equal("7/20", play.Line("HiddenObjectsText"));
        Assert.Equal("Hidden objects found:", play.Line("HiddenObjectsLabel"));
        // At 2.9 s the text is still visible and at 3.1 s it is gone, bracketing a three second
        // display.
        play.Do("wait 2.88");
        Assert.True(play.Shows("HiddenObjectsText"));
        play.Do("wait 0.2");
        Assert.False(play.Shows("HiddenObjectsText"));
        // After reloading prefs, object 3 stays collected and object 4 does not, so the collected
        // set is saved per object.
        PlayerPrefs.Reload();
        Assert.True(PlayerStats.IsHidObjCollected(3));
        Assert.False(PlayerStats.IsHidObjCollected(4));
        play.Do("key Escape");
        Assert.Equal("7/20", play.Line("PauseHiddenObjects"));
    }

    [Fact]
    public void OfflineWatchShowsOnlyTheNoInternetPanelForTwoSeconds()
    {
        // Offline, Watch shows only the no-internet text over the bonus panel: visible at 1.9 s,
        // gone at 2.0 s, with no analytics lines, no armor, and the Menu scene still active.
        var play = new Play(online: false).Do("tap Play", "tap Watch");
        Assert.Equal("Internet connection required.", play.Line("NoInternetText"));
        Assert.True(play.Shows("BonusTitle: BONUS"));
        play.Do("wait 1.9");
        Assert.True(play.Shows("NoInternetText"));
        play.Do("wait 0.1");
        Assert.False(play.Shows("NoInternetText"));
        Assert.True(play.Shows("BonusTitle: BONUS"));
        Assert.DoesNotContain(play.Output, l => l.StartsWith("A"));
        Assert.Equal(0, PlayerStats.CurrentArmor);
        Assert.False(PlayerStats.ShowArmorBonus);
        Assert.Equal("Menu", Host.ActiveSceneName);
        Assert.False(play.Obj("LoadingPanel").activeSelf);
    }

    [Fact]
    public void PaletteOutOfRangeIndexGivesTheFirst()
    {
        // Assert.Same checks object identity: indices -1 and 16 must return the very object at
        // index 0, while 15 is the last valid index.
        Assert.Same(Palette.GetColorByIndex(0), Palette.GetColorByIndex(-1));
        Assert.Same(Palette.GetColorByIndex(0), Palette.GetColorByIndex(16));
        Assert.NotSame(Palette.GetColorByIndex(0), Palette.GetColorByIndex(15));
    }
}
