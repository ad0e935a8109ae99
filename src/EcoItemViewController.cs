/*
 * Builds one EcoItemView per item parsed from the content XML, parents each under
 * itemViewContainer, and tracks which one is shown. Callers pick the shown view by view or by item
 * element. They push calculation inputs through sendInputsAndShowView, which clears every view's
 * calculated display before showing the active one again. toggleCostInfo flips all views between
 * the cost pane and the info pane at once. The four input values are zeroed in Awake, change only
 * through sendInputsAndShowView, and are exposed read-only through the getters.
 */
using System.Collections.Generic;
using Eco.XML;
using UnityEngine;
using UnityEngine.UI;

public class EcoItemViewController : MonoBehaviour {

	// ItemViews

	[Header("ItemViews")]
	public GameObject itemViewContainer;
	public GameObject itemViewPrefab;

	// Overlay Information

	[Header("Overlay Info")]
	public Text calcBaseTitle;
	public TMPro.TextMeshProUGUI calcBaseInfo;
	public Button costBtn;
	public Button infoBtn;

	// Calculation inputs

	private float inputPrice;
	private float inputPower;
	private float inputRuntimeHours;
	private float inputRuntimeMonths;

	/// <summary>
	/// Null until one of the setActiveItemView overloads runs, and sendInputsAndShowView and
	/// toggleCostInfo both dereference it.
	/// </summary>
	private EcoItemView activeItemView;
	/// <summary>
	/// Filled in Start in the same order as the parser's ItemList.
	/// </summary>
	private List<EcoItemView> itemViews;

	public EcoItemView ActiveItemView {
		get {
			return activeItemView;
		}
	}

	public float InputPrice {
		get {
			return this.inputPrice;
		}
	}

	public float InputPower {
		get {
			return this.inputPower;
		}
	}

	public float InputRuntimeHours {
		get {
			return this.inputRuntimeHours;
		}
	}

	public float InputRuntimeMonths {
		get {
			return this.inputRuntimeMonths;
		}
	}

	void Awake () {
		// Zeroed here so the getters read 0 until the first sendInputsAndShowView call.
		this.inputPrice = 0;
		this.inputPower = 0;
		this.inputRuntimeHours = 0;
		this.inputRuntimeMonths = 0;
	}

	// Use this for initialization
	void Start () {

		setCalcBaseContent();

		this.itemViews = new List<EcoItemView>();
		foreach (EcoItemElement ie in EcoContentXMLParser.Instance.ItemList) {
			GameObject curIv = Instantiate(itemViewPrefab);
			curIv.GetComponent<EcoItemView>().initItemView(ie, this);
			curIv.name = ie.Id;
			curIv.transform.SetParent(itemViewContainer.transform);
			// SetParent keeps the world position by default, so the local position is reset to the
			// container's origin afterwards and every view sits at the same spot.
			curIv.GetComponent<RectTransform>().localPosition = new Vector2(0, 0);

			this.itemViews.Add(curIv.GetComponent<EcoItemView>());
		}
	}
	
	// Update is called once per frame
	void Update () {
		
	}

	public void sendInputsAndShowView (float _inputPrice, float _inputPower, float _inputRuntimeHours, float _inputRuntimeMonths) {
		this.inputPrice = _inputPrice;
		this.inputPower = _inputPower;
		this.inputRuntimeHours = _inputRuntimeHours;
		this.inputRuntimeMonths = _inputRuntimeMonths;

		foreach (EcoItemView iv in this.itemViews) {
			iv.resetCalcValueDisplay();
		}

		this.ActiveItemView.showView();
	}

	/// <summary>
	/// The active view's cost pane stands for the current state. An alpha of exactly 1 means cost
	/// is showing, so info is shown; any other alpha, including one part way through a fade, takes
	/// the else branch and shows cost. Both panes change on every view, so switching items keeps
	/// the same pane. blocksRaycasts follows alpha, so the hidden pane stops catching clicks.
	/// </summary>
	public void toggleCostInfo () {
		// btn1 = costBtn

		if (this.activeItemView.costContainer.GetComponent<CanvasGroup>().alpha == 1) {
			// => show infoContainer & highlight infoBtn

			foreach (EcoItemView iv in this.itemViews) {
				iv.costContainer.GetComponent<CanvasGroup>().alpha = 0;
				iv.costContainer.GetComponent<CanvasGroup>().blocksRaycasts = false;
			}

			costBtn.GetComponent<Image>().color = EcoColorPalette.Instance.LightGrey;
			costBtn.transform.GetChild(0).GetComponent<Text>().color = EcoColorPalette.Instance.DarkBlue;

			foreach (EcoItemView iv in this.itemViews) {
				iv.infoContainer.GetComponent<CanvasGroup>().alpha = 1;
				iv.infoContainer.GetComponent<CanvasGroup>().blocksRaycasts = true;
			}
			
			infoBtn.GetComponent<Image>().color = EcoColorPalette.Instance.DarkBlue;
			infoBtn.transform.GetChild(0).GetComponent<Text>().color = EcoColorPalette.Instance.White;
		} else {
			// => show costContainer & highlight costBtn

			foreach (EcoItemView iv in this.itemViews) {
				iv.infoContainer.GetComponent<CanvasGroup>().alpha = 0;
				iv.infoContainer.GetComponent<CanvasGroup>().blocksRaycasts = false;
			}

			infoBtn.GetComponent<Image>().color = EcoColorPalette.Instance.LightGrey;
			infoBtn.transform.GetChild(0).GetComponent<Text>().color = EcoColorPalette.Instance.DarkBlue;

			foreach (EcoItemView iv in this.itemViews) {
				iv.costContainer.GetComponent<CanvasGroup>().alpha = 1;
				iv.costContainer.GetComponent<CanvasGroup>().blocksRaycasts = true;
			}

			costBtn.GetComponent<Image>().color = EcoColorPalette.Instance.DarkBlue;
			costBtn.transform.GetChild(0).GetComponent<Text>().color = EcoColorPalette.Instance.White;
		}
	}

	/// <summary>
	/// Reads the title and info entries of the content parser's CalcBaseContent, in the current
	/// language through EcoLabel.getLabelText.
	/// </summary>
	private void setCalcBaseContent () {
		calcBaseTitle.text = EcoContentXMLParser.Instance.CalcBaseContent["title"].getLabelText();
		calcBaseInfo.text = EcoContentXMLParser.Instance.CalcBaseContent["info"].getLabelText();
	}

	/// <summary>
	/// Deactivates every view's GameObject first, then calls showView on the given one.
	/// </summary>
	public void setActiveItemView (EcoItemView v) {
		foreach (EcoItemView iv in this.itemViews) {
			iv.gameObject.SetActive(false);
		}
		this.activeItemView = v;
		this.activeItemView.showView();
	}

	public void setActiveItemView(EcoItemElement e) {
		foreach (EcoItemView iv in this.itemViews) {
			iv.gameObject.SetActive(false);
			// This is a reference comparison. If no view holds e, activeItemView keeps its earlier
			// value, and that view is shown again after all views were deactivated.
			if (iv.ItemElement == e) {
				this.activeItemView = iv;
			}
		}
		
		this.activeItemView.showView();
	}
}
