using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using LT = LocalizationManager.TextItems;

// The Game scene's canvas: UIManager with the HUD, the common, aim and fight controls, and every
// panel it names (pause, settings, end, text window, dialog, tips, mission complete, border
// warning, bonus), the quest lighters and the minimap image.
public static class GameCanvas
{
    private static readonly List<UIQuestLighter> Lighters = new List<UIQuestLighter>();

    public static GameObject Build(GameObject hero)
    {
        Lighters.Clear();
        var player = hero.GetComponent<PlayerControl>();
        var fighter = hero.GetComponent<FightPlayerBehaviour>();
        var canvas = Make.UI("Canvas", null).transform;
        var ui = Make.Obj("UIManager").AddComponent<UIManager>();
        var game = Make.UI("GamePanel", canvas);

        var map = Make.UI("MapImage", game.transform);
        map.GetComponent<RectTransform>().sizeDelta = new Vector2(300f, 300f);
        map.AddComponent<Image>();
        var heroIcon = Make.UI("HeroIcon", game.transform).AddComponent<Image>();
        var arrow = Make.UI("StatusArrow", game.transform).Add<ArrowIndicator>("_maxY", 100f, "_minY", -100f);

        var noFight = Make.UI("NoFightElements", game.transform);
        var common = Make.UI("CommonElements", noFight.transform);
        Make.Button(common.transform, "Pause", ui.Pause);
        Make.Button(common.transform, "Fly", player.SetFly);
        var fight = Make.UI("Fight", common.transform);
        fight.AddComponent<Animator>().enabled = false;
        fight.AddComponent<FightButton>();
        Lighter(fight.transform, "FightLighter", 0);
        var fire = Make.UI("Fire", noFight.transform);
        fire.AddComponent<Fire>();
        Listener(fire, "Aim");
        Lighter(fire.transform, "AimLighter", 4);
        var aim = Make.UI("AimElements", noFight.transform, false);
        Make.UI("AimImage", aim.transform);
        var hook = hero.GetComponentInChildren<Hook>(true);
        Lighter(Make.Button(aim.transform, "Hook", hook.Shot).transform, "HookLighter", 5);

        var fightUi = Make.UI("FightElements", game.transform, false);
        var enemyIcon = Make.UI("EnemyIcon", fightUi.transform).AddComponent<Image>();
        var enemyBar = Make.Bar(fightUi.transform, "EnemyHealthBar");
        var attack = Make.Button(fightUi.transform, "Attack", fighter.Attack);
        Listener(attack, "Attack");
        Lighter(attack.transform, "AttackLighter", 1);
        var block = Hold(fightUi.transform, "Block", () => fighter.Block(true), () => fighter.Block(false));
        Listener(block, "Block");
        Lighter(block.transform, "BlockLighter", 2);
        Hold(fightUi.transform, "StepForward", () => fighter.Move(1), fighter.StopMoving);
        Hold(fightUi.transform, "StepBack", () => fighter.Move(-1), fighter.StopMoving);

        var hidden = Make.UI("HiddenObjects", game.transform, false);
        Make.Localized(hidden.transform, "HiddenObjectsLabel", LT.HiddenObjectsNotice);
        var popup = Make.UI("PopupText", game.transform, false);
        popup.AddComponent<Text>();

        var pause = Make.UI("PausePanel", canvas, false);
        Make.Localized(pause.transform, "PauseTitle", LT.Pause);
        pause.Add<PausePanel>("_expText", Make.Label(pause.transform, "PauseExp"), "_levelText", Make.Label(pause.transform, "PauseLevel"),
            "_moneyText", Make.Label(pause.transform, "PauseMoney"), "_missionsText", Make.Label(pause.transform, "PauseMissions"),
            "_hidObjText", Make.Label(pause.transform, "PauseHiddenObjects"), "_enemiesText", Make.Label(pause.transform, "PauseEnemies"),
            "_civilianText", Make.Label(pause.transform, "PauseCivilians"), "_statusText", Make.Label(pause.transform, "PauseStatus"));
        Make.Localized(pause.transform, "MissionsLabel", LT.MissionsCompleted);
        Make.Localized(pause.transform, "HiddenObjectsCaption", LT.HiddenObjects);
        Make.Localized(pause.transform, "EnemiesLabel", LT.EnemiesKilled);
        Make.Localized(pause.transform, "CiviliansLabel", LT.CivilianKilled);
        Make.Localized(pause.transform, "StatusLabel", LT.Status);
        Labeled(Make.Button(pause.transform, "Resume", ui.UnPause), LT.Resume);
        Make.Button(pause.transform, "Settings", ui.Settings);
        Labeled(Make.Button(pause.transform, "Menu", ui.Menu), LT.Menu);
        var settings = MenuScene.BuildSettingsPanel(canvas, ui.OnBack);

        var end = Make.UI("EndPanel", canvas, false);
        var buttons = Make.UI("EndButtons", end.transform);
        buttons.Add<EndPanelButtonHolder>("_reviveBtn", Labeled(Make.Button(buttons.transform, "Revive", ui.Revive), LT.Revive),
            "_restartBtn", Labeled(Make.Button(buttons.transform, "Restart", ui.Restart), LT.Restart),
            "_resumeBtn", Labeled(Make.Button(buttons.transform, "Resume", ui.Resume), LT.Resume),
            "_menuBtn", Labeled(Make.Button(buttons.transform, "Menu", ui.Menu), LT.Menu));
        var endPanel = end.Add<EndPanel>("_titleTextField", Make.Label(end.transform, "EndTitle"), "_mainTextField", Make.Label(end.transform, "EndText"),
            "_buttonHolder", buttons.GetComponent<EndPanelButtonHolder>());

        var window = Make.UI("TextWindow", canvas, false);
        var textWindow = window.Add<TextWindow>("_titleTextField", Make.Label(window.transform, "WindowTitle"),
            "_mainTextField", Make.Label(window.transform, "WindowText"));
        Make.Button(window.transform, "OK", textWindow.Hide);

        var bonus = MenuScene.BuildRewardPanel(canvas);
        var dialog = Make.UI("DialogWindow", canvas, false);
        var dialogWindow = dialog.Add<QuestDialogWindow>("_missionNameField", Make.Label(dialog.transform, "MissionName"),
            "_dialogField", Make.Label(dialog.transform, "DialogText"), "_videoPanel", bonus);
        Make.Localized(Make.Button(dialog.transform, "Next", dialogWindow.NextClick).transform, "NextText", LT.DialogNextButton);
        var tips = Make.UI("TipsPanel", canvas, false);
        tips.Add<TipsPanel>("_tipTextField", Make.Label(tips.transform, "TipText"));

        var warning = Make.UI("BorderWarning", canvas, false);
        var warningUi = Make.UI("BorderWarningUI", warning.transform);
        Make.Localized(warningUi.transform, "BorderWarningText", LT.QuestZoneBorderWarning);
        warning.Add<QuestBorderWarning>("_ui", warningUi, "_timerTextField", Make.Label(warningUi.transform, "BorderTimer"));

        var complete = Make.UI("QuestCompletePanel", canvas, false);
        var panel = complete.AddComponent<QuestCompletePanel>();
        var offer = MenuScene.BuildRewardPanel(complete.transform, () => panel.ShowResultPanel(false));
        offer.name = "MissionBonus";
        offer.PanelTitle.gameObject.Add<TextLocalization>("TextItem", LT.MissionComplete);
        offer.PanelText.gameObject.Add<TextLocalization>("TextItem", LT.RewardVideoOffer);
        var result = Make.UI("ResultPanel", complete.transform, false);
        var halo = Make.UI("ExpHalo", result.transform).AddComponent<Image>();
        halo.sprite = Make.Sprite("Halo");
        Make.Button(result.transform, "Done", panel.Hide);
        Set(panel, "_videoAdPanel", offer, "_resultPanel", result, "_expTextField", Make.Label(offer.transform, "RewardExp"),
            "_moneyTextField", Make.Label(offer.transform, "RewardMoney"), "_rewardRateTextField", Make.Label(offer.transform, "RewardRate"),
            "_rewardExpTextField", Make.Label(offer.transform, "BonusExp"), "_rewardMoneyTextField", Make.Label(offer.transform, "BonusMoney"),
            "_levelTextField", Make.Label(result.transform, "ResultLevel"), "_expHaloImage", halo,
            "_expSlider", Make.Bar(result.transform, "ResultExpBar"), "_resultExpTextField", Make.Label(result.transform, "ResultExp"),
            "_resultMoneyTextField", Make.Label(result.transform, "ResultMoney"));

        Set(ui, "_expTextField", Make.Label(game.transform, "ExpText"), "_levelTextField", Make.Label(game.transform, "LevelText"),
            "_moneyTextField", Make.Label(game.transform, "MoneyText"), "_healthSlider", Make.Bar(game.transform, "HealthBar"),
            "_armorSlider", Make.Bar(game.transform, "ArmorBar"), "_expSlider", Make.Bar(game.transform, "ExpBar"),
            "_statusIndicator", arrow, "_heroIcon", heroIcon, "_heroImages", new[] { Make.Sprite("HeroGood"), Make.Sprite("HeroEvil") },
            "_enemyHealthSlider", enemyBar, "_enemyIcon", enemyIcon, "_enemyImages", new[] { Make.Sprite("StreetEnemy"), Make.Sprite("QuestEnemy") },
            "_commonElements", common, "_aimElements", aim, "_noFightElements", noFight, "_fightElements", fightUi,
            "_hiddenObjectsTextContainer", hidden, "_hidObjText", Make.Label(hidden.transform, "HiddenObjectsText"), "_popupTextObject", popup,
            "_textWindow", textWindow, "_noAdsButton", Make.UI("NoAds", game.transform, false), "_gamePanel", game, "_pausePanel", pause,
            "_settingsPanel", settings, "_endPanel", endPanel, "_questCompletePanel", panel, "_questBorderWarning", warning.GetComponent<QuestBorderWarning>(),
            "_rewardPanel", bonus, "_dialogWindow", dialogWindow, "_tipsPanel", tips.GetComponent<TipsPanel>(), "_questLighters", new List<UIQuestLighter>(Lighters));
        return canvas.gameObject;
    }

    private static void Set(object target, params object[] fields)
    {
        for (int i = 0; i < fields.Length; i += 2) Make.Set(target, (string)fields[i], fields[i + 1]);
    }

    // A button's caption: its localized text on a child named after the button, e.g. "ResumeText".
    private static GameObject Labeled(GameObject button, LT item)
    {
        Make.Localized(button.transform, button.name + "Text", item);
        return button;
    }

    private static void Lighter(Transform parent, string name, int stage)
    {
        var go = Make.UI(name, parent, false);
        Lighters.Add(go.Add<UIQuestLighter>("QuestId", 0, "StageId", stage));
    }

    private static void Listener(GameObject button, string eventType)
    {
        button.Add<CustomEvent>("_eventType", eventType);
        button.AddComponent<EventListenerUI>();
    }

    private static GameObject Hold(Transform parent, string name, UnityEngine.Events.UnityAction down, UnityEngine.Events.UnityAction up)
    {
        var go = Make.UI(name, parent);
        go.AddComponent<ButtonScript>();
        var trigger = go.AddComponent<EventTrigger>();
        trigger.pointerDown.AddListener(down);
        trigger.pointerUp.AddListener(up);
        return go;
    }
}
