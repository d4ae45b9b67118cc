// The Host's scene parts for the jobs that talk to the servers: the score board (J12) and the
// lobby's news image (J26).
using UnityEngine;

public static partial class Scenes
{
    /// <summary>
    /// The score board in the Hub, which its "hub" button reloads: a Scores trigger at x = -12.
    /// </summary>
    static void Hub_ScoreBoard()
    {
        var board = Obj("ScoreBoard", null, new Vector3(-12, 1, 0));
        var box = Add<BoxCollider>(board);
        box.isTrigger = true;
        box.size = new Vector3(4, 4, 4);
        var scores = Add<Scores>(board);
        scores.customSkin = Skin();
        scores.portalSound = Sound("portalSound", board.transform);
    }

    /// <summary>
    /// The news image beside the lobby (Hub, Hub2): NewsurlRender loads it into its GUITexture's
    /// texture, which the lobby's "news" box shows, one texture shared as in the editor; the
    /// GUITexture itself is not drawn.
    /// </summary>
    static void Hub_News()
    {
        var news = Picture("News", null, false);
        Add<NewsurlRender>(news.gameObject);
        var lobby = (MultiplayerMenu)GameObject.Find("MultiplayerMenu").GetComponent(typeof(MultiplayerMenu));
        lobby.customSkin.GetStyle("news").normal.background = (Texture2D)news.texture;
    }
    static void Hub2_News() { Hub_News(); }
}
