using System.Collections.Generic;
using Eco.XML;
using UnityEngine;
using UnityEngine.UI;

public class EcoMenuController : MonoBehaviour {

    public GameObject menu;

    public EcoItemViewController itemView;
    public GameObject menuElementPrefab;

	private List<EcoMenuItem> menuItemList = new List<EcoMenuItem>();
    /// <summary>
    /// Starting value only; calcScrollStep overwrites it from the screen width before it is first
    /// used.
    /// </summary>
    private int scrollStep = 5;
	/// <summary>
	/// Must match the prefab width, as both item spacing and snap positions are computed from it.
	/// </summary>
	private float menuItemWidth = 162.8f;
    private float gap = 15;

	// for snapping the menu
	public Button moreL;
	public Button moreR;
	private List<float> snapPositions;
	private int currentPosIndex;
	
	// Use this for initialization
	void Start () {
		createMenuItems();

		// first item is selected initially
		selectMenuItem(this.menuItemList[0]);

		calcScrollStep();
		setSnapPositions();

		// Total strip width, e.g. 10 items give 10 * 162.8 + 9 * 15 = 1763.
		this.menu.GetComponent<RectTransform>().sizeDelta = new Vector2(this.getMenuWidth(), this.menu.GetComponent<RectTransform>().sizeDelta.y);
	}
	
	// Update is called once per frame
	void Update () {
        // Recomputed every frame so a resize or rotation changes the page size and snap points at
        // once.
        calcScrollStep();
		setSnapPositions();
		// A wider screen may have left fewer snap positions than the index counted on.
		this.currentPosIndex = Mathf.Clamp(this.currentPosIndex, 0, System.Math.Max(this.snapPositions.Count - 1, 0));

		// Arrows hide at either end so clickMore cannot move the index outside snapPositions.
		if (this.currentPosIndex <= 0) {
			this.moreL.gameObject.SetActive(false);
		} else {
			this.moreL.gameObject.SetActive(true);
		}
		if (this.currentPosIndex >= this.snapPositions.Count-1) {
			this.moreR.gameObject.SetActive(false);
		} else {
			this.moreR.gameObject.SetActive(true);
		}
	}

	private void createMenuItems () {
		float posX = 0;
		foreach (EcoItemElement item in EcoContentXMLParser.Instance.ItemList) {
			GameObject curItem = Instantiate(menuElementPrefab);
			curItem.GetComponent<EcoMenuItem>().initMenuItem(item, itemView, menu, posX, this);
			curItem.name = item.Id;
			this.menuItemList.Add(curItem.GetComponent<EcoMenuItem>());

			// Each item sits one width plus gap to the right, e.g. the third at 2 * 177.8 = 355.6.
			posX += this.menuItemWidth + this.gap;
		}
	}

	float getMenuWidth () {
		return (this.menuItemWidth * this.menuItemList.Count) + (gap * (this.menuItemList.Count - 1));
	}

	void setSnapPositions () {
		// One snap point per full page plus a final one aligned to the last page, e.g. 12 items,
		// step 5: pages at items 0 and 5, then item 7.
		int steps = this.menuItemList.Count / this.scrollStep;
		this.snapPositions = new List<float>();
		int curMenuItemID = 0;
		for (int i = 0; i <= steps; i++) {
			if (i < steps && curMenuItemID < this.menuItemList.Count) { // this is extended to the amounts of snap positions the menu has
				this.snapPositions.Add(this.menuItemList[curMenuItemID].gameObject.GetComponent<RectTransform>().localPosition.x * -1);
			} else if (this.menuItemList.Count >= this.scrollStep && this.snapPositions.Count > 0) {
				float lastPossibleSnapPos = this.menuItemList[this.menuItemList.Count - this.scrollStep].gameObject.GetComponent<RectTransform>().localPosition.x * -1;
				// Skips the end point when it equals the last page start, as with 10 items and
				// step 5, so no arrow click does nothing.
				if (this.snapPositions[this.snapPositions.Count-1] != lastPossibleSnapPos) {
					this.snapPositions.Add(lastPossibleSnapPos);
				}				
			}
			curMenuItemID += this.scrollStep;
		}
	}

	void calcScrollStep () {
		// get screen-width
		this.gameObject.GetComponent<RectTransform>().sizeDelta = new Vector2(Screen.width, this.gameObject.GetComponent<RectTransform>().sizeDelta.y);

		// 150 px is kept free for the arrows beside the mask.
		float width = this.gameObject.GetComponent<RectTransform>().sizeDelta.x - 150;
		
		// calculate amount of menu items per "screen"
		int tmpScrollStep = (int) Mathf.Floor(width / (this.menuItemWidth + this.gap));
		// there is a truncation of the screen size
		// this is fixed by adding one item to the step size
		// if the remaining space differs by more than one menu item width
		if (Mathf.Abs((tmpScrollStep * this.menuItemWidth + (tmpScrollStep-1) * gap) - width) > this.menuItemWidth) {
			tmpScrollStep++;
		}
		this.scrollStep = tmpScrollStep;

		// set size of menu mask and window (girds the menu is placed upon)
		this.transform.GetChild(0).GetComponent<RectTransform>().sizeDelta = new Vector2(this.scrollStep * this.menuItemWidth + (this.scrollStep-1) * this.gap + 6, this.transform.GetChild(0).GetComponent<RectTransform>().sizeDelta.y);
		this.transform.GetChild(0).GetChild(0).GetComponent<RectTransform>().sizeDelta = new Vector2(this.transform.GetChild(0).GetComponent<RectTransform>().sizeDelta.x -6, this.transform.GetChild(0).GetChild(0).GetComponent<RectTransform>().sizeDelta.y);
	}

	public void selectMenuItem (EcoMenuItem item) {
		foreach (EcoMenuItem mi in this.menuItemList) {
			if (mi == item) {
				mi.setSelected(true);
			} else {
				mi.setSelected(false);
			}
		}
	}

	public void clickMore (bool right) {
		if (right) {
			this.currentPosIndex++;
		} else {
			this.currentPosIndex--;
		}
		this.menu.GetComponent<RectTransform>().localPosition = new Vector2(this.snapPositions[this.currentPosIndex], this.menu.GetComponent<RectTransform>().localPosition.y);
	}
}
