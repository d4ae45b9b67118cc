/*
 * Every five seconds, after a one second delay, swaps material slot 1 of this renderer for a
 * random entry of materials.
 */
using UnityEngine;

[System.Serializable]
public class cctv : MonoBehaviour {
    public virtual void Main() {
    }
    
    public Material[] materials;

    public virtual void Start() {
        this.InvokeRepeating("cycle", 1, 5);
    }

    public virtual void cycle() {
        // Integer Random.Range excludes its upper bound, so roll is 1..20. A roll of 1, a 1 in 20
        // chance, picks from materials 4..7; otherwise 0..3 is used, so at least eight materials
        // are needed.
        int roll = Random.Range(1, 21);
        int index = Random.Range(0, 4);
        var current = this.renderer.sharedMaterials;
        if (roll == 1) {
            current[1] = this.materials[index + 4];
        } else {
            current[1] = this.materials[index];
        }
        // The array is assigned back so the changed slot is applied to the renderer.
        this.renderer.sharedMaterials = current;
    }
}
