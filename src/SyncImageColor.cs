/*
 * Every frame copies this object's Image color, or only its alpha when isAlphaOnly is set, onto
 * each Image and Text found in its hierarchy at Start. Call CheckAddList after children are added
 * or removed to rebuild those lists.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

public class SyncImageColor : MonoBehaviour {

	Image myImage;

	List<Image> images = new List<Image>();
	List<Text> texts = new List<Text>();

	public bool isAlphaOnly = true;

	void Sync () {
		foreach(Image img in images){
			if(isAlphaOnly){
				Color col = img.color;
				col.a = myImage.color.a;
				img.color = col;
			} else {
				img.color = myImage.color;
			}
		}
		foreach(Text txt in texts){
			if(isAlphaOnly){
				Color col = txt.color;
				col.a = myImage.color.a;
				txt.color = col;
			} else {
				txt.color = myImage.color;
			}
		}
	}
	void AddList(Transform t){
		// The walk includes this object itself, so its own Image is in the list too.
		Image img = t.GetComponent<Image>();
		if(img != null){
			images.Add(img);
		}
		Text txt = t.GetComponent<Text>();
		if(txt != null){
			texts.Add(txt);
		}
		foreach(Transform child in t){
			AddList(child);
		}
	}
	public void CheckAddList(){
		images.Clear();
		texts.Clear();
		AddList(transform);
	}
	void Start () {
		myImage = GetComponent<Image>();
		AddList(transform);
		Sync();
	}
	void Update () {
		Sync();
	}
}
