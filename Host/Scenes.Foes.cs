// The single-player foes (J8), the Infusion levels "Trex" and "Spino" (J3) and the egg quest (J9).
// Each foe stands where its quest puts it, at z >= 30 (or by its tutorial lesson), inside the
// level's second map part when OnScreenNotify opens that part for the quest. A foe is a body
// (CharacterController, colliders[0]) carrying its script, animation and sounds, with the parts its
// script switches: the corpse's eat trigger on the body (the body is renamed "TriggerEat"), the
// swing boxes named as the raptor's damage triggers, and the carcass. Foes are marked Shown.
using System.Linq;
using UnityEngine;

public static partial class Scenes
{
    // ---- foe parts ----
    /// <summary>A foe's body `s` times a raptor's size, facing the raptor's start (-z).</summary>
    static GameObject Body(string name, Transform parent, Vector3 at, float s)
    {
        var g = Obj(name, parent, at);
        g.transform.rotation = Quaternion.LookRotation(Vector3.back);
        var body = Add<CharacterController>(g);
        body.radius = 0.5f * s;
        body.height = 2 * s;
        body.center = new Vector3(0, s, 0);
        Add<Animation>(g);
        Add<Shown>(g);
        return g;
    }
    /// <summary>A box on the foe (name null) or on a part of it at a local spot; axis-aligned, as the stand-in's boxes are.</summary>
    static Collider Box(GameObject foe, string name, Vector3 local, Vector3 size, bool trigger, bool on)
    {
        var g = name == null ? foe : Obj(name, foe.transform, foe.transform.TransformPoint(local));
        var box = Add<BoxCollider>(g);
        if (name == null) box.center = local;
        box.size = size;
        box.isTrigger = trigger;
        box.enabled = on;
        return box;
    }
    /// <summary>The eat trigger round the body, off until death.</summary>
    static Collider Corpse(GameObject foe, float s) { return Box(foe, null, new Vector3(0, s, 0), new Vector3(3, 2, 3) * s, true, false); }
    /// <summary>The carcass left lying, off until death.</summary>
    static Collider Carcass(GameObject foe, float s) { return Box(foe, "Carcass", new Vector3(0, 0.25f * s, 0), new Vector3(s, 0.5f * s, 2 * s), false, false); }
    /// <summary>The jaws: a swing box reaching `reach` ahead (the script's attackRange), live only during a swing.</summary>
    static Collider Jaws(GameObject foe, string damage, float s, float reach)
    {
        return Box(foe, damage, new Vector3(0, s, reach / 2), new Vector3(reach, 2 * s, reach), true, false);
    }
    static GameObject[] Sounds(GameObject foe, params string[] names) { return names.Select(n => Sound(foe.name + n, foe.transform)).ToArray(); }
    static void WayPoints(Transform parent, Vector3 centre, float half)
    {
        foreach (var (x, z) in new[] { (-1, -1), (1, -1), (1, 1), (-1, 1) })
            Obj("WayPoint", parent, centre + new Vector3(x * half, 1, z * half)).tag = "WayPoint";
    }
    static OnScreenNotify Notify() { return (OnScreenNotify)GameObject.Find("Player").GetComponent(typeof(OnScreenNotify)); }
    /// <summary>The raptor's blood, which the foes also bleed.</summary>
    static GameObject Blood() { return GameObject.Find("Blood"); }

    static HerbivoreController Herbivore(string name, Transform parent, Vector3 at, bool bronto)
    {
        float s = bronto ? 2 : 1;
        var g = Body(name, parent, at, s);
        var h = Add<HerbivoreController>(g);
        h.bronto = bronto;
        h.animationMesh = g;
        h.character = (CharacterController)g.collider;
        h.colliders = new[] { g.collider, Corpse(g, s), Carcass(g, s) };
        var sounds = Sounds(g, "Hit", "Splatter", "Death");
        h.soundHit = sounds[0]; h.soundSplatter = sounds[1]; h.soundDeath = sounds[2];
        h.effectsHit = Blood();
        h.patrolSpeed = 1.5f;
        h.rageSpeed = 5;
        return h;
    }

    /// <summary>Dinosaur: the Spinosaurus (spino), the T-Rex (trex) or a carnivore (neither).</summary>
    static Dinosaur Dino(string name, Transform parent, Vector3 at, bool spino, bool trex)
    {
        const float s = 2;
        var g = Body(name, parent, at, s);
        var d = Add<Dinosaur>(g);
        d.spino = spino;
        d.trex = trex;
        d.animationMesh = g;
        d.character = (CharacterController)g.collider;
        d.colliders = new[] { g.collider, Corpse(g, s), Jaws(g, "DamageMedium", s, d.attackRange + 0.5f),
            Box(g, "DamageSmall", new Vector3(0, s, 1.5f), Vector3.one * s, true, false), Box(g, "DamageSmall", new Vector3(0, s, -2.5f), Vector3.one * s, true, false), Carcass(g, s) };
        var sounds = Sounds(g, "Hit", "Splatter", "Death", "Attack", "Roar");
        d.soundHit = sounds[0]; d.soundSplatter = sounds[1]; d.soundDeath = sounds[2]; d.soundAttack = sounds[3]; d.soundAggro = sounds[4];
        d.effectsHit = Blood();
        d.findPlayer = true;
        d.patrolSpeed = 2;
        d.attackSpeed = 5;
        return d;
    }

    /// <summary>RaptorController: the normal form (jaws and claws) or the grazing alternate form (jaws only).</summary>
    static RaptorController RaptorFoe(string name, Vector3 at, bool alternate)
    {
        var g = Body(name, null, at, 1);
        var r = Add<RaptorController>(g);
        r.IsAlternateForm = alternate;
        r.CanUseSecondAttack = !alternate;
        r.animationMesh = g;
        r.character = (CharacterController)g.collider;
        r.colliders = new[] { g.collider, Corpse(g, 1), Jaws(g, "DamageSmall", 1, r.attackRange + 0.5f),
            Box(g, "DamageSmall", new Vector3(0, 1, 1), Vector3.one, true, false), Box(g, "Neck", new Vector3(0, 1.5f, 0.6f), Vector3.one * 0.5f, true, true), Carcass(g, 1) };
        var sounds = Sounds(g, "Hit", "Splatter", "Death");
        r.soundHit = sounds[0]; r.soundSplatter = sounds[1]; r.soundDeath = sounds[2];
        r.effectsHit = Blood();
        r.patrolSpeed = 2;
        r.rageSpeed = 6;
        return r;
    }

    // ---- the levels' foes ----
    /// <summary>The tutorial's baby herbivore beside the attack lesson (EnemyDamage).</summary>
    static void Tutorial_Foes()
    {
        var g = Obj("BabyHerbivore", null, new Vector3(2, 0.5f, 17));
        g.transform.rotation = Quaternion.LookRotation(Vector3.back);
        Add<Animation>(g);
        Add<Shown>(g);
        var target = Add<EnemyDamage>(g);
        target.colliders = new[] { Box(g, null, Vector3.zero, new Vector3(1, 1, 1.5f), false, true), Box(g, "Head", new Vector3(0, 0.3f, 0.9f), Vector3.one * 0.4f, true, true),
            Box(g, "Tail", new Vector3(0, 0, -1), Vector3.one * 0.4f, true, true), Box(g, null, Vector3.zero, new Vector3(2.5f, 1, 3), true, false) };
        var sounds = Sounds(g, "Hit", "Splatter", "Death");
        target.soundHit = sounds[0]; target.soundSplatter = sounds[1]; target.soundDeath = sounds[2];
        target.effectsHit = Blood();
        target.onScreenNotify = Notify();
    }

    /// <summary>Progress 5: a herbivore of each kind, the small one in the Desert, the tall one in the Forest.</summary>
    static void Desert_Foes()
    {
        var part2 = Notify().mapPart2.transform;
        WayPoints(part2, new Vector3(0, 0, 40), 6);
        foreach (var x in new[] { -3f, 3f }) Obj("Food", part2, new Vector3(x, 0.5f, 44)).tag = "Food";
        Herbivore("Herbivore", part2, new Vector3(0, 0, 36), false);
    }
    static void Forest_Foes()
    {
        var part2 = Notify().mapPart2.transform;
        WayPoints(part2, new Vector3(0, 0, 40), 6);
        foreach (var x in new[] { -3f, 3f }) Obj("FoodTall", part2, new Vector3(x, 3, 46)).tag = "FoodTall";
        Herbivore("Brontosaurus", part2, new Vector3(0, 0, 36), true);
    }

    /// <summary>Progress 6: dinosaurs that fight back when threatened, one grazing; progress 10: the T-Rex in the second part.</summary>
    static void GrassyPlains_Foes()
    {
        WayPoints(null, new Vector3(0, 0, 38), 6);
        Obj("Food", null, new Vector3(-6, 0.5f, 44)).tag = "Food";
        RaptorFoe("Raptor", new Vector3(4, 0, 34), false);
        RaptorFoe("GrazingRaptor", new Vector3(-4, 0, 42), true);
        var part2 = Notify().mapPart2.transform;
        WayPoints(part2, new Vector3(0, 0, 62), 8);
        Dino("T-Rex", part2, new Vector3(0, 0, 62), false, true);
    }

    /// <summary>Progress 8: two young carnivores in the second part.</summary>
    static void Lava_Foes()
    {
        var part2 = Notify().mapPart2.transform;
        WayPoints(part2, new Vector3(0, 0, 42), 8);
        Dino("Carnivore", part2, new Vector3(-4, 0, 38), false, false);
        Dino("Carnivore", part2, new Vector3(4, 0, 46), false, false);
    }

    /// <summary>Progress 9: the finned monster.</summary>
    static void Storm_Foes()
    {
        WayPoints(null, new Vector3(0, 0, 40), 6);
        Dino("Spinosaurus", null, new Vector3(0, 0, 40), true, false);
    }

    /// <summary>Progress 11: the Mecha T-Rex, its cannons firing the effects' bullet and its laser.</summary>
    static void Moon_Foes()
    {
        const float s = 2;
        WayPoints(null, new Vector3(0, 0, 42), 8);
        var g = Body("MechaTRex", null, new Vector3(0, 0, 42), s);
        var t = Add<TurretEnemy>(g);
        t.animationMesh = g;
        t.character = (CharacterController)g.collider;
        t.colliders = new[] { g.collider, Corpse(g, s), Jaws(g, "DamageHeavy", s, t.attackRange + 0.5f),
            Box(g, "DamageSmall", new Vector3(0, s, 1.5f), Vector3.one * s, true, false), Box(g, "DamageSmall", new Vector3(0, s, -2.5f), Vector3.one * s, true, false), Carcass(g, s) };
        var sounds = Sounds(g, "Hit", "Splatter", "Death", "Attack", "Roar", "Cannon", "Laser");
        t.soundHit = sounds[0]; t.soundSplatter = sounds[1]; t.soundDeath = sounds[2]; t.soundAttack = sounds[3]; t.soundAggro = sounds[4];
        t.bulletSound = sounds[5]; t.laserSound = sounds[6];
        t.effectsHit = Blood();
        // The turret on its back turns to the raptor; the barrels stand clear of the body so a shot does not hit it.
        t.turretOBJ = Obj("Turret", g.transform, g.transform.TransformPoint(new Vector3(0, 3.5f, 0)));
        Add<Animation>(t.turretOBJ);
        t.lineRendererC1 = Add<LineRenderer>(Obj("Cannon1", t.turretOBJ.transform, t.turretOBJ.transform.TransformPoint(new Vector3(-0.6f, 0, 2))));
        t.lineRendererC2 = Add<LineRenderer>(Obj("Cannon2", t.turretOBJ.transform, t.turretOBJ.transform.TransformPoint(new Vector3(0.6f, 0, 2))));
        // The eye looks where the body faces, its ray at the raptor's height.
        t.laserOBJ = Obj("LaserEye", g.transform, g.transform.TransformPoint(new Vector3(0, 1.5f, 1.5f)));
        t.laserOBJ.transform.rotation = g.transform.rotation;
        t.lineRenderer = Add<LineRenderer>(t.laserOBJ);
        t.bulletTurret = Shot("bullet");
        t.bulletLaser = Shot("laser");
        t.guiHealth = Picture("MechaHealth");
        Add<Shown>(t.guiHealth.gameObject);
        t.patrolSpeed = 1.5f;
        t.attackSpeed = 3;
    }

    /// <summary>A shot the cannons or the laser fire: a small trigger that BulletProjectile pushes forward, kept as a prefab.</summary>
    static GameObject Shot(string name)
    {
        var shot = MarkedObj(name, EffectPrefabs(), Vector3.zero);
        shot.transform.localScale = Vector3.one * 0.2f;
        Add<Rigidbody>(shot).useGravity = false;
        Add<BoxCollider>(shot).isTrigger = true;
        Add<BulletProjectile>(shot);
        return shot;
    }

    /// <summary>RaptorController2: the raptor turned enemy (Trex) and its clones (Spino).</summary>
    static void Raptor2(string name, Vector3 at)
    {
        var g = Body(name, null, at, 1);
        var r = Add<RaptorController2>(g);
        r.animationMesh = g;
        r.character = (CharacterController)g.collider;
        r.colliders = new[] { g.collider, Corpse(g, 1), Jaws(g, "DamageMedium", 1, r.attackRange + 0.5f),
            Box(g, "DamageSmall", new Vector3(-0.4f, 1, 1), Vector3.one * 0.5f, true, false), Box(g, "DamageSmall", new Vector3(0.4f, 1, 1), Vector3.one * 0.5f, true, false), Carcass(g, 1) };
        var sounds = Sounds(g, "Hit", "Splatter", "Death", "Attack", "Roar");
        r.soundHit = sounds[0]; r.soundSplatter = sounds[1]; r.soundDeath = sounds[2]; r.soundAttack = sounds[3]; r.soundAggro = sounds[4];
        r.effectsHit = Blood();
        r.findPlayer = true;
        r.patrolSpeed = 2;
        r.attackSpeed = 6;
    }

    // ---- the Infusion levels ----
    static void Trex()
    {
        Infusion(false);
        WayPoints(null, new Vector3(0, 0, 40), 6);
        Raptor2("EnemyRaptor", new Vector3(0, 0, 40));
    }

    static void Spino()
    {
        Infusion(true);
        WayPoints(null, new Vector3(0, 0, 40), 6);
        Raptor2("RaptorClone", new Vector3(-4, 0, 36));
        Raptor2("RaptorClone", new Vector3(4, 0, 44));
    }

    /// <summary>Floor, settings, the portal back to Hub2 and "Player" as a T-Rex or Spinosaurus (PlayerScriptInfusion) with its HUD.</summary>
    static void Infusion(bool spino)
    {
        Ground();
        var portal = Add<PortalTrigger>(Trigger("Portal Hub2", new Vector3(0, 1, 24), new Vector3(2, 2, 1)));
        portal.LevelToLoad = "Hub2";
        portal.core = true;
        portal.portalSound = Sound("PortalSound");
        portal.portalSound.transform.position = new Vector3(0, -50, 0);

        var b = RaptorBody(new Vector3(0, 4, -10));
        GameObject player = b.player, pivot = b.pivot, cam = b.cam, splash = b.splash, blood = b.blood, carried = b.carried;
        var t = b.t;
        var infusion = Add<PlayerScriptInfusion>(player);
        infusion.spino = spino;
        var notify = infusion.onScreenNotify = Add<OnScreenNotify>(player);
        notify.customSkin = Skin();
        notify.advertManager = Add<AdvertManager>(Obj("AdvertManager"));
        infusion.guiTextures = b.hud;
        infusion.moveJoystick = b.move;
        infusion.cameraJoystick = b.look;
        infusion.actionTouchPad = b.action;
        infusion.attackTouchPad = b.attack;
        infusion.colliders = new[] { b.bite };
        Add<Shown>(carried);
        var o = infusion.gameObjects = new GameObject[16];
        o[0] = Sound("Footsteps", t);
        o[1] = pivot;
        o[2] = cam;
        o[3] = Sound("Faint", t);
        o[4] = Sound("Jump", t);
        o[5] = Sound("Grunt", t);
        o[7] = Sound("Bite", t);
        o[9] = Sound("DnaPickup", t);
        o[10] = Sound("FootstepsWater", t);
        o[11] = splash;
        o[12] = blood;
        o[13] = Sound("Hurt", t);
        o[15] = carried;
    }

    // ---- the egg quest ----
    /// <summary>The hatched baby, hidden until EggManager shows it, following the raptor.</summary>
    static GameObject Baby(Vector3 at, Transform raptor)
    {
        var g = Obj("Baby", null, at);
        var body = Add<CharacterController>(g);
        body.radius = 0.3f;
        body.height = 1;
        body.center = new Vector3(0, 0.5f, 0);
        Add<Animation>(g);
        Add<AudioSource>(g);
        Add<Shown>(g);
        var baby = Add<BabyScript>(g);
        baby.target = raptor;
        baby.audioClips = new[] { new AudioClip { name = "babyChirp" }, new AudioClip { name = "babySqueak" } };
        g.SetActive(false);
        return g;
    }

    /// <summary>
    /// Where EggManager grows the carried egg: it sits on the carried egg (PlayerScript.gameObjects[15]),
    /// which starts shown and hides itself when not held; once hatched the baby follows instead.
    /// </summary>
    static void CarriedEgg()
    {
        var raptor = (PlayerScript)GameObject.Find("Player").GetComponent(typeof(PlayerScript));
        var carried = raptor.gameObjects[15];
        Add<Shown>(carried);
        carried.SetActive(true);
        var manager = Add<EggManager>(carried);
        manager.onScreenNotify = raptor.onScreenNotify;
        manager.baby = Baby(new Vector3(2, 0, -2), raptor.transform);
    }
    static void Desert_Egg() { CarriedEgg(); }
    static void Forest_Egg() { CarriedEgg(); }
    static void Lava_Egg() { CarriedEgg(); }
    static void Tutorial_Egg() { CarriedEgg(); }
    /// <summary>The shop has no raptor: the egg it carries stands on its own, and EggManager grows it there too.</summary>
    static void DNAShop_Egg() { Add<EggManager>(MarkedObj("EggCarried", null, new Vector3(0, 1.5f, 0.8f))); }

    /// <summary>Progress 12: the egg still alive lies in the nest (PlayerScript.gameObjects[14], hidden from 13 on).</summary>
    static void NestingGrounds_Egg()
    {
        var egg = ((PlayerScript)GameObject.Find("Player").GetComponent(typeof(PlayerScript))).gameObjects[14];
        Add<Shown>(egg);
        egg.SetActive(true);
        Trigger("EggSteTrigger", egg.transform.position, new Vector3(2, 2, 2)).transform.parent = egg.transform;
        CarriedEgg();
    }

    /// <summary>The incubator "EggManager" round the egg's spot (PlayerScript.gameObjects[14]), with the cracked egg and the baby.</summary>
    static void Hub2_Egg()
    {
        var raptor = (PlayerScript)GameObject.Find("Player").GetComponent(typeof(PlayerScript));
        var egg = raptor.gameObjects[14];
        Add<Shown>(egg);
        Add<Shown>(raptor.gameObjects[15]);
        var incubator = Trigger("EggManager", egg.transform.position + new Vector3(0, 0.5f, 0), new Vector3(3, 2, 3));
        var manager = Add<EggManager>(incubator);
        manager.onScreenNotify = raptor.onScreenNotify;
        manager.eggIncubated = egg;
        manager.eggCracked = MarkedObj("EggCracked", incubator.transform, egg.transform.position);
        manager.eggCracked.SetActive(false);
        manager.baby = Baby(egg.transform.position + new Vector3(0, -0.5f, -4), raptor.transform);
    }
}
