/*
 * Builds the EcoPlayer scenes in code, in place of editor scene and prefab files. Start registers
 * two scene builders and loads LoadingScene, whose only object carries the loading controller.
 * buildMainScene creates a canvas sized to the current screen, builds the prefabs under an
 * inactive store object, and wires the item views, the calculator and the menu to their prefabs,
 * child objects and button listeners. The small helpers ui, text, tmp, button and slider create
 * each object with a RectTransform and, where a label id is given, an EcoText carrying that id.
 */
using System;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

namespace EcoPlayer
{
    /// <summary>
    /// What the Unity editor's scene and prefab files hold: the GameObjects, components and links
    /// of LoadingScene, MainScene and the prefabs, and the buttons' calls.
    /// </summary>
    public static class EcoScenes
    {
        /// <summary>
        /// Registers the scenes, points the streaming assets at the shipped content and loads the
        /// loading scene.
        /// </summary>
        public static void Start(string streamingAssetsPath)
        {
            Application.streamingAssetsPath = streamingAssetsPath;
            Engine.RegisterScene("LoadingScene", () => new GameObject("Loading").AddComponent<EcoLoadingSceneController>());
            Engine.RegisterScene("MainScene", buildMainScene);
            Engine.LoadScene("LoadingScene");
        }

        /// <summary>
        /// Every object gets a RectTransform sized width by height, 100 by 30 by default. A null
        /// parent leaves it at the scene root, and SetParent with false keeps its local size and
        /// position instead of adjusting them to the parent.
        /// </summary>
        private static GameObject ui(string name, Transform parent, float width = 100, float height = 30)
        {
            GameObject go = new GameObject(name, typeof(RectTransform));
            ((RectTransform)go.transform).sizeDelta = new Vector2(width, height);
            if (parent != null) go.transform.SetParent(parent, false);
            return go;
        }

        private static Text text(string name, Transform parent, string labelId = null)
        {
            GameObject go = ui(name, parent);
            Text t = go.AddComponent<Text>();
            if (labelId != null) go.AddComponent<EcoText>().labelId = labelId;
            return t;
        }

        private static TextMeshProUGUI tmp(string name, Transform parent, string labelId = null)
        {
            GameObject go = ui(name, parent);
            TextMeshProUGUI t = go.AddComponent<TextMeshProUGUI>();
            if (labelId != null) go.AddComponent<EcoText>().labelId = labelId;
            return t;
        }

        private static Button button(string name, Transform parent, string labelId = null)
        {
            GameObject go = ui(name, parent);
            go.AddComponent<Image>();
            Button b = go.AddComponent<Button>();
            // Only buttons given a label id get a child Label text; the others, such as the menu's
            // MoreL and MoreR, have none.
            if (labelId != null) text("Label", go.transform, labelId);
            return b;
        }

        private static Slider slider(string name, Transform parent)
        {
            return ui(name, parent).AddComponent<Slider>();
        }

        private static void buildMainScene()
        {
            // The canvas takes the screen size at the moment the scene is built; a later size
            // change does not resize it here.
            Transform canvas = ui("Canvas", null, Screen.width, Screen.height).transform;
            // Prefabs are kept under an inactive object, so they never wake as scene objects do.
            GameObject store = ui("Prefabs", canvas);
            store.SetActive(false);
            for (int i = 1; i <= 5; i++)
            {
                // display is declared inside the loop, so each registered closure returns its own
                // object: Prefabs/Display3 yields the display built with index 3.
                GameObject display = buildDisplay(i, store.transform);
                Engine.RegisterResource("Prefabs/Display" + i, () => display);
            }

            // The views come first, as their Start builds what the menu's Start selects.
            EcoItemViewController views = ui("ItemViews", canvas, 1890, 850).AddComponent<EcoItemViewController>();
            views.itemViewContainer = ui("Container", views.transform, 1890, 850);
            views.itemViewPrefab = buildItemView(store.transform);
            views.calcBaseTitle = text("CalcBaseTitle", views.transform);
            views.calcBaseInfo = tmp("CalcBaseInfo", views.transform);
            views.costBtn = button("Cost", views.transform, "btn_cost");
            views.costBtn.onClick.AddPersistentListener(views, v => v.toggleCostInfo());
            views.infoBtn = button("Info", views.transform, "btn_info");
            // Cost and Info both call toggleCostInfo on the same view controller.
            views.infoBtn.onClick.AddPersistentListener(views, v => v.toggleCostInfo());

            EcoCalcViewController calc = ui("Calculator", canvas, 1890, 574).AddComponent<EcoCalcViewController>();
            ui("Panel", calc.transform, 1000, 574);
            calc.title = tmp("Title", calc.transform);
            calc.subtitle = tmp("Subtitle", calc.transform);
            calc.infoText = tmp("InfoText", calc.transform);
            calc.setupContainer = ui("Sliders", calc.transform);
            calc.setupSliderPrefab = buildSlider(store.transform);
            // The calculator is handed the view controller built above, which also needs the views
            // to exist before this point.
            calc.itemViewController = views;
            // The Calculate button is not kept in any field; its only link is this listener
            // calling sendSliderValues.
            button("Calculate", calc.transform, "btn_calculate").onClick.AddPersistentListener(calc, c => c.sendSliderValues());

            EcoMenuController menu = ui("Menu", canvas, 1920, 120).AddComponent<EcoMenuController>();
            GameObject mask = ui("Mask", menu.transform, 1000, 120);
            GameObject window = ui("Window", mask.transform, 1000, 120);
            // The strip assigned as menu sits three levels down, under Menu, Mask and Window.
            menu.menu = ui("Strip", window.transform, 1000, 120);
            menu.itemView = views;
            menu.menuElementPrefab = buildMenuEntry(store.transform);
            menu.moreL = button("MoreL", menu.transform);
            menu.moreL.onClick.AddPersistentListener(menu, m => m.clickMore(false));
            menu.moreR = button("MoreR", menu.transform);
            menu.moreR.onClick.AddPersistentListener(menu, m => m.clickMore(true));
        }

        private static GameObject buildMenuEntry(Transform store)
        {
            // Entries are 162.8 by 100, and the Button on the entry itself calls the entry's own
            // EcoMenuItem.click.
            GameObject entry = ui("MenuEntry", store, 162.8f, 100);
            entry.AddComponent<Image>();
            EcoMenuItem item = entry.AddComponent<EcoMenuItem>();
            item.title = text("Title", entry.transform);
            entry.AddComponent<Button>().onClick.AddPersistentListener(item, m => m.click());
            return entry;
        }

        private static GameObject buildSlider(Transform store)
        {
            GameObject root = ui("Slider", store, 900, 100);
            EcoSlider s = root.AddComponent<EcoSlider>();
            root.AddComponent<EcoRelativPositioning>();
            EcoScaler scaler = root.AddComponent<EcoScaler>();
            scaler.scaleFontSize = false;
            scaler.scaleWidth = true;
            s.title = text("Title", root.transform);
            s.note = text("Note", root.transform);
            s.valueNote = text("Value", root.transform);
            s.slider = slider("Bar", root.transform);
            // The handle image is a child of the Bar slider object, not of the prefab root.
            s.handle = ui("Handle", s.slider.transform).AddComponent<Image>();
            return root;
        }

        private static GameObject buildTable(Transform store)
        {
            GameObject root = ui("Table", store, 800, 30);
            EcoTable table = root.AddComponent<EcoTable>();
            root.AddComponent<EcoRelativPositioning>();
            table.keys = tmp("Keys", root.transform);
            table.values = tmp("Values", root.transform);
            // The values text gets its own positioning component, set to horizontal with the keys
            // text as reference. The root keeps one with its default settings.
            EcoRelativPositioning beside = table.values.gameObject.AddComponent<EcoRelativPositioning>();
            beside.horizontalPositioning = true;
            beside.referenceObj = table.keys.gameObject;
            return root;
        }

        private static GameObject buildDisplay(int index, Transform store)
        {
            GameObject root = ui("Display" + index, store, 400, 300);
            EcoItemDisplay d = root.AddComponent<EcoItemDisplay>();
            d.up = button("Up", root.transform);
            d.down = button("Down", root.transform);
            d.displayNText = text("N", root.transform);
            d.displayPText = text("P", root.transform);
            // Display 3 differs from the others: it gets an index text and Prev and Next buttons,
            // and returns before any speed buttons, LEDs or Info button are added.
            if (index == 3)
            {
                d.nText = text("NIndex", root.transform, "display_n");
                d.prevBtn = button("Prev", root.transform);
                d.nextNBtn = button("Next", root.transform);
                return root;
            }
            // For the other indexes: 1 gets speed buttons and Info, 2 gets LEDs and Info, 4 gets
            // LEDs only, and 5 gets neither, so its info field stays null.
            d.hasLEDs = index == 2 || index == 4;
            Button[] speeds = new Button[3];
            for (int n = 0; n < 3; n++)
            {
                speeds[n] = button("N" + (n + 1), root.transform);
                // Each speed button gets a 10 by 10 LED child that starts inactive, whether or not
                // hasLEDs is set.
                ui("LED", speeds[n].transform, 10, 10).SetActive(false);
            }
            d.n1 = speeds[0];
            d.n2 = speeds[1];
            d.n3 = speeds[2];
            if (index != 4 && index != 5) d.info = button("Info", root.transform);
            return root;
        }

        private static GameObject buildItemView(Transform store)
        {
            GameObject root = ui("ItemView", store, 1890, 850);
            EcoItemView v = root.AddComponent<EcoItemView>();
            v.itemTitles = new List<TextMeshProUGUI> { tmp("Title", root.transform) };
            v.itemSubtitles = new List<TextMeshProUGUI> { tmp("Subtitle", root.transform) };
            // The table prefab is built into the store as a separate prefab and only referenced
            // here; it is not a child of the item view.
            v.tablePrefab = buildTable(store);

            v.costContainer = ui("Cost", root.transform);
            // The cost container and its Graphic child get CanvasGroups left at the default alpha
            // of 1, so Player.Screenshot lists their texts and sliders, unlike the alpha-zero
            // containers below.
            v.costContainer.AddComponent<CanvasGroup>();
            Transform graphic = ui("Graphic", v.costContainer.transform).transform;
            graphic.gameObject.AddComponent<CanvasGroup>();
            Transform panel = ui("Panel", v.costContainer.transform).transform;
            // Frame, Shadow and Scaled are empty objects that no field references.
            ui("Frame", panel);
            ui("Shadow", panel);
            ui("Scaled", panel);
            v.powerYearExistingPump = tmp("PowerYearExisting", graphic, "unit_kwh_year");
            v.powerYearEcoPump = tmp("PowerYearEco", graphic, "unit_kwh_year");
            v.moneyYearExistingPump = tmp("MoneyYearExisting", graphic, "unit_money_year");
            v.moneyYearEcoPump = tmp("MoneyYearEco", graphic, "unit_money_year");
            v.hoursDayExistingPump = tmp("HoursDayExisting", graphic, "unit_hours_day");
            v.hoursDayEcoPump = tmp("HoursDayEco", graphic, "unit_hours_day");
            v.powerYearSaving = tmp("PowerYearSaving", graphic, "unit_kwh_year");
            v.moneyYearSaving = tmp("MoneyYearSaving", graphic, "unit_money_year");
            v.totalSaving = tmp("TotalSaving", graphic);
            v.noiseLevel = tmp("NoiseLevel", graphic);
            v.payBack = tmp("PayBack", graphic, "unit_years");
            v.costSliderExistingPump = slider("CostExisting", graphic);
            v.costSliderEcoPump = slider("CostEco", graphic);
            v.timeSliderExistingPump = slider("TimeExisting", graphic);
            v.timeSliderEcoPump = slider("TimeEco", graphic);
            v.savingSlider = slider("Saving", graphic);

            v.noOptContainer = tmp("NoOpt", root.transform, "not_enough_power").gameObject;
            // The not-enough-power text and the info container start at alpha 0, so Player.Seen
            // treats them and all their children as hidden until that alpha is raised.
            v.noOptContainer.AddComponent<CanvasGroup>().alpha = 0;

            v.infoContainer = ui("Info", root.transform);
            v.infoContainer.AddComponent<CanvasGroup>().alpha = 0;
            Transform left = ui("Left", v.infoContainer.transform).transform;
            Transform scroll = ui("Scroll", left).transform;
            v.infoText = tmp("InfoText", scroll);
            v.techDataContainer = ui("TechData", scroll);
            // Both section titles are created only with their label ids and are not kept in
            // fields.
            tmp("Title", v.techDataContainer.transform, "tech_data_title");
            v.materialsContainer = ui("Materials", scroll);
            v.materialsContainer.AddComponent<EcoRelativPositioning>();
            tmp("Title", v.materialsContainer.transform, "materials_title");
            Transform right = ui("Right", v.infoContainer.transform).transform;
            v.itemImgs = new List<Image> { ui("Image", right).AddComponent<Image>() };
            // The Website button's only link is this listener calling openWebsite on the item
            // view.
            button("Website", right, "btn_website").onClick.AddPersistentListener(v, view => view.openWebsite());

            v.popUpContainer = ui("PopUp", root.transform);
            // The pop-up's Close button gets no listener here. The whole pop-up is deactivated
            // last, after its children are added.
            button("Close", v.popUpContainer.transform, "btn_close");
            text("NoHigher", v.popUpContainer.transform, "popup_no_higher");
            text("NoLower", v.popUpContainer.transform, "popup_no_lower");
            v.popUpContainer.SetActive(false);
            return root;
        }
    }
}
