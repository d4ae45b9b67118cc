/*
 * Update records 1/smoothDeltaTime each frame, and the Start coroutine averages those samples
 * every 0.3 seconds, shows the rounded mean on the GUIText and clears the list.
 */
using System;
using System.Collections;
using UnityEngine;
using UnityScript.Lang;

[Serializable]
public class FPS : MonoBehaviour
{
	public float fps;
	public UnityScript.Lang.Array fpses = new UnityScript.Lang.Array();
	
	public virtual void Update()
	{
		fps = 1 / Time.smoothDeltaTime;
		fpses.Add(fps);
	}
	
	public virtual IEnumerator Start()
	{
		while (true)
		{
			float nfps = 0;
			IEnumerator enumerator = UnityRuntimeServices.GetEnumerator(fpses);
			while (enumerator.MoveNext())
			{
				float f = Boo.Lang.Runtime.RuntimeServices.UnboxSingle(enumerator.Current);
				// Samples 60, 58 and 62 give 20 + 19.33 + 20.67 = 60; with no samples the text
				// reads FPS: 0.
				nfps += f / fpses.length;
				UnityRuntimeServices.Update(enumerator, f);
			}
			guiText.text = "FPS: " + Mathf.Round(nfps);
			fpses.length = 0;
			yield return new WaitForSeconds(.3f);
		}
	}
}
