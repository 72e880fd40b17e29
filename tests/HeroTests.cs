/*
 * Drives the hero game end to end through the Play harness. Each test starts a game, feeds it
 * scripted commands (taps, key presses, axis values, presses and releases of held buttons, and
 * waits in seconds), then checks screen lines, sounds heard, object transforms and the static
 * PlayerStats. Small helpers read a bar's fill from its screen line, pick out the end-screen
 * buttons, step the game until a condition holds, and set up a duel with the street enemy. Most
 * tests finish by asserting that Host.Errors is empty, so an error recorded anywhere during the
 * run fails them.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class HeroTests
{
    /// <summary>
    /// Drops the first five characters, the "fill " prefix, and parses the rest, so "fill 0.47"
    /// gives 0.47; the invariant culture reads the dot as a decimal point whatever the machine's
    /// locale.
    /// </summary>
    private static float Fill(Play play, string bar)
    {
        return float.Parse(play.Line(bar).Substring(5), System.Globalization.CultureInfo.InvariantCulture);
    }

    /// <summary>
    /// Keeps the four end-screen buttons in screen order, so a test can compare both which ones
    /// appear and in what order.
    /// </summary>
    private static string[] EndButtons(Play play)
    {
        return play.Screen().Where(l => l == "[Revive]" || l == "[Restart]" || l == "[Resume]" || l == "[Menu]").ToArray();
    }

    /// <summary>
    /// Steps the game 0.02 s at a time until done holds or about seconds have passed; the default
    /// of 3 s allows about 150 waits.
    /// </summary>
    private static bool Until(Play play, System.Func<bool> done, float seconds = 3f)
    {
        for (float t = 0f; t < seconds && !done(); t += 0.02f) play.Do("wait 0.02");
        // Checks once more after the loop, so a condition that became true on the last wait still
        // counts.
        return done();
    }

    // The street enemy chases the hero put a few metres from it, a traffic enemy chases from
    // farther; then the duel starts by the given command.
    private static Play Duel(string start = "tap Fight")
    {
        var play = Play.InGame();
        // The hero is put at x -9, a few metres from the street enemy, and each 0.1 s wait gives
        // the game time to react before the next move.
        play.Obj("Hero").transform.position = new Vector3(-9f, 0f, 0f);
        play.Do("wait 0.1");
        // The traffic enemy is placed 6 m from the hero along z, farther away than the street
        // enemy.
        play.Obj("TrafficEnemy(Clone)").transform.position = new Vector3(-9f, 0f, 6f);
        play.Do("wait 0.1");
        // The lit Fight button must show before the start command is sent, or the duel would not
        // begin.
        Assert.Contains("[Fight] lit", play.Screen());
        return play.Do(start);
    }

    [Fact]
    public void HudShowsStatsAndArmorBonusFillsTheBarWithMusicLowered()
    {
        // The armor bonus plays from the start here; both its sound and the popup are checked at
        // once.
        var play = Play.InGame(watchArmor: true);
        Assert.Equal("0/250", play.Line("ExpText"));
        Assert.Equal("1", play.Line("LevelText"));
        Assert.Equal("0", play.Line("MoneyText"));
        Assert.Equal("fill 1.00", play.Line("HealthBar"));
        Assert.Equal("[HeroGood]", play.Line("HeroIcon"));
        Assert.Equal(0f, play.Obj("StatusArrow").GetComponent<RectTransform>().anchoredPosition.y, 3);
        Assert.True(play.Heard("GameMusic") && play.Heard("ArmorBonus"));
        Assert.Equal("ARMOR IS SET!", play.Line("PopupText"));
        var music = play.Get<AudioSource>("Music");
        // Music is lowered to 0.1 while the bonus runs. At 1.5 s the armor bar is about half full,
        // and by 3.1 s it is full, the popup is gone and the music is back at 1.
        Assert.Equal(0.1f, music.volume, 3);
        play.Do("wait 1.5");
        Assert.InRange(Fill(play, "ArmorBar"), 0.4f, 0.6f);
        Assert.Equal(0.1f, music.volume, 3);
        play.Do("wait 1.6");
        Assert.Equal("fill 1.00", play.Line("ArmorBar"));
        Assert.Null(play.Line("PopupText"));
        Assert.Equal(1f, music.volume, 3);
        Assert.Empty(Host.Errors);
    }

    [Fact]
    public void PauseStopsTimeAndAudioShowsStatsAndLeadsToSettingsAndBack()
    {
        var play = Play.InGame();
        // Exp 12.9 must show as 12 and status 49 as Evil, and CurQuest 2 shows as the mission
        // count.
        PlayerStats.Exp = 12.9f;
        PlayerStats.Money = 70;
        PlayerStats.HiddenObjectsCollected = 7;
        PlayerStats.EnemiesKilled = 4;
        PlayerStats.CivilianKilled = 5;
        PlayerStats.Status = 49;
        PlayerPrefs.SetInt("CurQuest", 2);
        var music = play.Get<AudioSource>("Music");
        // Pausing sets timeScale to 0, stops the music and hides the HUD's level text while the
        // pause panel lists the stats.
        play.Do("tap Pause");
        Assert.Equal(0f, Time.timeScale);
        Assert.False(music.isPlaying);
        Assert.Null(play.Line("LevelText"));
        var stats = new[] { "PauseExp: 12", "PauseLevel: 1", "PauseMoney: 70", "PauseMissions: 2", "PauseHiddenObjects: 7/20",
            "PauseEnemies: 4", "PauseCivilians: 5", "PauseStatus: Evil" };
        Assert.Equal(stats, play.Screen().Where(l => l.StartsWith("Pause") && !l.StartsWith("PauseTitle")));
        play.Do("tap Settings");
        Assert.Equal("SETTINGS", play.Line("SettingsTitle"));
        Assert.Null(play.Line("PauseTitle"));
        // Escape in settings goes back to the pause panel. After Resume, the same key opens the
        // pause panel again from play.
        play.Do("key Escape");
        Assert.Equal("PAUSE", play.Line("PauseTitle"));
        Assert.Null(play.Line("SettingsTitle"));
        play.Do("tap Resume");
        Assert.Equal(1f, Time.timeScale);
        Assert.True(music.isPlaying);
        Assert.Equal("1", play.Line("LevelText"));
        play.Do("key Escape");
        Assert.Equal(0f, Time.timeScale);
        Assert.Equal("PAUSE", play.Line("PauseTitle"));
        Assert.Empty(Host.Errors);
    }

    [Fact]
    public void StickTurnsTheHeroToTheCameraWayWalksStopsAndSprints()
    {
        var play = Play.InGame();
        var hero = play.Get<PlayerControl>("Hero");
        var at = hero.transform;
        // After 1.5 s of stick to the right, the hero faces about 90° and has walked past x 2.5.
        play.Do("axis Horizontal 1", "wait 1.5");
        Assert.InRange(at.eulerAngles.y, 85f, 95f);
        Assert.True(at.position.x > 2.5f);
        // Stick back turns the hero to about 180°, and 0.5 s then covers 1.4–1.6 m, a walking
        // speed of about 3 m/s.
        play.Do("axis Horizontal 0", "axis Vertical -1", "wait 1");
        var from = at.position;
        play.Do("wait 0.5");
        Assert.InRange(at.eulerAngles.y, 175f, 185f);
        Assert.InRange(from.z - at.position.z, 1.4f, 1.6f);
        // Mouse X alone turns the camera for 0.9 s (about 90° at the 100°/s seen in the aim test),
        // and with the stick released the hero stays within 0.01 m.
        play.Do("axis Vertical 0", "axis Mouse X 1", "wait 0.9", "axis Mouse X 0");
        from = at.position;
        play.Do("wait 0.1");
        Assert.True(Vector3.Distance(from, at.position) < 0.01f);
        // Forward now follows the turned camera, so the hero faces about 90° again.
        play.Do("axis Vertical 1", "wait 1");
        Assert.InRange(at.eulerAngles.y, 85f, 95f);
        // After 4.9 s of holding forward there is no sprint yet, and by 5.1 s there is. Then 0.3 s
        // covers 1.7–1.9 m, about 6 m/s, twice the walk.
        play.Do("wait 3.9");
        Assert.False(hero.IsSprinting);
        play.Do("wait 0.2");
        from = at.position;
        play.Do("wait 0.3");
        Assert.True(hero.IsSprinting);
        Assert.InRange(at.position.x - from.x, 1.7f, 1.9f);
        Assert.Empty(Host.Errors);
    }

    [Fact]
    public void FlightClimbsSteadilyAndFallsToTheRoadOrLandsAtOnce()
    {
        var play = Play.InGame();
        var hero = play.Get<PlayerControl>("Hero");
        var at = hero.transform;
        // On the ground, Fly shows the wings, hides the shadow and removes the Fight button; a
        // second tap lands at once and brings both back.
        play.Do("tap Fly");
        Assert.True(hero.IsFlying);
        Assert.True(play.Obj("Wings").activeSelf && play.Heard("Wings"));
        Assert.False(play.Obj("Shadow").activeSelf);
        Assert.DoesNotContain("[Fight]", play.Screen());
        play.Do("tap Fly");
        Assert.False(hero.IsFlying);
        Assert.True(play.Obj("Shadow").activeSelf);
        Assert.Contains("[Fight]", play.Screen());
        Assert.True(play.Get<Animator>("Wings").GetBool("WingsOff"));
        // After pitching with Mouse Y, flying forward climbs. Two successive seconds must each
        // climb 3–4 m and differ by at most 0.1 m, so the climb is steady.
        play.Do("tap Fly", "axis Mouse Y 1", "wait 0.3", "axis Mouse Y 0", "axis Vertical 1", "wait 2");
        float y = at.position.y;
        play.Do("wait 1");
        float climb = at.position.y - y;
        play.Do("wait 1");
        Assert.InRange(climb, 3f, 4f);
        Assert.InRange(at.position.y - y - climb, climb - 0.1f, climb + 0.1f);
        // Leaving flight high up starts a fall: no shadow and no Fight button until the hero
        // stands at y 0, which happens within 4.5 s.
        play.Do("axis Vertical 0", "tap Fly", "wait 0.5");
        Assert.False(hero.IsFlying);
        Assert.False(play.Obj("Shadow").activeSelf);
        Assert.DoesNotContain("[Fight]", play.Screen());
        play.Do("wait 4");
        Assert.Equal(0f, at.position.y);
        Assert.True(play.Obj("Shadow").activeSelf);
        Assert.Contains("[Fight]", play.Screen());
        play.Do("wait 1.3", "tap OK");
        var from = at.position;
        // Fly is switched off 0.06 s after it is switched on, so the hero stays at road level, and
        // 2 s of forward covers 5–7 m, close to the 3 m/s walk.
        play.Do("tap Fly", "axis Horizontal 1", "wait 0.06", "axis Horizontal 0", "tap Fly", "axis Vertical 1", "wait 2");
        Assert.InRange(at.position.y, -0.01f, 0.01f);
        Assert.InRange((at.position - from).magnitude, 5f, 7f);
        Assert.Empty(Host.Errors);
    }

    [Fact]
    public void AimShowsHookAndAimUiAndTurnsTheCameraSlower()
    {
        var play = Play.InGame();
        var cam = play.Obj("Main Camera").transform;
        // While aiming, 0.5 s of Mouse X turns the camera to 15°, which is 30°/s. After Fire ends
        // the aim, the same input adds 50°, which is 100°/s.
        play.Do("tap Fire", "axis Mouse X 1", "wait 0.5");
        Assert.True(play.Get<PlayerControl>("Hero").IsAiming);
        Assert.True(play.Obj("HookGun").activeSelf);
        Assert.Contains("[Hook]", play.Screen());
        Assert.DoesNotContain("[Fly]", play.Screen());
        Assert.Equal(15f, cam.eulerAngles.y, 0);
        play.Do("axis Mouse X 0", "tap Fire", "axis Mouse X 1", "wait 0.5");
        Assert.False(play.Obj("HookGun").activeSelf);
        Assert.DoesNotContain("[Hook]", play.Screen());
        Assert.Contains("[Fly]", play.Screen());
        Assert.Equal(65f, cam.eulerAngles.y, 0);
        Assert.Empty(Host.Errors);
    }

    [Fact]
    public void HookKillsTheEnemyTheCameraLooksAtAndDragsItInThenTheHeroActsAgain()
    {
        var play = Play.InGame();
        var hero = play.Get<PlayerControl>("Hero");
        var enemy = play.Obj("Enemy");
        // About 0.9 s of Mouse X to the left turns the camera toward the enemy. V then fires the
        // hook, and the hit kills at once, before any wait.
        play.Do("axis Mouse X -1", "wait 0.9", "axis Mouse X 0", "tap Fire", "key V");
        Assert.True(play.Heard("Rope"));
        Assert.True(play.Get<LineRenderer>("HookGun").enabled);
        Assert.True((bool)Play.Field(enemy.GetComponent<Enemy>(), "Dead"));
        Assert.False(hero.IsAiming);
        // Flight is refused while the rope is out.
        play.Do("tap Fly");
        Assert.False(hero.IsFlying);
        // Within 2 s the body is dragged in to x between -3 and 0 on the ground, the rope is put
        // away and aiming resumes.
        play.Do("wait 2");
        Assert.InRange(enemy.transform.position.x, -3f, 0f);
        Assert.Equal(0f, enemy.transform.position.y, 2);
        Assert.False(play.Get<LineRenderer>("HookGun").enabled);
        Assert.True(hero.IsAiming);
        play.Do("tap Fire");
        Assert.False(play.Obj("HookGun").activeSelf);
        Assert.Empty(Host.Errors);
    }

    [Fact]
    public void FightTapHitsTheNearestCivilianWhoTakesDamage()
    {
        var play = Play.InGame();
        var hero = play.Obj("Hero");
        // Healthbar, with a small b, is a separate line from the hero's HealthBar; one hit drops
        // it to 0.50.
        play.Do("tap Fight");
        Assert.True(play.Heard("PlayerHit"));
        Assert.Equal(51.3f, hero.transform.eulerAngles.y, 0);
        Assert.Equal("0.50", play.Line("Healthbar"));
        Assert.True(play.Heard("EnemyDamaged1") || play.Heard("EnemyDamaged2") || play.Heard("EnemyDamaged3"));
        var nearer = play.Obj("TrafficCivilian(Clone)").transform;
        // After 0.6 s the next tap is accepted. A traffic civilian moved to (-0.6, 0, 0.6) is now
        // the nearest, so the hero turns toward -x, +z, which is 315°.
        play.Do("wait 0.6");
        nearer.position = new Vector3(-0.6f, 0f, 0.6f);
        play.Do("tap Fight");
        Assert.Equal(315f, hero.transform.eulerAngles.y, 0);
        Assert.Empty(Host.Errors);
    }

    [Fact]
    public void StreetEnemiesChaseHitAndWalkTheirRouteAgain()
    {
        var play = Play.InGame();
        var hero = play.Obj("Hero").transform;
        var enemy = play.Get<Enemy>("Enemy");
        // From x -6 the street enemy notices the hero within 0.1 s: the Fight button lights and
        // the enemy's State reads Chasing.
        hero.position = new Vector3(-6f, 0f, 0f);
        play.Do("wait 0.1");
        Assert.Contains("[Fight] lit", play.Screen());
        Assert.Equal("Chasing", Play.Field(enemy, "State").ToString());
        // After 2 s of chase the enemy stands 1–1.3 m away and has hit once, leaving health at 90.
        play.Do("wait 2");
        Assert.InRange(Vector3.Distance(hero.position, enemy.transform.position), 1f, 1.3f);
        Assert.Equal(90, PlayerStats.CurrentHealth);
        // Moving the hero to x 20 ends the chase within 0.1 s: the Fight button is unlit and the
        // enemy walks its route again.
        hero.position = new Vector3(20f, 0f, 0f);
        play.Do("wait 0.1");
        Assert.Contains("[Fight]", play.Screen());
        Assert.Equal("Walking", Play.Field(enemy, "State").ToString());

        var traffic = play.Get<Enemy>("TrafficEnemy(Clone)");
        // CurrentDestination is read by reflection. The traffic enemy must close on that waypoint
        // by more than 0.5 m in 0.5 s.
        var waypoint = ((DistrictWaypoint)Play.Field(traffic, "CurrentDestination")).Position;
        var before = Vector3.Distance(traffic.transform.position, waypoint);
        play.Do("wait 0.5");
        Assert.True(Vector3.Distance(traffic.transform.position, waypoint) < before - 0.5f);
        // The hero placed 8 m from the traffic enemy starts its chase within 0.5 s.
        hero.position = traffic.transform.position + new Vector3(0f, 0f, 8f);
        play.Do("wait 0.5");
        Assert.Contains("[Fight] lit", play.Screen());
        Assert.Equal("Chasing", Play.Field(traffic, "State").ToString());
        hero.position = new Vector3(20f, 0f, 0f);
        play.Do("wait 0.1");
        // Once it gives up the chase, the traffic enemy heads back toward the same waypoint.
        before = Vector3.Distance(traffic.transform.position, waypoint);
        play.Do("wait 0.5");
        Assert.Contains("[Fight]", play.Screen());
        Assert.True(Vector3.Distance(traffic.transform.position, waypoint) < before - 0.5f);
        Assert.Empty(Host.Errors);
    }

    [Fact]
    public void DuelStepsCloseInEachBlowLandsOnceAndItEndsTwoSecondsAfterTheDeath()
    {
        var play = Duel();
        var hero = play.Obj("Hero").transform;
        var enemy = play.Get<Enemy>("Enemy");
        var other = play.Get<Enemy>("TrafficEnemy(Clone)");
        System.Func<float> gap = () => Vector3.Distance(hero.position, enemy.transform.position);
        Assert.Equal("Walking", Play.Field(other, "State").ToString());
        Assert.Contains("[Attack]", play.Screen());
        Assert.DoesNotContain("[Fly]", play.Screen());
        Assert.Equal("[StreetEnemy]", play.Line("EnemyIcon"));
        Assert.Equal("fill 1.00", play.Line("EnemyHealthBar"));
        var cam = play.Obj("FightCamera");
        Assert.False(play.Obj("Main Camera").activeInHierarchy);
        // The fight camera looks from the side: its yaw is the hero's plus 270, modulo 360, at a
        // height of about 1.7 m.
        Assert.Equal((hero.eulerAngles.y + 270f) % 360f, cam.transform.eulerAngles.y, 0);
        Assert.Equal(1.7f, cam.transform.position.y, 1);
        var from = hero.position;
        float start = gap();
        // Holding StepForward for 0.4 s moves the hero 0.6–0.7 m, yet the gap shrinks by more than
        // 1 m, so the enemy also closes in.
        play.Do("press StepForward", "wait 0.4", "release StepForward");
        Assert.InRange(Vector3.Distance(from, hero.position), 0.6f, 0.7f);
        Assert.True(gap() < start - 1f);
        var fighter = hero.GetComponent<FightController>();
        // The enemy's first blow lands while the gap is inside the fight range, and the hero must
        // recover to Normal before attacking.
        Assert.True(Until(play, () => fighter.CurrentState == FightController.FighterStates.Damaged));
        Assert.InRange(gap(), PlayerStats.MinimumFightDistance, PlayerStats.MaximumFightDistance);
        Assert.True(Until(play, () => fighter.CurrentState == FightController.FighterStates.Normal));
        // One landed attack takes a quarter of the enemy's bar.
        play.Do("tap Attack");
        Assert.Equal("fill 0.75", play.Line("EnemyHealthBar"));
        var foe = enemy.GetComponent<FightController>();
        Assert.True(Until(play, () => foe.CurrentState == FightController.FighterStates.Blocking));
        // An attack made after the enemy starts blocking leaves the bar at 0.75.
        play.Do("wait 0.6", "tap Attack", "wait 1");
        Assert.Equal("fill 0.75", play.Line("EnemyHealthBar"));
        play.Do("press StepBack", "wait 0.4", "release StepBack");
        // A step back must leave the hero more than 0.5 m beyond the maximum fight distance.
        Assert.True(gap() > PlayerStats.MaximumFightDistance + 0.5f);
        var bars = new System.Collections.Generic.List<string> { play.Line("EnemyHealthBar") };
        // Up to 40 rounds, each polling 0.2 s for the death. A round dismisses an OK prompt if one
        // shows, or else attacks, and records each new bar value. The list must fall in quarters,
        // so no blow counts twice.
        for (int i = 0; i < 40 && !Until(play, () => (bool)Play.Field(enemy, "Dead"), 0.2f); i++)
        {
            play.Do(play.Shows("[OK]") ? "tap OK" : "tap Attack");
            if (bars.LastOrDefault() != play.Line("EnemyHealthBar")) bars.Add(play.Line("EnemyHealthBar"));
        }
        Assert.Equal(new[] { "fill 0.75", "fill 0.50", "fill 0.25", "fill 0.00" }, bars);
        // The kill gives 50 exp, raises status from 50 to 51 and counts one enemy, while the
        // traffic enemy never joined in.
        Assert.Equal("50/250", play.Line("ExpText"));
        Assert.True(PlayerStats.Status == 51 && PlayerStats.EnemiesKilled == 1);
        Assert.Equal("Walking", Play.Field(other, "State").ToString());
        // The duel buttons stay 1.9 s after the death and are gone by 2.06 s, when the main camera
        // is back.
        play.Do("wait 1.9");
        Assert.Contains("[Attack]", play.Screen());
        play.Do("wait 0.16");
        Assert.DoesNotContain("[Attack]", play.Screen());
        Assert.Contains("[Fly]", play.Screen());
        Assert.False(cam.activeSelf);
        Assert.True(play.Obj("Main Camera").activeInHierarchy);
        // Space after the duel must not register another kill.
        play.Do("key Space");
        Assert.Equal(1, PlayerStats.EnemiesKilled);
        Assert.Empty(Host.Errors);
    }

    [Fact]
    public void EnemyHitLowersHealthAndWaterKillsTheHeroWasted()
    {
        var play = Play.InGame();
        var hero = play.Get<PlayerControl>("Hero");
        // At x -12 the street enemy reaches and hits the hero within 1.5 s. The bar shows health
        // divided by 100, so 90 reads as fill 0.90.
        hero.transform.position = new Vector3(-12f, 0f, 0f);
        play.Do("wait 1.5");
        Assert.InRange(PlayerStats.CurrentHealth, 1, 90);
        Assert.Equal("fill " + (PlayerStats.CurrentHealth / 100f).ToString("0.00"), play.Line("HealthBar"));
        Assert.True(play.Heard("Punch1") || play.Heard("Punch2") || play.Heard("Punch3"));
        // Moving the hero to (-8, 0, 8) kills it within 0.1 s, with the bar at 0 and the death
        // sound played.
        hero.transform.position = new Vector3(-8f, 0f, 8f);
        play.Do("wait 0.1");
        Assert.True(hero.IsDead);
        Assert.Equal("fill 0.00", play.Line("HealthBar"));
        Assert.True(play.Heard("EntityDie"));
        Assert.Null(play.Line("EndTitle"));
        // The WASTED screen appears only after 2 s, with Revive listed before Menu.
        play.Do("wait 2");
        Assert.Equal("WASTED", play.Line("EndTitle"));
        Assert.Equal(new[] { "[Revive]", "[Menu]" }, EndButtons(play));
        Assert.Empty(Host.Errors);
    }

    [Fact]
    public void KilledCivilianDropsMoneyGivesExpWithLevelUpAndLowersStatus()
    {
        var play = Play.InGame();
        // Exp 245 of 250 sets up a level-up from one kill: 245 + 10 = 255, which leaves 5 of the
        // next 425. Health 40 lets the test check that the level-up refills health.
        PlayerStats.Exp = 245f;
        PlayerStats.CurrentHealth = 40;
        var civilian = play.Obj("Civilian");
        play.Do("tap Fight", "wait 0.6", "tap Fight");
        Assert.True((bool)Play.Field(civilian.GetComponent<Human>(), "Dead"));
        Assert.True(play.Heard("EntityDie"));
        Assert.Equal(new Vector3(1f, 0.05f, 0.8f), play.Obj("Money(Clone)").transform.position);
        Assert.Equal("2", play.Line("LevelText"));
        Assert.Equal("5/425", play.Line("ExpText"));
        Assert.True(play.Heard("LevelUp"));
        Assert.True(play.Obj("LevelUpEffect").activeSelf);
        Assert.Equal("fill 1.00", play.Line("HealthBar"));
        Assert.Equal("[HeroEvil]", play.Line("HeroIcon"));
        // Reload makes the next PlayerPrefs read come from the file, so these checks see the
        // values as written.
        PlayerPrefs.Reload();
        Assert.Equal(45, PlayerStats.Status);
        Assert.Equal(1, PlayerStats.CivilianKilled);
        Assert.Equal(2, PlayerStats.Level);
        // At level 2 with 5 exp, adding 1225 gives 1230; taking 425 leaves 805 at level 3.
        PlayerStats.Exp += 1225f;
        Assert.Equal((3, 805f), (PlayerStats.Level, PlayerStats.Exp));
        // The dead body lifted 1 m falls back to the road within 0.6 s.
        civilian.transform.position += Vector3.up;
        play.Do("wait 0.6");
        Assert.Equal(0f, civilian.transform.position.y);
        // The body is still there 4.8 s after the lift and removed by 5.1 s.
        play.Do("wait 4.2");
        Assert.True(civilian);
        play.Do("wait 0.3");
        Assert.False(civilian);
        Assert.Empty(Host.Errors);
    }

    [Fact]
    public void HookAtTheWallPullsTheHeroThereAndAMissReturnsTheRope()
    {
        var play = Play.InGame();
        var hero = play.Get<PlayerControl>("Hero");
        var rope = play.Get<LineRenderer>("HookGun");
        // A hook fired straight ahead misses: the rope stays out for at least 0.2 s and is put
        // back by 0.3 s, with aiming kept.
        play.Do("tap Fire", "tap Hook");
        Assert.True(rope.enabled && play.Heard("Rope"));
        play.Do("wait 0.2");
        Assert.True(rope.enabled);
        play.Do("wait 0.1");
        Assert.False(rope.enabled);
        Assert.True(hero.IsAiming);
        // Fire ends the aim, 0.9 s of Mouse X turns about 90° toward the wall, and Fire aims again
        // before the hook. During the pull the shadow is hidden and the aim camera's z offset is
        // -5.
        play.Do("tap Fire", "axis Mouse X 1", "wait 0.9", "axis Mouse X 0", "tap Fire", "tap Hook", "wait 1");
        Assert.False(play.Obj("Shadow").activeSelf);
        Assert.Equal(-5f, hero.CamScript.aimCamOffset.z);
        // By 4 s after the shot the hero has been pulled to x 21–24, and aiming and the shadow are
        // back.
        play.Do("wait 3");
        Assert.InRange(hero.transform.position.x, 21f, 24f);
        Assert.True(hero.IsAiming);
        Assert.True(play.Obj("Shadow").activeSelf);
        Assert.Empty(Host.Errors);
    }

    [Fact]
    public void FighterCannotHitWhileAttackingOrDamagedAndBlocksOnlyFromNormal()
    {
        var play = Duel("key Space");
        var hero = play.Get<FightController>("Hero");
        var normal = FightController.FighterStates.Normal;
        // While Damaged, Attack and Block both do nothing: the state stays Damaged and the enemy's
        // bar stays full.
        Assert.True(Until(play, () => hero.CurrentState == FightController.FighterStates.Damaged));
        play.Do("tap Attack", "press Block");
        Assert.Equal(FightController.FighterStates.Damaged, hero.CurrentState);
        Assert.Equal("fill 1.00", play.Line("EnemyHealthBar"));
        Assert.True(Until(play, () => hero.CurrentState == normal));
        // Block pressed during an attack changes nothing, and CanHit is false during the attack.
        play.Do("tap Attack", "press Block", "release Block");
        Assert.Equal(FightController.FighterStates.Attacking, hero.CurrentState);
        Assert.False(hero.CanHit);
        // An attack tapped 0.26 s into the first one is ignored, and by 0.38 s the fighter is back
        // to Normal.
        play.Do("wait 0.26", "tap Attack", "wait 0.12");
        Assert.Equal(normal, hero.CurrentState);
        play.Do("press Block");
        Assert.Equal(FightController.FighterStates.Blocking, hero.CurrentState);
        // Blocking ignores Attack, and 2.5 s of the enemy's blows cost no health.
        play.Do("tap Attack");
        Assert.Equal(FightController.FighterStates.Blocking, hero.CurrentState);
        var health = PlayerStats.CurrentHealth;
        play.Do("wait 2.5");
        Assert.Equal(health, PlayerStats.CurrentHealth);
        play.Do("release Block");
        Assert.Equal(normal, hero.CurrentState);
        Assert.Empty(Host.Errors);
    }

    [Fact]
    public void StatusStaysWithinZeroAndHundred()
    {
        new Play();
        // The setter clamps the status: -3 gives 0 and 150 gives 100.
        PlayerStats.Status = -3;
        Assert.Equal(0, PlayerStats.Status);
        PlayerStats.Status = 150;
        Assert.Equal(100, PlayerStats.Status);
    }

    [Fact]
    public void ArmorAbsorbsDamageBeforeHealth()
    {
        var play = Play.InGame();
        var hero = play.Get<PlayerControl>("Hero");
        // With 20 armor, the first 10 damage leaves 10, and the bar reads 0.10, so armor fills out
        // of 100. The second hit empties the armor, and only the third takes health from 100 to
        // 90.
        PlayerStats.CurrentArmor = 20;
        hero.TakeDamage(10f);
        Assert.Equal("fill 0.10", play.Line("ArmorBar"));
        Assert.Equal("fill 1.00", play.Line("HealthBar"));
        hero.TakeDamage(10f);
        Assert.Equal(0, PlayerStats.CurrentArmor);
        Assert.Equal(100, PlayerStats.CurrentHealth);
        hero.TakeDamage(10f);
        Assert.Equal("fill 0.00", play.Line("ArmorBar"));
        Assert.Equal("fill 0.90", play.Line("HealthBar"));
    }
}
