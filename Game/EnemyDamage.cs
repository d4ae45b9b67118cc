/*
 * Gives an object a health pool that ApplyDamage lowers. Bites from objects named
 * TriggerRaptorBite call it for 5 each. On death it awards DNA through staticV, saves score and
 * progress to PlayerPrefs, plays die, swaps colliders and renames the object TriggerEat.
 */
using System;
using UnityEngine;

[Serializable]
public class EnemyDamage : MonoBehaviour
{
	public float healthAmount = 21f;
	private bool living = true;
	public GameObject effectsHit;
	public GameObject soundHit;
	public GameObject soundSplatter;
	public GameObject soundDeath;
	public Collider[] colliders;
	public bool sceneObject;
	public OnScreenNotify onScreenNotify;
	
	public virtual void OnTriggerEnter(Collider other)
	{
		if (living && other.gameObject.name == "TriggerRaptorBite")
		{
			ApplyDamage(5.0f, other.transform.position);
		}
	}
	
	public virtual void ApplyDamage(float damage, Vector3 Position)
	{
		if (living)
		{
			healthAmount -= damage;
			if (staticV.blood == 2)
			{
				Instantiate(effectsHit, Position, transform.rotation);
			}
			soundHit.audio.Play();
			// Scene objects take damage and play the hit sound but never reach the death branch.
			if (!sceneObject)
			{
				soundSplatter.audio.Play();
				// Death comes at zero or below: from 21 health, bites of 5 leave 16, 11, 6, 1,
				// then -4, so the fifth bite kills.
				if (!(healthAmount > 0))
				{
					soundDeath.audio.Play();
					living = false;
					if (!(staticV.gameProgress < 12.0f))
					{
						if (onScreenNotify)
						{
							StartCoroutine_Auto(onScreenNotify.adventuretext("DNA + 2"));
						}
						staticV.dna += 2;
					}
					else
					{
						if (onScreenNotify)
						{
							StartCoroutine_Auto(onScreenNotify.adventuretext("DNA + 1"));
						}
						staticV.dna += 1;
					}
					if (!(staticV.gameProgress < 16.0f) && staticV.eggProgress > 0 && staticV.holdingEgg == 1f)
					{
						staticV.eggProgress += 5;
						if (staticV.eggProgress > staticV.eggProgressMax)
						{
							staticV.eggProgress = staticV.eggProgressMax;
						}
					}
					PlayerPrefs.SetInt("SCOREDNA", staticV.dna);
					PlayerPrefs.SetFloat("GAMEPROGRESS", staticV.gameProgress);
					animation.CrossFade("die");
					// Needs at least four colliders: the first three are switched off and the
					// fourth on.
					colliders[0].enabled = false;
					colliders[1].enabled = false;
					colliders[2].enabled = false;
					colliders[3].enabled = true;
					gameObject.name = "TriggerEat";
				}
			}
		}
	}
}
