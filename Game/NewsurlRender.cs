/*
 * Downloads an image from a fixed address when the object starts. If the request reports no error,
 * the image is loaded into the attached GUITexture's texture.
 */
using System;
using System.Collections;
using System.Collections.Generic;

using UnityEngine;
using System.Xml.Serialization;

using System.Runtime.Serialization.Formatters.Binary;



[System.Serializable]
public class NewsurlRender : MonoBehaviour {
	private string url;
	public Texture2D texture;
	public NewsurlRender() {
		url = "http://news.example/news/newsRRPGMMO.png";
	}
	public virtual void Start() {
		StartCoroutine_Auto(checkConnection());
	}
	public virtual IEnumerator checkConnection() {
		WWW www = new WWW(url);
		// Yielding the WWW suspends the coroutine until the download completes.
		yield return www;
		
		if (www.error != null) 
		{
		}
		else
		{
			texture = new Texture2D(16, 16, TextureFormat.ARGB32, false);
			yield return www;
			www.LoadImageIntoTexture(((Texture2D) guiTexture.texture));

		}
	}
	public virtual void Main() {
	}
}
