// The DNA shop (J10) and what it changes in the Hub: the bought furniture that keeps where it was
// pushed (J11), and the hat, skin and pet on the raptor.
using System.Linq;
using UnityEngine;

public static partial class Scenes
{
    /// <summary>Items 1-9 in the shop's order; ObjectPositionSaver knows them by these names.</summary>
    static readonly string[] furnitureNames = { "Fruit", "Chair", "Lamp", "Table", "Vending", "Meat", "Campfire", "Pokeball", "Pineapple" };

    /// <summary>Index 0 is no skin; 1-9 are the skins of items 19-27 (staticV.skin).</summary>
    static Material[] SkinMaterials() { return Enumerable.Range(0, 10).Select(i => i == 0 ? null : new Material { name = "Skin" + i }).ToArray(); }

    static GameObject Seen(GameObject g, bool active)
    {
        Add<SeenByHost>(g);
        g.SetActive(active);
        return g;
    }

    // ---- the shop scene ----
    static void DNAShop()
    {
        var shopObj = Obj("DNAShop");
        Add<AudioSource>(shopObj).clip = new AudioClip { name = "click" };
        var shop = Add<DNAShop>(shopObj);
        shop.customSkin = Skin("labelText", null, null, null, null, null, null, null, "labelTextBlack");
        shop.buttonSound = Sound("buttonSound", shopObj.transform);
        shop.portalSound = Sound("portalSound", shopObj.transform);
        shop.HelpPanel = Obj("HelpPanel", shopObj.transform);
        shop.HelpPanel.SetActive(false);
        // The previews: 0 is never shown, 1-9 furniture, 10-18 hats, 19-27 the pets of items 28-36.
        shop.itemOBJs = Obj("Items");
        shop.itemObjects = Enumerable.Range(0, 28).Select(i => Seen(Obj(i == 0 ? "Item0" : i <= 9 ? furnitureNames[i - 1] : i <= 18 ? "Hat" + (i - 9) : "Pet" + (i - 18), shop.itemOBJs.transform), false)).ToArray();
        shop.itemMaterials = SkinMaterials();
        // The raptor shown for skins, with its feathers. The scene gives the feathers to the shop as
        // its inspector would: the tag lookup in Start finds none once setItem has hidden the body.
        shop.raptorBody = Obj("RaptorBody");
        shop.raptorMesh = Obj("RaptorMesh", shop.raptorBody.transform);
        Add<SkinnedMeshRenderer>(shop.raptorMesh).material = new Material { name = "Raptor" };
        Add<SeenByHost>(shop.raptorMesh);
        var feathers = Seen(Obj("Feathers", shop.raptorBody.transform), true);
        feathers.tag = "Feathers";
        shop.featherArray = new[] { feathers };
        shop.featherMaterial = new Material { name = "Feathers" };
        shop.raptorBody.SetActive(false);
    }

    // ---- the Hub ----
    /// <summary>The nine pushable items near the raptor, hidden until DNAShopManager shows the bought ones.</summary>
    static void Hub_Furniture()
    {
        var furniture = Obj("Furniture");
        for (int i = 0; i < furnitureNames.Length; i++)
        {
            var spot = new Vector3(-3 - 2.5f * (i % 3), 0.5f, -3 - 2.5f * (i / 3));
            var item = Obj(furnitureNames[i], furniture.transform, spot);
            item.tag = "Push";
            Add<BoxCollider>(item);
            Add<Rigidbody>(item);
            Add<ObjectPositionSaver>(item).origionalTransform = spot;
            Seen(item, false);
        }
    }

    /// <summary>DNAShopManager with the furniture (slot 0 is none).</summary>
    static void Hub_Shop()
    {
        var furniture = GameObject.Find("Furniture").transform.Cast<Transform>().Select(t => t.gameObject);
        Add<DNAShopManager>(Obj("DNAShopManager")).itemObjects = new GameObject[] { null }.Concat(furniture).ToArray();
    }

    /// <summary>
    /// What OnScreenNotify.Start puts on the raptor by staticV.head, skin and pet (index 0 is none):
    /// hats Hat1-Hat9 on it, skins Skin1-Skin9 for its mesh "RaptorMesh", pets Pet1-Pet9 that follow it.
    /// </summary>
    public static void Dress(GameObject raptor)
    {
        var notify = (OnScreenNotify)raptor.GetComponent(typeof(OnScreenNotify));
        var at = raptor.transform.position;
        notify.raptorMesh = Obj("RaptorMesh", raptor.transform, at);
        Add<SkinnedMeshRenderer>(notify.raptorMesh).material = new Material { name = "Raptor" };
        Add<SeenByHost>(notify.raptorMesh);
        notify.skins = SkinMaterials();
        notify.heads = Enumerable.Range(0, 10).Select(i => i == 0 ? null : Seen(Obj("Hat" + i, raptor.transform, at + Vector3.up * 1.5f), false)).ToArray();
        notify.pets = Enumerable.Range(0, 10).Select(i =>
        {
            if (i == 0) return null;
            var pet = Obj("Pet" + i, null, at + new Vector3(1, 2, -1));
            Add<PetFollow>(pet).target = raptor.transform;
            return Seen(pet, false);
        }).ToArray();
    }
}

/// <summary>
/// The Host's eye on a placeholder: logs when it comes into view or goes, what it wears, and where
/// it comes to rest when it moves by itself (pushed furniture, a following pet).
/// </summary>
public class SeenByHost : MonoBehaviour
{
    Material worn;
    Vector3 last, restsAt;
    void OnEnable()
    {
        worn = renderer ? renderer.material : null;
        last = restsAt = transform.position;
        Engine.Log("Shows " + name + (transform.parent ? " on " + transform.root.name : "") + " at " + transform.position + (worn ? " wearing " + worn.name : ""));
    }
    void OnDisable() { Engine.Log("Hides " + name); }
    void LateUpdate()
    {
        if (renderer && renderer.material != worn) { worn = renderer.material; Engine.Log(name + " now wears " + worn.name); }
        if (!rigidbody && !GetComponent(typeof(PetFollow))) return;
        var at = transform.position;
        if ((at - last).magnitude < 1e-3f && (at - restsAt).magnitude > 0.05f) { restsAt = at; Engine.Log(name + " rests at " + at); }
        last = at;
    }
}
