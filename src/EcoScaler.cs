/*
 * Captures a component's font size, width, height or uniform scale once in Awake. Every frame it
 * rewrites them as the reference times a factor taken from the screen height, so the layout grows
 * with the window. Font size is capped at twice its reference, width and height at the optional
 * reference rects, and scale at maxScaleValue when maxScale is set.
 */
using Eco;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Scales font, size or scale against the values captured in Awake, so those must be the layout
/// values of a 769 px tall screen: 544 px between header and footer, as EcoItemView scales.
/// </summary>
public class EcoScaler : MonoBehaviour {
	
	public bool scaleWidth;
	public RectTransform maxWidthRef;

	public bool scaleHeight;
	public RectTransform maxHeightRef;

	public bool scaleFontSize = true;

	public bool scaleScale;
	public bool maxScale;
	public float maxScaleValue = 2f;

	// global
    private float scale;

	// reference values
    private float scaleFontSizeRef;
    private float scaleWidthRef;
	private float scaleHeightRef;
	private float scaleScaleRef;

	// Use this for initialization
	void Awake () {
        // references for correct scale ratios
        if (this.scaleFontSize) {
			// Text is checked before TextMeshProUGUI, the same order Update uses, so an object
			// with both only scales its Text.
			if (this.GetComponent<Text>()) {
				this.scaleFontSizeRef = this.GetComponent<Text>().fontSize;
			} else if (this.GetComponent<TMPro.TextMeshProUGUI>()) {
				this.scaleFontSizeRef = this.GetComponent<TMPro.TextMeshProUGUI>().fontSize;
			}
        }

        if (this.scaleWidth) {
            this.scaleWidthRef = this.GetComponent<RectTransform>().sizeDelta.x;
        }

		if (this.scaleHeight) {
            this.scaleHeightRef = this.GetComponent<RectTransform>().sizeDelta.y;
        }

		if (this.scaleScale) {
			this.scaleScaleRef = this.GetComponent<RectTransform>().localScale.x;
		}
    }
	
	// Update is called once per frame
	void Update () {
		// 165 for header height and 60 for footer height
        this.scale = (Screen.height-165-60) / 544f;

        if (this.scaleFontSize) {
            // Example: on a 1080 px tall screen the factor is (1080-225)/544 ≈ 1.572, so a
            // reference size of 20 becomes round(31.4) = 31. That is below the cap of 40, which is
            // twice the reference, so it stands.
            int scaledFontSize = (int)System.Math.Round(this.scaleFontSizeRef * this.scale);
            if (scaledFontSize > this.scaleFontSizeRef*2) {
                scaledFontSize = (int)(this.scaleFontSizeRef*2);
            }
            if (this.GetComponent<Text>()) {
				this.GetComponent<Text>().fontSize = scaledFontSize;
			} else if (this.GetComponent<TMPro.TextMeshProUGUI>()) {
				this.GetComponent<TMPro.TextMeshProUGUI>().fontSize = scaledFontSize;
			}
        }

        if (this.scaleWidth) {
            // The factor has no floor, so a screen shorter than 225 px gives a zero or negative
            // factor and a matching width.
            float scaledWidth = this.scaleWidthRef * this.scale;
            if (this.maxWidthRef != null) {
                if (scaledWidth > this.maxWidthRef.sizeDelta.x) {
                    scaledWidth = this.maxWidthRef.sizeDelta.x;
                }
            }
            this.GetComponent<RectTransform>().sizeDelta = new Vector2(scaledWidth, this.GetComponent<RectTransform>().sizeDelta.y);
        }

		if (this.scaleHeight) {
            float scaledHeight = this.scaleHeightRef * this.scale;
            if (this.maxHeightRef != null) {
                if (scaledHeight > this.maxHeightRef.sizeDelta.y) {
                    scaledHeight = this.maxHeightRef.sizeDelta.y;
                }
            }
            this.GetComponent<RectTransform>().sizeDelta = new Vector2(this.GetComponent<RectTransform>().sizeDelta.x, scaledHeight);
        }
		
		if (this.scaleScale) {
			// One factor is applied to both x and y, so the result is uniform and based on the
			// reference x scale.
			float scaledScale = this.scaleScaleRef * this.scale;
			if (this.maxScale && scaledScale > this.maxScaleValue) {
				scaledScale = this.maxScaleValue;
			}
			this.GetComponent<RectTransform>().localScale = new Vector2(scaledScale, scaledScale);
		}
	}
}
