// The effects and small behaviours (J24, J25, J26): each small component placed once where its code
// implies it belongs. Single-player effects stay at z <= -30. Objects marked Shown print their
// changing values on the screen.
using System.Linq;
using UnityEngine;

public static partial class Scenes
{
    /// <summary>An inactive holder: objects under it are templates that Instantiate copies active, as prefabs.</summary>
    static Transform EffectPrefabs() { var g = Obj("EffectPrefabs"); g.SetActive(false); return g.transform; }
    static GameObject MarkedObj(string name, Transform parent, Vector3 position) { var g = Obj(name, parent, position); Add<Shown>(g); return g; }
    static Material[] EffectMats(params string[] names) { return names.Select(n => new Material { name = n }).ToArray(); }

    // ---- the Hub: timed removal, mesh crumple, camera screen, random material, GUI scaling, scattered parts, switching on ----
    static void Hub_Effects()
    {
        var prefabs = EffectPrefabs();

        // TimedObjectDestructor: the smoke goes after 3 s, its ember (detached first) stays.
        var smoke = MarkedObj("Smoke", null, new Vector3(-9, 1, -35));
        var timed = Add<TimedObjectDestructor>(smoke);
        timed.timeOut = 3;
        timed.detachChildren = true;
        MarkedObj("Ember", smoke.transform, new Vector3(-9, 0.2f, -35));

        // WaitDestroyLoadHideParent: the fuse removes its crate after the default 2 s.
        var crate = MarkedObj("Crate", null, new Vector3(-6, 0.5f, -35));
        Add<WaitDestroyLoadHideParent>(Obj("Fuse", crate.transform, new Vector3(-6, 1.2f, -35))).destroyParent = true;

        // CrumpleMesh: a cube's eight corners moved by noise.
        var jelly = MarkedObj("Jelly", null, new Vector3(-3, 1, -35));
        Add<MeshFilter>(jelly).mesh.vertices = Enumerable.Range(0, 8).Select(i => new Vector3((i & 1) - 0.5f, ((i >> 1) & 1) - 0.5f, ((i >> 2) & 1) - 0.5f)).ToArray();
        Add<MeshRenderer>(jelly);
        Add<CrumpleMesh>(jelly);

        // cctv: the monitor's second material is its screen.
        var monitor = MarkedObj("Monitor", null, new Vector3(3, 2, -35));
        Add<MeshRenderer>(monitor).sharedMaterials = EffectMats("monitorFrame", "blank");
        Add<cctv>(monitor).materials = EffectMats("feed0", "feed1", "feed2", "feed3", "static0", "static1", "static2", "static3");

        // randomMaterial
        var boulder = MarkedObj("Boulder", null, new Vector3(6, 1, -35));
        Add<MeshRenderer>(boulder);
        Add<randomMaterial>(boulder).materials = EffectMats("sandstone", "granite", "basalt");

        // Other: the lamp is off until the switch's Start turns it on.
        var lamp = MarkedObj("Lamp", null, new Vector3(9, 3, -35));
        lamp.SetActive(false);
        Add<Other>(Obj("LampSwitch", null, new Vector3(9, 0, -35))).gameObjects = new[] { lamp };

        // guiTextureFontFix: one element for each mode, laid out for 480x320; mode 2 is a GUIText.
        for (int mode = 0; mode < 8; mode++)
        {
            GameObject gui;
            if (mode == 2) { gui = MarkedObj("GuiFix2", null, new Vector3(0.5f, 0.5f, 0)); var text = Add<GUIText>(gui); text.text = "Hub"; text.fontSize = 16; }
            else { gui = Picture("GuiFix" + mode).gameObject; Add<Shown>(gui); gui.guiTexture.pixelInset = new Rect(8, 16, 32, 24); }
            Add<guiTextureFontFix>(gui).justHeight = mode;
        }

        // SpawnMapParts: reeds scattered on the pond wherever a ray from above finds "Water".
        var pond = Obj("Water", null, new Vector3(0, -0.4f, -60));
        var surface = Add<BoxCollider>(pond);
        surface.size = new Vector3(20, 1, 20);
        surface.isTrigger = true;
        var spawn = Add<SpawnMapParts>(Obj("PondPlants", null, new Vector3(0, 0, -60)));
        spawn.partsToUse = new[] { MarkedObj("Reed", prefabs, Vector3.zero), MarkedObj("LilyPad", prefabs, Vector3.zero) };
        spawn.numToSpawn = 4;
        spawn.areaHeight = 0.5f;
        spawn.spawnWater = true;
    }

    // ---- the multiplayer world: its meteor and explosion, camera pivot and water shown; facing, idle when seen, sound trigger ----
    static void Multiplayer_Effects()
    {
        var opt = (OptionsNetwork)GameObject.Find("Options").GetComponent(typeof(OptionsNetwork));

        // Collisions: the meteor (OptionsNetwork.gameObjects[0]) leaves its explosion, a flip-book.
        var meteor = opt.gameObjects[0];
        Add<Shown>(meteor);
        var explosion = ((Collisions)meteor.GetComponent(typeof(Collisions))).explosionPrefab.gameObject;
        Add<Shown>(explosion);
        var sheet = EffectMats("explosionSheet")[0];
        Add<MeshRenderer>(explosion).sharedMaterials = new[] { sheet };
        var flip = Add<Collisions>(explosion);
        flip.@event = 2;
        flip.mat = sheet;

        // FollowTransformSte: the camera pivot (OptionsNetwork.fts); animateMyLiquid: the water (MapController.aml).
        Add<Shown>(opt.fts.gameObject);
        var water = opt.mapController.aml;
        water.mat.name = "water";
        Add<MeshRenderer>(water.gameObject).sharedMaterials = new[] { water.mat };
        Add<Shown>(water.gameObject);

        // FacePlayersCamera
        var sign = MarkedObj("Signpost", null, new Vector3(-3, 2, -60));
        Add<FacePlayersCamera>(sign);

        // RendererVisable: the model idles once the camera comes within sight of it.
        var model = MarkedObj("RaptorStatue", null, new Vector3(3, 0, -40));
        Add<MeshRenderer>(model);
        Add<Animation>(model);
        Add<RendererVisable>(model).animationObj = model;

        // Triggers: a roar when the raptor walks in.
        var zone = Obj("RoarZone", null, new Vector3(0, 1, -105));
        var area = Add<BoxCollider>(zone);
        area.size = new Vector3(6, 4, 2);
        area.isTrigger = true;
        Add<Triggers>(zone).obj = Sound("roar", zone.transform);
    }
}
