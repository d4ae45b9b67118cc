/*
 * Runs a portal that the player enters. A non-core portal shows its lightning and plays its audio
 * while the player stands in it, raising the pitch on enter and lowering it on exit. A core portal
 * plays a sound, advances and saves the shared progress in staticV, then loads LevelToLoad. On
 * Start, a core portal in Hub or Hub2 with hidePortal set disables itself until progress reaches
 * that level's threshold.
 */
using System;
using System.Collections;
using UnityEngine;

[Serializable]
public class PortalTrigger : MonoBehaviour
{
	public string LevelToLoad = "Menu";
	public GameObject Lightning;
	public GameObject portalSound;
	public bool core;
	/// <summary>
	/// Set true on enter and false on exit, so each pitch loop stops once the opposite event
	/// happens.
	/// </summary>
	private bool showEffect;
	public bool hidePortal;
	public bool saver = true;
	
	public virtual IEnumerator OnTriggerEnter(Collider other)
	{
		if ( !core && other.gameObject.name == "Player" )
		{
			audio.Play();
			Lightning.SetActive(true);
			showEffect = true;
			// Pitch rises 0.06 every 0.15 s until it reaches 2; from pitch 1 that takes 17 steps,
			// about 2.5 s.
			while ( showEffect && audio.pitch < 2f )
			{
				yield return new WaitForSeconds(0.15f);
				audio.pitch = audio.pitch + 0.06f;
			}
		}
		else if ( core && other.gameObject.name == "Player" )
		{
			Instantiate(portalSound);
			gameProgress();
			// gameProgress runs and saves before this wait, so the new progress is stored before
			// the scene changes.
			yield return new WaitForSeconds(0.2f);
			Application.LoadLevel(LevelToLoad);
		}
	}
	
	public virtual IEnumerator OnTriggerExit(Collider other)
	{
		if ( !core )
		{
			Lightning.SetActive(false);
			showEffect = false;
			// Pitch falls 0.1 every 0.1 s; from 2 that is about 19 steps, and the audio stops once
			// pitch is at or below 0.1.
			while ( !showEffect && audio.pitch >= 0.1f )
			{
				yield return new WaitForSeconds(0.1f);
				audio.pitch = audio.pitch - 0.1f;
				if ( !(audio.pitch > 0.1f) ) audio.Stop();
			}
		}
	}
	
	public virtual void Start()
	{
		if ( core )
		{
			// Only the first matching branch runs. For example, Forest needs progress 3, so at
			// progress 2 that portal is disabled.
			if ( Application.loadedLevelName == "Hub" && LevelToLoad == "DNAShop" && !(staticV.gameProgress >= 2f) && hidePortal ) gameObject.SetActive(false) ;
			else if ( Application.loadedLevelName == "Hub" && LevelToLoad == "Forest" && !(staticV.gameProgress >= 3f) && hidePortal ) gameObject.SetActive(false) ;
			else if ( Application.loadedLevelName == "Hub" && LevelToLoad == "GrassyPlains" && !(staticV.gameProgress >= 6f) && hidePortal ) gameObject.SetActive(false) ;
			else if ( Application.loadedLevelName == "Hub" && LevelToLoad == "Lava" && !(staticV.gameProgress >= 7f) && hidePortal ) gameObject.SetActive(false) ;
			else if ( Application.loadedLevelName == "Hub" && LevelToLoad == "Storm" && !(staticV.gameProgress >= 9f) && hidePortal ) gameObject.SetActive(false) ;
			else if ( Application.loadedLevelName == "Hub" && LevelToLoad == "Moon" && !(staticV.gameProgress >= 11f) && hidePortal ) gameObject.SetActive(false) ;
			else if ( Application.loadedLevelName == "Hub" && LevelToLoad == "Hub2" && !(staticV.gameProgress >= 12f) && hidePortal ) gameObject.SetActive(false) ;
			else if ( Application.loadedLevelName == "Hub2" && LevelToLoad == "Trex" && !(staticV.gameProgress >= 14f) && hidePortal ) gameObject.SetActive(false) ;
			else if ( Application.loadedLevelName == "Hub2" && LevelToLoad == "Spino" && !(staticV.gameProgress >= 15f) && hidePortal ) gameObject.SetActive(false) ;
			// Writes the current staticV values each time a core portal with saver set starts.
			if ( saver )
			{
				PlayerPrefs.SetInt("SCOREDNA",staticV.dna);
				PlayerPrefs.SetFloat("GAMEPROGRESS",staticV.gameProgress);
				PlayerPrefs.SetFloat("HEALTH",staticV.healthAmount);
				PlayerPrefs.SetFloat("HUNGER",staticV.hungerAmount);
				PlayerPrefs.SetInt("EGGPROGRESS",staticV.eggProgress);
				PlayerPrefs.SetInt("HOLDINGEGG",staticV.holdingEgg);
				PlayerPrefs.Save();
			}
		}
	}
	
	public virtual void gameProgress()
	{
		// Each stage only moves progress forward. Desert also needs at least 5 dna. Because this
		// is an else-if chain, Lava goes from 7 to 8 on one call and from 8 to 9 on the next.
		if ( Application.loadedLevelName == "Tutorial" && !(staticV.gameProgress > 0) ) staticV.gameProgress = 1f;
		else if ( Application.loadedLevelName == "Desert" && !(staticV.gameProgress > 1f) && staticV.dna >= 5 ) staticV.gameProgress = 2f;
		else if ( Application.loadedLevelName == "Forest" && !(staticV.gameProgress > 3f) && staticV.dna >= 10 ) staticV.gameProgress = 4f;
		else if ( Application.loadedLevelName == "GrassyPlains" && !(staticV.gameProgress > 6f) ) staticV.gameProgress = 7f;
		else if ( Application.loadedLevelName == "Lava" && !(staticV.gameProgress > 7f) ) staticV.gameProgress = 8f;
		else if ( Application.loadedLevelName == "Lava" && staticV.gameProgress == 8f ) staticV.gameProgress = 9f;
		else if ( Application.loadedLevelName == "Spino" && staticV.gameProgress == 15f )
		{
			staticV.gameProgress = 16f;
			staticV.eggProgress++;
		}
		// Reaching 16 through Spino also makes eggProgress positive, so if holdingEgg is 1 it
		// rises twice in that one call. The result is capped at eggProgressMax.
		if ( !(staticV.gameProgress < 16f) && staticV.eggProgress > 0 && staticV.holdingEgg == 1f )
		{
			staticV.eggProgress++;
			if ( staticV.eggProgress > staticV.eggProgressMax ) staticV.eggProgress = staticV.eggProgressMax;
		}
		// Uses the same keys that Start writes.
		PlayerPrefs.SetInt("SCOREDNA",staticV.dna);
		PlayerPrefs.SetFloat("GAMEPROGRESS",staticV.gameProgress);
		PlayerPrefs.SetFloat("HEALTH",staticV.healthAmount);
		PlayerPrefs.SetFloat("HUNGER",staticV.hungerAmount);
		PlayerPrefs.SetInt("EGGPROGRESS",staticV.eggProgress);
		PlayerPrefs.SetInt("HOLDINGEGG",staticV.holdingEgg);
		PlayerPrefs.Save();
	}
}
