/*
 * Sets the map controller's server flag when loaded and again 3 seconds after start, when it also
 * activates a stored object. spawnPlayer creates a networked copy of the player prefab at a random
 * spot and facing around this object.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class spawner : MonoBehaviour
{
    public GameObject playerPrefab2;
    public Transform playerPrefab;
    private Vector3 position;
    private Quaternion rotation;
    private int amount;
    public MapController mapController;
    
    
    public virtual void spawnPlayer()
    {
        amount++;
        // Integer overload, so the maximum is excluded and the offset is 0 to 4. A value of 0
        // spawns exactly on this object's X and Z.
        int value = Random.Range(
            0,
            5);
        // Float ranges around this object. With value 3 and this object at x 10, X falls between 7
        // and 13. Height is always 0.
        position = new Vector3(Random.Range(transform.position.x - value, transform.position.x + value), 0, Random.Range(transform.position.z - value, transform.position.z + value));
        // Integer overload, so the facing is a whole degree from 0 to 359.
        rotation = Quaternion.Euler(0, Random.Range(0, 360), 0);
        // The final argument is the network group the spawned object belongs to.
        Network.Instantiate(playerPrefab, position, rotation, 1);
        return;
    }
    
    public virtual void Awake()
    {
        mapController.IsServer = true;
    }
    
    public virtual IEnumerator Start()
    {
        // The flag is set again and the object is shown only after this 3-second wait.
        yield return new WaitForSeconds(3);
        mapController.IsServer = true;
        playerPrefab2.SetActive(true);
        yield break;
    }
    
    public virtual void Main()
    {
    }
}
