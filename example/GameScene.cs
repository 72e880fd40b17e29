using UnityEngine;
using UnityEngine.AI;
using LT = LocalizationManager.TextItems;

// Scene 1 "Game": the city (road, park, water, a hook wall), the hero, street enemies and a civilian,
// FightManager, QuestManager with two quests, Mayor with its prefabs, a traffic district, the
// minimap, hint zones and the world effects; GameCanvas builds the UI. Layers as in the project:
// 4 Water, 8 Player, 9 Enemy, 10 Civilian, 11 Road, 12 Hookable.
public static class GameScene
{
    public const int PlayerLayer = 8, EnemyLayer = 9, CivilianLayer = 10, RoadLayer = 11, HookableLayer = 12;
    private const float RunPace = 3f, StepPace = 1.5f;
    private static GameObject _mapMarker;

    public static void Build()
    {
        Ground("Road", RoadLayer, 0f, 100f);
        Ground("Park", 0, 100f, 100f);
        var water = Make.Obj("Water", null, -8f, -0.5f, 8f);
        water.tag = "Water";
        water.layer = 4;
        water.Box(6f, 2f, 6f);
        water.AddComponent<Water>();
        var wall = Make.Obj("HookWall", null, 25f, 1f, 0f);
        wall.layer = HookableLayer;
        wall.Box(1f, 6f, 10f);
        Make.Obj("CityMesh").AddComponent<MeshRenderer>().size = new Vector3(500f, 1f, 500f);

        _mapMarker = Host.Prefab("MapMarker", true);
        _mapMarker.AddComponent<UnityEngine.UI.Image>();
        var hero = Hero();
        Fighter<Enemy>("Enemy", null, false, 0).transform.position = new Vector3(-15f, 0f, 0f);
        Civilian("Civilian", false).transform.position = new Vector3(1f, 0f, 0.8f);

        var fightCam = hero.transform.Find("FightCamera").gameObject;
        var ui = GameCanvas.Build(hero);
        Make.Obj("FightManager").Add<FightManager>("_fightButton", ui.GetComponentInChildren<FightButton>(), "_fightCam", fightCam);
        Make.Set(hero.GetComponent<PlayerControl>(), "_fightButton", Host.FindAny("Fight"));

        var money = Host.Prefab("Money");
        money.Add<Rotator>("rotVector", new Vector3(0f, 90f, 0f));
        var mayor = Make.Obj("Mayor").AddComponent<Mayor>();
        mayor.MoneyPrefab = money;
        mayor.TrafficPrefabs = new[] { Civilian("TrafficCivilian", true), Fighter<Enemy>("TrafficEnemy", null, true, 0) };
        var district = Make.Obj("District", null, 0f, 0f, -50f);
        district.Add<TrafficDistrict>("_entitiesCount", 3);
        float[,] corners = { { -10f, 10f }, { 10f, 10f }, { 10f, -10f }, { -10f, -10f } };
        for (int i = 0; i < 4; i++)
        {
            var point = Make.Obj("Waypoint" + (i + 1), district.transform, corners[i, 0], 0f, corners[i, 1]);
            point.tag = Mayor.TrafficWaypointsTag;
            point.Box(2f, 2f, 2f, true);
            point.AddComponent<DistrictWaypoint>();
        }

        Quests();

        var minimap = Make.Obj("Minimap").AddComponent<MinimapScript>();
        minimap.MapImage = Host.FindAny("MapImage").GetComponent<RectTransform>();
        minimap.WorldMesh = Host.FindAny("CityMesh").GetComponent<MeshRenderer>();

        var tutorial = Make.Obj("ControlsTutorial");
        tutorial.AddComponent<ControlsTutorial>();
        var hint = Make.Obj("HintZone", tutorial.transform);
        hint.Box(6f, 4f, 6f, true);
        hint.Add<HintManagement>("message", "Use the joystick to move, Fly to take off.");

        Make.Obj("LightQuad", null, 5f, 3f, 5f).Add<LightQuad>("_rotationSpeed", 90f);
        var floating = Make.UI("FloatingText", null);
        floating.transform.localPosition = new Vector3(1f, 2.5f, 0.8f);
        floating.Add<UIUpper>("damageText", floating.AddComponent<UnityEngine.UI.Text>());
        floating.GetComponent<UnityEngine.UI.Text>().text = "-50";
        Make.Obj("HiddenObject", null, -5f, 1f, 10f).Add<Rotator>("rotVector", new Vector3(0f, 45f, 0f));
        var sign = Make.Obj("WallText", null, -10f, 3f, 20f);
        sign.Add<WallTextLocalization>("_wallTextEn", Make.Obj("WallTextEn", sign.transform), "_wallTextRu", Make.Obj("WallTextRu", sign.transform));
    }

    private static void Ground(string name, int layer, float x, float width)
    {
        var ground = Make.Obj(name, null, x, -0.5f, 0f);
        ground.layer = layer;
        ground.Box(width, 1f, 300f);
    }

    private static GameObject Hand(string name, Transform parent, string tag, float x)
    {
        var hand = Make.Obj(name, parent, x, 0.5f, 0.7f);
        hand.tag = tag;
        hand.Box(0.8f, 0.8f, 0.8f, true);
        hand.AddComponent<Rigidbody>().isKinematic = true;
        return hand;
    }

    private static FightAnimation[] Hits()
    {
        return new[] { new FightAnimation { HitTypeIndex = 0, ActiveColliderIndex = 0 }, new FightAnimation { HitTypeIndex = 1, ActiveColliderIndex = 1 } };
    }

    // The controller's clips: hit and damage states, fight steps (root motion) towards or away from the enemy.
    private static Animator Animator(GameObject go)
    {
        var anim = go.AddComponent<Animator>();
        anim.BindState("Hit", 0.5f, new HitBehaviour());
        anim.BindState("Damage", 0.5f, new DamageBehaviour());
        anim.BindMotion(Step);
        return anim;
    }

    private static float Step(Animator anim)
    {
        return anim.GetBool("FightMove") ? anim.GetInteger("FightMoveDirection") * StepPace : 0f;
    }

    private static GameObject Hero()
    {
        var hero = Make.Obj("Hero");
        hero.tag = "Player";
        hero.layer = PlayerLayer;
        hero.Add<Rigidbody>("mass", 25f, "drag", 2f);
        hero.Box(0.6f, 1.8f, 0.6f).center = new Vector3(0f, 0.9f, 0f);
        var anim = Animator(hero);
        anim.applyRootMotion = true;
        anim.BindMotion(a => a.GetBool("Die") || a.GetBool("Fly") ? 0f : a.GetBool("Fight") ? Step(a) : a.GetFloat("Speed") * RunPace);
        var cam = Make.Obj("Main Camera");
        cam.tag = "MainCamera";
        cam.AddComponent<Camera>();
        var orbit = cam.Add<ThirdPersonOrbitCam>("player", hero.transform, "aimCamOffset", new Vector3(0f, 0.5f, -1f),
            "horizontalAimingSpeed", 100f, "verticalAimingSpeed", 100f);
        var fightCam = Make.Obj("FightCamera", hero.transform, 0f, 1.7f, 0f);
        fightCam.transform.localRotation = Quaternion.Euler(0f, -90f, 0f);
        fightCam.AddComponent<Camera>();
        fightCam.AddComponent<FightCamera>();
        fightCam.SetActive(false);
        var gun = Make.Obj("HookGun", hero.transform, 0.3f, 0.5f, 0.3f);
        gun.AddComponent<LineRenderer>();
        gun.Add<Hook>("_hookableLayers", (LayerMask)((1 << EnemyLayer) | (1 << HookableLayer)));
        var bone = Make.Obj("HookBone", hero.transform, 0f, 0.5f, 0f);
        var boneRig = bone.AddComponent<Rigidbody>();
        var joint = bone.AddComponent<FixedJoint>();
        var left = Hand("LeftHand", hero.transform, "PlayerHit", -0.2f);
        var right = Hand("RightHand", hero.transform, "PlayerHit", 0.2f);
        var wings = Make.Obj("Wings", hero.transform);
        wings.AddComponent<Animator>();
        var shadow = Make.Obj("Shadow", hero.transform, 0f, 0.05f, 0f);
        shadow.AddComponent<MeshRenderer>();
        shadow.AddComponent<FakeShadowScript>();
        var levelUp = Make.Obj("LevelUpEffect", hero.transform);
        levelUp.SetActive(false);
        hero.Add<PlayerFightController>("_attackDamage", 25f, "_hitsInfo", Hits(), "HitColliders", new[] { left, right },
            "_enemyHitTag", "EnemyHit", "_hitRigs", new[] { left.GetComponent<Rigidbody>(), right.GetComponent<Rigidbody>() });
        hero.AddComponent<FightPlayerBehaviour>();
        hero.Add<TargetsScaner>("_targetLayer", (LayerMask)((1 << EnemyLayer) | (1 << CivilianLayer)));
        hero.Add<MapItem>("_uiPrefab", _mapMarker);
        hero.Add<PlayerControl>("_hookObject", gun, "CamScript", orbit, "_hookBoneRig", boneRig, "_fxdJoint", joint,
            "Wings", wings.AddComponent<WingsController>(), "_shadow", shadow, "_levelUpEffect", levelUp);
        return hero;
    }

    private static GameObject Body(string name, bool prefab, int layer)
    {
        var go = prefab ? Host.Prefab(name) : Make.Obj(name);
        go.layer = layer;
        go.Box(0.6f, 1.8f, 0.6f).center = new Vector3(0f, 0.9f, 0f);
        go.AddComponent<Rigidbody>().isKinematic = true;
        Animator(go);
        go.AddComponent<NavMeshAgent>();
        go.Add<MapItem>("_uiPrefab", _mapMarker);
        var bar = Make.UI("Healthbar", go.transform);
        bar.transform.localPosition = new Vector3(0f, 2.2f, 0f);
        bar.AddComponent<UnityEngine.UI.Slider>();
        bar.AddComponent<UITurner>();
        return go;
    }

    // An enemy with its fight scripts; T is Enemy, QuestEntity or QuestEntityRanged.
    public static GameObject Fighter<T>(string name, Transform parent, bool prefab, int index) where T : Enemy
    {
        var go = Body(name, prefab, EnemyLayer);
        go.GetComponent<Collider>().isTrigger = true;
        var ragdoll = Make.Obj("Ragdoll", go.transform);
        ragdoll.layer = EnemyLayer;
        ragdoll.Box(0.6f, 1.8f, 0.6f).center = new Vector3(0f, 0.9f, 0f);
        ragdoll.AddComponent<Rigidbody>().isKinematic = true;
        var hand = Hand("Hand", go.transform, "EnemyHit", 0f);
        go.Add<FightController>("_attackDamage", 10f, "_hitsInfo", Hits(), "HitColliders", new[] { hand, hand }, "_enemyHitTag", "PlayerHit");
        go.Add<TargetsScaner>("_targetLayer", (LayerMask)(1 << PlayerLayer));
        go.AddComponent<FightAiBehaviour>();
        go.Add<T>("Healthbar", go.GetComponentInChildren<UnityEngine.UI.Slider>(), "StartingHealth", 100f, "Exp", 50f, "EnemyIndex", index);
        return go;
    }

    private static GameObject Civilian(string name, bool prefab)
    {
        var go = Body(name, prefab, CivilianLayer);
        go.Add<DamageController>("_hitDamage", 50f, "_hitTag", "PlayerHit");
        go.Add<Human>("Healthbar", go.GetComponentInChildren<UnityEngine.UI.Slider>(), "StartingHealth", 100f, "Exp", 10f);
        return go;
    }

    private static StageData Stage(int quest, int id, string dialog, string tip, string eventType, int count)
    {
        return new StageData { QuestId = quest, Id = id, DialogText = dialog, TipText = tip, EventType = eventType, EventsCount = count };
    }

    private static void Quests()
    {
        var marker = Host.Prefab("QuestMarker");
        marker.Box(2f, 2f, 2f, true);
        marker.AddComponent<QuestMarker>();
        var questEnemy = Fighter<QuestEntity>("QuestEnemy", null, true, 1);
        var ranged = Fighter<QuestEntityRanged>("RangedEnemy", null, true, 1);
        var body = Host.Prefab("ProsecutorBody");
        var first = new GlobalQuestsData
        {
            QuestName = LT.Q1Name,
            Reward = new QuestReward { Exp = 200, Gold = 100 },
            Stages = new[]
            {
                Stage(0, 0, "Q1S1Text", "Q1S1Tip", "FightButton", 1), Stage(0, 1, "", "Q1S2Tip", "Attack", 1),
                Stage(0, 2, "", "Q1S3Tip", "Block", 1), Stage(0, 3, "", "Q1S5Tip", "EnemyDead", 3),
                Stage(0, 4, "", "Q1S6Tip", "Aim", 1), Stage(0, 5, "", "Q1S7Tip", "EnemyDead", 1)
            }
        };
        var second = new GlobalQuestsData
        {
            QuestName = LT.Q2Name,
            Reward = new QuestReward { Exp = 300, Gold = 200 },
            Stages = new[] { Stage(1, 0, "Q2S1Text", "Q2S1Tip", "Point", 1), Stage(1, 1, "Q2S2Text", "", "Point", 1) }
        };
        var manager = Make.Obj("QuestManager").Add<QuestManager>("_qData", new[] { first, second }, "QuestStartMarkerPref", marker);

        var quest1 = Quest(manager.transform, "Quest1", 0, 12f, 6);
        Spawner(quest1, 1, -3f, 5f, questEnemy);
        Spawner(quest1, 1, 0f, 6f, questEnemy);
        Spawner(quest1, 1, 3f, 5f, questEnemy);
        Spawner(quest1, 5, 0f, 20f, ranged);

        var quest2 = Quest(manager.transform, "Quest2", 1, 40f, 2);
        Point(quest2, 1, 10f);
        Spawner(quest2, 2, 0f, 10f, body);
        Point(quest2, 2, 14f);
    }

    private static Transform Quest(Transform parent, string name, int id, float z, int stages)
    {
        var quest = Make.Obj(name, parent, 0f, 0f, z);
        var border = Make.Obj("ZoneBorder", quest.transform);
        border.AddComponent<MeshRenderer>().size = new Vector3(60f, 1f, 60f);
        border.AddComponent<QuestZoneBorder>();
        border.SetActive(false);
        for (int i = 1; i <= stages; i++) Make.Obj("Stage " + i, quest.transform).SetActive(false);
        quest.Add<QuestBase>("_markerPosition", Make.Obj("MarkerPosition", quest.transform).transform, "_questZoneBorder",
            border.GetComponent<QuestZoneBorder>(), "QuestId", id);
        return quest.transform;
    }

    private static void Spawner(Transform quest, int stage, float x, float z, GameObject prefab)
    {
        Make.Obj("Spawner", quest.Find("Stage " + stage), x, 0f, z).Add<Spawner>("_somethingToSpawn", prefab);
    }

    private static void Point(Transform quest, int stage, float z)
    {
        var point = Make.Obj("QuestPoint", quest.Find("Stage " + stage), 0f, 0f, z);
        point.Box(2f, 2f, 2f, true);
        point.Add<QuestPoint>("_eventType", "Point");
    }
}
