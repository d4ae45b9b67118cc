/*
 * Scatters randomly chosen prefabs over a square area when the scene starts. Each one is dropped
 * onto a surface found by a downward raycast and parented under this object. The flags are checked
 * in order: spawnOnAnything, spawnFloor, spawnWater, then floor-or-water. Misses are retried, so
 * the loop runs until numToSpawn placements succeed.
 */
using UnityEngine;

[System.Serializable]
public class SpawnMapParts : MonoBehaviour {
    public GameObject[] partsToUse;
    public int numToSpawn = 10;
    public int areaToSpawn = 80;
    public float areaHeight;
    public float xRotation;
    public bool spawnOnAnything;
    public bool spawnFloor;
    public bool spawnWater;

    private Vector3 position;
    private Quaternion rotation;
    private int PieceNumber;
    private int spawned = 0;
    private GameObject CurrentPiece;
    private Vector3 spawnPoint;
	// Use this for initialization
    
	public void Start () {
        
        // Only successful placements increase spawned, so a failed raycast just starts another
        // attempt.
        while (spawned < numToSpawn)
        {
            // With int arguments Random.Range excludes the maximum, so for areaToSpawn 80 both x
            // and z fall in -80 to 79. The ray starts at world height areaHeight.
            position = new Vector3(Random.Range(-areaToSpawn,areaToSpawn), areaHeight, Random.Range(-areaToSpawn, areaToSpawn));
            // The random yaw is a whole number of degrees from 0 to 359, with a fixed tilt of
            // xRotation.
            rotation = Quaternion.Euler(xRotation, Random.Range(0, 360), 0);
            PieceNumber = Random.Range(0,partsToUse.Length);
            // The prefab is picked again every attempt, because the previous attempt may have
            // replaced CurrentPiece with an instance.
            CurrentPiece = partsToUse[PieceNumber];
            
            
            RaycastHit hit = new RaycastHit();
            // Down is taken relative to this object's rotation, so a tilted spawner casts at an
            // angle.
            Vector3 down = transform.TransformDirection(-Vector3.up);

            if (spawnOnAnything)
            {
                // Only surfaces within 50 units along the ray are found.
                if (Physics.Raycast(position, down, out hit, 50))
                {
                    // The piece sits areaHeight above the hit, so with areaHeight 2 and a hit at y
                    // 0.5 it spawns at y 2.5.
                    spawnPoint = new Vector3(position.x, hit.point.y + areaHeight, position.z);

                    CurrentPiece = (GameObject)Instantiate(CurrentPiece, spawnPoint, rotation);
                    CurrentPiece.transform.parent = transform;
                    spawned++;
                }
            }

            else if (spawnFloor)
            {
                
                // Requires the hit object to be named exactly Floor.
                if (Physics.Raycast(position, down, out hit, 50) && hit.transform.gameObject.name == "Floor")
                {
                    spawnPoint = new Vector3(position.x, hit.point.y + areaHeight, position.z);
                    
                    CurrentPiece = (GameObject)Instantiate(CurrentPiece, spawnPoint, rotation);
                    CurrentPiece.transform.parent = transform;
                    spawned++;
                }

            
            }

            else if (spawnWater)
            {
                
                // Requires the hit object to be named exactly Water.
                if (Physics.Raycast(position, down, out hit, 50) && hit.transform.gameObject.name == "Water")
                {
                    spawnPoint = new Vector3(position.x, hit.point.y + areaHeight, position.z);
                    
                    CurrentPiece = (GameObject)Instantiate(CurrentPiece, spawnPoint, rotation);
                    CurrentPiece.transform.parent = transform;
                    spawned++;
                }



            }
            else 
                
                if (Physics.Raycast(position, down, out hit, 50))
                if (hit.transform.gameObject.name == "Floor" || hit.transform.gameObject.name == "Water")
                {
                    // Used when no flag is set; a hit on either Floor or Water is accepted.
                    spawnPoint = new Vector3(position.x, hit.point.y + areaHeight, position.z);

                    CurrentPiece = (GameObject)Instantiate(CurrentPiece, spawnPoint, rotation);
                    CurrentPiece.transform.parent = transform;
                    spawned++;
                }
            

        }


        
	}
}
