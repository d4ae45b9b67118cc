// Stand-in for the engine's standard touch pad (outside code, not the original): a GUITexture
// that follows touches inside its rect. The Host gives no touches, so it stays up.
using UnityEngine;

public class Joystick : MonoBehaviour
{
    public Vector2 position;
    public int tapCount;
    int finger = -1;

    public virtual bool IsFingerDown() { return finger != -1; }

    public virtual void Update()
    {
        var pad = guiTexture;
        finger = -1;
        position = Vector2.zero;
        for (int i = 0; i < Input.touchCount; i++)
        {
            var touch = Input.GetTouch(i);
            if (pad == null || !pad.HitTest(touch.position)) continue;
            finger = touch.fingerId;
            tapCount = touch.tapCount;
            var r = pad.GetScreenRect();
            position = new Vector2((touch.position.x - r.x) / r.width * 2 - 1, (touch.position.y - r.y) / r.height * 2 - 1);
        }
        if (finger == -1) tapCount = 0;
    }
}
