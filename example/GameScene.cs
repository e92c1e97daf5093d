using System;
using System.Reflection;
using UnityBase;
using UnityEngine;
using UnityEngine.StandIn;
using UnityEngine.UI;

/// <summary>
/// The "Game" scene as Unity would load it: the level manager with its prefabs and pools, the
/// moving camera rig with everything that stays in view, the waypoints, four turrets, the
/// collector, the game and selection canvases, the loss and finished panels and the boss.
/// </summary>
/// <remarks>
/// Geometry (x to the right, the rig starting at the origin): the wander pool at the left of the
/// view, the path running right through the turrets' sight to the survivor pool xPos ahead of the
/// camera, the turrets at the right of the view firing leftwards. View moves the rig (not the
/// camera itself, which Shake holds at its rest position inside the rig), so whatever is a child of
/// the rig moves with the view.
/// Values: five lives a wave, shields two points stronger every two rounds, upgrades at 3 and 6
/// proteins, turrets firing every 0.3 s. Played through, a player who never changes the turrets
/// loses in wave 2, one who matches colours but never upgrades loses once shields come (wave 3),
/// and one who matches and upgrades gets through the nine waves.
/// </remarks>
public static class GameScene
{
    /// <summary>The colours of the virus types, in VirusType order (Blue, Purple, Green, Yellow).</summary>
    public static readonly Color[] Colours =
    {
        new Color(0.2f, 0.4f, 1f), new Color(0.6f, 0.2f, 0.8f), new Color(0.2f, 0.8f, 0.3f), new Color(1f, 0.9f, 0.2f)
    };

    /// <summary>How far the survivor pool sits ahead of the camera: one camera move.</summary>
    public const float SurvivorPoolAhead = 13f;

    /// <summary>The heights of the four turrets, top to bottom.</summary>
    static readonly float[] turretHeights = { 3f, 1f, -1f, -3f };

    public static void Build()
    {
        UIUtilities ui = Make.Common();

        // LevelManager wakes before the canvases and turrets that read LevelManager.instance.
        LevelManager level = Make.Obj("LevelManager", null, typeof(AudioSource)).AddComponent<LevelManager>();
        level.livesMax = 5;
        level.attackRate = 0.5f;
        level.roundsBeforeIncrease = 2;
        level.increaseAmount = 2;
        level.upgradeCost = new[] { 3, 6 };
        level.pointChance = 50;
        (level.vtBlue, level.vtPurple, level.vtGreen, level.vtYellow) = (Colours[0], Colours[1], Colours[2], Colours[3]);
        level.pop = Make.Clip("pop", 0.2f);
        level.virusPrefab = VirusPrefab(PointPrefab());
        level.outofSight = Make.At("OutOfSight", null, new Vector3(0f, 100f, 0f)).transform;

        SurvivorPool survivors = Make.At("SurvivorPool", null, new Vector3(SurvivorPoolAhead, 0f, 0f)).AddComponent<SurvivorPool>();
        survivors.tag = "SurvivorPool";
        survivors.xPos = SurvivorPoolAhead;
        Box(survivors.gameObject, new Vector3(6f, 8f, 4f), true);
        level.survivorPool = survivors.transform;
        level.splittingPool = Make.At("SplittingPool", null, new Vector3(SurvivorPoolAhead, -3f, 0f)).transform;

        // The collector is made before the rig so that its Start (which keeps the animator that
        // StartCollecting plays) runs before View.Start asks it to collect.
        GameObject collector = Collector();

        GameObject rig = Make.Obj("CameraRig");
        GameObject cam = Local("Main Camera", rig.transform, new Vector3(0f, 0f, -10f), typeof(Camera), typeof(Shake), typeof(ControlOrthographicSize));
        cam.tag = "MainCamera";
        cam.GetComponent<Shake>().shakeAmount = 0.1f;
        collector.transform.parent = rig.transform;

        level.wanderPool = Local("WanderPool", rig.transform, new Vector3(-6f, 0f, 0f)).transform;
        Box(level.wanderPool.gameObject, new Vector3(4f, 7f, 1f), true);
        Waypoints(rig.transform);
        GameObject bullet = BulletPrefab();
        level.turrets = new TurretController[4];
        for (int i = 0; i < 4; i++)
        {
            level.turrets[i] = Turret(i, rig.transform, bullet);
        }

        GameObject selectionView = Local("SelectionView", rig.transform, Vector3.zero);
        SelectionCanvas(selectionView.transform, level);
        GameObject gameView = Local("GameView", rig.transform, Vector3.zero);
        level.pointTip = GameCanvas(gameView.transform);

        GameObject kill = Local("Kill", rig.transform, new Vector3(-10f, -7f, 0f));
        kill.tag = "Kill";
        Box(kill, new Vector3(60f, 1f, 10f), true);

        level.lossPanel = Canvas("LossPanel", rig.transform);
        Make.Text("LossText", level.lossPanel.transform, "the viruses got through: no lives left");
        Make.Button("Menu", level.lossPanel.transform, () =>
        {
            level.ResetGame();
            ui.LoadScene("Menu");
        });
        level.lossPanel.SetActive(false);

        level.boss = Boss(rig.transform);
        GameObject finished = FinishedPanel(rig.transform, ui);

        View view = rig.AddComponent<View>();
        view.moveAmount = 13f;
        view.speed = 10f;
        view.canvasSpeed = 4f;
        view.gameViewComponent = gameView;
        view.selectionViewComponent = selectionView;
        view.collector = collector;
        view.finishedPanel = finished;
        view.bossSparkle = Make.Clip("bossSparkle", 1f);
        BackgroundSpawner background = rig.AddComponent<BackgroundSpawner>();
        GameObject blank = Make.Obj("Background");
        Host.MarkPrefab(blank);
        background.backgroundPrefab = new[] { blank };
        background.spawnPoint = Local("BackgroundSpawn", rig.transform, new Vector3(20f, 0f, 5f)).transform;

        ControlAudioSource music = Make.Obj("Music").AddComponent<ControlAudioSource>();
        music.audioType = AudioType.Music;
        music.GetComponent<AudioSource>().clip = Make.Clip("gameTheme", 600f);
        music.GetComponent<AudioSource>().Play();

        // The host's part: the colours the player would see, as text (see ColourReadout).
        ColourReadout readout = Make.Obj("Readout").AddComponent<ColourReadout>();
        readout.turretBodies = Array.ConvertAll(level.turrets, t => t.transform.Find("Body").GetComponent<Renderer>());
        readout.turrets = Make.Text("Turrets", null);
        readout.viruses = Make.Text("Viruses", null);
        readout.boss = level.boss.GetComponent<FinalBossController>();
        readout.bossText = Make.Text("BossState", null);
    }

    /// <summary>A virus: seven breakable pieces tagged A to G, a hidden shield and a collider.</summary>
    static GameObject VirusPrefab(GameObject point)
    {
        GameObject virus = Make.Obj("Virus");
        virus.tag = "Virus";
        Box(virus, new Vector3(1.2f, 1.2f, 1f), false);
        VirusController controller = virus.AddComponent<VirusController>();
        controller.speed = 2.5f;
        controller.point = point;
        virus.AddComponent<Group>();
        for (int i = 0; i < 7; i++)
        {
            string tag = ((char)('A' + i)).ToString();
            float angle = i * Mathf.PI * 2f / 7f;
            GameObject piece = Local("Piece" + tag, virus.transform, new Vector3(MathF.Sin(angle) * 0.4f, MathF.Cos(angle) * 0.4f, 0f), typeof(Rigidbody), typeof(MeshRenderer));
            piece.tag = tag;
            piece.GetComponent<Rigidbody>().isKinematic = true;
            piece.AddComponent<VirusPiece>();
        }
        GameObject shield = Local("Shield", virus.transform, Vector3.zero, typeof(MeshRenderer));
        shield.tag = "Shield";
        controller.shield = shield.AddComponent<Shield>();
        shield.SetActive(false);
        Host.MarkPrefab(virus);
        return virus;
    }

    /// <summary>The protein a killed virus may drop: it falls slowly and is tapped to collect.</summary>
    static GameObject PointPrefab()
    {
        GameObject point = Make.Obj("Protein", null, typeof(MeshRenderer));
        Box(point, new Vector3(0.6f, 0.6f, 1f), true);
        point.AddComponent<Point>().dropSpeed = 0.5f;
        Host.MarkPrefab(point);
        return point;
    }

    /// <summary>A bullet: a trigger on a body that flies at its speed.</summary>
    static GameObject BulletPrefab()
    {
        GameObject bullet = Make.Obj("Bullet", null, typeof(Rigidbody), typeof(AudioSource), typeof(MeshRenderer));
        Box(bullet, new Vector3(0.3f, 0.3f, 1f), true);
        BulletController controller = bullet.AddComponent<BulletController>();
        controller.speed = 25f;
        controller.impactSounds = new[] { Make.Clip("impact", 0.2f) };
        Host.MarkPrefab(bullet);
        return bullet;
    }

    /// <summary>The waypoints of the four stages; the last stage lies inside the survivor pool.</summary>
    static void Waypoints(Transform rig)
    {
        WaypointController waypoints = Local("Waypoints", rig, Vector3.zero).AddComponent<WaypointController>();
        Transform[] Stage(string name, float x, params float[] ys)
        {
            Transform[] points = new Transform[ys.Length];
            for (int i = 0; i < ys.Length; i++)
            {
                points[i] = Local(name + (i + 1), waypoints.transform, new Vector3(x, ys[i], 0f)).transform;
            }
            return points;
        }
        waypoints.beginning = Stage("Begin", -3f, 3f, 1f, -1f, -3f);
        waypoints.second = Stage("Second", 0.5f, 2.5f, 0.8f, -0.8f, -2.5f);
        waypoints.third = Stage("Third", 4f, 3f, 1f, -1f, -3f);
        waypoints.end = Stage("End", SurvivorPoolAhead, 2f, 0f, -2f);
    }

    /// <summary>
    /// Turret i (Turret1 at the top): the drop trigger, the stages with 1, 2 and 4 guns, the body,
    /// and its sight over the path to its left. The turrets start Blue, Purple, Green and Yellow.
    /// </summary>
    static TurretController Turret(int i, Transform rig, GameObject bullet)
    {
        GameObject turret = Local("Turret" + (i + 1), rig, new Vector3(7f, turretHeights[i], 0f), typeof(Animator), typeof(AudioSource));
        Box(turret, new Vector3(3f, 1.8f, 2f), true);
        Clips(turret.GetComponent<Animator>(), ("NewTurret", 0.5f, "ChooseFollowingAnimation"), ("PickDone", 0.5f, "DeactivateGameObject"));
        TurretController controller = turret.AddComponent<TurretController>();
        controller.myTarget = (VirusType)i;
        controller.attackRate = 0.3f;
        typeof(TurretController).GetField("bullet", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(controller, bullet);
        controller.shotSounds = new[] { Make.Clip("shot", 0.2f) };
        controller.gunUpgrade = Make.Clip("gunUpgrade", 0.5f);
        controller.reloadSound = Make.Clip("reload", 0.3f);
        controller.colorChange = Make.Clip("colorChange", 0.3f);
        turret.AddComponent<TurretVisibility>();
        turret.AddComponent<TurretAnimation>();
        Local("Body", turret.transform, Vector3.zero, typeof(MeshRenderer)).tag = "TurretType";

        int[] guns = { 1, 2, 4 };
        controller.stages = new GameObject[guns.Length];
        for (int s = 0; s < guns.Length; s++)
        {
            GameObject stage = Local("Stage" + s, turret.transform, Vector3.zero, typeof(AudioSource));
            TurretStage look = stage.AddComponent<TurretStage>();
            look.whirls = new[] { Make.Clip("whirl", 0.4f) };
            look.reload = controller.reloadSound;
            for (int g = 0; g < guns[s]; g++)
            {
                GameObject gun = Local("Gun" + (g + 1), stage.transform, new Vector3(-0.4f, 0.6f * (g - (guns[s] - 1) / 2f) / guns[s], 0f), typeof(Animator), typeof(MeshRenderer));
                gun.tag = "TurretType";
                gun.AddComponent<Gun>();
                Local("BulletSpawn", gun.transform, new Vector3(-0.2f, 0f, 0f)).tag = "BulletSpawn";
            }
            stage.SetActive(s == 0);
            controller.stages[s] = stage;
        }

        // The sight covers the path from the wander pool's edge to the guns, over its whole height.
        Visibility sight = Local("Sight", turret.transform, Vector3.zero).AddComponent<Visibility>();
        sight.visArea = new Collider[0];
        Box(sight.gameObject, new Vector3(10f, 9f, 4f), true, new Vector3(-5.5f, -turretHeights[i], 0f));
        turret.GetComponent<TurretVisibility>().visibility = sight;
        return controller;
    }

    /// <summary>
    /// The collector (parent of the vaccine, which holds Collector, its shield, eyes and hand) and
    /// the four viruses the player drags onto the turrets, named by their colour.
    /// </summary>
    static GameObject Collector()
    {
        GameObject parent = Make.At("Collector", null, new Vector3(-0.5f, 0f, 0f));
        GameObject vaccine = Local("Vaccine", parent.transform, Vector3.zero, typeof(Animator), typeof(MeshRenderer));
        Clips(vaccine.GetComponent<Animator>(), ("VirusCollector", 0.5f, "FinishedCollecting"), ("collectorFLYoff", 0.5f, "Disable"));
        Collector collector = vaccine.AddComponent<Collector>();
        collector.scaleMultiplier = 1.1f;
        collector.timeBetween = 0.5f;
        collector.shieldAnim = Local("VaccineShield", vaccine.transform, Vector3.zero, typeof(Animator)).GetComponent<Animator>();
        collector.eyesAnim = Local("VaccineEyes", vaccine.transform, Vector3.zero, typeof(Animator)).GetComponent<Animator>();
        collector.hand = Local("CollectorHand", vaccine.transform, new Vector3(1f, -1f, 0f), typeof(Animator));
        collector.hand.SetActive(false);
        for (int i = 0; i < 4; i++)
        {
            Vector3 at = new Vector3(i % 2 == 0 ? -1.2f : 1.2f, i < 2 ? 1.2f : -1.2f, 0f);
            GameObject virus = Local(((VirusType)i).ToString(), vaccine.transform, at, typeof(Animator), typeof(MeshRenderer));
            Box(virus, Vector3.one, true);
            Clips(virus.GetComponent<Animator>(), ("VirusDrop", 0.3f, "MoveBack"));
            virus.AddComponent<VirusSelection>().type = (VirusType)i;
        }
        return parent;
    }

    /// <summary>
    /// The selection canvas: wave, lives, proteins and the first upgrade's cost, each turret's gun
    /// count with its upgrade button, the attack button and the instruction hand.
    /// </summary>
    static void SelectionCanvas(Transform view, LevelManager level)
    {
        GameObject canvas = Canvas("SelectionCanvas", view);
        SelectionScreenUI screen = canvas.AddComponent<SelectionScreenUI>();
        screen.waveNumber = Make.Text("Wave", canvas.transform);
        screen.lives = Make.Text("Lives", canvas.transform);
        Make.Text("Proteins", canvas.transform).gameObject.AddComponent<PointDisplay>();
        Make.Text("Costs", canvas.transform).gameObject.AddComponent<DisplayCosts>();
        GameObject upgrades = Make.Panel("Upgrades", canvas.transform);
        screen.upgradeUI = upgrades.AddComponent<Animator>();
        for (int i = 0; i < 4; i++)
        {
            Text guns = Make.Text("Turret" + (i + 1) + "Guns", upgrades.transform);
            guns.gameObject.AddComponent<DisplayTurretUpgrade>().assignedTurret = level.turrets[i];
            GameObject button = Make.Obj("UpgradeTurret" + (i + 1), guns.transform, typeof(Animator));
            button.AddComponent<UpgradeTurret>();
        }
        Make.Button("Attack", canvas.transform, level.StartAttack);
        screen.hand = Make.Obj("Hand", canvas.transform, typeof(RectTransform), typeof(Animator), typeof(SetActive));

        // A floating purple virus that an animation event (Spawn) adds to the selection view.
        GameObject floating = Make.Obj("FloatingVirus");
        Make.Obj("FloatingVirusBody", floating.transform, typeof(MeshRenderer));
        ChangeColour colour = floating.AddComponent<ChangeColour>();
        colour.colour = VirusType.Purple;
        colour.moveAmount = 0.2f;
        Host.MarkPrefab(floating);
        Local("SelectionSpawner", view, new Vector3(-6f, 4.5f, 0f)).AddComponent<SelectionSpawner>().virus = floating;
    }

    /// <summary>
    /// The game canvas: wave, lives and proteins, the pause button with its panel, and the
    /// protein tip (returned), hidden until the first protein drops.
    /// </summary>
    static GameObject GameCanvas(Transform view)
    {
        GameObject canvas = Canvas("GameCanvas", view);
        GameScreenUI screen = canvas.AddComponent<GameScreenUI>();
        screen.waveNumber = Make.Text("Wave", canvas.transform);
        screen.lives = Make.Text("Lives", canvas.transform);
        Make.Text("Proteins", canvas.transform).gameObject.AddComponent<PointDisplay>();

        Pause pause = canvas.AddComponent<Pause>();
        GameObject paused = Make.Panel("PausePanel", canvas.transform, false);
        Make.Text("Paused", paused.transform, "paused");
        Make.Button("Pause", canvas.transform, () =>
        {
            pause.PauseGame();
            paused.SetActive(true);
        });
        Make.Button("Resume", paused.transform, () =>
        {
            pause.UnpauseGame();
            paused.SetActive(false);
        });

        GameObject tip = Make.Panel("ProteinTip", canvas.transform, false);
        tip.tag = "ProteinTip";
        tip.AddComponent<ProteinTip>();
        Make.Text("TipText", tip.transform, "a protein fell: tap it to collect it for upgrades");
        return tip;
    }

    /// <summary>The boss (hidden until the finale): a collider the bullets hit and its parts.</summary>
    static GameObject Boss(Transform rig)
    {
        GameObject boss = Local("Boss", rig, new Vector3(-1f, 0f, 0f), typeof(Animator));
        boss.tag = "Boss";
        Box(boss, new Vector3(3f, 3f, 2f), false);
        FinalBossController controller = boss.AddComponent<FinalBossController>();
        controller.spawnPoint_L = Local("SpawnLeft", boss.transform, new Vector3(-2f, 0f, 0f)).transform;
        controller.spawnPoint_R = Local("SpawnRight", boss.transform, new Vector3(2f, 0f, 0f)).transform;
        for (int i = 0; i < 4; i++)
        {
            GameObject part = Local("BossPart" + (i + 1), boss.transform, new Vector3(i % 2 - 0.5f, i / 2 - 0.5f, 0f), typeof(Rigidbody), typeof(MeshRenderer));
            part.GetComponent<Rigidbody>().isKinematic = true;
        }
        boss.SetActive(false);
        return boss;
    }

    /// <summary>
    /// The finished panel (hidden until the finale): the graph of the nine waves' colour shares
    /// and turret colours, and the buttons to the menu and to the review.
    /// </summary>
    static GameObject FinishedPanel(Transform rig, UIUtilities ui)
    {
        GameObject panel = Canvas("FinishedPanel", rig);
        DrawGraph graph = panel.AddComponent<DrawGraph>();
        (graph.vtBlue, graph.vtPurple, graph.vtGreen, graph.vtYellow) = (Colours[0], Colours[1], Colours[2], Colours[3]);
        Make.Text("Finished", panel.transform, "the vaccine beat the virus");
        for (int w = 0; w < 9; w++)
        {
            WaveRepresentation bars = Make.Panel("WaveBars" + (w + 1), panel.transform).AddComponent<WaveRepresentation>();
            RectTransform Bar(string colour) => Make.Panel(colour + "Bar", bars.transform).GetComponent<RectTransform>();
            (bars.purple, bars.blue, bars.yellow, bars.green) = (Bar("Purple"), Bar("Blue"), Bar("Yellow"), Bar("Green"));
            TurretRepresentation guns = Make.Panel("WaveTurrets" + (w + 1), panel.transform).AddComponent<TurretRepresentation>();
            for (int t = 0; t < 4; t++)
            {
                guns.images[t] = Make.Obj("Turret" + (t + 1) + "Colour", guns.transform).AddComponent<Image>();
            }
            graph.waves[w] = bars;
            graph.turrets[w] = guns;
        }
        Make.Button("Menu", panel.transform, () => ui.LoadScene("Menu"));
        Make.Button("Review", panel.transform, () => ui.LoadScene("Review"));
        panel.SetActive(false);
        return panel;
    }

    /// <summary>A canvas with a CanvasGroup, the size of the screen.</summary>
    static GameObject Canvas(string name, Transform parent)
    {
        GameObject canvas = Make.Obj(name, parent, typeof(Canvas), typeof(CanvasGroup));
        canvas.GetComponent<RectTransform>().sizeDelta = new Vector2(1920f, 1080f);
        return canvas;
    }

    /// <summary>An object placed at a local position under its parent.</summary>
    static GameObject Local(string name, Transform parent, Vector3 position, params Type[] components)
    {
        GameObject g = Make.Obj(name, parent, components);
        g.transform.localPosition = position;
        return g;
    }

    /// <summary>Gives the object a box collider.</summary>
    static BoxCollider Box(GameObject g, Vector3 size, bool trigger, Vector3 center = default)
    {
        BoxCollider box = g.AddComponent<BoxCollider>();
        box.size = size;
        box.center = center;
        box.isTrigger = trigger;
        return box;
    }

    /// <summary>Gives an animator's states their clip lengths and end events.</summary>
    static void Clips(Animator animator, params (string state, float length, string message)[] clips)
    {
        foreach (var clip in clips)
        {
            Host.SetClip(animator, clip.state, clip.length, clip.message);
        }
    }
}
