// Stand-in for the ad service's wrapper (not an ad service): it logs what would show. A rewarded
// video is never watched here: the stand-in never sets rewardStatus; the game's own rewards NPC
// (NPCs.cs) sets and clears it, and a test's own call may set it.
using UnityEngine;

public class AdvertManager : MonoBehaviour
{
    /// <summary>0 not watched; the callers read 1 as watched, 2 and 3 as the service's failures.</summary>
    public static int rewardStatus;

    public virtual void createInt() { Engine.Log("Advert: an interstitial would show"); }

    public virtual void createReward() { Engine.Log("Advert: a rewarded video would show"); }
}
