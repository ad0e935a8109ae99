/*
 * Drives Dradato's Unity components through Engine frames with set time steps, simulated pointer,
 * key and touch input and registered scenes and resources, subclassing the abstract scene,
 * application, animation and asset controllers in a few lines. Each test object resets the engine
 * and makes UnityLogger the shared logger before anything else runs. Most setups build a
 * GameObject inactive, add components and assign their fields, then activate it, so the
 * components' start-up already finds those fields. The button helpers build a root with an Image
 * and one named child, join it to a group through a handler, and press it by a pointer down
 * followed by an up.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml;
using Dradato.Commons.XML.Config;
using Dradato.Unity;
using Dradato.Unity.Animation;
using Dradato.Unity.Components;
using Dradato.Unity.Components.StateMachine;
using Dradato.Unity.Model.Common;
using Dradato.Unity.Model.UI;
using Dradato.Unity.Scene;
using Dradato.Unity.Scene.Cam;
using Dradato.Unity.UI.Buttons;
using Dradato.Unity.UI.Buttons.Handler;
using Dradato.Unity.UI.Cursor;
using Dradato.Unity.Utils;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// Dradato's Unity side in the stand-in's frame loop; its abstract controllers subclassed shortly, as an app does.
/// </summary>
public class DradatoUnityTests
{
    public DradatoUnityTests()
    {
        Directory.SetCurrentDirectory(AppContext.BaseDirectory);
        Engine.Reset();
        // In a Unity app the shared logger is the Unity one.
        DradatoTests.FreshLogger.forget();
        // The discard only forces UnityLogger.Instance to be created now, after forget cleared the
        // shared instance, so the shared logger is a UnityLogger from the start of each test.
        _ = Dradato.Unity.Debugging.UnityLogger.Instance;
    }

    /// <summary>
    /// An event with only its type set, used here as pointer activity and as the drag signal for
    /// the orbit.
    /// </summary>
    private static void pointerEvent(EventType type)
    {
        Engine.SendEvent(new UnityEngine.Event { type = type });
    }

    private class TestScene : AbstractSceneController, ILocalable, IIdleTimeout
    {
        public readonly List<string> heard = new List<string>();
        /// <summary>
        /// Start-up queues one step, loading the scene Next with heard.Add as its progress
        /// callback, and returns true; next starts that queue when the test asks.
        /// </summary>
        protected override bool initializeSceneStartup() { startupQue.Add(loadScene("Next", heard.Add)); return true; }
        public void next() { startNextQueRoutine(); }
        public void changeLanguage(string localecode) { heard.Add(localecode); }
        public void idleTimeoutReached() { heard.Add("idle"); }
        public void idleTimeoutStop() { heard.Add("stop"); }
    }

    private class TestApplication : ApplicationController
    {
        /// <summary>
        /// The cast assumes the current scene controller is a TestScene, as the one test using this
        /// class asserts.
        /// </summary>
        public override void teaserTimeoutReached() { ((TestScene)CurrentSceneController).heard.Add("teaser"); }
    }

    [Fact]
    public void SceneHearsLanguageAndIdleThenLoadsTheNextWithProgress()
    {
        // The app reads its settings first; the timeouts are taken from them.
        int teaser = ST4UConfig.Instance.TeaserTimeout;
        // The system canvas exists before the scene change and is expected to survive it.
        new GameObject(ApplicationController.GAME_OBJECT_SYSTEM_CANVAS);
        new GameObject(ApplicationController.GAME_OBJECT_NAME).AddComponent<TestApplication>();
        GameObject holder = new GameObject("Scene");
        TestScene scene = holder.AddComponent<TestScene>();
        holder.AddComponent<TimeoutController>();
        Engine.RegisterScene("Next", () => new GameObject("NextRoot"));
        Engine.Frame();
        Assert.Same(scene, ApplicationController.Instance.CurrentSceneController);

        ApplicationController.Instance.changeLanguage("de_DE");
        // The same language given twice reaches the scene once, as the single de_DE in heard
        // shows.
        ApplicationController.Instance.changeLanguage("de_DE");
        // One frame longer than the teaser timeout, then one more, is expected to bring the idle
        // call first and the teaser call after it.
        Engine.Frame(teaser + 1);
        Engine.Frame();
        // Pointer movement ends the idle state, which the scene hears as stop.
        pointerEvent(EventType.MouseMove);
        ApplicationController.Instance.StartCoroutine(ApplicationController.CoroutineChain(
            ApplicationController.CoroutineDelaySeconds(() => scene.heard.Add("later"), 1f),
            ApplicationController.CoroutineDoAction(() => scene.heard.Add("then"))));
        // After 0.5 s the one-second delay has not run out, so neither chained action has been
        // heard yet.
        Engine.Frame(0.5f);
        Assert.Equal(new[] { "de_DE", "idle", "teaser", "stop" }, scene.heard);
        // 0.5 + 0.6 = 1.1 s passes the delay; one more frame follows before the chain's two
        // actions are checked, later before then.
        Engine.Frame(0.6f);
        Engine.Frame();
        // next starts the queued load; within one frame the progress callback hears the text with
        // 90 %, the active scene becomes Next with its root, and the old Scene object is gone.
        scene.next();
        Engine.Frame();
        Assert.Equal(new[] { "de_DE", "idle", "teaser", "stop", "later", "then", "loading [ Next ] ...\n90 %" }, scene.heard);
        Assert.Equal("Next", Engine.ActiveScene);
        Assert.NotNull(GameObject.Find("NextRoot"));
        Assert.Null(GameObject.Find("Scene"));
        Assert.NotNull(GameObject.Find(ApplicationController.GAME_OBJECT_SYSTEM_CANVAS));
        Assert.Equal("de_DE", ApplicationController.Instance.CurrentLanguage);
    }

    [Fact]
    public void EasingMorphsMoveTheChosenChannelsByTheEasedFactor()
    {
        // A linear ease in (time, start, change, duration) form: the start plus the change times
        // t/d, so t = 1 of d = 2 gives halfway.
        Func<double, double, double, double, double> linear = (t, b, c, d) => b + c * t / d;
        Color from = new Color(0, 0, 0, 1), to = new Color(1, 1, 0, 0);
        // Halfway from (0, 0, 0, 1) to (1, 1, 0, 0) each channel moves by half its change, giving
        // (0.5, 0.5, 0, 0.5); with only R and A chosen, green stays 0.
        Assert.Equal(new Color(0.5f, 0.5f, 0, 0.5f), EasingColorMorph.animate(1, from, to, 2, linear));
        Assert.Equal(new Color(0.5f, 0, 0, 0.5f), EasingColorMorph.animate(EasingColorMorph.ColorChannel.R | EasingColorMorph.ColorChannel.A, 1, from, to, 2, linear));
        // At t = 3 of 4, three quarters of the way: x goes 0 → 1.5 and y 2 → 0.5.
        Assert.Equal(new Vector2(1.5f, 0.5f), EasingVector2Morph.animate(3, new Vector2(0, 2), new Vector2(2, 0), 4, linear));
        // Each vertex eases on its own at a quarter: (0, 0, 0) → (4, 0, 8) gives (1, 0, 2), and
        // (1, 1, 1) → 0 gives 0.75 on each axis.
        Vector3[] vertices = EasingVertexMorph.animate(1, new[] { Vector3.zero, Vector3.one }, new[] { new Vector3(4, 0, 8), Vector3.zero }, 4, linear);
        Assert.Equal(new[] { new Vector3(1, 0, 2), new Vector3(0.75f, 0.75f, 0.75f) }, vertices);
    }

    private class TestAnimationController : AbstractMasterAnimationController
    {
        public readonly List<string> heard = new List<string>();
        /// <summary>
        /// The asset check is made to pass, and the state callbacks only record enter and exit by
        /// name.
        /// </summary>
        protected override bool checkAssetIntegrity() { return true; }
        public override void observerEnterStateCallback(AnimatorStateInfo stateInfo, int layerIndex, string name) { heard.Add("enter " + name); }
        public override void observerExitStateCallback(AnimatorStateInfo stateInfo, int layerIndex, string name) { heard.Add("exit " + name); }
    }

    [Fact]
    public void MasterAnimationControllerHearsStatesAndLinksMaterials()
    {
        Material glass = new Material(Shader.Find("Standard")) { name = "Glass" };
        GameObject pump = new GameObject("Pump");
        // The pump stays inactive while its Animator gets two states, Idle with an observer and
        // Open with an observer, a two-second clip and two material behaviours, so the controller
        // starts with them in place.
        pump.SetActive(false);
        Animator animator = pump.AddComponent<Animator>();
        animator.States.Add(new Animator.State { name = "Idle", behaviours = { new StateMachineObserver { stateName = "Idle" } } });
        animator.States.Add(new Animator.State
        {
            name = "Open",
            clip = new AnimationClip { name = "open", length = 2 },
            behaviours =
            {
                new StateMachineObserver { stateName = "Open" },
                new LinkMaterialToState { linkedMat = glass, linkedAttribute = "_Fade", linkRange = new Vector2(0, 1) },
                new SetMaterialsOnEnterState { linkedSetups = { new LinkedMaterialSetup { material = glass, attribute = "_Glow", value = 5 } } },
            },
        });
        TestAnimationController controller = pump.AddComponent<TestAnimationController>();
        pump.SetActive(true);
        Engine.Frame();
        // Turned off and on again, the controller still hears each state once.
        controller.enabled = false;
        controller.enabled = true;
        Engine.Frame();

        controller.goState("Open");
        // One second into the two-second clip is halfway, so _Fade, linked over 0 to 1, reads 0.5,
        // while entering Open set _Glow to 5.
        Engine.Frame(1f);
        Assert.Equal("Open", controller.stateName);
        Assert.Equal("open", controller.clipName);
        Assert.Equal(0.5f, glass.GetFloat("_Fade"));
        Assert.Equal(5, glass.GetFloat("_Glow"));
        // pause stops the Animator at speed 0, and going to another state runs it at 1 again.
        controller.pause();
        Engine.Frame();
        Assert.Equal(0f, animator.speed);
        controller.goState("Idle");
        Assert.Equal(1f, animator.speed);
        controller.registerAnimationEventGenericCallback(AbstractMasterAnimationController.GenericCallbackType.aeCall, "done", () => controller.heard.Add("done"));
        controller.aeCall("done");
        // The event's object, string and float give the material, the property and its new value:
        // _Glow becomes 2.
        controller.aeSetObjectFloatParameter(new AnimationEvent { objectReferenceParameter = glass, stringParameter = "_Glow", floatParameter = 2 });
        Assert.Equal(2, glass.GetFloat("_Glow"));
        // The start in Idle is not in the list; the first entry is the move to Open.
        Assert.Equal(new[] { "enter Open", "exit Open", "enter Idle", "done" }, controller.heard);
        // A state hash with no known name gives Unknown_ followed by the number.
        Assert.Equal("Unknown_7", controller.getStateName(7));
    }

    [Fact]
    public void MaterialSwitcherSwapsAllRenderersAndBack()
    {
        Material red = new Material(Shader.Find("Standard")) { name = "Red" };
        Material ghost = new Material(Shader.Find("Standard")) { name = "Ghost" };
        GameObject model = new GameObject("Model");
        GameObject body = new GameObject("Body");
        body.transform.SetParent(model.transform);
        Renderer renderer = body.AddComponent<MeshRenderer>();
        renderer.materials = new[] { red };
        MaterialSwitcher switcher = model.AddComponent<MaterialSwitcher>();
        // scanMaterials is a coroutine started by the test itself; the frame after it lets it
        // collect the renderer on the model's child.
        switcher.StartCoroutine(switcher.scanMaterials());
        Engine.Frame();
        // A single alternate set, here only Ghost, is used for the renderers found.
        switcher.assignSingleAlternateMaterial(new[] { ghost });
        switcher.switchMaterials(MaterialSwitcher.MaterialState.Alternate);
        Engine.Frame();
        Assert.Equal(new[] { "Ghost" }, switcher.getCurrentMaterialNames());
        switcher.switchMaterials(MaterialSwitcher.MaterialState.Original);
        Engine.Frame();
        // Switching back gives the original Red instance itself, not a copy, found by its name.
        Assert.Same(red, switcher.getMaterialByName("Red"));
        Assert.Equal(MaterialSwitcher.MaterialState.Original, switcher.State);
    }

    [Fact]
    public void ClickSpeedControllerRefusesClicksUntilTheCooldownHasPassed()
    {
        ClickSpeedController clicks = new GameObject("Clicks").AddComponent<ClickSpeedController>();
        Engine.Frame();
        // The static Instance is expected to be this component after its first frame.
        Assert.True(ClickSpeedController.Instance.IsClickAllowed);
        clicks.recogniceClick();
        Engine.Frame(0.3f);
        // A click starts the cooldown: 0.6 s later clicks are still refused, 0.9 s later they are
        // allowed again, so the wait ends between the two.
        Engine.Frame(0.3f);
        Assert.False(clicks.IsClickAllowed);
        Engine.Frame(0.3f);
        Assert.True(clicks.IsClickAllowed);
    }

    private class TestAssetController : AbstractAssetController { }

    [Fact]
    public void AssetControllerZoomsFromTheCameraDefinition()
    {
        TestAssetController asset = new GameObject("Asset").AddComponent<TestAssetController>();
        asset.CameraDef = new CameraDefinition(CameraDefinition.CameraType.Orbit, distance: 10, minDistance: 2);
        Engine.Frame();
        // The minimum comes from minDistance, while the maximum and the starting distance both
        // take distance, 10.
        Assert.Equal(new[] { 2f, 10f, 10f }, new[] { asset.minDistance, asset.maxDistance, asset.currentDistance });
        Assert.Equal(ST4UConfig.Instance.Input.ZoomSpeedMultiplier, asset.zoomSpeedMultiplier);
    }

    private static XmlNode xml(string text)
    {
        XmlDocument doc = new XmlDocument();
        doc.LoadXml(text);
        return doc.DocumentElement;
    }

    [Fact]
    public void ShowRoomOrbitCirclesTheCameraDefinitionsTarget()
    {
        GameObject rig = new GameObject("Rig");
        // The rig stays inactive until the orbit and the timeout controller are added and the
        // camera and look-at target are set.
        rig.SetActive(false);
        Camera camera = new GameObject("Camera").AddComponent<Camera>();
        camera.transform.position = new Vector3(0, 0, -10);
        ShowRoomOrbit orbit = rig.AddComponent<ShowRoomOrbit>();
        rig.AddComponent<TimeoutController>();
        orbit.theCamera = camera;
        orbit.lookAtTarget = new GameObject("Target");
        rig.SetActive(true);
        Engine.Frame();

        Vector3 target = new Vector3(1, 0, 0);
        orbit.changeCamera(new CameraDefinition(xml("<camera type=\"orbit\" distance=\"5\" angle=\"10\" minAngle=\"-20\" maxAngle=\"30\">"
            + "<transform><position x=\"1\" y=\"0\" z=\"0\" /></transform></camera>")), immediateChange: true);
        // Placed at once at distance 5 from the target (1, 0, 0) and pitched by 10°: Euler(−10, 0,
        // 0) turns forward to about (0, 0.17, 0.98), so the camera lands near (1, 0.87, 4.92).
        Assert.Equal(target + Quaternion.Euler(-10, 0, 0) * Vector3.forward * 5, camera.transform.position);

        // A drag needs the pointer down on the orbit, the left button held and a drag event; the
        // axis values then turn it over two half-second frames.
        orbit.pointerDown();
        Input.SetMouseButton(0, true);
        Input.SetAxis("Mouse X", 40);
        Input.SetAxis("Mouse Y", -100);
        pointerEvent(EventType.MouseDrag);
        Engine.Frame(0.5f);
        Engine.Frame(0.5f);
        // The sideways drag moves the camera past x = 1.5 while keeping it 5 from the target, and
        // the vertical drag pushes the pitch to its maximum, 30.
        Assert.True(camera.transform.position.x > 1.5f);
        Assert.Equal(5, Vector3.Distance(camera.transform.position, target), 3);
        Assert.Equal(30, orbit.pitchAngle);

        // A touch whose delta points the other way takes the camera back below x = 0.5 and the
        // pitch down to the minimum, −20.
        Input.AddTouch(new Touch { deltaPosition = new Vector2(-80, 200) });
        pointerEvent(EventType.MouseDrag);
        Engine.Frame(0.5f);
        Engine.Frame(0.5f);
        Assert.True(camera.transform.position.x < 0.5f);
        Assert.Equal(-20, orbit.pitchAngle);
    }

    [Fact]
    public void ModelXmlGivesAssetsTransformsFontsAndTexts()
    {
        Asset asset = new Asset(xml("<asset type=\"model\" id=\"pump\"><file src=\"pump.obj\" /><file src=\"pumpe.obj\" locale=\"de_DE\" />"
            + "<transform><position x=\"1\" y=\"2\" z=\"3\" /><rotation x=\"0\" y=\"90\" z=\"0\" /></transform></asset>"), "shop");
        Assert.Equal(AssetType.Model, asset.Type);
        // The localized file wins for de_DE; any other locale, such as it_IT, gets the file
        // without a locale, and each is prefixed with the folder given as shop.
        Assert.Equal("shop/pumpe.obj", asset.getUrl("de_DE"));
        Assert.Equal("shop/pump.obj", asset.getUrl("it_IT"));
        GameObject pump = new GameObject("Pump");
        asset.applyTransform(pump);
        Assert.Equal(new Vector3(1, 2, 3), pump.transform.position);
        Assert.Equal(90, pump.transform.rotation.eulerAngles.y, 3);
        // A scale element with x alone leaves Scale null rather than filling the missing axes.
        Assert.Null(new TransformDefinition(xml("<transform><position x=\"1\" y=\"2\" z=\"3\" /><scale x=\"1\" /></transform>")).Scale);
        // Dot decimals read the same where the culture writes a comma.
        System.Globalization.CultureInfo culture = System.Globalization.CultureInfo.CurrentCulture;
        System.Globalization.CultureInfo.CurrentCulture = new System.Globalization.CultureInfo("de-DE");
        try
        {
            CameraDefinition camera = new CameraDefinition(xml("<camera type=\"orbit\" distance=\"2.5\"><transform><position x=\"0.5\" y=\"0\" z=\"0\" /></transform></camera>"));
            Assert.Equal(new[] { 2.5f, 0.5f }, new[] { camera.Distance, camera.Transform.Position.x });
        }
        finally
        {
            // The process culture is restored in finally, so later tests run under their own
            // culture again.
            System.Globalization.CultureInfo.CurrentCulture = culture;
        }

        Font arial = new Font();
        Engine.RegisterResource("Fonts/Arial", () => arial);
        UnityUI ui = UnityUI.Instance;
        // The loader is an iterator, run here to its end by MoveNext instead of as a coroutine, so
        // the UI document is parsed before the next line.
        System.Collections.IEnumerator loading = ui.loadAndParseDocAsync();
        while (loading.MoveNext()) { }
        GameObject title = new GameObject("Title");
        // The default font setup for de_DE adds a Text to title holding the German title, with the
        // registered Arial, size 14 and white.
        ui.getFont("default", "de_DE").applyFontSetup(title, ui.getLocalizedTextForLabel("title", "de_DE"));
        Text text = title.GetComponent<Text>();
        Assert.Equal(new object[] { "Energiesparrechner", arial, 14, Color.white }, new object[] { text.text, text.font, text.fontSize, text.color });
        Assert.Equal("Energy savings calculator", ui.getLocalizedTextForLabel("title", "it_IT"));
        // Labels fall back for it_IT, to the English title, but fonts do not: no default font is
        // found for it_IT.
        Assert.Null(ui.getFont("default", "it_IT"));
    }

    private static T button<T>(string name, string child) where T : AbstractExtendedButton
    {
        // Builds a button root with an Image and one child by the given name; Label children and
        // symbol buttons get a Text, the others an Image.
        GameObject go = new GameObject(name, typeof(RectTransform));
        // The root stays inactive until the button component is added, so its start-up finds the
        // child already there.
        go.SetActive(false);
        go.AddComponent<Image>();
        GameObject inner = new GameObject(child, typeof(RectTransform));
        inner.transform.SetParent(go.transform);
        if (child == "Label" || typeof(T) == typeof(PictogramSymbolButton)) inner.AddComponent<Text>(); else inner.AddComponent<Image>();
        T b = go.AddComponent<T>();
        go.SetActive(true);
        return b;
    }

    private static T grouped<T>(string name, string child, ButtonGroup group) where T : AbstractExtendedButton
    {
        T b = button<T>(name, child);
        b.gameObject.AddComponent<DefaultButtonGroupHandler>().setup(group);
        return b;
    }

    private static void press(AbstractExtendedButton b)
    {
        // Null event data is passed, so the buttons are expected not to read it on a press.
        b.OnPointerDown(null);
        b.OnPointerUp(null);
    }

    [Fact]
    public void RadioGroupOfLabeledButtonsKeepsOneSelected()
    {
        ButtonGroup group = new ButtonGroup();
        LabeledButton a = grouped<LabeledButton>("A", "Label", group);
        LabeledButton b = grouped<LabeledButton>("B", "Label", group);
        a.labelText = "Eco 100";
        press(a);
        b.OnPointerDown(null);
        // While b is held down its label is scaled to 0.9, and it returns to 1 on release.
        Assert.Equal(0.9f, b.transform.Find("Label").localScale.x, 3);
        b.OnPointerUp(null);
        press(b);
        Engine.Frame();
        Assert.Equal(new AbstractExtendedButton[] { b }, group.SelectedButtons);
        Assert.Equal(1f, b.transform.Find("Label").localScale.x);
        Assert.Equal("Eco 100", a.ComponentLabel.text);
        // The unselected button keeps a white Image, the selected one turns grey.
        Assert.Equal(new[] { Color.white, Color.grey }, new[] { a.GetComponent<Image>().color, b.GetComponent<Image>().color });
        group.deselectAll();
        // deselectAll without an argument leaves the radio group's one selection in place; with
        // true it clears it.
        Assert.True(b.IsSelected);
        group.deselectAll(true);
        Assert.False(b.IsSelected);
    }

    [Fact]
    public void RadioOrNoneTogglesAndCheckboxesStayIndependent()
    {
        ButtonGroup radioOrNone = new ButtonGroup(ButtonGroup.GroupType.RadioOrNone);
        PictogramButton a = grouped<PictogramButton>("A", "Pictogram", radioOrNone);
        PictogramSymbolButton b = grouped<PictogramSymbolButton>("B", "Pictogram", radioOrNone);
        press(a);
        press(b);
        Assert.Equal(new AbstractExtendedButton[] { b }, radioOrNone.SelectedButtons);
        press(b);
        // In RadioOrNone a second press on the selected button leaves the group empty.
        Assert.Empty(radioOrNone.SelectedButtons);

        ButtonGroup checkbox = new ButtonGroup(ButtonGroup.GroupType.Checkbox);
        LabeledButton c = grouped<LabeledButton>("C", "Label", checkbox);
        LabeledButton d = grouped<LabeledButton>("D", "Label", checkbox);
        press(c);
        press(d);
        Assert.Equal(new AbstractExtendedButton[] { c, d }, checkbox.SelectedButtons);
        d.IsInteractable = false;
        // A press on a button that is not interactable changes nothing, so d stays selected.
        press(d);
        Assert.True(d.IsSelected);
        d.DeselectOn2ndClick = true;
        // selectButton finds the button by its object name; with DeselectOn2ndClick set, selecting
        // the already selected D deselects it.
        checkbox.selectButton("D");
        Assert.Equal(new AbstractExtendedButton[] { c }, checkbox.SelectedButtons);
    }

    private class TestGroup : Dradato.Unity.UI.AbstractUIGroupController
    {
        /// <summary>
        /// uiState holds flags, and hasState tests one: Visible and Active are set, Hidden is not.
        /// </summary>
        public TestGroup() { uiState = Dradato.Unity.UI.UIState.Visible | Dradato.Unity.UI.UIState.Active; }
        public override void changeLanguage(string localecode) { }
        public override void show() { }
        public override void hide() { }
    }

    [Fact]
    public void SymbolButtonKeepsItsPictogramsTextAndGroupsTellTheirStates()
    {
        GameObject go = new GameObject("Symbol", typeof(RectTransform));
        go.SetActive(false);
        go.AddComponent<Image>();
        GameObject pictogram = new GameObject("Pictogram", typeof(RectTransform));
        pictogram.transform.SetParent(go.transform);
        pictogram.AddComponent<Text>().text = "+";
        // An unfilled symbol field is serialized as an empty string.
        go.AddComponent<PictogramSymbolButton>().symbol = "";
        go.SetActive(true);
        Engine.Frame();
        // The empty symbol is expected to leave the child's + as it was, not to blank it.
        Assert.Equal("+", pictogram.GetComponent<Text>().text);

        TestGroup group = new GameObject("Group").AddComponent<TestGroup>();
        Assert.True(group.hasState(Dradato.Unity.UI.UIState.Active));
        Assert.False(group.hasState(Dradato.Unity.UI.UIState.Hidden));
    }

    [Fact]
    public void LanguageButtonSelectsItselfAndChangesTheLanguage()
    {
        // The demo application serves as the application controller, so the language change below
        // has a controller to reach.
        new GameObject(ApplicationController.GAME_OBJECT_NAME).AddComponent<DradatoConsole.DemoApplication>();
        ButtonGroup group = new ButtonGroup();
        LabeledButton english = grouped<LabeledButton>("English", "Label", group);
        LabeledButton french = button<LabeledButton>("French", "Label");
        // The French button joins the group through LanguageHandler, with fr_FR, instead of the
        // default group handler.
        french.gameObject.AddComponent<LanguageHandler>().setup(group, "fr_FR");
        press(english);
        press(french);
        Assert.Equal("fr_FR", ApplicationController.Instance.CurrentLanguage);
        Assert.Equal(new AbstractExtendedButton[] { french }, group.SelectedButtons);
    }

    [Fact]
    public void CustomCursorFollowsPointerStatesAndLoading()
    {
        Dictionary<string, Texture2D> textures = new[] { "cursor", "pointer", "text", "hand-closed", "hand" }.ToDictionary(n => n, n => new Texture2D(2, 2));
        // Each cursor texture is registered under the resource path the cursor is expected to load
        // it from.
        foreach (string n in textures.Keys) Engine.RegisterResource("Dradato/Images/Cursor/" + n, () => textures[n]);
        GameObject canvas = new GameObject("CursorCanvas");
        // The cursor canvas stays inactive until the image is set; the loading canvas stays off
        // too and is only turned on later.
        canvas.SetActive(false);
        CustomCursor cursor = canvas.AddComponent<CustomCursor>();
        cursor.cursorImage = new GameObject("CursorImage");
        // Left unassigned, the loading canvas is found once it is active.
        GameObject loading = new GameObject("LoadingCanvas");
        loading.SetActive(false);
        canvas.SetActive(true);
        CursorBehaviour over = new GameObject("Pump").AddComponent<CursorBehaviour>();
        over.cursorState = CustomCursor.CursorStates.pointerCursor;
        Engine.Frame();
        Assert.Same(textures["cursor"], UnityEngine.Cursor.texture);

        over.OnPointerEnter(null);
        Engine.Frame();
        Assert.Same(textures["pointer"], UnityEngine.Cursor.texture);
        over.OnPointerExit(null);
        Engine.Frame();
        // Leaving the object shows hand, not the plain cursor texture shown at start.
        Assert.Same(textures["hand"], UnityEngine.Cursor.texture);
        over.startDrag();
        Engine.Frame();
        Assert.Same(textures["hand-closed"], UnityEngine.Cursor.texture);

        Input.SetMousePosition(new Vector3(120, 80, 0));
        loading.SetActive(true);
        Engine.Frame();
        // While the loading canvas is active, the image follows the mouse position and the system
        // cursor is hidden.
        Assert.Equal(new Vector3(120, 80, 0), cursor.cursorImage.transform.position);
        Assert.False(UnityEngine.Cursor.visible);
        Assert.True(cursor.cursorImage.activeSelf);
        loading.SetActive(false);
        Engine.Frame();
        Assert.True(UnityEngine.Cursor.visible);
        // With loading off again the system cursor is back, and the state is still dragableCursor
        // from the drag begun earlier.
        Assert.Equal(CustomCursor.CursorStates.dragableCursor, cursor.CursorState);
    }

    private class PriceList : MonoBehaviour
    {
        /// <summary>
        /// A field on a component, so Instantiate copies it along with the object.
        /// </summary>
        public SerializableDictionaryBase<string, float> prices = new SerializableDictionaryBase<string, float>();
    }

    [Fact]
    public void SerializableDictionaryIsCopiedWithItsObject()
    {
        PriceList prefab = new GameObject("Prices").AddComponent<PriceList>();
        prefab.prices.Add("Eco 100", 1.5f);
        prefab.prices["Eco 25"] = 2f;
        PriceList copy = UnityEngine.Object.Instantiate(prefab.gameObject).GetComponent<PriceList>();
        // Removing from the copy leaves the prefab's two entries, so Instantiate gave the copy its
        // own dictionary.
        copy.prices.Remove("Eco 25");
        Assert.Equal(1.5f, copy.prices["Eco 100"]);
        Assert.Equal(new[] { "Eco 100" }, copy.prices.Keys);
        Assert.Equal(2, prefab.prices.Count);
        SerializableDictionaryBase<string, float> empty = new SerializableDictionaryBase<string, float>();
        // An empty dictionary enumerates nothing, and a missing key throws KeyNotFoundException as
        // Dictionary does.
        foreach (KeyValuePair<string, float> pair in empty) Assert.Fail(pair.Key);
        Assert.Throws<KeyNotFoundException>(() => empty["Eco 50"]);
    }
}
