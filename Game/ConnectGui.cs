/*
 * Holds inspector references to a spawner, map controller and enemy.
 */
using UnityEngine;

[System.Serializable]
public class ConnectGui : MonoBehaviour {
    public NetworkSpawnPlayer networkSpawnPlayer;
    public MapController mapController;
    public GameObject enemyAI;
}
