// The Host's multiplayer scenes: the lobby trigger in Hub and Hub2 (MultiplayerMenu, x = +12) and
// the world "Multiplayer". Layout round the spawn points near the origin: a north wall (z = 34)
// with the nest in its middle, the coconut tree in its east corner and the food in its west
// corner; south of each corner, an NPC (nutritionist east, catapult keeper west) and, in the west,
// the catapult; water then lava to the east, the Allosaurus to the west (x = -60), open land south
// with the host's party.
using System.Linq;
using UnityEngine;

public static partial class Scenes
{
    /// <summary>
    /// Build("Hub") runs this because its name starts with "Hub_", after any method named exactly
    /// Hub; the flag makes the lobby portal its menu's parentM only here.
    /// </summary>
    static void Hub_Lobby() { Lobby(true); }
    /// <summary>
    /// Build("Hub2") picks this up by the "Hub2_" prefix; passing false leaves parentM null, so the
    /// lobby has no parent to show it.
    /// </summary>
    static void Hub2_Lobby() { Lobby(false); }

    /// <summary>The lobby: a trigger the raptor walks into; in the Hub it shows only at progress 7 to 11 (parentM).</summary>
    static void Lobby(bool inHub)
    {
        // The holder is an inactive root, so everything parented under it starts inactive in the
        // hierarchy.
        var holder = Holder("LobbyPrefabs");
        var nll = Obj("NetworkLevelLoad", holder);
        // Tagged "GameController" so the object can be found by tag as well as through the menu's
        // networkLL reference.
        nll.tag = "GameController";
        Add<NetworkView>(nll);
        Add<NetworkLevelLoad>(nll);
        var portal = Obj("MultiplayerLobby", null, new Vector3(12, 0, 0));
        // Obj sets the world position after parenting, so the trigger sits one unit above the
        // portal at (12, 1, 0), its local offset being (0, 1, 0).
        var trigger = Obj("MultiplayerMenu", portal.transform, new Vector3(12, 1, 0));
        // A 4 by 2 by 4 trigger box the raptor walks into; it is a trigger, so it does not block
        // movement.
        Box(trigger, new Vector3(4, 2, 4), true);
        Add<AudioSource>(trigger).clip = new AudioClip { name = "lobbyButton" };
        var menu = Add<MultiplayerMenu>(trigger);
        menu.customSkin = Skin("news");
        // Only the Hub hands the portal to the menu; in Hub2 parentM stays null.
        menu.parentM = inHub ? portal : null;
        // The portal sound lives under the inactive holder, while the button sound sits on the
        // active trigger itself.
        menu.portalSound = Sound("PortalSound", holder);
        menu.buttonSound = Sound("ButtonSound", trigger.transform);
        menu.networkLL = nll;
    }

    /// <summary>
    /// Build("Multiplayer") runs this first, because an exact name match sorts before any
    /// "Multiplayer_" part.
    /// </summary>
    static void Multiplayer()
    {
        var holder = Holder("MultiplayerPrefabs");
        // A 1000 by 2 by 1000 slab centred at y = -1, so its top face is the ground plane y = 0.
        Wall("Floor", new Vector3(0, -1, 0), new Vector3(1000, 2, 1000));
        // Centred at z = 35 with depth 2, the wall spans z 34 to 36 and x -26 to 26; the posts at
        // x = ±25 run from z 26 to 34, closing the corners.
        Wall("NorthWall", new Vector3(0, 2, 35), new Vector3(52, 4, 2));
        Wall("NorthEastPost", new Vector3(25, 2, 30), new Vector3(2, 4, 8));
        Wall("NorthWestPost", new Vector3(-25, 2, 30), new Vector3(2, 4, 8));

        // the camera follows the raptor; its pivot turns with the right stick
        var pivot = Obj("CameraHolder");
        var fts = Add<FollowTransformSte>(pivot);
        // The pivot sits at the origin, so the camera starts 4.3 units up and 9.2 units behind it,
        // looking along +z.
        var cam = Obj("Main Camera", pivot.transform, new Vector3(0, 4.3f, -9.2f));
        cam.tag = "MainCamera";
        Add<Camera>(cam);
        var sun = Obj("Sun");
        Add<Light>(sun).intensity = 0.375f;
        var terrain = Add<Terrain>(Obj("Terrain"));

        var skin = Skin();
        // Makes 69 named styles, "custom0" to "custom68", so that index lookups into customStyles
        // stay in range.
        skin.customStyles = Enumerable.Range(0, 69).Select(i => new GUIStyle("custom" + i)).ToArray();
        // Eight slots with slot 0 left null; slots 1 to 7 are GUITextures named from the matching
        // entries of the inline name list.
        var hud = Enumerable.Range(0, 8).Select(i => i == 0 ? null : Picture(new[] { "", "Hunger1", "Hunger2", "Hunger3", "ActionButton", "AttackButton", "HealthBar", "HealthBarBack" }[i])).ToArray();

        var mapObj = Obj("MapController");
        Add<NetworkView>(mapObj);
        var map = Add<MapController>(mapObj);
        var options = Obj("Options");
        Add<NetworkView>(options);
        Add<AudioSource>(options).clip = new AudioClip { name = "click" };
        // OptionsNetwork, Chat and NPCs share the Options object and therefore its single
        // NetworkView.
        var opt = Add<OptionsNetwork>(options);
        var chat = Add<Chat>(options);
        var npcs = Add<NPCs>(options);

        // spawning: three spawn points, the raptor prefab cloned as "Player(Clone)"
        var spawn = Add<NetworkSpawnPlayer>(Obj("NetworkSpawnPlayer"));
        // Spawn points SpawnLocation0 to 2 stand on x = 0 at z = -10, 0 and 10; ToArray forces the
        // lazy Select, so the objects are actually created here.
        spawn.spawnLocations = new[] { -10, 0, 10 }.Select((z, i) => Obj("SpawnLocation" + i, null, new Vector3(0, 0, z)).transform).ToArray();
        // The raptor is built under the inactive holder, so only clones of it are ever live.
        spawn.playerPrefab = RaptorPrefab(holder).transform;

        opt.customSkin = skin;
        opt.lightObj = sun;
        opt.menuSlide = Sound("MenuSlide");
        opt.mapController = map;
        opt.fts = fts;
        opt.advertManagerN = Add<AdvertManager>(Obj("Adverts"));
        opt.guiTextures = hud;
        opt.cameraJoystick = Add<Joystick>(Obj("CameraJoystick"));
        opt.moveJoystick = Add<Joystick>(Obj("MoveJoystick"));
        opt.actionTouchPad = Add<Joystick>(Obj("ActionTouchPad"));
        opt.attackTouchPad = Add<Joystick>(Obj("AttackTouchPad"));
        opt.networkSpawnPlayer = spawn;
        opt.chat = chat;
        opt.npcs = npcs;

        // world events: meteors from a launcher, lightning, fog; party events; two catapults
        var launcher = Sound("EventLauncher");
        var meteor = Obj("Meteor", holder);
        var rb = Add<Rigidbody>(meteor);
        // A mass of 10 with gravity off, so the meteor moves only by whatever velocity or forces
        // its scripts give it.
        rb.mass = 10; rb.useGravity = false;
        // This first sphere is the solid body; the second one below is the blast zone.
        Add<SphereCollider>(meteor);
        var blast = Add<SphereCollider>(meteor);
        // A disabled trigger of radius 4, handed to Collisions as collider1, so it detects nothing
        // until a script enables it.
        blast.radius = 4; blast.isTrigger = true; blast.enabled = false;
        var fall = Add<Collisions>(meteor);
        fall.collider1 = blast;
        // The explosion effect removes itself after 2 seconds.
        fall.explosionPrefab = Effect("Explosion", holder, 2).transform;
        var lightning = Effect("Lightning", holder, 1);
        // A 3 by 8 by 3 damage trigger at world (0, 0, 4), parented under the lightning effect
        // that lives 1 second.
        Box(Obj("DamageLightning", lightning.transform, new Vector3(0, 0, 4)), new Vector3(3, 8, 3), true);
        // Creates all five event objects inactive; ToArray makes them exist now, and only the
        // first is placed and switched on below.
        var parties = new[] { "PartyEvent", "ChristmasEvent", "HalloweenEvent", "ValentinesEvent", "EasterEvent" }.Select(n => { var p = Obj(n); p.SetActive(false); return p; }).ToArray();
        // The host's world is set up for a party, on the open land south; who joins hears of it from the host.
        parties[0].transform.position = new Vector3(8, 0, -20);
        Add<Shown>(parties[0]);
        // Network.isServer is read once, while the scene is being built, so only a world built as
        // server starts with the party active.
        parties[0].SetActive(Network.isServer);
        // With no parent the catapult is a root object carrying an AudioSource; it is placed west,
        // at z = 12, south of the catapult keeper at z = 23.
        var catapult = Sound("CatapultObject", null);
        catapult.transform.position = new Vector3(-23.5f, 0, 12);
        var catapult2 = Sound("CatapultObject2", null);
        catapult2.transform.position = new Vector3(-300, 0, 300);
        // The initializer runs in order, so each catapult's arm is created before its launch
        // trigger; the position of each entry is its index (0 meteor through 20 catapult2), so
        // insert new entries only at the end.
        opt.gameObjects = new[]
        {
            meteor, pivot, cam, launcher, lightning, Sound("Thunder1"), Sound("Thunder2"), Sound("Thunder3"), Sound("Thunder4"), Sound("FogWind"),
            parties[0], parties[1], parties[2], parties[3], parties[4],
            CatapultArm(catapult, "CatapultArm"), Launch(catapult, "ForceUp"), catapult,
            CatapultArm(catapult2, "CatapultArm2"), Launch(catapult2, "ForceUp2"), catapult2,
        };
        // Same footprint as the disabled launch trigger, 7 by 2 by 10 at the catapult, but this
        // one is enabled from the start.
        Trigger("Catapult", catapult.transform, catapult.transform.position, new Vector3(7, 2, 10));
        Trigger("Catapult2", catapult2.transform, catapult2.transform.position, new Vector3(7, 2, 10));

        chat.customSkin = skin;
        // Chat reuses the very same MenuSlide sound object that OptionsNetwork holds.
        chat.menuSlide = opt.menuSlide;
        chat.mapController = map;
        chat.optionsNetwork = opt;
        // A GUIText places itself by its transform's x and y in viewport space, so (0.02, 0.98)
        // puts the counter near the top-left corner.
        chat.fps = Obj("FPS", null, new Vector3(0.02f, 0.98f, 0));
        Add<GUIText>(chat.fps);
        Add<FPS>(chat.fps);
        // The FPS counter starts hidden.
        chat.fps.SetActive(false);
        npcs.optionsNetwork = opt;
        npcs.mapController = map;

        // the map: zones (each with its server-side half), water, volcanos, scenery shown by distance
        map.optionsNetwork = opt;
        map.chat = chat;
        // Both arrays start empty; nothing in this scene fills them.
        map.playersArray = new GameObject[0];
        map.namesArray = new GameObject[0];
        map.cameraObj = cam;
        map.lightObj = sun;
        map.terrainObj = terrain;
        map.mapHolder = Picture("Map").gameObject;
        // The map occupies a 400 by 400 pixel area at (280, 120); the 16 by 16 marker is its
        // child.
        map.mapHolder.guiTexture.pixelInset = new Rect(280, 120, 400, 400);
        map.mapMarker = Picture("MapMarker", map.mapHolder.transform).gameObject;
        map.mapMarker.guiTexture.pixelInset = new Rect(0, 0, 16, 16);
        // Hiding the holder also hides its child marker.
        map.mapHolder.SetActive(false);
        // Every zone is created inactive.
        GameObject Zone(string name) { var z = Obj(name); z.SetActive(false); return z; }
        map.volcanoObj = Zone("Volcano"); map.volcanoObj2 = Zone("Volcano2");
        map.beachObj = Zone("Beach"); map.beachObjS = Zone("BeachS");
        map.caveObj = Zone("Cave"); map.caveObjS = Zone("CaveS");
        map.swampObj = Zone("Swamp"); map.swampObjS = Zone("SwampS");
        map.waterholeObj = Zone("Waterhole"); map.waterholeObjS = Zone("WaterholeS");
        map.forestObj = Zone("Forest"); map.forestObjS = Zone("ForestS");
        map.cityruinsObj = Zone("Cityruins"); map.cityruinsObjS = Zone("CityruinsS");
        map.shantyObj = Zone("Shanty"); map.shantyObjS = Zone("ShantyS");
        map.graveyardObj = Zone("Graveyard"); map.graveyardObjS = Zone("GraveyardS");
        map.castleObj = Zone("Castle"); map.castleObjS = Zone("CastleS");
        map.waterArray = Enumerable.Range(0, 8).Select(i => Zone("Water" + i)).ToArray();
        // Three scenery points: north at z = 60, south at z = -150, and east at x = 200.
        map.objArray = new[] { new Vector3(0, 0, 60), new Vector3(0, 0, -150), new Vector3(200, 0, 0) }.Select((p, i) => Obj("Scenery" + i, null, p)).ToArray();
        // The liquid animator sits on Water0, which is inactive, so it does not update until that
        // zone is switched on.
        map.aml = Add<animateMyLiquid>(map.waterArray[0]);
        map.aml.mat = new Material();

        // things to do: food, the nest, water, lava, the coconut tree, NPCs, the Allosaurus
        Trigger("TriggerEat", Obj("Food").transform, new Vector3(-21.5f, 1, 31.5f), new Vector3(5, 2, 5));
        // The nest spans x -12 to 12 and z 30 to 34, which puts it just inside the wall's south
        // face at z = 34.
        Trigger("Nest", Obj("NestMound").transform, new Vector3(0, 1, 32), new Vector3(24, 2, 4));
        // The eastward bands run like this: water from x 30 to 60, the lava edge from 70 to 80,
        // and deadly lava from 84 to 100, each band 48 units deep in z.
        Trigger("WaterTrigger", Obj("Lake").transform, new Vector3(45, 0.5f, 0), new Vector3(30, 1, 48));
        Trigger("LavaFireTrigger", Obj("LavaEdge").transform, new Vector3(75, 1, 0), new Vector3(10, 2, 48));
        Trigger("DeathLava", Obj("Lava").transform, new Vector3(92, 1, 0), new Vector3(16, 2, 48));
        CoconutTree(map);
        var npcNames = new[] { "nutritionist", "catapult", "packkeeper", "tanksewer", "legend", "engineer", "rewards", "news", "songwriter", "bloodcollector", "racer" };
        map.namesArrayNPC = npcNames.Select((n, i) =>
        {
            // Index 0 stands east and index 1 west, both at z = 23; the rest line up on z = -80 at
            // x = 40 + 12i, e.g. songwriter i = 8 at x 136 and racer i = 10 at x 160.
            var at = i == 0 ? new Vector3(23.5f, 1, 23) : i == 1 ? new Vector3(-23.5f, 1, 23) : new Vector3(40 + 12 * i, 1, -80);
            // A 7 by 2 by 6 trigger sits at the same world point as its NPC_ parent.
            var npc = Trigger("NPC " + n, Obj("NPC_" + n, null, at).transform, at, new Vector3(7, 2, 6));
            Add<AudioSource>(npc).clip = new AudioClip { name = "npc " + n };
            // The label floats three units above the NPC; these labels, not the triggers, fill
            // namesArrayNPC, in the same order as npcNames.
            var label = Obj("NPCName", npc.transform, at + Vector3.up * 3);
            Add<TextMesh>(label).text = n;
            return label;
        }).ToArray();
        // what the songwriter's and the racer's quests count: crystals to headbutt south of the
        // songwriter, a lap's four markers starting next to the racer
        Trigger("iceCrystals", Obj("IceCave").transform, new Vector3(136, 1, -92), new Vector3(4, 2, 4));
        var track = Obj("RaceTrack").transform;
        // The lap is a 20 by 20 square whose first marker stands 12 units south of the racer;
        // ToArray is what forces the four triggers to be created.
        new[] { new Vector3(160, 1, -92), new Vector3(180, 1, -92), new Vector3(180, 1, -112), new Vector3(160, 1, -112) }.Select((p, i) => Trigger("RacerTrigger" + (i + 1), track, p, new Vector3(4, 2, 4))).ToArray();
        map.enemiesArray = new[] { Allosaurus(map, holder, new Vector3(-60, 0, 0)) };
        // This looks up the child created under that exact name in Allosaurus, so renaming either
        // side makes Find return null and this line throw.
        map.enemiesArrayHB = map.enemiesArray.Select(a => a.transform.Find("HealthBarHolder").gameObject).ToArray();
    }

    /// <summary>An inactive root whose children are prefabs: never live themselves, cloned live.</summary>
    static Transform Holder(string name)
    {
        var h = Obj(name);
        // Children inherit the inactive state, so scripts on them do not run.
        h.SetActive(false);
        return h.transform;
    }
    static BoxCollider Box(GameObject g, Vector3 size, bool trigger)
    {
        var b = Add<BoxCollider>(g);
        b.size = size;
        b.isTrigger = trigger;
        return b;
    }
    /// <summary>
    /// Walls get solid boxes and Trigger gets trigger boxes; size is in local units, while position
    /// is in world space.
    /// </summary>
    static GameObject Wall(string name, Vector3 at, Vector3 size) { var w = Obj(name, null, at); Box(w, size, false); return w; }
    static GameObject Trigger(string name, Transform parent, Vector3 at, Vector3 size) { var t = Obj(name, parent, at); Box(t, size, true); return t; }
    /// <summary>A prefab effect that removes itself after `seconds`.</summary>
    static GameObject Effect(string name, Transform holder, float seconds)
    {
        var e = Obj(name, holder);
        Add<TimedObjectDestructor>(e).timeOut = seconds;
        return e;
    }
    static GameObject CatapultArm(GameObject catapult, string name)
    {
        // The arm sits at its catapult's own position as a child of it, carrying an Animation that
        // starts without clips.
        var arm = Obj(name, catapult.transform, catapult.transform.position);
        Add<Animation>(arm);
        return arm;
    }
    static GameObject Launch(GameObject catapult, string name)
    {
        var l = Trigger(name, catapult.transform, catapult.transform.position, new Vector3(7, 2, 10));
        // The launch trigger is created switched off.
        l.collider.enabled = false;
        return l;
    }

    /// <summary>The raptor others see and the one the player steers (PlayerScriptNetwork), with what it reads.</summary>
    static GameObject RaptorPrefab(Transform holder)
    {
        var r = Obj("Player", holder);
        r.tag = "Player";
        Add<Shown>(r); // each raptor on the screen: the player's own and the copies of the others'
        var cc = Add<CharacterController>(r);
        cc.center = new Vector3(0, 1, 0);
        Add<Animation>(r);
        // The NetworkView observes the transform, so the raptor's position and rotation are what
        // it syncs.
        Add<NetworkView>(r).observed = r.transform;
        var psn = Add<PlayerScriptNetwork>(r);
        var mesh = Obj("RaptorMesh", r.transform);
        Add<SkinnedMeshRenderer>(mesh);
        psn.raptorMesh = mesh;
        psn.featherObjs = new[] { "Feathers", "BackFeathers" }.Select(n => { var f = Obj(n, r.transform); Add<MeshRenderer>(f); return f; }).ToArray();
        // Four body skins, four feather materials and four hidden hats, indexed 0 to 3.
        psn.skins = Enumerable.Range(0, 4).Select(i => new Material { name = "RaptorSkin" + i }).ToArray();
        psn.featherMs = Enumerable.Range(0, 4).Select(i => new Material { name = "Feathers" + i }).ToArray();
        psn.heads = Enumerable.Range(0, 4).Select(i => { var h = Obj("Hat" + i, r.transform); h.SetActive(false); return h; }).ToArray();
        // Nine text materials, in the order the colour list gives them.
        psn.textColour = new[] { "red", "white", "black", "blue", "yellow", "green", "purple", "pink", "orange" }.Select(c => new Material { name = "3DTextShader" + c }).ToArray();
        TextMesh Text(string name, bool shown)
        {
            // The player sits at the origin under the origin-based holder, so text appears three
            // units above the raptor.
            var t = Obj(name, r.transform, new Vector3(0, 3, 0));
            Add<MeshRenderer>(t).enabled = shown;
            return Add<TextMesh>(t);
        }
        psn.textName = Text("NameText", true);
        psn.textName.gameObject.tag = "Name";
        psn.textNumber = Text("NumberText", false);
        var bite = Obj("TriggerRaptorBite", r.transform);
        // The bite box is 6 by 2 by 6, shifted 0.5 forward; it is disabled together with the eat
        // box, so neither detects anything until a script enables it.
        Box(bite, new Vector3(6, 2, 6), true).center = new Vector3(0, 1, 0.5f);
        bite.collider.enabled = false;
        var corpse = Obj("TriggerEat", r.transform);
        Box(corpse, new Vector3(2, 2, 3), true).center = new Vector3(0, 1, 0);
        corpse.collider.enabled = false;
        // The order is fixed: index 0 is the bite, index 1 is the eat box.
        psn.colliders = new Collider[] { bite.collider, corpse.collider };
        // Eight empty GUITexture slots.
        psn.guiTextures = new GUITexture[8];
        GameObject S(string name) { return Sound(name, r.transform); }
        GameObject Off(GameObject g) { g.SetActive(false); return g; }
        var splash = Obj("Splash", r.transform);
        Add<ParticleEmitter>(splash).emit = false;
        var fire = Obj("Fire", r.transform);
        Add<ParticleSystem>(fire).enableEmission = false;
        // There are 33 fixed slots followed by Special1 to 8 at indices 33 to 40; indices 1, 2,
        // 13, 19 and 20 are null, and the Blood, Bones and Celebrate effects go under the holder
        // rather than on the raptor.
        psn.gameObjects = new[]
        {
            S("Footsteps"), null, null, S("Eat1"), S("Eat2"), S("Eat3"), S("Eat4"), S("Bite"), S("Jump"), S("Lap"),
            S("WaterSteps"), splash, Effect("Blood", holder, 1), null, S("Hurt"), Off(Obj("Egg", r.transform)), S("NestSound"), S("FireSound"), S("Protection"), null,
            null, fire, Effect("Bones", holder, 30), S("EatRemote1"), S("EatRemote2"), S("EatRemote3"), S("EatRemote4"), S("JumpRemote"), S("BiteRemote"), S("EggRemote"),
            S("IceCrystals"), Effect("Celebrate", holder, 3), S("TriggerSoundSound"),
        }.Concat(Enumerable.Range(1, 8).Select(i => Off(Obj("Special" + i, r.transform)))).ToArray();
        return r;
    }

    /// <summary>A coconut tree a headbutt shakes: two coconuts fall (extrasNetwork) and grow back.</summary>
    static void CoconutTree(MapController map)
    {
        var tree = Obj("CoconutTree", null, new Vector3(21.5f, 0, 31.5f));
        // The headbutt trigger is one unit above the tree base at (21.5, 0, 31.5), in the east
        // corner.
        var hit = Trigger("Coconut", tree.transform, tree.transform.position + Vector3.up, new Vector3(5, 2, 5));
        Add<AudioSource>(hit).clip = new AudioClip { name = "headbutt" };
        Add<NetworkView>(hit);
        var extras = Add<extrasNetwork>(hit);
        GameObject Nut(string name, float x)
        {
            var n = Obj(name, tree.transform, tree.transform.position + new Vector3(x, 6, 0));
            Add<SphereCollider>(n).radius = 0.3f;
            // Kinematic rigidbodies are not moved by physics, so the coconuts hang six units up
            // until a script changes that.
            Add<Rigidbody>(n).isKinematic = true;
            return n;
        }
        var palm = Obj("Palm", tree.transform, tree.transform.position);
        Add<Animation>(palm);
        // Slots 0 and 1 are the coconuts, slot 2 the palm, slot 3 the drop sound.
        extras.objectArray = new[] { Nut("CoconutA", -0.5f), Nut("CoconutB", 0.5f), palm, Sound("CoconutDrop", tree.transform) };
        extras.collidersArray = new[] { hit.collider };
        // Two slots, as many as there are coconuts in objectArray.
        extras.posArray = new Vector3[2];
        extras.rotArray = new Vector3[2];
        extras.mapController = map;
    }

    /// <summary>The Allosaurus the host runs (EnemyAIAllosaurus), with its health bar over it.</summary>
    static GameObject Allosaurus(MapController map, Transform holder, Vector3 at)
    {
        var a = Obj("Allosaurus", null, at);
        var cc = Add<CharacterController>(a);
        // With center 1.5 and height 3, the capsule spans y 0 to 3, so it stands on its origin.
        cc.radius = 1; cc.height = 3; cc.center = new Vector3(0, 1.5f, 0);
        Add<NetworkView>(a).observed = a.transform;
        Add<Shown>(a);
        var ai = Add<EnemyAIAllosaurus>(a);
        ai.character = cc;
        ai.mapController = map;
        // 40 health and a 30-unit hunt range; from x = -60 that range reaches x = -30, just west
        // of the walls' west end.
        ai.healthAmount = 40;
        ai.huntRange = 30;
        var model = Obj("AllosaurusModel", a.transform, at);
        Add<Animation>(model);
        Add<SkinnedMeshRenderer>(model);
        ai.animationObj = model;
        // One model serves as both the animation source and the mesh.
        ai.meshObj = model;
        // Index 0 is the Sight point two units up; indices 1 to 8 are the sounds, in list order.
        ai.objArray = new[] { Obj("Sight", a.transform, at + new Vector3(0, 2, 0)).transform }
            .Concat(new[] { "Step", "Breath", "Attack1", "Attack2", "Hit1", "Hit2", "Bellow", "Die" }.Select(n => Sound("Allosaurus" + n, a.transform).transform)).ToArray();
        ai.mouth = Obj("Mouth", a.transform, at + new Vector3(0, 2, 1.5f)).transform;
        var bar = Obj("HealthBarHolder", a.transform, at + new Vector3(0, 4, 0));
        ai.HealthBar = Obj("HealthBar", bar.transform, bar.transform.position);
        ai.featherObjs = new[] { Obj("AllosaurusFeathers", a.transform, at) };
        var eat = Obj("TriggerEat", a.transform, at);
        var eatBox = Box(eat, new Vector3(4, 2, 4), true);
        eatBox.center = new Vector3(0, 1, 0);
        // The eat box starts disabled.
        eatBox.enabled = false;
        ai.eatCollider = eatBox;
        // Both effects go under the inactive holder; the bones last 30 seconds and the spray 1
        // second.
        ai.deathObj = Effect("AllosaurusBones", holder, 30);
        ai.hitObj = Effect("BloodSpray", holder, 1);
        return a;
    }
}
