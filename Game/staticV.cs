/*
 * Holds the game's shared runtime state as static fields, so any script can read or write a value
 * through the type without finding a staticV instance in the scene. Because the fields belong to
 * the type, they keep their values across scene loads and return to their initializers only when
 * the script domain reloads. The fields fall into settings flags, player progress counters with
 * matching maxima, numbered item slots, and three floats for each of several placeable objects.
 */
using UnityEngine;

[System.Serializable]
public class staticV : MonoBehaviour {
	[System.NonSerialized]
	public static bool isDev;
	[System.NonSerialized]
	public static float thisVersion = 1.19f;
	[System.NonSerialized]
	public static float remoteVersion;
	[System.NonSerialized]
	public static int tempBan;
	[System.NonSerialized]
	public static int fullBan;
	[System.NonSerialized]
	public static int tempMute;
	[System.NonSerialized]
	public static int fullMute;
	[System.NonSerialized]
	public static bool readTerms;
	[System.NonSerialized]
	public static string serverIP = string.Empty;
	[System.NonSerialized]
	public static string gameName = "raptorpg";
	[System.NonSerialized]
	public static int graphicsStatus;
	[System.NonSerialized]
	public static string colour = string.Empty;
	[System.NonSerialized]
	public static string connection = string.Empty;
	[System.NonSerialized]
	public static int tempInt;
	[System.NonSerialized]
	public static int invertx;
	[System.NonSerialized]
	public static int inverty;
	[System.NonSerialized]
	public static int ragdoll;
	[System.NonSerialized]
	public static int holdingEgg;
	[System.NonSerialized]
	public static int eggProgress;
	/// <summary>
	/// eggProgressMax, ppMax and dnaMax sit beside their counters as upper bounds. Nothing here
	/// clamps the counters, so any limit is applied by the code that changes them.
	/// </summary>
	[System.NonSerialized]
	public static int eggProgressMax = 150;
	[System.NonSerialized]
	public static int pp;
	[System.NonSerialized]
	public static int ppMax = 99999;
	[System.NonSerialized]
	public static string pack = "Packless";
	[System.NonSerialized]
	public static int dna;
	[System.NonSerialized]
	public static int dnaMax = 111111;
	/// <summary>
	/// Starting health and hunger. As statics they carry over between scenes rather than resetting
	/// per level.
	/// </summary>
	[System.NonSerialized]
	public static float healthAmount = 50f;
	[System.NonSerialized]
	public static float hungerAmount = 74f;
	[System.NonSerialized]
	public static string name = "enter name";
	[System.NonSerialized]
	public static float gameProgress;
	[System.NonSerialized]
	public static int head;
	[System.NonSerialized]
	public static int skin;
	[System.NonSerialized]
	public static int pet;
	[System.NonSerialized]
	public static int special;
	[System.NonSerialized]
	public static int scoreSubmitted;
	[System.NonSerialized]
	public static bool hasSubmitted;
	[System.NonSerialized]
	public static int plAdverts;
	/// <summary>
	/// Unlike most flags here, these two start as true and stay on until something turns them off.
	/// </summary>
	[System.NonSerialized]
	public static bool plBlood = true;
	[System.NonSerialized]
	public static bool plWebsites = true;
	[System.NonSerialized]
	public static bool kidsVersion;
	[System.NonSerialized]
	public static bool showingPG;
	[System.NonSerialized]
	public static int feathers;
	/// <summary>
	/// priority starts at 1 and blood at 2, while the other int settings start at 0.
	/// </summary>
	[System.NonSerialized]
	public static int priority = 1;
	[System.NonSerialized]
	public static int blood = 2;
	[System.NonSerialized]
	public static int shadows;
	/// <summary>
	/// Items 1 through 9 each have an A partner field, giving two values per slot. Items 10 through
	/// 36 have a single field each.
	/// </summary>
	[System.NonSerialized]
	public static int item1;
	[System.NonSerialized]
	public static int item1A;
	[System.NonSerialized]
	public static int item2;
	[System.NonSerialized]
	public static int item2A;
	[System.NonSerialized]
	public static int item3;
	[System.NonSerialized]
	public static int item3A;
	[System.NonSerialized]
	public static int item4;
	[System.NonSerialized]
	public static int item4A;
	[System.NonSerialized]
	public static int item5;
	[System.NonSerialized]
	public static int item5A;
	[System.NonSerialized]
	public static int item6;
	[System.NonSerialized]
	public static int item6A;
	[System.NonSerialized]
	public static int item7;
	[System.NonSerialized]
	public static int item7A;
	[System.NonSerialized]
	public static int item8;
	[System.NonSerialized]
	public static int item8A;
	[System.NonSerialized]
	public static int item9;
	[System.NonSerialized]
	public static int item9A;
	[System.NonSerialized]
	public static int item10;
	[System.NonSerialized]
	public static int item11;
	[System.NonSerialized]
	public static int item12;
	[System.NonSerialized]
	public static int item13;
	[System.NonSerialized]
	public static int item14;
	[System.NonSerialized]
	public static int item15;
	[System.NonSerialized]
	public static int item16;
	[System.NonSerialized]
	public static int item17;
	[System.NonSerialized]
	public static int item18;
	[System.NonSerialized]
	public static int item19;
	[System.NonSerialized]
	public static int item20;
	[System.NonSerialized]
	public static int item21;
	[System.NonSerialized]
	public static int item22;
	[System.NonSerialized]
	public static int item23;
	[System.NonSerialized]
	public static int item24;
	[System.NonSerialized]
	public static int item25;
	[System.NonSerialized]
	public static int item26;
	[System.NonSerialized]
	public static int item27;
	[System.NonSerialized]
	public static int item28;
	[System.NonSerialized]
	public static int item29;
	[System.NonSerialized]
	public static int item30;
	[System.NonSerialized]
	public static int item31;
	[System.NonSerialized]
	public static int item32;
	[System.NonSerialized]
	public static int item33;
	[System.NonSerialized]
	public static int item34;
	[System.NonSerialized]
	public static int item35;
	[System.NonSerialized]
	public static int item36;
	/// <summary>
	/// Each of nine objects gets three floats suffixed PX, PZ and RY, all starting at 0, so an
	/// object never assigned reads back as zeros.
	/// </summary>
	[System.NonSerialized]
	public static float chairOBJPX;
	[System.NonSerialized]
	public static float chairOBJPZ;
	[System.NonSerialized]
	public static float chairOBJRY;
	[System.NonSerialized]
	public static float fruitOBJPX;
	[System.NonSerialized]
	public static float fruitOBJPZ;
	[System.NonSerialized]
	public static float fruitOBJRY;
	[System.NonSerialized]
	public static float lampOBJPX;
	[System.NonSerialized]
	public static float lampOBJPZ;
	[System.NonSerialized]
	public static float lampOBJRY;
	[System.NonSerialized]
	public static float tableOBJPX;
	[System.NonSerialized]
	public static float tableOBJPZ;
	[System.NonSerialized]
	public static float tableOBJRY;
	[System.NonSerialized]
	public static float vendingOBJPX;
	[System.NonSerialized]
	public static float vendingOBJPZ;
	[System.NonSerialized]
	public static float vendingOBJRY;
	[System.NonSerialized]
	public static float meatOBJPX;
	[System.NonSerialized]
	public static float meatOBJPZ;
	[System.NonSerialized]
	public static float meatOBJRY;
	[System.NonSerialized]
	public static float campfireOBJPX;
	[System.NonSerialized]
	public static float campfireOBJPZ;
	[System.NonSerialized]
	public static float campfireOBJRY;
	[System.NonSerialized]
	public static float pokeballOBJPX;
	[System.NonSerialized]
	public static float pokeballOBJPZ;
	[System.NonSerialized]
	public static float pokeballOBJRY;
	[System.NonSerialized]
	public static float pineappleOBJPX;
	[System.NonSerialized]
	public static float pineappleOBJPZ;
	[System.NonSerialized]
	public static float pineappleOBJRY;
	public virtual void Main() {}
}
