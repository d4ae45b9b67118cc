/*
 * Behaves in one of three modes picked by the @event field, which Start and OnCollisionEnter both
 * branch on. Mode 1 launches the object forward with a random force and enables collider1 after a
 * delay; its first qualifying collision spawns an explosion and starts the shrink coroutine. Mode
 * 2 steps a material's vertical texture offset through a fixed sequence and then destroys the
 * object. Mode 3 does nothing.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class Collisions : MonoBehaviour {
    public Transform explosionPrefab;
    public Collider collider1;
    public Material mat;
    private float shrinkAmount = 0.1f;
    /// <summary>
    /// Set on the first qualifying collision, so later collisions spawn no explosions and start no
    /// extra shrink coroutines.
    /// </summary>
    private bool hasCollided = false;
    public int @event = 1;
    
    public IEnumerator Start() {
        if (@event == 1) {
            // The integer overload excludes its maximum, so the force ranges from 7000 to 14999.
            var randAmount = Random.Range(7000, 15000);
            rigidbody.AddForce(transform.forward * randAmount);
            // Weaker launches wait longer before the collider turns on. For example, 8000 waits
            // one second and 12000 waits half a second.
            if (randAmount < 10000) yield return new WaitForSeconds(1);
            else yield return new WaitForSeconds(0.5f);
            collider1.enabled = true;
        }
        else if (@event == 2) {
            Vector2 offset;
            yield return new WaitForSeconds(0.1f);
            // Each step reads the whole offset and changes only y, so x is kept. The waits add up
            // to 0.1 + 7 × 0.05 = 0.45 seconds before Destroy.
            offset = mat.mainTextureOffset;
            offset.y = 0.5f;
            mat.mainTextureOffset = offset;
            yield return new WaitForSeconds(0.05f);
            offset = mat.mainTextureOffset;
            offset.y = 0.75f;
            mat.mainTextureOffset = offset;
            yield return new WaitForSeconds(0.05f);
            offset = mat.mainTextureOffset;
            offset.y = 0;
            mat.mainTextureOffset = offset;
            yield return new WaitForSeconds(0.05f);
            offset = mat.mainTextureOffset;
            offset.y = 0.5f;
            mat.mainTextureOffset = offset;
            yield return new WaitForSeconds(0.05f);
            offset = mat.mainTextureOffset;
            offset.y = 0.75f;
            mat.mainTextureOffset = offset;
            yield return new WaitForSeconds(0.05f);
            offset = mat.mainTextureOffset;
            offset.y = 0f;
            mat.mainTextureOffset = offset;
            yield return new WaitForSeconds(0.05f);
            offset = mat.mainTextureOffset;
            offset.y = 0.25f;
            mat.mainTextureOffset = offset;
            yield return new WaitForSeconds(0.05f);
            Destroy(gameObject);
        }
        else if (@event == 3) {
            
        }
    }
    
    public void OnCollisionEnter(Collision other) {
        if (@event == 1) {
            // Hits on objects named exactly "Meteor(Clone)" are ignored and do not set
            // hasCollided.
            if (!hasCollided && other.gameObject.name != "Meteor(Clone)") {
                hasCollided = true;
                ContactPoint contact = other.contacts[0];
                // Orients the explosion so its up axis follows the surface normal at the first
                // contact point.
                Quaternion rotation = Quaternion.FromToRotation(Vector3.up, contact.normal);
                Vector3 position = contact.point;
                Instantiate(explosionPrefab, position, rotation);
                if (other.gameObject.name == "Player(Clone)Mine") shrinkAmount = 0.8f;
                else shrinkAmount = 0.1f;
                StartCoroutine(shrink());
            }
        }
        else if (@event == 3) {
            
        }
    }
    
    public IEnumerator shrink() {
        // Gravity is enabled so the object falls while it shrinks.
        rigidbody.useGravity = true;
        Vector3 scale;
        // Only x is tested, and each pass subtracts shrinkAmount twice per axis. With 0.1, a scale
        // of 1.0 drops 0.2 every 0.1 seconds. With 0.8, a single pass takes it to -0.6.
        while (transform.localScale.x > 0.1f) {
            scale = transform.localScale;
            scale.x = transform.localScale.x - shrinkAmount;
            transform.localScale = scale;
            scale = transform.localScale;
            scale.y = transform.localScale.y - shrinkAmount;
            transform.localScale = scale;
            scale = transform.localScale;
            scale.z = transform.localScale.z - shrinkAmount;
            transform.localScale = scale;
            scale = transform.localScale;
            scale.x = transform.localScale.x - shrinkAmount;
            transform.localScale = scale;
            scale = transform.localScale;
            scale.y = transform.localScale.y - shrinkAmount;
            transform.localScale = scale;
            scale = transform.localScale;
            scale.z = transform.localScale.z - shrinkAmount;
            transform.localScale = scale;
            yield return new WaitForSeconds(0.1f);
        }
        Destroy(gameObject);
    }
}
