/*
 * Drives one input slider from an EcoSliderValues record. initSlider sets the range, the start
 * value, the decimal places, and the localized title and note chosen by id. Every frame Update
 * snaps the value, either rounding it or moving it onto the nearest custom step, and writes it to
 * valueNote. The handle sprite swaps between active and inactive on drag and release.
 */
using Eco;
using Eco.XML;
using UnityEngine;
using UnityEngine.UI;

public class EcoSlider : MonoBehaviour {
	public Text title;
	public Text note;
	public Text valueNote;

	// sliderElements		
	public Image handle;

	public Slider slider;
	
	public Sprite activeImg;
	public Sprite inactiveImg;

	// Local variables
	private EcoSliderValues sliderValues;

	// Floting point precision
	private string digitNo;
	private int decimals;

	// Use this for initialization
	void Start () {
		// The handle's own sprite replaces any inactiveImg set in the inspector, so releasing
		// restores the original look.
		this.inactiveImg = this.handle.sprite;
	}
	
	// Update is called once per frame
	void Update () {
		// fix bugs within scrollview
        if (this.GetComponent<RectTransform>().localScale.x != 1){
            this.GetComponent<RectTransform>().localScale = new Vector2(1.0f, 1.0f);
		}
		
		string snappedValue = this.snapToCutomStep().ToString();
		// German and French system languages get a decimal comma in the shown value.
		if (Application.systemLanguage == SystemLanguage.German || Application.systemLanguage == SystemLanguage.French) {
			snappedValue = snappedValue.Replace('.', ',');
		}
		this.valueNote.text = string.Format(this.digitNo, snappedValue);
	}

	public void initSlider (EcoSliderValues values) {
		this.sliderValues = values;

		this.name = sliderValues.Id;
		slider.maxValue = sliderValues.Max;
		slider.minValue = sliderValues.Min;
		slider.wholeNumbers = sliderValues.WholeStep;
		slider.value = sliderValues.StartValue;

		this.digitNo = "{0:0.00}";
		this.decimals = 2;

		// The id decides precision: ids containing runtime get 0 decimals, ids containing price
		// get 1, and all others get 2.
		if (sliderValues.Id.Contains("runtime")) {
			this.digitNo = "{0:0}";
			this.decimals = 0;

			this.title.text = EcoLabelXMLParser.Instance.getLabelText("runtime_title");
			if (sliderValues.Id.Contains("hours")) {
				this.note.text = EcoLabelXMLParser.Instance.getLabelText("runtime_title_note_hours");
			} else if (sliderValues.Id.Contains("months")) {
				this.note.text = EcoLabelXMLParser.Instance.getLabelText("runtime_title_note_months");
			}
		} else {
			if (sliderValues.Id.Contains("price")) {
				this.digitNo = "{0:0.0}";
				this.decimals = 1;
			}

			this.title.text = EcoLabelXMLParser.Instance.getLabelText(sliderValues.Id + "_title");
			this.note.text = EcoLabelXMLParser.Instance.getLabelText(sliderValues.Id + "_title_note");
		}
	}

	/// <summary>
	/// Picks the custom step closest to the current value and writes it back to the slider, so the
	/// handle jumps there. Ties keep the earlier step because the comparison is strict. Example:
	/// steps 0.5, 1 and 2 with a value of 1.4 give distances 0.9, 0.4 and 0.6, so 1 is chosen. An
	/// empty step list yields 0, and with no custom steps the value is only rounded.
	/// </summary>
	public float snapToCutomStep (){
		if (!sliderValues.CustomSteps) {
			return (float)System.Math.Round(this.slider.value, this.decimals);
		}

		float smallestDif = 0;
		float snapPoint = 0;
		for (int i=0; i < sliderValues.CustomSnapSteps.Length; i++) {
			if (i == 0 || Mathf.Abs(sliderValues.CustomSnapSteps[i] - this.slider.value) < smallestDif) {
				smallestDif = Mathf.Abs(sliderValues.CustomSnapSteps[i] - this.slider.value);
				snapPoint = sliderValues.CustomSnapSteps[i];
			}
		}
		slider.value = (float)System.Math.Round(snapPoint, this.decimals);
		return (float)System.Math.Round(snapPoint, this.decimals);

	}

	public void onDragSlider () {
		handle.sprite = this.activeImg;
	}

	public void onReleaseSlider () {
		handle.sprite = this.inactiveImg;
	}
}
