/*
 * Waits destroyTime seconds, 2 unless set otherwise, then performs one action chosen by its flags:
 * destroy the parent, disable the collider, destroy itself, or play its audio. When
 * dontDestroyLoad is set, the object survives scene loads during the wait.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class WaitDestroyLoadHideParent : MonoBehaviour {
    public virtual void Main() {
    }
    
    public float destroyTime;
    public bool destroyParent;
    public bool destroy;
    public bool hideCollider;
    public bool dontDestroyLoad;
    public bool playSound;

    public WaitDestroyLoadHideParent() {
        this.destroyTime = 2;
    }

    public virtual IEnumerator Start() {
        if (this.dontDestroyLoad == true) {
            DontDestroyOnLoad(this.gameObject);
        }
        yield return new WaitForSeconds(this.destroyTime);
        // Only the first true flag in this order acts; for example, with both destroy and
        // playSound set, the object is destroyed and no sound plays.
        if (this.destroyParent == true) {
            Destroy(this.transform.parent.gameObject);
        } else if (this.hideCollider == true) {
            this.collider.enabled = false;
        } else if (this.destroy == true) {
            Destroy(this.gameObject);
        } else if (this.playSound == true) {
            this.audio.Play();
        }
    }
}
