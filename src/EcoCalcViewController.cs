/*
 * Builds the calculator screen from content parsed by EcoContentXMLParser. Start fills the title,
 * subtitle and info labels, then creates one slider per configured entry and chains each slider's
 * position to the one above it. Update keeps the first child 60 pixels narrower than the screen,
 * and sliders with an EcoScaler receive that same RectTransform as their width reference.
 * sendSliderValues reads the sliders back by GameObject name and passes their values to
 * itemViewController.
 */
using UnityEngine;
using System.Collections.Generic;
using Eco;
using Eco.XML;
using UnityEngine.UI;
using TMPro;

public class EcoCalcViewController : MonoBehaviour
{
	public TextMeshProUGUI title;
	public TextMeshProUGUI subtitle;
	public TextMeshProUGUI infoText;

	public GameObject setupSliderPrefab;
	public GameObject setupContainer;

	public EcoItemViewController itemViewController;

	// Use this for initialization
	void Start()
	{
		initText ();
		initSliders ();
	}

	// Update is called once per frame
	void Update()
	{
		// This runs every frame, so the first child follows changes in screen width; its height is
		// kept as it is.
		var width = Screen.width - 60;
		transform.GetChild(0).GetComponent<RectTransform>().sizeDelta = new Vector2(width , transform.GetChild(0).GetComponent<RectTransform>().sizeDelta.y);
	}


	/// <summary>
	/// The calculator's button: hands the four sliders' values, as shown, to the item views.
	/// </summary>
	public void sendSliderValues()
	{
		itemViewController.sendInputsAndShowView(sliderValue("price"), sliderValue("power"), sliderValue("runtime_hours"), sliderValue("runtime_months"));
	}

	/// <summary>
	/// A direct child of setupContainer must carry exactly this name. Otherwise Find returns null
	/// and the GetComponent call throws.
	/// </summary>
	float sliderValue(string id)
	{
		return setupContainer.transform.Find(id).GetComponent<EcoSlider>().snapToCutomStep();
	}

	void initText()
	{
		// Keys other than title, subtitle and info are ignored. A repeated key overwrites the
		// earlier text.
		foreach (KeyValuePair<string, EcoLabel> info in EcoContentXMLParser.Instance.CalcView.Infos)
		{
			if(info.Key.Equals("title"))
			{
				title.text = info.Value.getLabelText();
			}
			else if(info.Key.Equals("subtitle"))
			{
				subtitle.text = info.Value.getLabelText();
			}
			else if(info.Key.Equals("info"))
			{
				infoText.text = info.Value.getLabelText();
			}
		}
	}

	void initSliders()
	{
		float incY = 0f;
		foreach (EcoSliderValues v in EcoContentXMLParser.Instance.CalcView.Sliders)
		{
			GameObject sl = Instantiate(setupSliderPrefab);
			sl.GetComponent<EcoSlider>().initSlider(v);

			if(sl.GetComponent<EcoScaler>())
			{
				sl.GetComponent<EcoScaler>().maxWidthRef = transform.GetChild(0).GetComponent<RectTransform>();
			}

			sl.transform.SetParent(setupContainer.transform);
			sl.transform.localPosition = new Vector2(0f, incY);
			// The sliders are stacked 120 units apart, at y = 0, -120, -240 and so on.
			incY -= 120;
		}

		// This loop covers every child of setupContainer. The first child keeps its placed
		// position with relative positioning disabled, and each later child is positioned against
		// the child before it.
		for (int i = 0; i < setupContainer.transform.childCount; i++)
		{
			if(i == 0)
			{	
				setupContainer.transform.GetChild(i).GetComponent<EcoRelativPositioning>().enabled = false;
			}
			else 
			{
				setupContainer.transform.GetChild(i).GetComponent<EcoRelativPositioning>().referenceObj = setupContainer.transform.GetChild(i-1).gameObject;
			}
		}
	}
}
