using Eco;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Places this object a fixed gap right of or below referenceObj, tracking the reference's size
/// every frame.
/// </summary>
public class EcoRelativPositioning : MonoBehaviour {

	public GameObject referenceObj;
	public float space = 7;
	public bool horizontalPositioning;
	public bool relativeToScreenSize;
	private float currentSpace;

	// Use this for initialization
	void Start () {
		this.currentSpace = this.space;
	}
	
	// Update is called once per frame
	void Update () {
		if (this.referenceObj == null) {
			return;
		}

		// The gap grows with screens taller than 1080 px but never shrinks, e.g. height 2160
		// doubles it; on smaller screens it stays at space.
		if (this.relativeToScreenSize && Screen.height / 1080f > 1) {
			this.currentSpace = this.space * (Screen.height / 1080f);
		}

		if (this.horizontalPositioning) {
			// get width of ref obj and current obj and position current obj
			this.gameObject.GetComponent<RectTransform>().localPosition = new Vector2(this.referenceObj.GetComponent<RectTransform>().localPosition.x + this.referenceObj.GetComponent<RectTransform>().sizeDelta.x + this.currentSpace, 
				this.gameObject.GetComponent<RectTransform>().localPosition.y);
		} else {
			// get item height and position current obj
			this.gameObject.GetComponent<RectTransform>().localPosition = new Vector2(this.gameObject.GetComponent<RectTransform>().localPosition.x, 
				this.referenceObj.GetComponent<RectTransform>().localPosition.y - this.referenceObj.GetComponent<RectTransform>().sizeDelta.y - this.currentSpace);
		}
	}
}
