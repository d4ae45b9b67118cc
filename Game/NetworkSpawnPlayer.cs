/*
 * Spawns the player's networked prefab when the object starts. It picks one of the spawn locations
 * uniformly, offsets x and z by up to 10 units either way, keeps y, and gives a random yaw.
 * respawnPlayer computes a new position and rotation the same way and stores them in the public
 * fields.
 */
using UnityEngine;
using System.Runtime.Serialization.Formatters.Binary;
using System;
using UnityScript.Lang;
[System.Serializable]
public class NetworkSpawnPlayer : MonoBehaviour {
	public Transform playerPrefab;
	public Transform[] spawnLocations;
	public Vector3 position;
	public Quaternion rotation;
	private int randomNo;
	public NetworkSpawnPlayer(){
	}
	public virtual void Start() {
		spawnPlayer();
	}
	public virtual void spawnPlayer() {
		// Integer Range excludes its upper bound, so the index stays inside the array, and an
		// empty array makes the lookup throw.
		randomNo = UnityEngine.Random.Range(0, Extensions.get_length(spawnLocations));
		position = new Vector3(UnityEngine.Random.Range(spawnLocations[randomNo].position.x-10, spawnLocations[randomNo].position.x+10), spawnLocations[randomNo].position.y, UnityEngine.Random.Range(spawnLocations[randomNo].position.z-10, spawnLocations[randomNo].position.z+10));
		rotation = Quaternion.Euler(0, UnityEngine.Random.Range(0,360), 0);
		// The last argument puts the instantiate message in network group 1.
		Network.Instantiate(playerPrefab, position, rotation, 1);
	}
	public virtual void respawnPlayer() {
		int locationIndex = UnityEngine.Random.Range(0, Extensions.get_length(spawnLocations));
		position = new Vector3(UnityEngine.Random.Range(spawnLocations[locationIndex].position.x-10, spawnLocations[locationIndex].position.x+10), spawnLocations[locationIndex].position.y, UnityEngine.Random.Range(spawnLocations[locationIndex].position.z-10, spawnLocations[locationIndex].position.z+10));
		rotation = Quaternion.Euler(0, UnityEngine.Random.Range(0,360), 0);
	}
	public virtual void Main() {
	}
}
