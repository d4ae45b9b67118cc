/*
 * Keeps one object alive across scene loads to run a synchronized map change for a networked
 * session. On the server, LoadMap first clears buffered RPCs in groups 0 to 3. Then LoadMapRPC
 * runs on every peer with the next level prefix. It also sends a disconnected client back to a hub
 * scene and removes a departing player's RPCs and objects.
 */
using UnityEngine;
using System.Collections;
using System.Runtime.Serialization.Formatters.Binary;
[System.Serializable]
public class NetworkLevelLoad : MonoBehaviour {
	#region Private Vars
	private float widthScale;
	private float heightScale;
	private string level;
	private int lastLevelPrefix;
	#endregion
	public NetworkLevelLoad(){
		widthScale = Screen.width / 480f;
		heightScale = Screen.height / 320f;
		level = string.Empty;
	}
	public virtual void Awake() {
		DontDestroyOnLoad(this);
		networkView.group = 1;
	}
	public virtual void LoadMap() {
		if (Network.isServer) {
			Network.RemoveRPCsInGroup(0);
			Network.RemoveRPCsInGroup(1);
			Network.RemoveRPCsInGroup(2);
			Network.RemoveRPCsInGroup(3);
		}
		// AllBuffered makes peers that join later replay the load, and the prefix goes from
		// lastLevelPrefix to one more, e.g. 3 to 4.
		networkView.RPC("LoadMapRPC", RPCMode.AllBuffered, lastLevelPrefix+1);

	}
	[RPC]
	public virtual IEnumerator LoadMapRPC(int levelPrefix) {
		lastLevelPrefix = levelPrefix;
		Network.SetSendingEnabled(0, false);
		Network.isMessageQueueRunning = false;
		Network.SetLevelPrefix(levelPrefix);
		Application.LoadLevel("Multiplayer");
		// Pausing the message queue for two frames lets the new scene finish loading before queued
		// messages are delivered into it.
		yield return null;
		yield return null;
		Network.isMessageQueueRunning = true;
		Network.SetSendingEnabled(0, true);
	}
	public virtual void OnDisconnectedFromServer() {
		// A gameProgress of 7 to 11 inclusive leads to "Hub", and any other value, e.g. 12, leads
		// to "Hub2".
		if((staticV.gameProgress >= 7) && (staticV.gameProgress <= 11))
			Application.LoadLevel("Hub");
		else
			Application.LoadLevel("Hub2");
	}
	public virtual void OnPlayerDisconnected(NetworkPlayer player) {
		Network.RemoveRPCs(player);
		Network.DestroyPlayerObjects(player);
	}
	public virtual void Main() {
	}
}
