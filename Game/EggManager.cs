/*
 * Keeps the egg's state in step with the shared staticV progress across scenes. Start advances the
 * hatching steps, shows the incubated egg, cracked egg or baby for the current stage, and in field
 * scenes adds to eggProgress on a timer while the egg is held. FixedUpdate moves gameProgress from
 * 16 to 17 once eggProgress reaches eggProgressMax, then keeps the quest text on screen. At the
 * end of Start the component is disabled unless progress is 16 or 17, which stops FixedUpdate.
 */
using UnityEngine;
using System.Collections;
	
public class EggManager : MonoBehaviour
{
	public GameObject eggIncubated;
	public GameObject eggCracked;
	public GameObject baby;
	public OnScreenNotify onScreenNotify;
	
	IEnumerator Start () {
		// 22 needs a scene other than Hub2 to become 23, and only Hub2 turns 23 into 24; 22 inside
		// Hub2 is left unchanged.
		if(staticV.gameProgress == 22 || staticV.gameProgress == 23) { //the hatching
			if(staticV.gameProgress == 23 && Application.loadedLevelName =="Hub2") {
				staticV.gameProgress = 24; 
				if(onScreenNotify) {
					onScreenNotify.textEvent = "- The egg has hatched!"; 
					onScreenNotify.showHelp = true; 
					onScreenNotify.guiEvent = 39;
				}
			}
			if(staticV.gameProgress == 22 || staticV.gameProgress == 23) if(Application.loadedLevelName !="Hub2") {
				staticV.gameProgress = 23; 
				if(onScreenNotify) {
					onScreenNotify.textEvent = "- The egg has hatched!"; 
					onScreenNotify.showHelp = true; 
					onScreenNotify.guiEvent = 39;
				}
			}
		}
		// From progress 13 up to 17, the incubated egg is hidden while the player holds it and
		// shown otherwise.
		if(eggIncubated != null && staticV.gameProgress < 18) {
			if(staticV.gameProgress >= 13 && staticV.holdingEgg == 1) eggIncubated.SetActive(false); else if(staticV.gameProgress >= 13 && staticV.holdingEgg == 0) eggIncubated.SetActive(true);
		} else {
			if(eggCracked != null && Application.loadedLevelName =="Hub2") if(staticV.gameProgress == 18 || staticV.gameProgress == 19 || staticV.gameProgress == 20 || staticV.gameProgress == 21 ||  staticV.gameProgress == 22) {
				eggCracked.SetActive(true);
			}  
			// From 24 on the baby is shown, and outside Hub2 this manager's own object is switched
			// off.
			if(baby != null && staticV.gameProgress >= 24)  {
				baby.SetActive(true);
				if(Application.loadedLevelName !="Hub2") gameObject.SetActive(false);
			}  
		}
		if(Application.loadedLevelName =="Desert" || Application.loadedLevelName =="Forest" || Application.loadedLevelName =="Lava" || Application.loadedLevelName =="NestingGrounds" || Application.loadedLevelName =="Tutorial" || Application.loadedLevelName =="DNAShop") {
			// Deactivating the object also stops this coroutine, so nothing after it runs when no
			// egg is held.
			if(staticV.holdingEgg == 0) gameObject.SetActive(false);
			// The waits add up to growth at 10, 30, 60 and 120 seconds after load of 5, 5, 10 and
			// 20, each clamped to eggProgressMax.
			yield return new WaitForSeconds (10);
			if(staticV.gameProgress >= 16 && staticV.eggProgress > 0 && staticV.holdingEgg == 1) {
				staticV.eggProgress += 5;
				if (staticV.eggProgress > staticV.eggProgressMax) staticV.eggProgress = staticV.eggProgressMax;
			}
			yield return new WaitForSeconds (20);
			if(staticV.gameProgress >= 16 && staticV.eggProgress > 0 && staticV.holdingEgg == 1) {
				staticV.eggProgress += 5;
				if (staticV.eggProgress > staticV.eggProgressMax) staticV.eggProgress = staticV.eggProgressMax;
			}
			yield return new WaitForSeconds (30);
			if(staticV.gameProgress >= 16 && staticV.eggProgress > 0 && staticV.holdingEgg == 1) {
				staticV.eggProgress += 10;
				if (staticV.eggProgress > staticV.eggProgressMax) staticV.eggProgress = staticV.eggProgressMax;
			}
			yield return new WaitForSeconds (60);
			if(staticV.gameProgress >= 16 && staticV.eggProgress > 0 && staticV.holdingEgg == 1) {
				staticV.eggProgress += 20;
				if (staticV.eggProgress > staticV.eggProgressMax) staticV.eggProgress = staticV.eggProgressMax;
			}
		}
		// In field scenes this line runs only after all the waits, so FixedUpdate keeps running
		// until then.
		if(staticV.gameProgress != 16 && staticV.gameProgress != 17) enabled = false;
		PlayerPrefs.SetInt("EGGPROGRESS",staticV.eggProgress);
	}
	
	void FixedUpdate() {
		// The extra clamp here trims any overshoot.
		if(staticV.eggProgress >= staticV.eggProgressMax && staticV.gameProgress == 16) {
			staticV.gameProgress = 17;
			if(staticV.eggProgress > staticV.eggProgressMax) staticV.eggProgress = staticV.eggProgressMax;
		} else if(staticV.gameProgress == 17)
			if(onScreenNotify){
				onScreenNotify.cancelEmpty = true;
				onScreenNotify.textEvent = "Quest:" + "\n\n- The egg is shaking a lot!" + "\n\n- Put the egg into the Incubator ready for it hatching.";
			}
	}
}
