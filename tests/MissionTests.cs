/*
 * Tests the quest missions in the Game scene: helpers place the hero directly, copy the quest's
 * private spawn list through reflection, kill entities with heavy damage and step through quest 1,
 * recording the tip, active stage and lit control after each step. The tests follow the mission
 * from the new-missions notice through death, restart, revive, zone border failure, completion
 * rewards and the next quest, and also check enemy chasing, the minimap, traffic, hints, world
 * effects, quest 2 dialog paging and stage gating. Timing matters throughout: the notice appears
 * between 9.9 and 10.1 s, and most waits are picked just before or after a threshold.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;
using static LocalizationManager;
using LT = LocalizationManager.TextItems;

public class MissionTests
{
    /// <summary>
    /// Waiting 2.1 s at Water kills the hero; Outside lies beyond the quest zone border, so the
    /// warning countdown starts; Inside is back within the zone but far enough from the quest spot
    /// that enemies give up the chase.
    /// </summary>
    private static readonly Vector3 Water = new Vector3(-8f, 0f, 8f), Outside = new Vector3(0f, 0f, 45f), Inside = new Vector3(0f, 0f, -10f);

    // Starts the Game scene, takes the new missions notice and puts the hero into the quest 1 marker.
    private static Play Mission()
    {
        // 10.1 s is just past the moment the new-missions notice appears.
        return Enter(Play.InGame().Do("wait 10.1"), 11f);
    }

    private static Play Enter(Play play, float z)
    {
        // OK closes the notice; the hero is placed after a further 5 s, on the line x = 0 at the
        // given z.
        play.Do("tap OK", "wait 5");
        return Put(play, new Vector3(0f, 0f, z));
    }

    /// <summary>
    /// The hero's transform is set directly, with no movement input; the default 0.1 s wait lets
    /// triggers react, and callers pass longer waits such as 2.1 s for deaths and completions.
    /// </summary>
    private static Play Put(Play play, Vector3 at, string wait = "wait 0.1")
    {
        play.Obj("Hero").transform.position = at;
        return play.Do(wait);
    }

    private static List<GameObject> Spawned(Play play)
    {
        // ToList copies the quest's private _tempStuff list, so the result is a snapshot that
        // later spawns or removals do not change.
        return ((List<GameObject>)Play.Field(play.Get<QuestBase>("Quest1"), "_tempStuff")).ToList();
    }

    private static void Kill(GameObject go)
    {
        // 1000 damage through LivingEntity is what every test here uses to kill an entity.
        go.GetComponent<LivingEntity>().TakeDamage(1000f);
    }

    // Plays quest 1 steps from..to-1 (0 dialog, 1 Fight, 2 Attack, 3 Block, 4 kill three, 5 Fire, 6 Hook);
    // after each: "tip|active Stage N objects|lit quest lighters".
    private static List<string> Stages(Play play, int from, int to)
    {
        var seen = new List<string>();
        var quest = play.Obj("Quest1").transform;
        for (int i = from; i < to; i++)
        {
            if (i == 0) play.Do("tap Next", "tap Next", "tap Close");
            if (i == 1) play.Do("tap Fight");
            if (i == 2) play.Do("tap Attack");
            if (i == 3) play.Do("press Block", "release Block");
            if (i == 4)
            {
                Spawned(play).ForEach(Kill);
                play.Do("wait 2.1");
            }
            if (i == 5)
            {
                // The rotation is reset so the Fire shot does not depend on how the hero was
                // turned earlier.
                play.Obj("Hero").transform.rotation = Quaternion.identity;
                play.Do("tap Fire");
            }
            if (i == 6) play.Do("tap Hook");
            var lit = new[] { "FightLighter", "AttackLighter", "BlockLighter", "AimLighter", "HookLighter" }.Where(n => play.Obj(n).activeSelf);
            // Each record reads tip, active stage numbers and lit lighters, for example the tip
            // text followed by "|1|FightLighter"; after the last step nothing is shown, giving
            // "||".
            seen.Add(play.Line("TipText") + "|" + string.Join(",", Enumerable.Range(1, 6).Where(n => quest.Find("Stage " + n).gameObject.activeSelf))
                + "|" + string.Join(",", lit));
        }
        return seen;
    }

    [Fact]
    public void EndPanelRestartsTheMissionRevivesAndGoesToMenu()
    {
        var play = Mission();
        Stages(play, 0, 1);
        // A death during Stage 1 gives the quest end panel with Revive, Restart and Menu but no
        // Resume, and pauses time.
        Put(play, Water, "wait 2.1");
        Assert.Equal("HERO IS DEAD", play.Line("EndTitle"));
        Assert.True(play.Shows("[Revive]") && play.Shows("[Restart]") && play.Shows("[Menu]") && !play.Shows("[Resume]"));
        Assert.Equal(0f, Time.timeScale);

        // Restart puts the hero back at z 12, restarts the mission and leaves RestartQuest at 0
        // afterwards.
        play.Do("tap Restart", "wait 0.1");
        Assert.Equal(new Vector3(0f, 0f, 12f), play.Obj("Hero").transform.position);
        Assert.Equal("MISSION 1. FORCE TO ORDER", play.Line("MissionName"));
        Assert.True(QuestManager.Instance.IsQuestActive);
        Assert.Equal(0, PlayerPrefs.GetInt("RestartQuest"));

        Stages(play, 0, 1);
        Put(play, Water, "wait 2.1");
        // Revive goes through the bonus panel; closing it respawns the hero at the origin, ends
        // the quest and lets time run again.
        play.Do("tap Revive");
        Assert.Equal("BONUS", play.Line("BonusTitle"));
        play.Do("tap Close", "wait 0.1");
        Assert.Equal(Vector3.zero, play.Obj("Hero").transform.position);
        Assert.False(play.Obj("EndPanel").activeSelf);
        Assert.False(QuestManager.Instance.IsQuestActive);
        Assert.Equal(1f, Time.timeScale);

        // A death with no quest active gives the other title and no Restart button.
        Put(play, Water, "wait 2.1");
        Assert.Equal("WASTED", play.Line("EndTitle"));
        Assert.False(play.Shows("[Restart]"));
        play.Do("tap Menu");
        Assert.Equal("Menu", Host.ActiveSceneName);
        Assert.True(play.Shows("[Play]"));
        Assert.Empty(Host.Errors);
    }

    [Fact]
    public void MissionRunsFromNoticeThroughItsStagesToTheCompletePanel()
    {
        var play = Play.InGame();
        // 9.9 s is just before the notice, so no quest marker exists yet.
        play.Do("wait 9.9");
        Assert.Null(play.Obj("QuestMarker(Clone)"));
        play.Do("wait 0.2");
        Assert.Equal("New missions", play.Line("WindowTitle"));
        Assert.Equal(0f, Time.timeScale);
        Assert.Equal(new Vector3(0f, 0f, 12f), play.Obj("QuestMarker(Clone)").transform.position);
        Assert.Equal(GetText(LT.TipJoystick), play.Line("TipText"));

        // Entering at z 11 removes the marker, turns on the zone border, marks the mayor as on a
        // mission and spawns 3 entities.
        Enter(play, 11f);
        Assert.Null(play.Obj("QuestMarker(Clone)"));
        Assert.True(play.Obj("ZoneBorder").activeSelf && Mayor.Instance.IsOnMission && QuestManager.Instance.IsQuestActive);
        Assert.Equal(3, Spawned(play).Count);
        // The first dialog page ends with "Their..." and the next page continues the sentence, so
        // long text is split across pages.
        Assert.EndsWith("Their...", play.Line("DialogText"));
        Assert.Equal(0f, Time.timeScale);
        play.Do("tap Next");
        Assert.Equal("intentions were clear to me as their sentence.", play.Line("DialogText"));
        Assert.False(play.Shows("[Watch]"));
        play.Do("tap Next");
        Assert.Equal("BONUS", play.Line("BonusTitle"));

        // The fourth step, killing the three enemies, shows its tip and Stage 4 with no lighter,
        // and the final Hook step leaves nothing active.
        Assert.Equal(new[]
        {
            GetText(LT.Q1S1Tip) + "|1|FightLighter", GetText(LT.Q1S2Tip) + "|2|AttackLighter", GetText(LT.Q1S3Tip) + "|3|BlockLighter",
            GetText(LT.Q1S5Tip) + "|4|", GetText(LT.Q1S6Tip) + "|5|AimLighter", GetText(LT.Q1S7Tip) + "|6|HookLighter", "||"
        }, Stages(play, 0, 7));
        Assert.Equal(1f, Time.timeScale);
        // The ranged enemy brings the spawn list from 3 to 4.
        Assert.Equal(4, Spawned(play).Count);
        // The complete panel is absent at 1.8 s and present at 2.0 s after the last step; the
        // spawns, the ranged enemy and the zone border are then all gone.
        play.Do("wait 1.8");
        Assert.False(play.Shows("MISSION COMPLETE"));
        play.Do("wait 0.2");
        Assert.Equal("MISSION COMPLETE", play.Line("BonusTitle"));
        Assert.Empty(Spawned(play));
        Assert.Null(play.Obj("RangedEnemy(Clone)"));
        Assert.False(play.Obj("ZoneBorder").activeSelf);
        Assert.Empty(Host.Errors);
    }

    [Fact]
    public void MissionCompleteTriplesTheRewardAnimatesAndSavesTheNextMission()
    {
        var play = Mission();
        Stages(play, 0, 7);
        play.Do("wait 2.1");
        // The mission reward is 200 exp and $100; the x3 rate gives 600 and $300 when the video is
        // watched.
        Assert.Equal(new[] { "EXP: 200", "$100", "x3", "EXP: 600", "$300" },
            new[] { "RewardExp", "RewardMoney", "RewardRate", "BonusExp", "BonusMoney" }.Select(play.Line));
        float exp = PlayerStats.Exp;
        int money = PlayerStats.Money;

        play.Do("tap Watch");
        Assert.False(play.Obj("MissionBonus").activeSelf);
        // Watching adds 600 exp and takes 250 as the level rises to 2; money gains 300 and the HUD
        // texts follow the new totals.
        Assert.Equal((2, exp + 600f - 250f), (PlayerStats.Level, PlayerStats.Exp));
        Assert.Equal(money + 300, PlayerStats.Money);
        Assert.Equal((int)PlayerStats.Exp + "/" + (int)PlayerStats.ExpToNextLevel, play.Get<UnityEngine.UI.Text>("ExpText").text);
        Assert.Equal(PlayerStats.Money.ToString(), play.Get<UnityEngine.UI.Text>("MoneyText").text);
        Assert.True(play.Get<UnityEngine.UI.Image>("ExpHalo").enabled);
        // The result panel still shows level 1 and animates its bar, so the bar and exp text
        // differ after one second.
        Assert.Equal("1", play.Line("ResultLevel"));
        var bar = play.Line("ResultExpBar");
        play.Do("wait 1");
        Assert.NotEqual(bar, play.Line("ResultExpBar"));
        Assert.NotEqual("EXP: 600", play.Line("ResultExp"));

        // The first Done skips the animation to final values; the bar fill is exp divided by exp
        // plus exp-to-next, formatted to two decimals.
        play.Do("tap Done");
        Assert.Equal(new[] { "EXP: 600", "$300", "2", "fill " + (PlayerStats.Exp / (PlayerStats.Exp + PlayerStats.ExpToNextLevel)).ToString("0.00") },
            new[] { "ResultExp", "ResultMoney", "ResultLevel", "ResultExpBar" }.Select(play.Line));
        Assert.True(play.Obj("QuestCompletePanel").activeSelf);
        // The second Done closes the panel and saves CurQuest as 1, ending the mission state.
        play.Do("tap Done");
        Assert.False(play.Obj("QuestCompletePanel").activeSelf);
        Assert.Equal(1, PlayerPrefs.GetInt("CurQuest"));
        Assert.False(QuestManager.Instance.IsQuestActive || Mayor.Instance.IsOnMission);

        play.Do("wait 9.9");
        Assert.False(play.Shows("New missions"));
        play.Do("wait 0.2");
        Assert.Equal("New missions", play.Line("WindowTitle"));
        // The next notice arrives 10 s later with the marker at z 40 and no tip text.
        Assert.Equal(new Vector3(0f, 0f, 40f), play.Obj("QuestMarker(Clone)").transform.position);
        Assert.Null(play.Line("TipText"));
        Assert.Empty(Host.Errors);
    }

    [Fact]
    public void LeavingTheZoneCountsDownAndFailsTheMission()
    {
        var play = Mission();
        Stages(play, 0, 1);
        Put(play, Outside);
        Assert.Equal(GetText(LT.QuestZoneBorderWarning), play.Line("BorderWarningText"));
        // After 0.1 s outside, the timer starts with 14.9, so the countdown runs from 15 s;
        // stepping Inside hides the warning.
        Assert.StartsWith("14.9", play.Line("BorderTimer"));
        Put(play, Inside);
        Assert.False(play.Shows("BorderWarningText"));

        // After 14.9 s outside no end panel exists yet; by 15.1 s the mission has failed with
        // Restart, Resume and Menu, time paused and the warning and tip hidden.
        Put(play, Outside, "wait 14.9");
        Assert.False(play.Obj("EndPanel").activeSelf);
        play.Do("wait 0.2");
        Assert.Equal("MISSION FAILED", play.Line("EndTitle"));
        Assert.True(play.Shows("[Restart]") && play.Shows("[Resume]") && play.Shows("[Menu]") && !play.Shows("[Revive]"));
        Assert.Equal(0f, Time.timeScale);
        Assert.False(play.Shows("BorderWarningText") || play.Shows("TipText"));

        // Resume closes the panel; 2 s later the quest is cleared, its spawns removed and CurQuest
        // left at 0.
        play.Do("tap Resume");
        Assert.Equal(1f, Time.timeScale);
        Assert.False(play.Obj("EndPanel").activeSelf);
        play.Do("wait 2");
        Assert.False(QuestManager.Instance.IsQuestActive || Mayor.Instance.IsOnMission);
        Assert.False(play.Obj("ZoneBorder").activeSelf || play.Obj("BorderWarning").activeSelf);
        Assert.Empty(Spawned(play));
        Assert.Equal(0, PlayerPrefs.GetInt("CurQuest"));
        play.Do("wait 10");
        Assert.Equal("New missions", play.Line("WindowTitle"));
        Assert.Equal(new Vector3(0f, 0f, 12f), play.Obj("QuestMarker(Clone)").transform.position);
        // A second attempt at quest 1 fails the same way after 15.1 s outside, so the countdown
        // works again after a reset.
        Put(Enter(play, 11f).Do("tap Next", "tap Next", "tap Close"), Outside, "wait 15.1");
        Assert.Equal("MISSION FAILED", play.Line("EndTitle"));
        Assert.Empty(Host.Errors);
    }

    [Fact]
    public void QuestEnemiesChaseOneAtATimeAndGoBackToTheirPost()
    {
        var play = Mission();
        Stages(play, 0, 1);
        var enemies = Spawned(play);
        System.Predicate<GameObject> chasing = e => e.GetComponent<QuestEntity>().IsChasing;
        var posts = enemies.Select(e => e.transform.position).ToList();
        play.Do("wait 0.5");
        // After 0.5 s exactly one enemy chases, and every other one is still at its spawn post.
        var chaser = Assert.Single(enemies, chasing);
        Assert.All(enemies.Where(e => e != chaser), e => Assert.Contains(e.transform.position, posts));
        play.Do("wait 3");
        Assert.True(PlayerStats.CurrentHealth < PlayerStats.Health);

        // 8 s at Inside ends every chase and returns the chaser to within 1.5 of its post; at z 11
        // one enemy chases again.
        Put(play, Inside, "wait 8");
        Assert.DoesNotContain(enemies, chasing);
        Assert.True(Vector3.Distance(chaser.transform.position, posts[enemies.IndexOf(chaser)]) < 1.5f);
        Put(play, new Vector3(0f, 0f, 11f), "wait 0.5");
        Assert.Single(enemies, chasing);

        Stages(play, 1, 5);
        Assert.Equal(GetText(LT.Q1S6Tip), play.Line("TipText"));
        var ranged = play.Obj("RangedEnemy(Clone)").transform;
        // The ranged enemy stays at (0, 0, 32) but turns to within 1 degree of facing the hero.
        Put(play, new Vector3(6f, 0f, 20f), "wait 1");
        Assert.Equal(new Vector3(0f, 0f, 32f), ranged.position);
        Assert.True(Quaternion.Angle(ranged.rotation, Quaternion.LookRotation(play.Obj("Hero").transform.position - ranged.position)) < 1f);
        Assert.Empty(Host.Errors);
    }

    [Fact]
    public void MinimapPlacesAndTurnsMarkersAndDropsDisabledItems()
    {
        var play = Play.InGame();
        var hero = play.Obj("Hero").transform;
        var marker = (RectTransform)Play.Field(play.Get<MapItem>("Hero"), "_uiTrns");
        var civilian = (RectTransform)Play.Field(play.Get<MapItem>("Civilian"), "_uiTrns");
        var map = play.Obj("MapImage").transform;
        // With the hero at world x 100 and z 50, its marker sits at 60 and 30 on the map image; a
        // 90 degree yaw gives a marker z angle of 180.
        hero.rotation = Quaternion.Euler(0f, 90f, 0f);
        Put(play, new Vector3(100f, 0f, 50f));
        int count = map.childCount;
        Assert.Same(map, marker.parent);
        Assert.Equal(new Vector2(60f, 30f), marker.anchoredPosition);
        Assert.Equal(180f, marker.eulerAngles.z, 1);

        play.Obj("Civilian").SetActive(false);
        play.Do("wait 0.1");
        // Unity's overloaded == treats a destroyed object as null, so disabling the civilian must
        // destroy its marker and remove one child from the map.
        Assert.True(civilian == null);
        Assert.Equal(count - 1, map.childCount);
        Assert.Empty(Host.Errors);
    }

    [Fact]
    public void TrafficSpawnsAtWaypointsWalksThemAndStopsDuringMissions()
    {
        var play = Play.InGame();
        play.Do("wait 0.1");
        var district = play.Get<TrafficDistrict>("District");
        var entities = (IList)Play.Field(district, "_entities");
        Assert.Equal(3, entities.Count);
        var first = (DistrictEntity)entities[0];
        var next = (DistrictWaypoint)Play.Field(first, "CurrentDestination");
        // The starting waypoint is the one whose successor is the first entity's destination, and
        // the entity must start within 1 unit of it.
        var start = Enumerable.Range(1, 4).Select(i => play.Get<DistrictWaypoint>("Waypoint" + i)).Single(w => district.GetNextWaypoint(w) == next);
        Assert.True(Vector3.Distance(start.Position, first.transform.position) < 1f);
        // After 7 s the destination has moved one waypoint further.
        play.Do("wait 7");
        Assert.Same(district.GetNextWaypoint(next), Play.Field(first, "CurrentDestination"));

        // Outside a mission a killed entity is replaced, keeping the count at 3; during a mission
        // the count drops to 2.
        Kill(first.gameObject);
        play.Do("wait 0.1");
        Assert.Equal(3, entities.Count);
        Assert.DoesNotContain(first, entities.Cast<DistrictEntity>());
        Enter(play.Do("wait 3"), 11f);
        Kill(((DistrictEntity)entities[0]).gameObject);
        play.Do("wait 1");
        Assert.Equal(2, entities.Count);
        Assert.Empty(Host.Errors);
    }

    [Fact]
    public void HintZoneFadesItsMessageAndTheCursorFollowsInput()
    {
        var play = Play.InGame();
        play.Do("wait 0.5");
        // The hint label fades in, with alpha below 1 at 0.5 s and 1.00 at 2 s.
        var alpha = play.Screen().Single(l => l.StartsWith("label: Use the joystick to move, Fly to take off. (alpha 0."));
        play.Do("wait 1.5");
        Assert.True(play.Shows("Fly to take off. (alpha 1.00)"));
        Assert.Equal(0f, ((Rect)Play.Field(play.Get<ControlsTutorial>("ControlsTutorial"), "textArea")).y);

        // Leaving the zone destroys HintZone and starts a fade out, about 0.9 after 0.1 s and gone
        // 2 s later.
        Put(play, new Vector3(10f, 0f, 0f));
        Assert.Null(play.Obj("HintZone"));
        Assert.Contains("(alpha 0.9", play.Screen().Single(l => l.StartsWith("label:")));
        play.Do("wait 2");
        Assert.False(play.Shows("label:"));

        // A click locks and hides the cursor; Escape makes it visible and unlocked again.
        play.Do("click");
        Assert.Equal(CursorLockMode.Locked, Cursor.lockState);
        Assert.False(Cursor.visible);
        play.Do("key Escape");
        Assert.True(Cursor.visible);
        Assert.Equal(CursorLockMode.None, Cursor.lockState);
        Assert.Empty(Host.Errors);
    }

    [Fact]
    public void WorldEffectsFollowTheRoadTheCameraAndTheLanguage()
    {
        var play = Play.InGame();
        var text = play.Obj("FloatingText");
        float rise = text.transform.localPosition.y;
        play.Do("wait 0.5");
        // The floating text rises more than 0.4 in 0.5 s, and by 1 s Unity's bool conversion
        // reports it destroyed.
        Assert.True(text.transform.localPosition.y > rise + 0.4f);
        play.Do("wait 0.5");
        Assert.False(text);
        var shadow = play.Get<MeshRenderer>("Shadow");
        Assert.True(shadow.enabled);
        // The shadow hides at x 100, shows again at the origin, and hides when tilted 30 degrees
        // about z.
        Put(play, new Vector3(100f, 0f, 0f));
        Assert.False(shadow.enabled);
        Put(play, Vector3.zero);
        Assert.True(shadow.enabled);
        play.Obj("Shadow").transform.localRotation = Quaternion.Euler(0f, 0f, 30f);
        play.Do("wait 0.1");
        Assert.False(shadow.enabled);

        var quad = play.Obj("LightQuad").transform;
        var cam = Camera.main.transform;
        float z = quad.eulerAngles.z;
        play.Do("wait 1");
        // After one second the quad's yaw is the camera look-at yaw plus 180, modulo 360, and its
        // z angle has turned 90 degrees.
        Assert.Equal((Quaternion.LookRotation(cam.position - quad.position).eulerAngles.y + 180f) % 360f, quad.eulerAngles.y, 1);
        Assert.Equal((z + 90f) % 360f, quad.eulerAngles.z, 0);

        // Moving the mouse turns the camera away from identity, and the civilian's health bar must
        // match the camera rotation.
        play.Do("axis Mouse X 1", "tap Fight", "axis Mouse X 0", "wait 0.1");
        var bar = play.Obj("Civilian").transform.Find("Healthbar");
        Assert.True(bar.gameObject.activeSelf);
        Assert.True(Quaternion.Angle(cam.rotation, bar.rotation) < 0.1f && Quaternion.Angle(cam.rotation, Quaternion.identity) > 1f);

        float yaw = play.Obj("HiddenObject").transform.eulerAngles.y;
        play.Do("wait 1");
        // The hidden object turns 45 degrees in one second; the wall text follows the language,
        // checked again through a Russian session.
        Assert.Equal(yaw + 45f, play.Obj("HiddenObject").transform.eulerAngles.y, 0);
        Assert.True(play.Obj("WallTextEn").activeSelf && !play.Obj("WallTextRu").activeSelf);
        new Play(language: SystemLanguage.Russian).Do("tap Play", "tap Close");
        Assert.True(Host.FindAny("WallTextRu").activeSelf && !Host.FindAny("WallTextEn").activeSelf);
        Assert.Empty(Host.Errors);
    }

    [Fact]
    public void Quest2TurnsFightOffPagesItsDialogAtSpacesAndSkipsTheSecondOffer()
    {
        var play = new Play(language: SystemLanguage.Russian);
        // Setting CurQuest to 1 before Play makes the mission start at quest 2; moving the enemy
        // near z 35 lights Fight, and at z 39 it goes out.
        PlayerPrefs.SetInt("CurQuest", 1);
        play.Do("tap Play", "tap Close", "wait 10.1").Obj("Enemy").transform.position = new Vector3(3f, 0f, 36f);
        Enter(play, 35f);
        Assert.True(play.Shows("[Fight] lit"));
        Put(play, new Vector3(0f, 0f, 39f));
        Assert.False(play.Shows("[Fight] lit"));
        var text = GetText(LT.Q2S1Text);
        var first = play.Line("DialogText");
        play.Do("tap Next");
        var second = play.Line("DialogText");
        // Each page holds at most 240 text characters plus "...", and the break falls at a space,
        // so joining the pages with a space restores the text. For example, a 238 character first
        // page has 235 characters of text, and a 5 letter next word gives 235 + 6 = 241, past the
        // limit.
        Assert.True(first.EndsWith("...") && first.Length <= 243 && !second.EndsWith("..."));
        Assert.Equal(text, first.Substring(0, first.Length - 3) + " " + second);
        Assert.True(first.Length - 3 + second.IndexOf(' ') + 1 >= 240);
        play.Do("tap Next", "tap Close");
        Assert.Equal(GetText(LT.Q2S1Tip), play.Line("TipText"));

        Put(play, new Vector3(0f, 0f, 50f));
        // The second offer's dialog closes after one Next without a bonus panel, and standing at z
        // 54 for 2.1 s completes the mission.
        Assert.Equal(GetText(LT.Q2S2Text), play.Line("DialogText"));
        play.Do("tap Next");
        Assert.False(play.Obj("DialogWindow").activeSelf || play.Obj("BonusPanel").activeSelf);
        Assert.Equal(1f, Time.timeScale);
        Put(play, new Vector3(0f, 0f, 54f), "wait 2.1");
        Assert.Equal(GetText(LT.MissionComplete), play.Line("BonusTitle"));
        Assert.Empty(Host.Errors);
    }

    [Fact]
    public void AStageAdvancesOnlyOnItsOwnEventAndCount()
    {
        var play = Mission();
        Stages(play, 0, 1);
        // Fire during Stage 1 does not advance it, and after 8 s at Inside no control is lit.
        play.Do("tap Fire", "tap Fire");
        Put(play, Inside, "wait 8");
        Assert.DoesNotContain("] lit", string.Join(" ", play.Screen()));
        // Fight away from the quest spot leaves the Stage 1 tip in place; the lighter returns at z
        // 11.
        play.Do("tap Fight");
        Assert.Equal(GetText(LT.Q1S1Tip), play.Line("TipText"));
        Put(play, new Vector3(0f, 0f, 11f), "wait 0.5");
        Assert.True(play.Shows("[Fight] lit"));

        Stages(play, 1, 4);
        play.Do("tap Attack");
        var enemies = Spawned(play);
        // Killing two of the three keeps the kill stage and spawns no ranged enemy; the third kill
        // moves to the next tip.
        Kill(enemies[0]);
        Kill(enemies[1]);
        play.Do("wait 0.1");
        Assert.Equal(GetText(LT.Q1S5Tip), play.Line("TipText"));
        Assert.Null(play.Obj("RangedEnemy(Clone)"));
        Kill(enemies[2]);
        play.Do("wait 0.1");
        Assert.Equal(GetText(LT.Q1S6Tip), play.Line("TipText"));
        Assert.Empty(Host.Errors);
    }
}
