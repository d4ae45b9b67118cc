// The single-player levels: the raptor (PlayerScript, OnScreenNotify) with its camera, HUD and
// sounds, the settings overlay (Options) with its light, the level's portals and the trigger
// objects the raptor reacts to by name. The raptor stands at (0, 0, 0) facing +z on "Floor";
// the level's things lie along the z axis: food at z 4, DNA at z 8 (and a row at x +4), water at
// z 12, hazards at x -4, portals at z 10 (the hubs) or z 24.
using System.Linq;
using UnityEngine;

public static partial class Scenes
{
    static void Tutorial()
    {
        Level(true, ("Hub", new Vector3(0, 1, 24)));
        // Each lesson is a thin trigger across the path; the first one is where the raptor stands.
        foreach (var (i, z) in new[] { (0, 0f), (2, 2f), (4, 10f), (6, 14f), (8, 20f) })
            Trigger("TriggerTutorial" + i, new Vector3(0, 1, z), new Vector3(3, 2, i == 0 ? 3 : 1));
    }

    static void Hub()
    {
        Level(false, ("Desert", new Vector3(0, 1, 10)), ("DNAShop", new Vector3(3, 1, 10)), ("Forest", new Vector3(-3, 1, 10)),
            ("GrassyPlains", new Vector3(6, 1, 10)), ("Lava", new Vector3(-6, 1, 10)), ("Storm", new Vector3(0, 1, 16)),
            ("Moon", new Vector3(3, 1, 16)), ("Hub2", new Vector3(-3, 1, 16)));
    }

    static void Hub2()
    {
        Level(false, ("NestingGrounds", new Vector3(0, 1, 10)), ("Trex", new Vector3(-3, 1, 10)), ("Spino", new Vector3(3, 1, 10)),
            ("Hub", new Vector3(0, 1, 24)));
    }

    static void Desert() { Level(true, ("Hub", new Vector3(0, 1, 24))); }
    static void Forest() { Level(true, ("Hub", new Vector3(0, 1, 24))); }
    static void GrassyPlains() { Level(true, ("Hub", new Vector3(0, 1, 24))); }
    static void Storm() { Level(true, ("Hub", new Vector3(0, 1, 24))); }
    static void Moon() { Level(true, ("Hub", new Vector3(0, 1, 24))); }
    static void NestingGrounds() { Level(true, ("Hub2", new Vector3(0, 1, 24))); }
    static void Lava()
    {
        Level(true, ("Hub", new Vector3(0, 1, 24)));
        Trigger("DeathLava", new Vector3(-4, 0.5f, 20), new Vector3(2, 1, 2));
    }

    /// <summary>Floor, raptor, settings, the level's core portals and, in the adventure levels, food, DNA, water and hazards.</summary>
    static void Level(bool pickups, params (string level, Vector3 at)[] portals)
    {
        var player = Raptor(Ground());
        string name = Application.loadedLevelName;
        // The second map part that OnScreenNotify switches on from a progress on.
        if (new[] { "Desert", "Forest", "Lava", "GrassyPlains" }.Contains(name))
        {
            var part2 = Obj(name + " Map Part 2");
            part2.SetActive(false);
            player.GetComponent<OnScreenNotify>().mapPart2 = part2;
        }
        var portalSound = Sound("PortalSound", null);
        portalSound.transform.position = new Vector3(0, -50, 0);
        foreach (var (level, at) in portals)
        {
            var core = Trigger("Portal " + level, at, new Vector3(2, 2, 1));
            Add<Shown>(core);
            var portal = Add<PortalTrigger>(core);
            portal.LevelToLoad = level;
            portal.core = true;
            portal.hidePortal = true;
            portal.portalSound = portalSound;
            // The glow round it: lightning and a rising hum while the raptor is near.
            var glow = Trigger("PortalGlow", at, new Vector3(2.5f, 2, 3));
            glow.transform.parent = core.transform;
            Add<AudioSource>(glow).clip = new AudioClip { name = "portalHum" };
            var lightning = Add<PortalTrigger>(glow).Lightning = Obj("Lightning", glow.transform, at);
            lightning.SetActive(false);
        }
        if (!pickups) return;
        Trigger("TriggerEat", new Vector3(0, 1, 4), new Vector3(2, 2, 2));
        Trigger("TriggerEatVeg", new Vector3(-4, 1, 4), new Vector3(2, 2, 2));
        Trigger("DNA", new Vector3(0, 0.5f, 8), Vector3.one);
        for (int z = 4; z <= 22; z += 2) Trigger("DNA", new Vector3(4, 0.5f, z), Vector3.one);
        Trigger("WaterTrigger", new Vector3(0, 0.5f, 12), new Vector3(3, 1, 2));
        Trigger("DamageSmall", new Vector3(-4, 1, 8), new Vector3(2, 2, 2));
        Trigger("DamageMedium", new Vector3(-4, 1, 12), new Vector3(2, 2, 2));
        Trigger("DamageHeavy", new Vector3(-4, 1, 16), new Vector3(2, 2, 2));
    }

    /// <summary>The floor and the settings overlay with its light, as every single-player level has them.</summary>
    static Options Ground()
    {
        var floor = Obj("Floor", null, new Vector3(0, -0.5f, 0));
        Add<BoxCollider>(floor).size = new Vector3(200, 1, 200);
        var options = Add<Options>(Obj("Options"));
        Add<AudioSource>(options.gameObject).clip = new AudioClip { name = "optionClick" };
        options.customSkin = Skin();
        options.lightObj = Obj("Directional Light");
        Add<Light>(options.lightObj);
        options.menuSlide = Sound("menuSlide", options.transform);
        options.featherArray = new GameObject[0];
        options.featherMaterial = new Material { name = "featherMaterial" };
        return options;
    }

    static GameObject Trigger(string name, Vector3 at, Vector3 size)
    {
        var g = Obj(name, null, at);
        var box = Add<BoxCollider>(g);
        box.isTrigger = true;
        box.size = size;
        return g;
    }

    /// <summary>What both raptors (PlayerScript, PlayerScriptInfusion) are wired with.</summary>
    class RaptorParts
    {
        public GameObject player, pivot, cam, splash, blood, carried;
        public Transform t;
        public GUITexture[] hud;
        public Joystick move, look, action, attack;
        public Collider bite;
    }

    /// <summary>"Player" with its body, a camera pivot following it, the HUD, touch pads, bite box, splash, blood and carried egg.</summary>
    static RaptorParts RaptorBody(Vector3 cameraAt)
    {
        var b = new RaptorParts { player = Obj("Player") };
        b.player.tag = "Player";
        Add<CharacterController>(b.player).center = new Vector3(0, 1, 0);
        Add<Rigidbody>(b.player).isKinematic = true;
        Add<Animation>(b.player);
        var t = b.t = b.player.transform;

        // The camera pivot follows the raptor without turning with it; the camera looks along +z.
        b.pivot = Obj("CameraPivot");
        Add<FollowTransformSte>(b.pivot).targetTransform = t;
        b.cam = Obj("Main Camera", b.pivot.transform, cameraAt);
        b.cam.tag = "MainCamera";
        Add<Camera>(b.cam);
        Add<AudioListener>(b.cam);

        var hud = Obj("HUD");
        b.hud = new[] { null, "Hunger1", "Hunger2", "Hunger3", "ActionButton", "AttackButton", "HealthBar", "HealthBack" }
            .Select(n => n == null ? null : Picture(n, hud.transform)).ToArray();
        Joystick Pad(string n) { return Add<Joystick>(Obj(n, hud.transform)); }
        b.move = Pad("MoveJoystick");
        b.look = Pad("CameraJoystick");
        b.action = Pad("ActionTouchPad");
        b.attack = Pad("AttackTouchPad");

        var bite = Add<BoxCollider>(Obj("TriggerRaptorBite", t, new Vector3(0, 1, 1.2f)));
        bite.isTrigger = true;
        bite.enabled = false;
        b.bite = bite;
        b.splash = Obj("Splash", t);
        Add<ParticleEmitter>(b.splash).emit = false;
        b.blood = Obj("Blood", null, new Vector3(0, -50, 0));
        Add<ParticleEmitter>(b.blood);
        b.carried = Obj("EggCarried", t, new Vector3(0, 1.5f, 0.8f));
        b.carried.SetActive(false);
        return b;
    }

    /// <summary>The raptor "Player" with everything PlayerScript and OnScreenNotify look up.</summary>
    static GameObject Raptor(Options options)
    {
        var b = RaptorBody(new Vector3(0, 3, -8));
        GameObject player = b.player, pivot = b.pivot, cam = b.cam, splash = b.splash, blood = b.blood, carried = b.carried;
        var t = b.t;
        var raptor = Add<PlayerScript>(player);
        var notify = Add<OnScreenNotify>(player);
        raptor.guiTextures = b.hud;
        raptor.moveJoystick = b.move;
        raptor.cameraJoystick = b.look;
        raptor.actionTouchPad = b.action;
        raptor.attackTouchPad = b.attack;
        raptor.colliders = new[] { b.bite };
        raptor.boneRig = new[] { "Pelvis", "Chest", "Head", "Tail" }.Select(n =>
        {
            var bone = Obj(n, t, new Vector3(0, 1, 0));
            Add<BoxCollider>(bone).enabled = false;
            var body = Add<Rigidbody>(bone);
            body.isKinematic = true;
            return body;
        }).ToArray();

        // The egg lying in the level (nest or incubator); the one the raptor carries is carried.
        var egg = Obj("Egg", null, new Vector3(-6, 0.5f, 24));
        egg.SetActive(false);
        var o = raptor.gameObjects = new GameObject[24];
        o[0] = Sound("Footsteps", t);
        o[1] = pivot;
        o[2] = cam;
        for (int i = 3; i <= 6; i++) o[i] = Sound("Eat" + (i - 2), t);
        o[7] = Sound("Bite", t);
        o[8] = Sound("Jump", t);
        o[9] = Sound("DnaPickup", t);
        o[10] = Sound("FootstepsWater", t);
        o[11] = splash;
        o[12] = blood;
        o[13] = Sound("Hurt", t);
        o[14] = egg;
        o[15] = carried;
        o[16] = Sound("EggSound", t);
        o[22] = Sound("Fall1", t);
        o[23] = Sound("Fall2", t);
        raptor.onScreenNotify = notify;
        raptor.options = options;

        notify.customSkin = Skin();
        notify.advertManager = Add<AdvertManager>(Obj("AdvertManager"));
        Dress(player);
        var feathers = Obj("Feathers", notify.raptorMesh.transform);
        feathers.tag = "Feathers";
        return player;
    }
}
