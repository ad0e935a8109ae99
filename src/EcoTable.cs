/*
 * Builds a two-column table as two text blocks, one line per dictionary entry. Keys are looked up
 * as label ids, and values are the entries' localized labels. Rows are padded so each key stays
 * level with its value, and Update keeps the table's height at that of the taller column.
 */
using System.Collections.Generic;
using Eco;
using Eco.XML;
using UnityEngine;
using UnityEngine.UI;

public class EcoTable : MonoBehaviour {

	public TMPro.TextMeshProUGUI keys;
	public TMPro.TextMeshProUGUI values;

	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		// fix bugs within scrollview
        if (this.GetComponent<RectTransform>().localScale.x != 1){
            this.GetComponent<RectTransform>().localScale = new Vector3(1.0f, 1.0f, 1.0f);
		}

		if (keys.gameObject.GetComponent<RectTransform>().sizeDelta.y > values.gameObject.GetComponent<RectTransform>().sizeDelta.y) {
			this.GetComponent<RectTransform>().sizeDelta = new Vector2(this.GetComponent<RectTransform>().sizeDelta.x, keys.gameObject.GetComponent<RectTransform>().sizeDelta.y);
		} else {
			this.GetComponent<RectTransform>().sizeDelta = new Vector2(this.GetComponent<RectTransform>().sizeDelta.x, values.gameObject.GetComponent<RectTransform>().sizeDelta.y);
		}
	}

	public void initTable (Dictionary<string, EcoLabel> d, GameObject parent, Vector2 pos) {
		this.keys.text = string.Empty;
		this.values.text = string.Empty;
		foreach (KeyValuePair<string, EcoLabel> kv in d) {
			this.keys.text += EcoLabelXMLParser.Instance.getLabelText(kv.Key) + "\n";
			this.values.text += kv.Value.getLabelText() + "\n";

			// fix rawLabels missmatch issue
			int rawLabelsCountDif = Mathf.Abs(EcoLabelXMLParser.Instance.getLabelText(kv.Key).Split('\n').Length - kv.Value.getLabelText().Split('\n').Length);
			if (rawLabelsCountDif > 0) {
				int keyRowCount = EcoLabelXMLParser.Instance.getLabelText(kv.Key).Split(new char[] {'\n'}).Length;
				int valueRowCount = kv.Value.getLabelText().Split(new char[] {'\n'}).Length;
				if (keyRowCount < valueRowCount) {
					for (int i=0; i<rawLabelsCountDif; i++) {
						this.keys.text += "\n";
					}
				} else {
					for (int i=0; i<rawLabelsCountDif; i++) {
						this.values.text += "\n";
					}
				}
			}
		}
		// Parenting happens after the text is built, and pos is then applied as a local position
		// inside the parent.
		this.transform.SetParent(parent.transform);
		this.transform.localPosition = pos;
	}
}
