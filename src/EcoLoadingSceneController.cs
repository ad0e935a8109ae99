/*
 * Loads the content XML and the label XML as coroutines. Once the content is parsed, it starts
 * loading each item's three tables and its image. Update polls the readiness flags every frame and
 * switches to MainScene when everything is in, first setting the label parser's language to the
 * content parser's.
 */
using System.Collections.Generic;
using Eco;
using Eco.XML;
using UnityEngine;
using UnityEngine.SceneManagement;

public class EcoLoadingSceneController : MonoBehaviour {
	private bool labelsReady = false;
    private bool contentReady = false;

	// Use this for initialization
	void Start () {
		Screen.fullScreen = false;

		this.getXMLContent();
	}
	
	// Update is called once per frame
	void Update () {
		// allItemsReady only means something after contentReady, because it returns true while the
		// content is still loading.
		if (this.labelsReady && this.contentReady && this.allItemsReady()) {
			if (!EcoLabelXMLParser.Instance.CurrentLanguage.Equals(EcoContentXMLParser.Instance.CurrentLanguage)) {
				EcoLabelXMLParser.Instance.CurrentLanguage = EcoContentXMLParser.Instance.CurrentLanguage;
			}

			SceneManager.LoadScene("MainScene");
		}
	}

	// gets xml content
	private void getXMLContent () {
		StartCoroutine(EcoContentXMLParser.Instance.loadAndParseDocAsync(finishedContentXMLLoad));
		StartCoroutine(EcoLabelXMLParser.Instance.loadAndParseDocAsync(setLabelsReady));
	}

	private void finishedContentXMLLoad () {
		this.contentReady = true;
		// starts the loading of item specific values
		foreach (EcoItemElement item in EcoContentXMLParser.Instance.ItemList) {
			StartCoroutine(item.GeneralInfoTBL.loadAndParseTBLAsync());
			StartCoroutine(item.CompairPumpsTBL.loadAndParseTBLAsync());
			StartCoroutine(item.PowerAttributesTBL.loadAndParseTBLAsync());
			StartCoroutine(item.loadImg());
		}
	}

	private void setLabelsReady () {
		this.labelsReady = true;
	}

	private bool allItemsReady () {
		if (this.contentReady) {
			foreach (EcoItemElement item in EcoContentXMLParser.Instance.ItemList) {
				// Any missing image, or any table whose List is still null, keeps the scene
				// waiting.
				if (item.Img == null || item.GeneralInfoTBL.List == null || item.CompairPumpsTBL.List == null || item.PowerAttributesTBL.List == null) {
					return false;
				}
			}
		}

		return true;
	}
}
