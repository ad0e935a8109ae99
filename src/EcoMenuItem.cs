/*
 * One button in the item menu. A click goes to EcoMenuController.selectMenuItem, which calls
 * setSelected on every item. The item set to true recolours itself and tells EcoItemViewController
 * to show its element's view. initMenuItem must run before setSelected, since it supplies the
 * background, the view controller and the element.
 */
using Eco;
using Eco.XML;
using UnityEngine;
using UnityEngine.UI;

public class EcoMenuItem : MonoBehaviour {

	public Text title;

	private EcoMenuController menucontroller;
	private Image background;
	private EcoItemViewController itemViewController;
	private EcoItemElement element;
	private bool selected;

	/// <summary>
	/// The setter only changes the flag; colours and the shown view change only through
	/// setSelected.
	/// </summary>
	public bool Selected {
		get {
			return selected;
		}

		set {
			selected = value;
		}
	}

	//
	// Methods
	//

	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		// fix bugs within scrollview
        if (gameObject.GetComponent<RectTransform>().localScale.x != 1){
            gameObject.GetComponent<RectTransform>().localScale = new Vector2(1.0f, 1.0f);
		}
	}

	public void initMenuItem (EcoItemElement e, EcoItemViewController view, GameObject parent, float posX, EcoMenuController mc) {
		this.selected = false;

		this.itemViewController = view;
		this.element = e;
		this.title.text = e.Id;

		this.menucontroller = mc;
		this.background = gameObject.GetComponent<Image>();
		this.transform.SetParent(parent.transform);
		this.gameObject.GetComponent<RectTransform>().localPosition = new Vector2(posX, 0);
	}

	public void setSelected (bool value) {
		// Repeating the current state does nothing, so reselecting the selected item does not show
		// its view again.
		if (this.selected == value) {
			return;
		}

		this.selected = value;
		if (this.selected) {
			this.background.color = EcoColorPalette.Instance.DarkBlue;
			this.title.color = EcoColorPalette.Instance.White;
			this.itemViewController.setActiveItemView(this.element);
		} else {
			this.background.color = EcoColorPalette.Instance.White;
			this.title.color = EcoColorPalette.Instance.DarkBlue;
		}
	}

    public void click () {
        this.menucontroller.selectMenuItem(this);
    }
}
