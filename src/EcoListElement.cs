/*
 * Shows one key/value row of a list. The key is an EcoText resolved by label id, the value is the
 * localized EcoLabel text, and each frame the row's height follows the taller of the two.
 */
using System.Collections.Generic;
using Eco;
using Eco.XML;
using UnityEngine;
using UnityEngine.UI;

public class EcoListElement : MonoBehaviour {

	public EcoText key;
	public Text value;

	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {		
		// fix bugs within scrollview
        if (this.GetComponent<RectTransform>().localScale.x != 1){
			this.GetComponent<RectTransform>().localScale = new Vector3(1.0f, 1.0f, 1.0f);
		}

		if (key.gameObject.GetComponent<RectTransform>().sizeDelta.y > value.gameObject.GetComponent<RectTransform>().sizeDelta.y) {
			this.GetComponent<RectTransform>().sizeDelta = new Vector2(this.GetComponent<RectTransform>().sizeDelta.x, key.gameObject.GetComponent<RectTransform>().sizeDelta.y);
		} else {
			this.GetComponent<RectTransform>().sizeDelta = new Vector2(this.GetComponent<RectTransform>().sizeDelta.x, value.gameObject.GetComponent<RectTransform>().sizeDelta.y);
		}
	}

	public void initListElement (KeyValuePair<string, EcoLabel> kv, float posY) {
		this.name = kv.Key;

		// EcoText resolves labelId only in its Start, so this has to run before that first frame
		// for the key to show.
		this.key.labelId = kv.Key;
		this.value.text = kv.Value.getLabelText();

		// posY is the row's offset inside its parent, and x is always 0.
		this.transform.localPosition = new Vector2(0, posY);
	}
}
