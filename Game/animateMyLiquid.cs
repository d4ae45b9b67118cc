/*
 * Scrolls the main texture of up to four materials a little each physics step, making liquid look
 * animated. All of them share one offset, which wraps back to 0 at 1.
 */
using UnityEngine;

[System.Serializable]
public class animateMyLiquid : MonoBehaviour {
    public virtual void Main() {
    }
    
    public Material mat;
    public Material mat2;
    public Material mat3;
    public Material mat4;
    float offset;
    // Unity calls this method.

    public virtual void FixedUpdate() {
        // At a 0.02 s fixed step this adds 0.01 per second, so one full cycle takes 100 seconds.
        offset = offset + 0.0002f;
        if (offset >= 1 || offset <= -1) {
            offset = 0;
        }
        Vector2 mainOffset = this.mat.mainTextureOffset;
        mainOffset.x = offset;
        this.mat.mainTextureOffset = mainOffset;
        mainOffset = this.mat.mainTextureOffset;
        mainOffset.y = offset;
        this.mat.mainTextureOffset = mainOffset;
        // Sets mat's final offset for this step to (-offset, offset).
        this.mat.SetTextureOffset("_MainTex", new Vector2(-offset, offset));
        // mat2 to mat4 are optional and skipped when unassigned. mat3 and mat4 scroll vertically
        // eight times faster.
        if (this.mat2) {
            this.mat2.SetTextureOffset("_MainTex", new Vector2(offset, -offset));
        }
        if (this.mat3) {
            this.mat3.SetTextureOffset("_MainTex", new Vector2(0, -offset * 8));
        }
        if (this.mat4) {
            this.mat4.SetTextureOffset("_MainTex", new Vector2(0, -offset * 8));
        }
    }
}
