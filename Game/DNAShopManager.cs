/*
 * Shows the shop items already unlocked: on scene start, each staticV item1A to item9A flag equal
 * to 1 activates itemObjects entries 1 to 9 in order, so index 0 is never touched here.
 */
using UnityEngine;
	
public class DNAShopManager : MonoBehaviour
{
	public GameObject[] itemObjects;
	void Start () {
		if(staticV.item1A == 1)
			itemObjects[1].SetActive (true);
		if(staticV.item2A == 1)
			itemObjects[2].SetActive (true);
		if(staticV.item3A == 1)
			itemObjects[3].SetActive (true);
		if(staticV.item4A == 1)
			itemObjects[4].SetActive (true);
		if(staticV.item5A == 1)
			itemObjects[5].SetActive (true);
		if(staticV.item6A == 1)
			itemObjects[6].SetActive (true);
		if(staticV.item7A == 1)
			itemObjects[7].SetActive (true);
		if(staticV.item8A == 1)
			itemObjects[8].SetActive (true);
		if(staticV.item9A == 1)
			itemObjects[9].SetActive (true);
	}
}
