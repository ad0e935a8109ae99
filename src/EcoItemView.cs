/*
 * Shows one item as a side-by-side comparison of an existing pump and an eco pump, with yearly
 * power, cost, runtime, noise, payback and savings. initItemView must run first: it stores the
 * item and controller, builds the EcoCalculation and hides the object. showView activates the view
 * and, on first show, loads the controller's inputs and selects speed N2. Start fills static
 * content and loads the speed display panel. Each speed change recalculates, stores previous and
 * target values, and FixedUpdate animates between them. Update re-lays out the containers every
 * frame.
 */
using System;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class EcoItemView : MonoBehaviour
{
    [Header("Containers")]
    public GameObject costContainer;
    public GameObject infoContainer;
    public GameObject techDataContainer;
    public GameObject materialsContainer;
    public GameObject popUpContainer;
    public GameObject noOptContainer;

    [Header("Item Content")]
    public List<TextMeshProUGUI> itemTitles;
    public List<TextMeshProUGUI> itemSubtitles;
    public List<Image> itemImgs;
    public GameObject tablePrefab;
    public TextMeshProUGUI infoText;

    [Header("Item CalcValue Containers")]
    public TextMeshProUGUI powerYearExistingPump;
    public TextMeshProUGUI powerYearEcoPump;
    public TextMeshProUGUI moneyYearExistingPump;
    public TextMeshProUGUI moneyYearEcoPump;
    public TextMeshProUGUI hoursDayExistingPump;
    public TextMeshProUGUI hoursDayEcoPump;
    public TextMeshProUGUI powerYearSaving;
    public TextMeshProUGUI moneyYearSaving;
    public TextMeshProUGUI totalSaving;
    public TextMeshProUGUI noiseLevel;
    public TextMeshProUGUI payBack;

    [Header("Sliders")]
    public Slider costSliderExistingPump;
    public Slider costSliderEcoPump;
    public Slider timeSliderExistingPump;
    public Slider timeSliderEcoPump;
    public Slider savingSlider;

    /// <summary>
    /// These three are never assigned or read in this class.
    /// </summary>
    private GameObject realCosts;
    private GameObject runtime;
    private GameObject saving;

    /// <summary>
    /// Speed display panel instantiated in setItemContent from a Resources prefab chosen by the
    /// item's DisplayPanelindex.
    /// </summary>
    private GameObject displayPrefab;

    /// <summary>
    /// Seconds taken by one animation from the previous values to the new targets.
    /// </summary>
    private float lerpDuration = 1.5f;
    private EcoItemElement itemElement;
    private EcoItemDisplay displayController;
    private EcoCalculation ecoCalc;
    private EcoItemViewController itemViewController;

    /// <summary>
    /// Each prev/target pair holds the start and end of one animated figure; animateValues
    /// interpolates between them.
    /// </summary>
    private int prevTotalSave;
    private int prevPowerSave;
    private int prevMoneySave;
    private int prevNoiseLevel;
    private int prevPYExisting;
    private int prevPYEco;
    private int prevMYExisting;
    private int prevMYEco;
    private int prevHDExisting;
    private int prevCostSliderExisting;
    /// <summary>
    /// Payback and eco hours per day are floats because they are shown with one decimal place; the
    /// other figures are whole numbers.
    /// </summary>
    private float prevPayBack;
    private float prevHDEco;

    private int targetTotalSave;
    private int targetPowerSave;
    private int targetMoneySave;
    private int targetNoiseLevel;
    private int targetPYExisting;
    private int targetPYEco;
    private int targetMYExisting;
    private int targetMYEco;
    private int targetHDExisting;
    private int targetCostSliderExisting;
    /// <summary>
    /// Targets are written by setCalculatedValues and become the next animation's start values on
    /// the following recalculation.
    /// </summary>
    private float targetPayBack;
    private float targetHDEco;

    /// <summary>
    /// True while an animation runs; cleared by animateValues once the elapsed fraction reaches 1.
    /// </summary>
    private bool lerping;
    private float startTimeLerp;
    private float percentLerp;

    /// <summary>
    /// Set once inputs were accepted and values calculated; showView skips recalculation while it
    /// is true, and resetCalcValueDisplay clears it.
    /// </summary>
    private bool calcValuesSet;

    public EcoItemElement ItemElement
    {
        get
        {
            return this.itemElement;
        }
    }


    void Awake()
    {
    }

    /// <summary>
    /// Start runs after the view is first activated by showView, so itemElement and ecoCalc are
    /// already set by initItemView.
    /// </summary>
    private void Start()
    {
        setItemContent();

        // Popup child 0 is the close button; children 1 and 2 are the two alternative messages
        // toggled by the speed handlers.
        popUpContainer.transform.GetChild(0).gameObject.GetComponent<Button>().onClick.AddListener(clickPopUpClose);
    }

    // Update is called once per frame
    void Update()
    {
        //sync Technik-Daten Container
        techDataContainer.GetComponent<RectTransform>().localPosition = new Vector2(techDataContainer.GetComponent<RectTransform>().localPosition.x, infoText.GetComponent<RectTransform>().localPosition.y);

        //set t1 container size
        float height = Screen.height - 165 - 60;
        // Horizontal margin of 30 px; the height above reserves 225 px of screen for surrounding
        // UI.
        float width = Screen.width - 30;

		//scale factor for mobile view
		// Content scales against a 544 px reference height; a 769 px screen gives 769 - 225 = 544
		// and a factor of 1.
		float scaleFactor = height / 544;

        //min width on reduced resolutions
        if (width < 994)
        {
            // Below 994 px the containers keep this width instead of shrinking.
            width = 994;
        }

        //set container sizes
        costContainer.GetComponent<RectTransform>().sizeDelta = new Vector2(width, height);
        infoContainer.GetComponent<RectTransform>().sizeDelta = new Vector2(width, height);

        //set container child sizes
        height = costContainer.GetComponent<RectTransform>().sizeDelta.y - 30 - 15 - 30;
        // The cost panel's child 1 keeps its width and gets the container height minus 75 px of
        // padding.
        costContainer.transform.GetChild(1).GetComponent<RectTransform>().sizeDelta = new Vector2(costContainer.transform.GetChild(1).GetComponent<RectTransform>().sizeDelta.x, height);

        // Overrides the -475 start position from setItemContent each frame, pinning the display to
        // the bottom of that panel.
        displayPrefab.transform.localPosition = new Vector2(0, -height);

        //scale values for mobile view
        costContainer.transform.GetChild(1).GetChild(2).GetComponent<RectTransform>().localScale = new Vector2(scaleFactor, scaleFactor);
        // The no-option message copies the scale of the cost panel's first child so both fill the
        // same area.
        noOptContainer.GetComponent<RectTransform>().localScale = costContainer.transform.GetChild(0).GetComponent<RectTransform>().localScale;


        //sync info with techData container
        height = infoContainer.GetComponent<RectTransform>().sizeDelta.y - 30;
        // The info panel is split into two halves of the container width, 30 px shorter than the
        // container.
        infoContainer.transform.GetChild(0).GetComponent<RectTransform>().sizeDelta = new Vector2(width / 2, height);
        infoContainer.transform.GetChild(0).GetChild(0).GetComponent<RectTransform>().sizeDelta = new Vector2(width / 2, height);

        infoContainer.transform.GetChild(1).GetComponent<RectTransform>().sizeDelta = new Vector2(width / 2, height);

        // Runs every frame, after Start, so displayController is already assigned here.
        lightLEDs();

        //set tables below each other
        GameObject lastTechData = techDataContainer.transform.GetChild(techDataContainer.transform.childCount-1).gameObject;
        // Taking the last child of each container picks the table most recently added by
        // setItemContent.
        GameObject lastMaterial = materialsContainer.transform.GetChild(materialsContainer.transform.childCount - 1).gameObject;

        // Grows the tech-data container to wrap its last table: a table at y = -40 with height 200
        // gives a height of 240.
        techDataContainer.GetComponent<RectTransform>().sizeDelta = new Vector2(techDataContainer.GetComponent<RectTransform>().sizeDelta.x, Math.Abs(lastTechData.GetComponent<RectTransform>().localPosition.y) + lastTechData.GetComponent<RectTransform>().sizeDelta.y);

        // Whichever table has the wider key column becomes the reference for the other table's
        // value column, so both value columns line up; equal widths change nothing.
        if (lastTechData.GetComponent<EcoTable>().keys.GetComponent<RectTransform>().sizeDelta.x > lastMaterial.GetComponent<EcoTable>().keys.GetComponent<RectTransform>().sizeDelta.x)
        {
            lastMaterial.GetComponent<EcoTable>().values.GetComponent<EcoRelativPositioning>().referenceObj = lastTechData.GetComponent<EcoTable>().keys.gameObject;
        }
        else if (lastTechData.GetComponent<EcoTable>().keys.GetComponent<RectTransform>().sizeDelta.x < lastMaterial.GetComponent<EcoTable>().keys.GetComponent<RectTransform>().sizeDelta.x)
        {
            lastTechData.GetComponent<EcoTable>().values.GetComponent<EcoRelativPositioning>().referenceObj = lastMaterial.GetComponent<EcoTable>().keys.gameObject;
        }

        //P(N)-display
        if(displayController != null)
        {
            // Panel 3 shows P1 in its own text field, refreshed every frame.
            if(itemElement.DisplayPanelindex == 3)
            {
                displayController.displayPText.text = ecoCalc.getP1().ToString();
            }
        }

        // Same substitution as in checkNoOpt, repeated each frame with the item id put in place of
        // "%s".
        noOptContainer.GetComponent<TextMeshProUGUI>().text = noOptContainer.GetComponent<EcoText>().getText().Replace("%s", itemElement.Id);
    }

    /// <summary>
    /// Only the view the controller marks active animates; initItemView must have supplied that
    /// controller.
    /// </summary>
    private void FixedUpdate()
    {
        if (itemViewController.ActiveItemView == this)
        {
            animateValues();
        }
    }

    /// <summary>
    /// Must be called before the view is first shown. It leaves the object inactive, so Start and
    /// Update stay deferred until showView.
    /// </summary>
    public void initItemView(EcoItemElement e, EcoItemViewController c)
    {
        this.gameObject.SetActive(false);
        this.itemElement = e;
        this.itemViewController = c;
        this.ecoCalc = new EcoCalculation(this.itemElement);
    }

    /// <summary>
    /// If getInputs rejects the controller's inputs, nothing changes and calcValuesSet stays false,
    /// so the next showView tries again.
    /// </summary>
    private void insertCalculatedValues()
    {
        if (!ecoCalc.getInputs(itemViewController.InputPrice, itemViewController.InputPower, itemViewController.InputRuntimeHours, itemViewController.InputRuntimeMonths))
        {
            return;
        }

        // Defaults to speed N2, which also starts the first animation from the zeroed or earlier
        // targets.
        clickDisplayN2();
        checkNoOpt();

        calcValuesSet = true;
    }

    /// <summary>
    /// Zeroes every start and target value and clears calcValuesSet, so the next showView
    /// recalculates and animates up from 0.
    /// </summary>
    public void resetCalcValueDisplay()
    {
        prevTotalSave = prevPowerSave = prevMoneySave = prevNoiseLevel =0;
        prevPYExisting = prevPYEco = prevMYExisting = prevMYEco = 0;
        prevHDExisting = 0;
        prevPayBack = prevHDEco = 0;
        prevCostSliderExisting = 0;

        targetTotalSave = targetPowerSave = targetMoneySave = targetNoiseLevel = 0;
        targetPYExisting = targetPYEco = targetMYExisting = targetMYEco = 0;
        targetHDExisting = 0;
        targetHDEco = targetPayBack = 0;
        targetCostSliderExisting = 0;

        calcValuesSet = false;
    }

    private void setCalculatedValues()
    {
        // Percentage saved on yearly cost: existing 200 and eco 50 give 100 - 25 = 75.
        int savingProc = (int)Math.Round(100 - ((ecoCalc.moneyYearEcoPump() / ecoCalc.moneyYearExistingPump()) * 100));
        int savingPower = (int)Math.Round(ecoCalc.powerYearExistingPump() - ecoCalc.powerYearEcoPump());
        int savingMoney = (int)Math.Round(ecoCalc.moneyYearExistingPump() - ecoCalc.moneyYearEcoPump());

        // Any negative saving shows the popup with child 1 and returns, leaving the targets and
        // any running animation unchanged.
        if (savingProc < 0 || savingPower < 0 || savingMoney < 0)
        {
            Debug.LogError("NO MORE SAVING!!!");
            //for 1:0 result fuzzy display error handling
            popUpContainer.transform.GetChild(1).gameObject.SetActive(true);
            popUpContainer.transform.GetChild(2).gameObject.SetActive(false);
            popUpContainer.SetActive(true);
            return;
        }
        else
        {
            popUpContainer.SetActive(false);
        }

        // Restarts the animation clock; interpolation runs against Time.time in animateValues.
        lerping = true;
        startTimeLerp = Time.time;

        // The new animation starts from the last targets, not from values shown partway through an
        // unfinished animation.
        prevPYExisting = targetPYExisting;
        prevPYEco = targetPYEco;
        prevMYExisting = targetMYExisting;
        prevMYEco = targetMYEco;
        prevHDExisting = targetHDExisting;
        prevHDEco = targetHDEco;
        prevNoiseLevel = targetNoiseLevel;
        prevPayBack = targetPayBack;

        prevTotalSave = targetTotalSave;
        prevPowerSave = targetPowerSave;
        prevMoneySave = targetMoneySave;
        prevCostSliderExisting = targetCostSliderExisting;

        targetTotalSave = savingProc;
        targetPowerSave = savingPower;
        targetMoneySave = savingMoney;

        targetPYExisting = (int)Math.Round(ecoCalc.powerYearExistingPump());
        targetPYEco = (int)Math.Round(ecoCalc.powerYearEcoPump());
        targetMYExisting = (int)Math.Round(ecoCalc.moneyYearExistingPump());
        targetMYEco = (int)Math.Round(ecoCalc.moneyYearEcoPump());
        // The existing pump's cost slider always animates toward 1; the eco slider is scaled
        // against the existing cost below.
        targetCostSliderExisting = 1;
        targetHDExisting = (int)Math.Round(ecoCalc.InputRuntimeHours);
        // Eco hours per day stay unrounded for the one-decimal display.
        targetHDEco = ecoCalc.runningTimeDayEcoPump();
        targetNoiseLevel = (int)Math.Round(ecoCalc.getNoise());
        targetPayBack = ecoCalc.getPayback();

        //N-display
        if (displayController != null)
        {
            displayController.displayNText.text = ecoCalc.RotationSpeed.ToString();
        }
    }

    private void animateValues()
    {
        if (lerping)
        {
            // Elapsed fraction of lerpDuration: 0.75 s into a 1.5 s animation gives 0.5.
            // Mathf.Lerp clamps t to 0..1, so later frames hold the target.
            percentLerp = (Time.time - startTimeLerp) / lerpDuration;

            float lerpedValue = Mathf.Lerp(prevPYExisting, targetPYExisting, percentLerp);
            // The cast truncates toward zero, and the unit text from EcoText follows the number.
            powerYearExistingPump.text = ((int)lerpedValue) + " " + powerYearExistingPump.GetComponent<EcoText>().getText();
            lerpedValue = Mathf.Lerp(prevPYEco, targetPYEco, percentLerp);
            powerYearEcoPump.text = ((int)lerpedValue) + " " + powerYearEcoPump.GetComponent<EcoText>().getText();
            lerpedValue = Mathf.Lerp(prevMYExisting, targetMYExisting, percentLerp);
            moneyYearExistingPump.text = ((int)lerpedValue) + " " + moneyYearExistingPump.GetComponent<EcoText>().getText();
            lerpedValue = Mathf.Lerp(prevMYEco, targetMYEco, percentLerp);
            moneyYearEcoPump.text = ((int)lerpedValue) + " " + moneyYearEcoPump.GetComponent<EcoText>().getText();
            lerpedValue = Mathf.Lerp(prevHDExisting, targetHDExisting, percentLerp);
            hoursDayExistingPump.text = ((int)lerpedValue) + " " + hoursDayExistingPump.GetComponent<EcoText>().getText();
            lerpedValue = Mathf.Lerp(prevHDEco, targetHDEco, percentLerp);
            // Rounded to one decimal; German or French system language gets a decimal comma, e.g.
            // 3.5 becomes 3,5.
            string hdEco = Math.Round(lerpedValue, 1).ToString();
            if (Application.systemLanguage == SystemLanguage.German || Application.systemLanguage == SystemLanguage.French)
            {
                hdEco = hdEco.Replace('.', ',');
            }
            hoursDayEcoPump.text = hdEco + " " + hoursDayEcoPump.GetComponent<EcoText>().getText();

            lerpedValue = Mathf.Lerp(prevTotalSave, targetTotalSave, percentLerp);
            totalSaving.text = (int)lerpedValue + " %";
            lerpedValue = Mathf.Lerp(prevPowerSave, targetPowerSave, percentLerp);
            powerYearSaving.text = ((int)lerpedValue) + " " + powerYearSaving.GetComponent<EcoText>().getText();
            lerpedValue = Mathf.Lerp(prevMoneySave, targetMoneySave, percentLerp);
            moneyYearSaving.text = ((int)lerpedValue) + " " + moneyYearSaving.GetComponent<EcoText>().getText();
            lerpedValue = Mathf.Lerp(prevNoiseLevel, targetNoiseLevel, percentLerp);
            noiseLevel.text = (int)lerpedValue + " db(A)";
            lerpedValue = Mathf.Lerp(prevPayBack, targetPayBack, percentLerp);
            string paybackLerp = Math.Round(lerpedValue, 1).ToString();
            if (Application.systemLanguage == SystemLanguage.German || Application.systemLanguage == SystemLanguage.French)
            {
                paybackLerp = paybackLerp.Replace('.', ',');
            }
            payBack.text = paybackLerp + " " + payBack.GetComponent<EcoText>().getText();

            // The eco cost slider's maximum is the existing pump's yearly cost, so existing 200
            // and eco 50 fill it to a quarter. The saving slider uses the same value and maximum.
            lerpedValue = Mathf.Lerp(prevCostSliderExisting, targetCostSliderExisting, percentLerp);
            costSliderExistingPump.value = lerpedValue;
            lerpedValue = Mathf.Lerp(prevMYEco, targetMYEco, percentLerp);
            costSliderEcoPump.maxValue = targetMYExisting;
            costSliderEcoPump.value = lerpedValue;
            savingSlider.maxValue = targetMYExisting;
            savingSlider.value = lerpedValue;
            // Runtime sliders show hours as a fraction of 24: 12 hours gives 0.5.
            lerpedValue = Mathf.Lerp(((float)prevHDExisting / 24), ((float)targetHDExisting / 24), percentLerp);
            timeSliderExistingPump.value = lerpedValue;
            lerpedValue = Mathf.Lerp((prevHDEco / 24), (targetHDEco / 24), percentLerp);
            timeSliderEcoPump.value = lerpedValue;

            // The final frame has already written the target values before animation stops.
            if (percentLerp >= 1)
            {
                lerping = false;
            }
        }



    }

    /// <summary>
    /// Called from Start. Fills titles, subtitles, images and info text from the item, then builds
    /// the display panel and the two data tables.
    /// </summary>
    private void setItemContent()
    {
        foreach (TextMeshProUGUI t in itemTitles)
        {
            t.text = itemElement.Id;
        }
        foreach (TextMeshProUGUI t in itemSubtitles)
        {
            t.text = itemElement.Subtitle.getLabelText(null);
        }

        infoText.text = itemElement.Info.getLabelText(null);

        // Removes earlier table rows, keeping the child named "Title" in each container.
        foreach (Transform t in techDataContainer.transform)
        {
            if (!t.gameObject.name.Equals("Title"))
            {
                Destroy(t.gameObject);
            }
        }
        foreach (Transform t in materialsContainer.transform)
        {
            if (!t.gameObject.name.Equals("Title"))
            {
                Destroy(t.gameObject);
            }
        }

        foreach (Image i in itemImgs)
        {
            i.sprite = itemElement.Img;
        }

        //add display above costContainer title
        displayPrefab = Instantiate(Resources.Load("Prefabs/Display" + itemElement.DisplayPanelindex)) as GameObject;
        displayPrefab.transform.SetParent(costContainer.transform.GetChild(1));
        displayPrefab.name = "DisplayImg";
        displayPrefab.transform.localPosition = new Vector2(0, -475);

        // Speed up/down buttons are wired for every panel type.
        displayController = displayPrefab.GetComponent<EcoItemDisplay>();
        displayController.up.onClick.AddListener(clickDisplayNextN);
        displayController.down.onClick.AddListener(clickDisplayPreviousN);

        //add Speedbuttons and ButtonListener (exept Fix - and Durch Lufzug-Display)
        if (itemElement.DisplayPanelindex != 3)
        {
            displayController.n1.onClick.AddListener(clickDisplayN1);
            displayController.n2.onClick.AddListener(clickDisplayN2);
            displayController.n3.onClick.AddListener(clickDisplayN3);

            if (itemElement.DisplayPanelindex != 4 && itemElement.DisplayPanelindex != 5)
            {
                displayController.info.onClick.AddListener(clickDisplayInfo);
            }
        }
        else
        {
            // Panel 3 cycles through the three speeds with previous/next buttons and shows P1
            // right away.
            displayController.prevBtn.onClick.AddListener(clickDisplayPreviousFixN);
            displayController.nextNBtn.onClick.AddListener(clickDisplayNextFixN);
            displayController.displayPText.text = ecoCalc.getP1().ToString();
        }

        //set inital N-display value
        displayController.displayNText.text = ecoCalc.RotationSpeed.ToString();

        //create pump data instances
        GameObject costData = Instantiate(tablePrefab);
        // One table prefab holds the technical data and another the materials, each offset 20 px
        // down inside its container.
        costData.GetComponent<EcoTable>().initTable(itemElement.TechData, techDataContainer, new Vector2(0, -20));
        costData.GetComponent<EcoRelativPositioning>().referenceObj = techDataContainer.transform.GetChild(0).gameObject;

        GameObject materialData = Instantiate(tablePrefab);
        materialData.GetComponent<EcoTable>().initTable(itemElement.Materials, materialsContainer, new Vector2(0, -20));
        materialData.GetComponent<EcoRelativPositioning>().referenceObj = materialsContainer.transform.GetChild(0).gameObject;

        // The materials block is positioned relative to the tech-data block, so it follows its
        // height set in Update.
        materialsContainer.GetComponent<EcoRelativPositioning>().referenceObj = techDataContainer;
    }

    /// <summary>
    /// Calculation runs only on the first show or after resetCalcValueDisplay, so returning to the
    /// view keeps its values.
    /// </summary>
    public void showView()
    {
        this.gameObject.SetActive(true);

        if (!calcValuesSet)
        {
            insertCalculatedValues();
        }
    }

	public void openWebsite(){
		
		Application.OpenURL (itemElement.Link.getLabelText (null));
	}

    public void clickDisplayNextN()
    {
        // nextNAsRotSpeed returning false means no higher speed applied; popup child 1 is shown
        // instead of recalculating.
        if (ecoCalc.nextNAsRotSpeed())
        {
            setCalculatedValues();
        }
        else
        {
            //for 1:0 result fuzzy display error handling
            popUpContainer.transform.GetChild(1).gameObject.SetActive(true);
            popUpContainer.transform.GetChild(2).gameObject.SetActive(false);
            popUpContainer.SetActive(true);
        }
    }

    /// <summary>
    /// On failure this shows popup child 2, the opposite of clickDisplayNextN.
    /// </summary>
    public void clickDisplayPreviousN()
    {
        if (ecoCalc.previousNAsRotSpeed())
        {
            setCalculatedValues();
        }
        else
        {
            //for 1:0 result fuzzy display error handling
            popUpContainer.transform.GetChild(1).gameObject.SetActive(false);
            popUpContainer.transform.GetChild(2).gameObject.SetActive(true);
            popUpContainer.SetActive(true);
        }
    }

    /// <summary>
    /// Used only by panel 3: nIndex steps 1→2→3→1, and each step sets the matching speed.
    /// </summary>
    public void clickDisplayNextFixN()
    {
        if (itemElement.DisplayPanelindex != 3)
        {
            return;
        }

        if (displayController.nIndex == 1)
        {
            ecoCalc.setEcoPowerAttributesBySpeed(ecoCalc.N2);
            displayController.nIndex = 2;
        }
        else if (displayController.nIndex == 2)
        {
            ecoCalc.setEcoPowerAttributesBySpeed(ecoCalc.N3);
            displayController.nIndex = 3;
        }
        else if (displayController.nIndex == 3)
        {
            ecoCalc.setEcoPowerAttributesBySpeed(ecoCalc.N1);
            displayController.nIndex = 1;
        }

        // Runs even if nIndex is outside 1 to 3, recalculating with the unchanged speed.
        setCalculatedValues();

        // The label shows the EcoText prefix followed by the index, e.g. index 2 appends "2".
        displayController.nText.text = displayController.nText.gameObject.GetComponent<EcoText>().getText() + displayController.nIndex;
    }

    /// <summary>
    /// Reverse cycle of clickDisplayNextFixN: 1→3, 2→1, 3→2.
    /// </summary>
    public void clickDisplayPreviousFixN()
    {
        if (itemElement.DisplayPanelindex != 3)
        {
            return;
        }

        if (displayController.nIndex == 1)
        {
            ecoCalc.setEcoPowerAttributesBySpeed(ecoCalc.N3);
            displayController.nIndex = 3;
        }
        else if (displayController.nIndex == 2)
        {
            ecoCalc.setEcoPowerAttributesBySpeed(ecoCalc.N1);
            displayController.nIndex = 1;
        }
        else if (displayController.nIndex == 3)
        {
            ecoCalc.setEcoPowerAttributesBySpeed(ecoCalc.N2);
            displayController.nIndex = 2;
        }
        setCalculatedValues();

        displayController.nText.text = displayController.nText.gameObject.GetComponent<EcoText>().getText() + displayController.nIndex;
    }

    /// <summary>
    /// Each direct speed button sets one speed on the calculation and then starts a new animation.
    /// </summary>
    public void clickDisplayN1()
    {
        ecoCalc.setEcoPowerAttributesBySpeed(ecoCalc.N1);
        setCalculatedValues();
    }

    public void clickDisplayN2()
    {
        ecoCalc.setEcoPowerAttributesBySpeed(ecoCalc.N2);
        setCalculatedValues();
    }

    public void clickDisplayN3()
    {
        ecoCalc.setEcoPowerAttributesBySpeed(ecoCalc.N3);
        setCalculatedValues();
    }

    /// <summary>
    /// Left-pads P1 with spaces to keep four positions after "P": 850 shows "P 850", 75 shows "P
    /// 75", 1200 shows "P1200".
    /// </summary>
    public void clickDisplayInfo()
    {
        string padding = "P";

        if ((int)ecoCalc.getP1() < 1000)
        {
            padding += " ";
        }
        if ((int)ecoCalc.getP1() < 100)
        {
            padding += " ";
        }

        displayController.displayPText.text = padding + (int)ecoCalc.getP1();
    }

    /// <summary>
    /// Child 0 of each speed button is its light; the one matching the current rotation speed is
    /// lit and the others are turned off. None is lit if no speed matches, and panels without LEDs
    /// are skipped.
    /// </summary>
    private void lightLEDs()
    {
		if (displayController.hasLEDs) {
			if (ecoCalc.RotationSpeed == ecoCalc.N1) {
				displayController.n1.transform.GetChild (0).gameObject.SetActive (true);
				displayController.n2.transform.GetChild (0).gameObject.SetActive (false);
				displayController.n3.transform.GetChild (0).gameObject.SetActive (false);
			} else if (ecoCalc.RotationSpeed == ecoCalc.N2) {
				displayController.n1.transform.GetChild (0).gameObject.SetActive (false);
				displayController.n2.transform.GetChild (0).gameObject.SetActive (true);
				displayController.n3.transform.GetChild (0).gameObject.SetActive (false);
			} else if (ecoCalc.RotationSpeed == ecoCalc.N3) {
				displayController.n1.transform.GetChild (0).gameObject.SetActive (false);
				displayController.n2.transform.GetChild (0).gameObject.SetActive (false);
				displayController.n3.transform.GetChild (0).gameObject.SetActive (true);
			} else {
				displayController.n1.transform.GetChild (0).gameObject.SetActive (false);
				displayController.n2.transform.GetChild (0).gameObject.SetActive (false);
				displayController.n3.transform.GetChild (0).gameObject.SetActive (false);
			}
		}
    }

    /// <summary>
    /// Wired in Start to popup child 0.
    /// </summary>
    public void clickPopUpClose()
    {
        popUpContainer.SetActive(false);
    }

    //shows either cost simulation or error message
    private void checkNoOpt()
    {
        // The popup text is the EcoText template with "%s" replaced by the item id.
        noOptContainer.GetComponent<TextMeshProUGUI>().text = noOptContainer.GetComponent<EcoText>().getText().Replace("%s", itemElement.Id);

        // Switches between the cost figures and the message by CanvasGroup alpha only; both
        // objects stay active.
        if (ecoCalc.notEnoughPower())
        {
            costContainer.transform.GetChild(0).GetComponent<CanvasGroup>().alpha = 0;
            noOptContainer.GetComponent<CanvasGroup>().alpha = 1;
        }
        else
        {
            costContainer.transform.GetChild(0).GetComponent<CanvasGroup>().alpha = 1;
            noOptContainer.GetComponent<CanvasGroup>().alpha = 0;
        }
    }
}
