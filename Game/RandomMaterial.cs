/*
 * Assigns a random material from the list to the renderer on start.
 */
using UnityEngine;

[System.Serializable]
public class randomMaterial : MonoBehaviour {
	
	public Material[] materials;
	
	
	// Use this for initialization
	public virtual void Start () {
		// Integer Range excludes the max, keeping i a valid index.
		int i = Random.Range( 0, materials.Length );
		renderer.material = materials[i];
	}
	
	public virtual void Main () {
	
	}
}
