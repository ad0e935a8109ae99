/*
 * Fills a Text or TextMeshProUGUI on the same object with the label text for labelId, once at
 * Start. A labelId changed later is only seen through getText.
 */
using UnityEngine;
using UnityEngine.UI;

using Eco.XML;
using System;

public class EcoText : MonoBehaviour {

	public string labelId;

	// Use this for initialization
	void Start () {
		this.setText();
	}
	
	// Update is called once per frame
	void Update () {	
	}

	void setText () {
		if (this.labelId == null || this.labelId.Equals(string.Empty)) {
			return;
		}

        if (this.GetComponent<Text>()) {
			this.gameObject.GetComponent<Text>().text = EcoLabelXMLParser.Instance.getLabelText(this.labelId);
		} else if (this.GetComponent<TMPro.TextMeshProUGUI>()) {
			this.gameObject.GetComponent<TMPro.TextMeshProUGUI>().text = EcoLabelXMLParser.Instance.getLabelText(this.labelId);
		}
	}

	/// <summary>
	/// For a null or empty id the id itself is returned, with no lookup.
	/// </summary>
	public string getText () {
		if (this.labelId == null || this.labelId.Equals(string.Empty)) {
			return this.labelId;
		}

		return EcoLabelXMLParser.Instance.getLabelText(this.labelId);
	}
}
