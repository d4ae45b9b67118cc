/*
 * Applies the saved customisation indices from staticV on start; index 0 keeps the default look,
 * and a pet is shown only when more than one pet entry exists.
 */
using UnityEngine;

[System.Serializable]
public class SetCustomisation : MonoBehaviour {
    public GameObject[] heads;
    public Material[] skins;
    public GameObject[] pets;
    public GameObject raptorMesh;

    // Use this for initialization 
    
	public void Start () {
        if (staticV.head != 0) heads[staticV.head].SetActive(true);
        if (staticV.skin != 0)     raptorMesh.renderer.material = skins[staticV.skin];
        if (staticV.pet != 0 && pets.Length > 1) pets[staticV.pet].SetActive(true);
	}
}
