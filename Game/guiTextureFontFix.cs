/*
 * Once, in Awake, resizes or repositions this object's GUITexture, or resizes its GUIText font,
 * for screens other than 480x320. The scale factors are taken at construction, and justHeight
 * selects which rect fields get which factor.
 */
using UnityEngine;

[System.Serializable]
public class guiTextureFontFix : MonoBehaviour {
    public virtual void Main() {
    }
    
    float widthScale;
    float heightScale;
    /// <summary>
    /// 0 scales size by width and height, and 1 and 7 keep aspect by using heightScale for size. 2
    /// scales font size, 3 moves position by height, 4 moves position by width, and 5 moves x by
    /// width and y by height. 6 scales size by width only. Other values do nothing.
    /// </summary>
    public int justHeight;

    public guiTextureFontFix() {
        widthScale = Screen.width / 480f;
        heightScale = Screen.height / 320f;
    }

    // Unity calls this method.

    public virtual void Awake() {
        // Rect is a struct, so each change is a copy, an edit and a write back to pixelInset.
        Rect inset;
        // On a 960x480 screen, widthScale is 2 and heightScale 1.5. Here a 100x50 inset becomes
        // 150x75, while mode 0 would give 200x75.
        if (this.justHeight == 1) {
            inset = this.guiTexture.pixelInset;
            inset.width = inset.width * heightScale;
            this.guiTexture.pixelInset = inset;
            inset = this.guiTexture.pixelInset;
            inset.height = inset.height * heightScale;
            this.guiTexture.pixelInset = inset;
        } else if (this.justHeight == 0) {
            inset = this.guiTexture.pixelInset;
            inset.width = inset.width * widthScale;
            this.guiTexture.pixelInset = inset;
            inset = this.guiTexture.pixelInset;
            inset.height = inset.height * heightScale;
            this.guiTexture.pixelInset = inset;
        } else if (this.justHeight == 2) {
            // The result is truncated to an int; a size of 20 on a 480 px tall screen becomes 30.
            this.guiText.fontSize = (int) (this.guiText.fontSize * heightScale);
        } else if (this.justHeight == 3) {
            inset = this.guiTexture.pixelInset;
            inset.x = inset.x * heightScale;
            this.guiTexture.pixelInset = inset;
            inset = this.guiTexture.pixelInset;
            inset.y = inset.y * heightScale;
            this.guiTexture.pixelInset = inset;
        } else if (this.justHeight == 4) {
            inset = this.guiTexture.pixelInset;
            inset.x = inset.x * widthScale;
            this.guiTexture.pixelInset = inset;
            inset = this.guiTexture.pixelInset;
            inset.y = inset.y * widthScale;
            this.guiTexture.pixelInset = inset;
        } else if (this.justHeight == 5) {
            inset = this.guiTexture.pixelInset;
            inset.x = inset.x * widthScale;
            this.guiTexture.pixelInset = inset;
            inset = this.guiTexture.pixelInset;
            inset.y = inset.y * heightScale;
            this.guiTexture.pixelInset = inset;
        } else if (this.justHeight == 6) {
            inset = this.guiTexture.pixelInset;
            inset.width = inset.width * widthScale;
            this.guiTexture.pixelInset = inset;
            inset = this.guiTexture.pixelInset;
            inset.height = inset.height * widthScale;
            this.guiTexture.pixelInset = inset;
        } else if (this.justHeight == 7) {
            // Mode 7 combines modes 1 and 3, scaling both size and position by height.
            inset = this.guiTexture.pixelInset;
            inset.width = inset.width * heightScale;
            this.guiTexture.pixelInset = inset;
            inset = this.guiTexture.pixelInset;
            inset.height = inset.height * heightScale;
            this.guiTexture.pixelInset = inset;
            inset = this.guiTexture.pixelInset;
            inset.x = inset.x * heightScale;
            this.guiTexture.pixelInset = inset;
            inset = this.guiTexture.pixelInset;
            inset.y = inset.y * heightScale;
            this.guiTexture.pixelInset = inset;
        }
    }
}
