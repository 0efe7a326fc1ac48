// The example host's scenes, built in code as Unity would load them: every object that the scripts
// find by name or tag, every field that they read and each button's onClick. Art is a blank
// placeholder: sprites, textures and clips carry only a name (and a clip its length).
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public static class Scenes
{
    public const string MoreGamesUrl = "https://example.com/more-games";

    /// <summary>
    /// The builders are registered here, not run; Host.Start then loads "menu" by this name.
    /// </summary>
    public static void Register()
    {
        Runtime.AddScene("menu", Menu);
        Runtime.AddScene("game", Game);
    }

    /// <summary>
    /// The parent is set before localPosition, so the position is taken relative to the parent;
    /// with no parent it is a world position.
    /// </summary>
    static GameObject Obj(string name, Transform parent = null, Vector3 position = default)
    {
        GameObject g = new GameObject(name);
        g.transform.parent = parent;
        g.transform.localPosition = position;
        return g;
    }

    /// <summary>
    /// Made with a RectTransform, so Rect can cast its transform; objects from Obj have a plain
    /// Transform and would fail that cast.
    /// </summary>
    static GameObject Ui(string name, Transform parent, float x = 0, float y = 0)
    {
        GameObject g = new GameObject(name, typeof(RectTransform));
        g.transform.parent = parent;
        g.transform.localPosition = new Vector3(x, y, 0);
        return g;
    }

    static RectTransform Rect(GameObject g) => (RectTransform)g.transform;

    static Text Label(string name, Transform parent, string text = "")
    {
        Text t = Ui(name, parent).AddComponent<Text>();
        t.text = text;
        return t;
    }

    /// <summary>
    /// Every button gets an Image, and its listeners are added in the order given; Play, for
    /// example, sets game mode 0 before it shows the level panel.
    /// </summary>
    static Button Btn(string name, Transform parent, params UnityAction[] calls)
    {
        GameObject g = Ui(name, parent);
        g.AddComponent<Image>();
        Button b = g.AddComponent<Button>();
        foreach (UnityAction call in calls)
            b.onClick.AddListener(call);
        return b;
    }

    /// <summary>
    /// Deactivates the whole GameObject but returns the component, so a hidden object can be made
    /// and assigned in one expression.
    /// </summary>
    static T Hide<T>(T c) where T : Component
    {
        c.gameObject.SetActive(false);
        return c;
    }

    static GameObject Hide(GameObject g)
    {
        g.SetActive(false);
        return g;
    }

    static Sprite Art(string name) => new Sprite { name = name };

    static AnimationClip Clip(float length) => new AnimationClip { length = length };

    static void Menu()
    {
        Transform canvas = Ui("Canvas", null).transform;
        MenuManager mm = Obj("MenuManager").AddComponent<MenuManager>();
        mm.MainMenu = Rect(Ui("MainMenu", canvas));
        mm.LevelMenu = Rect(Ui("LevelMenu", canvas));
        mm.blocked = Art("blocked");
        mm.star = new[] { Art("star0"), Art("star1"), Art("star2"), Art("star3") };
        mm.lvl_comlete = Art("lvl_complete");
        mm.lvl_unlock = Art("lvl_unlock");
        mm.lvl_lock = Art("lvl_lock");
        mm.lvlButton = new GameObject[15];
        for (int i = 1; i <= 15; i++)
        {
            // The loop variable is copied first. A C# for loop shares one i across all iterations,
            // so lambdas that captured i would all see 16 after the loop, and every button would
            // load level 16.
            int level = i;
            // Button Level1 goes to index 0 of lvlButton and Level15 to index 14.
            mm.lvlButton[i - 1] = Btn("Level" + i, mm.LevelMenu, () => mm.LoadLevel(level)).gameObject;
            Label("Text", mm.lvlButton[i - 1].transform, i.ToString());
        }
        mm.textLoading = Label("Loading", canvas, "Loading...").gameObject;
        // Only the Text component is disabled; the Loading object itself stays active.
        mm.textLoading.GetComponent<Text>().enabled = false;
        Btn("Play", mm.MainMenu, () => mm.SetGameMode(0), () => mm.ShowPanel(mm.LevelMenu));
        Btn("Back", mm.LevelMenu, () => mm.HidePanel(mm.LevelMenu));
        Btn("Survival", mm.MainMenu, () => mm.SetGameMode(1), mm.LoadSurvival);
        Btn("More", mm.MainMenu, () => mm.OpenGameURL(MoreGamesUrl));
    }

    static void Game()
    {
        // MIBEVO_Show awakes first: PlayerController.Init, run from GameManager.Awake, reads it.
        Obj("Ads").AddComponent<MIBEVO_Show>();

        GameObject manager = Obj("GameManager");
        // GameManager, PlayerController and TaskController share one GameObject, and the fields
        // below wire them to each other.
        GameManager gm = manager.AddComponent<GameManager>();
        PlayerController pc = manager.AddComponent<PlayerController>();
        TaskController tasks = manager.AddComponent<TaskController>();
        // quest_marks starts as an empty list rather than null.
        tasks.quest_marks = new List<Transform>();
        gm.player_controller = pc;
        pc.tasks = tasks;
        gm.star = new[] { Art("star0"), Art("star1"), Art("star2"), Art("star3") };

        // The player: spawn points by level parity, its whale model, camera and the god object.
        pc.L1TR = Obj("L1TR", null, new Vector3(40, 30, 0)).transform;
        // L2TR lies where the player starts, at (0, 30, 0), and L1TR lies 40 units from it along
        // x.
        pc.L2TR = Obj("L2TR", null, new Vector3(0, 30, 0)).transform;
        GameObject player = Obj("Player", null, new Vector3(0, 30, 0));
        // Tagged playercat, so a lookup by that tag finds the player.
        player.tag = "playercat";
        Rigidbody body = player.AddComponent<Rigidbody>();
        body.useGravity = false;
        body.drag = 2;
        // A trigger sphere of radius 4 on the player, beside the Rigidbody that floats without
        // gravity and slows with drag 2.
        SphereCollider reach = player.AddComponent<SphereCollider>();
        reach.isTrigger = true;
        reach.radius = 4;
        pc.PTC = player.AddComponent<PlayerTriggerCollider>();
        pc.player = gm.PL = player;
        // The whale model is a child of Player and carries the one swim clip, of length 1. Forward
        // sits 5 units ahead of it on local z, and trCenter is the whale itself.
        pc.whale = Obj("whale", player.transform);
        pc.anim = pc.whale.AddComponent<Animation>();
        pc.anim.AddClip(Clip(1), "swim");
        pc.trForward = Obj("Forward", pc.whale.transform, new Vector3(0, 0, 5)).transform;
        pc.trCenter = pc.whale.transform;
        // As a child of Player, the camera sits 5 up and 15 behind it and moves with it.
        GameObject camera = Obj("Camera", player.transform, new Vector3(0, 5, -15));
        optimizeLOD lod = camera.AddComponent<optimizeLOD>();
        lod.dist = 100;
        lod.iupd = 3;
        lod.on = true;
        Obj("God", player.transform);
        pc.h = 40;
        pc.turnSpeed = 2;
        pc.attackSpeed = 1;
        pc.jumpSpeed = 1;
        pc.attack_delay = 1;
        // One chained assignment sets all three maxima to 100.
        pc.healthMax = pc.energyMax = pc.foodMax = 100;
        // Keyframes are (time, value): x rises from 0 to 30 by time 1.5; y peaks at 12 at 0.75 and
        // is back at 0 at 1.5; the rotation goes from -20 to 20 at 1.1 and settles at 0 at 1.4.
        pc.jumpTraectoryX = new AnimationCurve(new Keyframe(0, 0), new Keyframe(1.5f, 30));
        pc.jumpTraectoryY = new AnimationCurve(new Keyframe(0, 0), new Keyframe(0.75f, 12), new Keyframe(1.5f, 0));
        pc.jumpTraectoryRot = new AnimationCurve(new Keyframe(0, -20), new Keyframe(1.1f, 20), new Keyframe(1.4f, 0));

        // The eight sound objects are made before GameObject.Find looks up soundHit on the next
        // line. In the other order Find would give null, and GetComponent on it would throw.
        foreach (string sound in new[] { "soundPunch", "soundEat", "soundWin", "soundEnemyHit", "soundBearDie", "soundBearHit", "soundWhale", "soundHit" })
            Obj(sound).AddComponent<AudioSource>();
        pc.on_hit = GameObject.Find("soundHit").GetComponent<AudioSource>();
        Obj("SingleJoyBack").AddComponent<GUITexture>();

        // Screens and the HUD.
        Transform canvas = Ui("Canvas", null).transform;
        // ScreenGame holds the HUD; the screens made after it start hidden.
        GameObject screenGame = gm.screenGame = Ui("ScreenGame", canvas);
        Transform hud = screenGame.transform;
        pc.barHealth = MakeBar("HealthBar", hud, Color.red);
        pc.barEnergy = MakeBar("EnergyBar", hud, Color.yellow);
        pc.barFood = MakeBar("FoodBar", hud, Color.green);
        pc.barAir = MakeBar("AirBar", hud, Color.white);
        GameObject pause = gm.screenPause = Hide(Ui("ScreenPause", canvas));
        StatisticBox statistic = pc.statistic = Hide(Ui("MenuWindow", canvas).AddComponent<StatisticBox>());
        // UpgradeBox is a child of MenuWindow and is hidden itself, so showing the window alone
        // does not show it.
        UpgradeBox upgrades = Hide(Ui("UpgradeBox", statistic.transform).AddComponent<UpgradeBox>());
        // Attack and Jump are laid out for 4:3; the Resizer stretches their x to the 16:9 screen.
        pc.attack = Btn("Attack", hud, pc.PlayerAttack, () => pc.attack_timer.Show());
        pc.attack.transform.localPosition = new Vector3(450, -300, 0);
        pc.jump = Btn("Jump", hud, pc.PlayerJump);
        pc.jump.transform.localPosition = new Vector3(350, -300, 0);
        // Eat, Baby and Pod start hidden; Baby and Pod both call MakeBaby.
        pc.btnFood = Hide(Btn("Eat", hud, pc.PlayerFood).gameObject);
        pc.btnBaby = Hide(Btn("Baby", hud, pc.MakeBaby).gameObject);
        pc.btnPod = Hide(Btn("Pod", hud, pc.MakeBaby).gameObject);
        // Pause changes the state before it shows the pause screen; Resume below does the reverse
        // in the same order.
        Btn("Pause", hud, () => gm.ChangeState("Pause"), () => pause.SetActive(true));
        // Kept for the tutorial to point at. WhaleMenu shows the statistics and stops time, and
        // CloseMenu below hides them and starts it again.
        Button whaleMenu = Btn("WhaleMenu", hud, statistic.Show, gm.StopTime);
        Btn("LvlUp", hud, gm.lvl_up);
        // The cooldown overlay is a hidden child of the Attack button; the button's second
        // listener shows it after PlayerAttack has run.
        OverlayTimer timer = pc.attack_timer = Hide(Ui("AttackTimer", pc.attack.transform).AddComponent<OverlayTimer>());
        timer.img = timer.gameObject.AddComponent<Image>();
        timer.refered_button = pc.attack;
        // The height slider goes up to 45 and starts at 30, the player's starting y.
        pc.height_slider = Ui("Height", hud).AddComponent<Slider>();
        pc.height_slider.maxValue = 45;
        pc.height_slider.value = 30;
        pc.mission_box = Ui("MissionBox", hud).AddComponent<MissionBox>();
        pc.mission_box.task = Label("MissionTask", pc.mission_box.transform);
        pc.mission_box.progress = Label("MissionProgress", pc.mission_box.transform);
        pc.textmission = Ui("MissionBanner", hud);
        pc.textmission.AddComponent<TutorSc>();
        pc.TEXTMISS = Label("MissionText", pc.textmission.transform);
        pc.need_lvl_text = Hide(Label("NeedLevel", hud));
        pc.need_lvl_text.gameObject.AddComponent<disabler>();
        pc.arrow = Ui("Arrow", hud).transform;
        Text money = Label("Money", hud);
        // MoneyWiew is given the Text on its own object.
        money.gameObject.AddComponent<MoneyWiew>().text = money;
        GameObject closeMenu = Hide(Btn("CloseMenu", hud, () => statistic.gameObject.SetActive(false), gm.StartTime).gameObject);
        GameObject more = Hide(Btn("More", hud, () => gm.OpenGameURL(MoreGamesUrl)).gameObject);
        ShowHide showHide = Ui("MenuButtons", hud).AddComponent<ShowHide>();
        showHide.menu = new[] { statistic.gameObject };
        showHide.btn1 = closeMenu;
        showHide.btn2 = more;
        Ui("Crosshair", hud, 5, 5).AddComponent<CreateOnAwake>();
        Ui("Resizer", hud).AddComponent<Resizer>().btn = new[] { pc.attack.gameObject, pc.jump.gameObject };
        Ui("InfoWindow", hud).AddComponent<InfoWindow>();
        // The map is 200 by 200 at (-500, 250) with map_size 1000 by 1000, and its marker is a
        // child of it.
        GameObject map = Ui("Map", hud, -500, 250);
        Rect(map).sizeDelta = new Vector2(200, 200);
        MapScript mapScript = map.AddComponent<MapScript>();
        mapScript.borders = Rect(map);
        mapScript.handler = Rect(Ui("MapMarker", map.transform));
        mapScript.player = player.transform;
        mapScript.map_size = new Vector2(1000, 1000);
        GameObject fadeRed = Ui("FadeRed", canvas);
        // The colour is red with alpha 0, so the overlay starts fully transparent.
        fadeRed.AddComponent<Image>().color = new Color(1, 0, 0, 0);
        FadeRed fade = fadeRed.AddComponent<FadeRed>();
        fade.color = Color.red;
        fade.speed = 0.3f;

        // The menu window with the statistics, and the upgrade box in it.
        Transform window = statistic.transform;
        statistic.level = Label("Level", window);
        statistic.health = Label("Health", window);
        statistic.energy = Label("Energy", window);
        statistic.hunger = Label("Hunger", window);
        statistic.o2 = Label("O2", window);
        // Three pod slots and three herd slots, Pod1 to Pod3 and Herd1 to Herd3, all made hidden.
        statistic.pod = new GameObject[3];
        statistic.herd = new GameObject[3];
        for (int i = 0; i < 3; i++)
        {
            statistic.pod[i] = Hide(Ui("Pod" + (i + 1), window));
            statistic.herd[i] = Hide(Ui("Herd" + (i + 1), window));
        }
        statistic.message_pod = Label("PodMessage", window, "No pod yet");
        statistic.message_herd = Label("HerdMessage", window, "No herd yet");
        // Kept, like whaleMenu, for the tutorial to point at.
        Button upgradesButton = Btn("Upgrades", window, upgrades.Show);
        // The type numbers 0 to 3 follow StatType: health, energy, hunger, o2.
        upgrades.health = MakeItem("Health", upgrades, 0);
        upgrades.energy = MakeItem("Energy", upgrades, 1);
        upgrades.hunger = MakeItem("Hunger", upgrades, 2);
        upgrades.o2 = MakeItem("O2", upgrades, 3);
        upgrades.gold = Label("UpgradeGold", upgrades.transform);
        upgrades.crit = Ui("Crit", upgrades.transform).AddComponent<Image>();
        upgrades.crit_locked = Art("crit_locked");
        upgrades.crit_unlocked = Art("crit_unlocked");

        // Pause, win and lose screens.
        Btn("Resume", pause.transform, () => gm.ChangeState("Play"), () => pause.SetActive(false));
        // Restart and Menu, and Levels on the win and lose screens, are made once per screen under
        // the same names; Host.Named tells them apart by which one is active.
        Btn("Restart", pause.transform, gm.LevelRestart);
        Btn("Menu", pause.transform, gm.LoadMenu);
        GameObject win = gm.screenWin = Hide(Ui("ScreenWin", canvas));
        gm.win_reward_text = Label("Reward", win.transform);
        Btn("Next", win.transform, gm.LevelNext);
        Btn("Restart", win.transform, gm.LevelRestart);
        Btn("Menu", win.transform, gm.LoadMenu);
        Btn("Levels", win.transform, gm.LoadMenulLevel);
        GameObject lose = gm.screenLose = Hide(Ui("ScreenLose", canvas));
        // The out of air text is hidden inside the lose screen.
        pc.TextOOO = Hide(Label("OutOfAir", lose.transform, "Out of air").gameObject);
        Btn("Restart", lose.transform, gm.LevelRestart);
        Btn("Menu", lose.transform, gm.LoadMenu);
        Btn("Levels", lose.transform, gm.LoadMenulLevel);

        // The tutorial overlay: its clicker, and the two menu buttons that it lifts.
        TutorialController tutorial = gm.tutorial = Hide(Ui("Tutorial", canvas).AddComponent<TutorialController>());
        tutorial.message = Label("TutorialMessage", tutorial.transform);
        tutorial.arrow = Rect(Ui("TutorialArrow", tutorial.transform));
        tutorial.popup = Rect(Ui("TutorialPopup", tutorial.transform));
        tutorial.clicker = Btn("Clicker", tutorial.transform, tutorial.OnClick);
        // The tutorial gets the RectTransforms of objects built earlier rather than copies of its
        // own.
        tutorial.whale_menu = Rect(whaleMenu.gameObject);
        tutorial.upgrages = Rect(upgradesButton.gameObject);
        tutorial.window = Rect(statistic.gameObject);
        tutorial.arrow_values = new Vector3[16];
        // Sixteen arrow values at y -200 and z 90, with x stepping by 50 from -400 at i = 0 to 350
        // at i = 15.
        for (int i = 0; i < 16; i++)
            tutorial.arrow_values[i] = new Vector3(-400 + 50 * i, -200, 90);
        tutorial.popup_positions = new[] { new Vector2(0, -200), new Vector2(0, 200) };
        // icons is an empty array rather than null.
        tutorial.icons = new GameObject[0];

        // Bots: enough of each kind for the largest mission, placed by loops, and a few whales.
        List<BotController> bots = new List<BotController>();
        // Fish: 20 in a grid 4 across and 5 deep, with x = -20 + 20 * (i % 4) from -20 to 40 and z
        // = 20 + 20 * (i / 4) from 20 to 100; i = 5 lands at (0, 30, 40).
        for (int i = 0; i < 20; i++)
            bots.Add(Bot("Fish" + (i + 1), NPCType.fish, "food", new Vector3(-20 + 20 * (i % 4), 30, 20 + 20 * (i / 4)), 20));
        // Orcas: 17 in rows of 6 at x 150 to 225 and z -40, -20 and 0; the third row holds 5.
        for (int i = 0; i < 17; i++)
            bots.Add(Bot("Orca" + (i + 1), NPCType.orca, "enemy", new Vector3(150 + 15 * (i % 6), 25, -40 + 20 * (i / 6)), 60));
        // Sharks mirror the orcas at x -150 to -225, 12 in two full rows, each with the shark flag
        // and an Animator.
        for (int i = 0; i < 12; i++)
        {
            BotController shark = Bot("Shark" + (i + 1), NPCType.shark, "enemy", new Vector3(-150 - 15 * (i % 6), 25, -40 + 20 * (i / 6)), 50);
            shark.shark = true;
            shark.sharkanim = shark.gameObject.AddComponent<Animator>();
            bots.Add(shark);
        }
        // Bears: 15 in three rows of 5 at y 40 and z 250 to 290, each with four named clips.
        for (int i = 0; i < 15; i++)
        {
            BotController bear = Bot("Bear" + (i + 1), NPCType.bear, "enemy", new Vector3(-60 + 20 * (i % 5), 40, 250 + 20 * (i / 5)), 80);
            Animation clips = bear.gameObject.AddComponent<Animation>();
            clips.AddClip(Clip(2), "idle4Legs");
            clips.AddClip(Clip(1), "4LegsGetHit");
            clips.AddClip(Clip(2), "4LegsDeath");
            clips.AddClip(Clip(1), "4LegsBiteAttack");
            bots.Add(bear);
        }
        // The whales pair up at x -30 and 30, the first pair at z -20 and the second at z -35.
        for (int i = 0; i < 4; i++)
            bots.Add(Bot("Whale" + (i + 1), NPCType.whale, "botwhale", new Vector3(i % 2 == 0 ? -30 : 30, 30, -20 - 15 * (i / 2)), 100));
        bots.Add(Bot("Diver", NPCType.npc, "Untagged", new Vector3(-120, 38, 40), 30));
        // Only the first orca, shark, bear and whale get a health indicator.
        foreach (string name in new[] { "Orca1", "Shark1", "Bear1", "Whale1" })
            MakeIndicator(bots.Find(b => b.name == name));
        Radar radar = Ui("Radar", hud, 500, 250).AddComponent<Radar>();
        radar.dist = 22500;
        // One blip tagged RE per bot: 20 fish, 17 orcas, 12 sharks, 15 bears, 4 whales and the
        // diver make 69.
        foreach (BotController bot in bots)
        {
            GameObject blip = Ui("Blip" + bot.name, radar.transform);
            blip.tag = "RE";
            blip.AddComponent<Image>();
        }

        // Allies: the prefab of a baby, and a creature that is no ally.
        pc.ally_parent = Obj("Allies").transform;
        // The baby prefab is built as a creature at the origin; its tag and both ally flags are
        // set on the object that Runtime.Prefab returns.
        pc.ally_prefub = Runtime.Prefab(Creature("Ally", default));
        pc.ally_prefub.tag = "ally";
        allyScript baby = pc.ally_prefub.GetComponent<allyScript>();
        baby.isAlly = baby.iAmYourChild = true;
        Creature("Dolphin", new Vector3(60, 30, 60));

        // The harpoon boat, out of range of both spawn points.
        GameObject harpoon = Runtime.Prefab(Obj("Harpoon"));
        // The harpoon prefab carries a Bullet and a trigger sphere of radius 1.
        harpoon.AddComponent<Bullet>();
        SphereCollider tip = harpoon.AddComponent<SphereCollider>();
        tip.isTrigger = true;
        tip.radius = 1;
        BotAttack boat = Obj("HarpoonBoat", null, new Vector3(0, 40, 150)).AddComponent<BotAttack>();
        boat.bullet = harpoon;
        boat.speed = 2;
        boat.harpoon_sound = boat.gameObject.AddComponent<AudioSource>();

        // The world: clock, weather, sky, clouds, caustics, far objects and ambient fish.
        Env env = Obj("Env").AddComponent<Env>();
        // The rain drop prefab, with sp -0.5, is handed to Env.
        GameObject drop = Runtime.Prefab(Obj("RainDrop"));
        drop.AddComponent<Rain>().sp = -0.5f;
        env.rain = drop;
        // The clock gets a sun light and two HUD labels, Clock and ClockShadow.
        DayNight clock = Obj("DayNight").AddComponent<DayNight>();
        clock.sun = Obj("Sun").AddComponent<Light>();
        clock.txt = Label("Clock", hud);
        clock.txtb = Label("ClockShadow", hud);
        Sky sky = Obj("Sky").AddComponent<Sky>();
        // The sky starts with Hour 14 and SecondsPerHour 30; the day and night renderers below
        // both read this one Sky.
        sky.Hour = 14;
        sky.SecondsPerHour = 30;
        GameObject day = Obj("DayRenderer");
        day.AddComponent<Renderer>();
        day.AddComponent<RenderAtDay>().sky = sky;
        GameObject night = Obj("NightRenderer");
        night.AddComponent<Renderer>();
        night.AddComponent<RenderAtNight>().sky = sky;
        Obj("Clouds", null, new Vector3(0, 80, 0)).AddComponent<SurroundClouds>();
        GameObject caustics = Obj("Caustics");
        caustics.AddComponent<Projector>().material = new Material { name = "Caustics" };
        AnimatedProjector projector = caustics.AddComponent<AnimatedProjector>();
        // Four textures, caustic0 to caustic3, fill the animated projector's frames.
        projector.frames = new Texture2D[4];
        for (int i = 0; i < 4; i++)
            projector.frames[i] = new Texture2D { name = "caustic" + i };
        // Six rocks tagged lodobj at y 10 and z -60, with x from -20 to -370 in steps of 70.
        for (int i = 0; i < 6; i++)
            Obj("Rock" + (i + 1), null, new Vector3(-20 - 70 * i, 10, -60)).tag = "lodobj";
        for (int i = 0; i < 2; i++)
        {
            // Two schools 4 apart in x, each with a collider of radius 1 and maxDist 10.
            GameObject school = Obj("School" + (i + 1), null, new Vector3(30 + 4 * i, 20, 30));
            school.AddComponent<SphereCollider>().radius = 1;
            school.AddComponent<FishMovements>().maxDist = 10;
        }

        // The harbour: a traffic light, a ring of waypoint nodes, walkers and a car with its trigger.
        GameObject light = Obj("TrafficLight", null, new Vector3(-150, 40, -5));
        light.AddComponent<Light>();
        light.AddComponent<TrafficLight>();
        // The nodes mark the corners of an 8 by 8 square at y 40, and Node1 is 5 units from the
        // traffic light. Each node is turned 90 degrees more than the one before, from 0 to 270.
        Vector3[] corners = { new Vector3(-150, 40, 0), new Vector3(-150, 40, 8), new Vector3(-142, 40, 8), new Vector3(-142, 40, 0) };
        for (int i = 0; i < 4; i++)
        {
            GameObject node = Obj("Node" + (i + 1), null, corners[i]);
            node.tag = "Node";
            node.transform.rotation = Quaternion.Euler(0, 90 * i, 0);
            node.AddComponent<Renderer>();
            node.AddComponent<SphereCollider>().radius = 1;
            Waypoint waypoint = node.AddComponent<Waypoint>();
            // possibleNodes has six empty slots; only Node1 is a traffic node, and only Node4 has
            // noCollisions and a kinematic Rigidbody.
            waypoint.possibleNodes = new GameObject[6];
            waypoint.trafficNode = i == 0;
            waypoint.trafficLight = light;
            waypoint.noCollisions = i == 3;
            if (i == 3)
                node.AddComponent<Rigidbody>().isKinematic = true;
        }
        for (int i = 0; i < 2; i++)
        {
            // The walkers start inside the square at x -146, z 2 and 6; the first is male and the
            // second has animanim set.
            GameObject walker = Obj("Walker" + (i + 1), null, new Vector3(-146, 40, 2 + 4 * i));
            walker.AddComponent<Animator>();
            walker.AddComponent<Animation>().AddClip(Clip(1), "swim");
            AI ai = walker.AddComponent<AI>();
            ai.male = i == 0;
            ai.animanim = i == 1;
            ai.speed = 2;
            ai.direct_time = 5;
        }
        GameObject car = Obj("Car", null, new Vector3(-200, 40, 12));
        car.tag = "car";
        car.AddComponent<SphereCollider>().radius = 2;
        // The car at z 12 is 12 units from the trigger's centre, beyond the trigger's radius of 5
        // plus the car's 2, so the two do not overlap at the start.
        GameObject carTrigger = Obj("CarTrigger", null, new Vector3(-200, 40, 0));
        SphereCollider zone = carTrigger.AddComponent<SphereCollider>();
        zone.isTrigger = true;
        zone.radius = 5;
        CarTrigger trigger = carTrigger.AddComponent<CarTrigger>();
        trigger.car = car;
        // The car's one model is a child of it and has a Renderer.
        trigger.carm = new[] { Obj("CarModel", car.transform) };
        trigger.carm[0].AddComponent<Renderer>();

        // Editor helpers.
        PlayerAuxScript aux = Obj("AuxInserter").AddComponent<PlayerAuxScript>();
        // Two slots 5 units to either side of the origin on x, with a Buoy prefab as inst.
        aux.parents = new[] { Obj("Slot1", null, new Vector3(5, 0, 0)).transform, Obj("Slot2", null, new Vector3(-5, 0, 0)).transform };
        aux.inst = Runtime.Prefab(Obj("Buoy"));
        _aux distance = Obj("AuxDistance").AddComponent<_aux>();
        // _aux is given the camera as cam and the player as view.
        distance.cam = camera.transform;
        distance.view = player.transform;
    }

    /// <summary>
    /// Each bar gets a back child and a fill child named after it, each with an Image.
    /// </summary>
    static Bar MakeBar(string name, Transform parent, Color color)
    {
        Bar bar = Ui(name, parent).AddComponent<Bar>();
        bar.barColor = color;
        bar.BarBack = Ui(name + "Back", bar.transform);
        bar.BarBack.AddComponent<Image>();
        bar.BarIndicator = Ui(name + "Fill", bar.transform);
        bar.BarIndicator.AddComponent<Image>();
        return bar;
    }

    static UpgradeItem MakeItem(string stat, UpgradeBox box, int type)
    {
        UpgradeItem item = Ui(stat + "Item", box.transform).AddComponent<UpgradeItem>();
        item.slider = Ui(stat + "Level", item.transform).AddComponent<Slider>();
        item.price_label = Label(stat + "Price", item.transform);
        // type is a parameter, so each item's lambda keeps its own number, unlike lambdas over a
        // shared loop variable.
        item.button = Btn("Upgrade" + stat, item.transform, () => box.IncreaseType(type)).gameObject;
        return item;
    }

    /// <summary>
    /// Every bot floats without gravity, has a collider of radius 2 and runSpeed 1, and has a head
    /// 2 units ahead on local z.
    /// </summary>
    static BotController Bot(string name, NPCType type, string tag, Vector3 position, int health)
    {
        GameObject g = Obj(name, null, position);
        g.tag = tag;
        g.AddComponent<Rigidbody>().useGravity = false;
        g.AddComponent<SphereCollider>().radius = 2;
        BotController bot = g.AddComponent<BotController>();
        bot.type = type;
        bot.runSpeed = 1;
        bot.healthMax = health;
        bot.head = Obj("head", g.transform, new Vector3(0, 0, 2));
        return bot;
    }

    static void MakeIndicator(BotController bot)
    {
        // The indicator sits 4 above its bot, with ten segments and ten backs as its children.
        HealthIndicator indicator = Obj("HealthIndicator", bot.transform, new Vector3(0, 4, 0)).AddComponent<HealthIndicator>();
        indicator.botc = bot;
        indicator.ind = new GameObject[10];
        indicator.indb = new GameObject[10];
        for (int i = 0; i < 10; i++)
        {
            indicator.ind[i] = Obj("Segment" + i, indicator.transform);
            indicator.indb[i] = Obj("SegmentBack" + i, indicator.transform);
        }
    }

    /// <summary>
    /// Creatures float without gravity with drag 2, and have a collider of radius 1.5, turnSpeed 40
    /// and damage 10.
    /// </summary>
    static GameObject Creature(string name, Vector3 position)
    {
        GameObject g = Obj(name, null, position);
        Rigidbody body = g.AddComponent<Rigidbody>();
        body.useGravity = false;
        body.drag = 2;
        g.AddComponent<SphereCollider>().radius = 1.5f;
        allyScript ally = g.AddComponent<allyScript>();
        ally.turnSpeed = 40;
        ally.damage = 10;
        return g;
    }
}
