/*
 * Each physics step rebuilds this object's mesh by offsetting every vertex of the first captured
 * copy with 3D Perlin noise. The noise is sampled at a position that slides with Time.time ×
 * speed, and scale sets how far each vertex moves.
 */
using UnityEngine;


[System.Serializable]
public class CrumpleMesh : MonoBehaviour
{


	public float scale = 1f;
	public float speed = 1f;
	public bool recalculateNormals = false;
	private Vector3[] baseVertices;
	
	private Perlin noise;
	
	public virtual void  Start (  )   {
		noise = new Perlin();
	}
	
	public virtual void  FixedUpdate (  )   {
		Mesh mesh = ((MeshFilter)GetComponent(typeof(MeshFilter))).mesh;
		// The base vertices are captured once, so each step starts from the undeformed shape and
		// the offsets do not build up.
		if ( baseVertices == null )
			baseVertices = mesh.vertices;
		Vector3[] vertices = new Vector3[baseVertices.Length];
		// A different constant for each axis makes x, y and z sample different parts of the noise,
		// so they do not move together.
		float coordOffsetX = Time.time*speed + 0.1365143f;
		float coordOffsetY = Time.time*speed + 1.21688f;
		float coordOffsetZ = Time.time*speed + 2.5564f;
		
		for ( int i = 0; i < vertices.Length; i++ )   {
			Vector3 vertex = baseVertices[i];
			vertex.x = vertex.x + (noise.Noise(coordOffsetX + vertex.x, coordOffsetX + vertex.y, coordOffsetX + vertex.z)*scale);
			vertex.y = vertex.y + (noise.Noise(coordOffsetY + vertex.x, coordOffsetY + vertex.y, coordOffsetY + vertex.z)*scale);
			vertex.z = vertex.z + (noise.Noise(coordOffsetZ + vertex.x, coordOffsetZ + vertex.y, coordOffsetZ + vertex.z)*scale);
			vertices[i] = vertex;
		}
		
		mesh.vertices  = vertices;
		
		if ( recalculateNormals )
			mesh.RecalculateNormals();
		
		// Bounds are recalculated after the vertices change so culling still matches the deformed
		// shape.
		mesh.RecalculateBounds();
	}
}
