/*
 * Runs Dradato's settings, labels, XML snippets, logger and debug console through their public
 * calls against the DATA/system files, and checks its pooled dynamic shapes in a second class.
 * Several of these are singletons or static fields that outlive each test object, so tests clear
 * them first: resetUserConfig for the settings, FreshLogger.forget for the logger and
 * VertexMeshPool.destory for the shape pool. The console and shape tests send key events with
 * Engine.SendEvent and advance with Engine.Frame before they read any result.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Globalization;
using System.Linq;
using System.Xml;
using Dradato.Commons.Logging;
using Dradato.Commons.XML;
using Dradato.Commons.XML.Config;
using Dradato.Commons.XML.Label;
using Dradato.Unity.Debugging;
using Dradato.Unity.Debugging.Console;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// Dradato's public calls, as an app makes them, on the shipped DATA/system files.
/// </summary>
public class DradatoTests
{
    /// <summary>
    /// xUnit builds a new instance for each test, so every test starts in the build output folder,
    /// where the relative DATA/ paths resolve, and with the engine reset.
    /// </summary>
    public DradatoTests()
    {
        Directory.SetCurrentDirectory(AppContext.BaseDirectory);
        Engine.Reset();
    }

    /// <summary>
    /// Calls cleanUp on the settings singleton, then deletes the whole DATA/user folder with its
    /// files, so a test that calls this begins without a user copy.
    /// </summary>
    private static void resetUserConfig()
    {
        ST4UConfig.Instance.cleanUp();
        if (Directory.Exists("DATA/user")) Directory.Delete("DATA/user", true);
    }

    [Fact]
    public void SettingsAreCopiedToTheUserAndRead()
    {
        resetUserConfig();
        // The first read after the reset is expected to write the user copy, as the next assertion
        // checks, and to give the system file's 120.
        Assert.Equal(120, ST4UConfig.Instance.IdleTimeout);
        Assert.True(File.Exists("DATA/user/config.xml"));
        Assert.Equal("en_GB", ST4UConfig.Instance.DefaultLanguage.LocaleCode);
        Assert.Equal("default", ST4UConfig.Instance.getActiveGraphicPreset().Preset);
        ST4UConfig.Instance.setActiveGraphicPreset("low");
        Assert.Equal(1280, ST4UConfig.Instance.getActiveGraphicPreset().Width);
        Assert.Equal(ApplicationLogger.DebugLevel.Info, ST4UConfig.Instance.DebugLvl);
        Assert.Equal(1.0f, ST4UConfig.Instance.Input.DragSpeedMultiplier);
        // Only the start of the request string is compared, so whatever the call adds for the
        // version and locale arguments is left unchecked.
        Assert.StartsWith("http://localhost:8080/api/v1/requestupdate/dev?appid=eco", ST4UConfig.Instance.Updating.getRequest(Updating.Request.ContentUpdate, "1.0.0", "de_DE"));
    }

    [Fact]
    public void UserSettingsOfAnOldVersionAreResetAndLanguagesSynced()
    {
        resetUserConfig();
        // File.WriteAllText throws when its folder is missing, so the write below relies on
        // DATA/user being there again after resetUserConfig deleted it.
        ST4UConfig.Instance.cleanUp();
        string system = File.ReadAllText("DATA/system/config.xml");
        // The user copy is the system file with idle lowered to 5 and version set to 0.9.0;
        // reading 120 back shows the older user file gave way to the system values.
        File.WriteAllText("DATA/user/config.xml", system.Replace("idle=\"120\"", "idle=\"5\"").Replace("version=\"1.0.0\"", "version=\"0.9.0\""));
        Assert.Equal(120, ST4UConfig.Instance.IdleTimeout);

        // Same version: the user's values stay, its languages follow the system's.
        ST4UConfig.Instance.cleanUp();
        File.WriteAllText("DATA/user/config.xml", system.Replace("idle=\"120\"", "idle=\"5\"")
            .Replace("<language code=\"fr_FR\" isActive=\"true\">Français</language>", "<language code=\"it_IT\" isActive=\"true\">Italiano</language>"));
        Assert.Equal(5, ST4UConfig.Instance.IdleTimeout);
        // The codes are sorted before comparing, so only the set matters: it_IT from the user file
        // is gone and fr_FR from the system file is back.
        Assert.Equal(new[] { "de_DE", "en_GB", "fr_FR" }, ST4UConfig.Instance.AllLanguages.Select(l => l.LocaleCode).OrderBy(c => c));
        // Reading the file rather than the singleton shows that the synced languages are written
        // back to DATA/user/config.xml, not only held in memory.
        Assert.Contains("fr_FR", File.ReadAllText("DATA/user/config.xml"));
        Assert.DoesNotContain("it_IT", File.ReadAllText("DATA/user/config.xml"));
    }

    [Fact]
    public void LabelsAreGivenInTheCurrentLanguageWithFallback()
    {
        LabelXMLParser labels = LabelXMLParser.Instance;
        labels.CurrentLanguage = "de_DE";
        Assert.Equal("Konsole", labels.getLabelText("console_title"));
        labels.CurrentLanguage = "it_IT";
        // For it_IT the German text gives way to the fallback's Console, while a key found in no
        // language gives null, not the key itself.
        Assert.Equal("Console", labels.getLabelText("console_title"));
        Assert.Null(labels.getLabelText("no_such_label"));
    }

    [Fact]
    public void XmlDocumentsKeepHeaderAndChangeLog()
    {
        Directory.CreateDirectory("DATA/work");
        // A declared snippet with no change log yet: the first entry adds it, a second call gives it its author.
        File.WriteAllText("DATA/work/header.xml", "<?xml version=\"1.0\" encoding=\"utf-8\"?><docHeader version=\"1.0.0\" application=\"Eco\"><name>Header</name></docHeader>");
        XMLSnippetFactory factory = new XMLSnippetFactory("DATA/work/");
        DocHeader header = factory.loadSnippet<DocHeader>("header.xml");
        header.setLogEntry("1.1.0", null, "more", "2026-12-14");
        header.setLogEntry("1.1.0", "me", "more", "2026-12-14");
        // saveSnippet gets no name and the reload below reads the author from header.xml, so it is
        // expected to write the loaded header back to that file.
        factory.saveSnippet();
        DocHeader again = factory.loadSnippet<DocHeader>("header.xml");
        Assert.Equal("me", again.getLogEntry("1.1.0").Author);
        Assert.Equal("Eco", again.AppName);
        XmlDocument commented = new XmlDocument();
        // A comment node sits beside the single change element in the change log; Assert.Single
        // requires it not to be counted as an entry.
        commented.LoadXml("<docHeader version=\"1.0.0\" application=\"Eco\"><name>N</name><changelog><!-- first --><change version=\"1.0.0\" /></changelog></docHeader>");
        Assert.Single(new DocHeader(commented.DocumentElement).LogEntries);

        File.WriteAllText("DATA/work/languages.xml", "<?xml version=\"1.0\"?><languages defaultLanguage=\"de_DE\"><language code=\"de_DE\" isActive=\"true\">Deutsch</language></languages>");
        Assert.Equal("de_DE", factory.loadSnippet<Languages>("languages.xml").DefaultLanguage.LocaleCode);
        // The culture is written with a hyphen and the target with the underscore form used in the
        // XML; the German language named in French gives allemand.
        Assert.Equal("allemand", Language.getLanguageNameIn(new CultureInfo("de-DE"), "fr_FR"));

        File.WriteAllText("DATA/work/index.xml", "<index><version>2.0</version><appid>eco</appid></index>");
        DownloadIndexXMLParser index = new DownloadIndexXMLParser("DATA/work/index.xml");
        Assert.Equal("2.0", index.getVersion());
        // The appid element present in this index does not fill AppKey, which stays null.
        Assert.Null(index.AppKey);
    }

    /// <summary>Lets UnityLogger take the shared logger's place, as it does when an app asks for it first.</summary>
    internal class FreshLogger : ApplicationLogger
    {
        /// <summary>
        /// The instance field is static and outlives test objects, so clearing it is what lets a
        /// later UnityLogger.Instance take the shared place in a test that calls this first.
        /// </summary>
        public static void forget() { instance = null; }
    }

    [Fact]
    public void LoggerFiltersByLevelAndWritesItsFile()
    {
        FreshLogger.forget();
        UnityLogger logger = UnityLogger.Instance;
        // Each log file's length before the test is kept so the read below takes only text written
        // by this test; a file created meanwhile is missing from the dictionary and is read from 0
        // through GetValueOrDefault.
        Dictionary<string, long> before = Directory.GetFiles("DATA/logs/").ToDictionary(f => f, f => new FileInfo(f).Length);
        ApplicationLogger.setCurrentDebugLevel("warning");
        logger.log(ApplicationLogger.DebugLevel.Info, "hidden info");
        logger.error("shown error");
        logger.log(ApplicationLogger.DebugLevel.All, "always");
        // The level set by number is expected to let Verbose through while EditorLog is still kept
        // out of the file.
        ApplicationLogger.setCurrentDebugLevel(4);
        logger.log(ApplicationLogger.DebugLevel.Verbose, "shown verbose");
        logger.log(ApplicationLogger.DebugLevel.EditorLog, "never editor");
        Assert.Throws<ArgumentException>(() => ApplicationLogger.setCurrentDebugLevel("loud"));
        // The level is static, so it is set back to info before the assertions rather than carried
        // into later tests.
        ApplicationLogger.setCurrentDebugLevel("info");
        string log = string.Join("\n", Directory.GetFiles("DATA/logs/").Select(f => File.ReadAllText(f).Substring((int)before.GetValueOrDefault(f))));
        Assert.Contains("[ERROR] shown error", log);
        Assert.Contains("[ALL] always", log);
        Assert.DoesNotContain("hidden info", log);
        Assert.Contains("[VERBOSE] shown verbose", log);
        Assert.DoesNotContain("never editor", log);
    }

    private static Dradato.Unity.Debugging.Console.Console console()
    {
        // The holder is inactive while the Console is added and given its headline, output and
        // input fields, as a component's Awake waits until its object is active, so its start-up
        // on activation finds them set.
        GameObject holder = new GameObject("Holder");
        holder.SetActive(false);
        GameObject panel = new GameObject(Dradato.Unity.Debugging.Console.Console.GAME_OBJECT_NAME, typeof(RectTransform));
        panel.transform.SetParent(holder.transform);
        Dradato.Unity.Debugging.Console.Console c = panel.AddComponent<Dradato.Unity.Debugging.Console.Console>();
        c.headlineComponent = new GameObject("Headline").AddComponent<Text>();
        c.outputComponent = new GameObject("Output").AddComponent<Text>();
        c.inputComponent = new GameObject("Input").AddComponent<InputField>();
        holder.SetActive(true);
        return c;
    }

    private static void type(Dradato.Unity.Debugging.Console.Console c, string input, KeyCode key = KeyCode.Return)
    {
        // A null input leaves the field as it is, which the arrow keys need to show the history
        // entry they fetch.
        if (input != null) c.inputComponent.text = input;
        Engine.SendEvent(new UnityEngine.Event { type = EventType.KeyDown, keyCode = key });
        Engine.Frame();
    }

    [Fact]
    public void ConsoleRunsTypedCommandsWithHistoryAndCompletion()
    {
        Dradato.Unity.Debugging.Console.Console c = console();
        c.show();
        type(c, "dlvl error");
        Assert.Contains("Set Current Debug Level to: Error", c.outputComponent.text);
        type(c, "nothing");
        Assert.Contains("Command 'nothing' not found!", c.outputComponent.text);
        // Two Up presses step back past nothing to the older dlvl error, so the history runs from
        // the newest entry backwards.
        type(c, null, KeyCode.UpArrow);
        type(c, null, KeyCode.UpArrow);
        Assert.Equal("dlvl error", c.inputComponent.text);
        type(c, "he", KeyCode.Tab);
        Assert.Equal("help", c.inputComponent.text);
        type(c, "clear");
        Assert.DoesNotContain("dlvl", c.outputComponent.text);
        // A fresh UnityLogger is made after the console exists; its error is expected to appear in
        // the console output as well.
        FreshLogger.forget();
        UnityLogger.Instance.error("echoed in the console");
        Assert.Contains("echoed in the console", c.outputComponent.text);
        ApplicationLogger.setCurrentDebugLevel("info");
    }

    [Fact]
    public void ExampleShowsConsoleByBackslashAndFpsDisplayByF11()
    {
        FreshLogger.forget();
        DradatoConsole.Program.Start();
        DradatoConsole.Program.Enter("\\");
        Assert.Contains("Set Max FPS to: 30", DradatoConsole.Program.Enter("fps 30"));
        Assert.Equal(30, Application.targetFrameRate);
        int textures = UnityEngine.Object.FindObjectsOfType<Texture2D>().Length;
        // The display text starts with frames per second and milliseconds per frame, as 30 FPS at
        // 33.3 ms, then a RAM line.
        Assert.Matches("^3\\d FPS \\(3\\d\\.\\d ms\\)\nRAM Used:", DradatoConsole.Program.Enter("F11"));
        // Each time the display is turned on, its three graph textures replace the last ones.
        DradatoConsole.Program.Enter("F11");
        DradatoConsole.Program.Enter("F11");
        // Three F11 presses leave the display on after two turn-ons; since the second set of
        // textures replaces the first, the count ends three above the start, not six.
        Assert.Equal(textures + 3, UnityEngine.Object.FindObjectsOfType<Texture2D>().Length);
        Assert.False(Dradato.Unity.Scene.AbstractSceneController.FindObjectsOfType<DradatoConsole.DemoScene>()[0].IsLoadingAssets);
    }
}

public class DynamicShapeTests
{
    /// <summary>
    /// The smallest animation interface: it asks for flat circle geometry and does nothing on
    /// updates, so only its fit check is exercised.
    /// </summary>
    private class CircleHandles : Dradato.Unity.DynamicShapes.Animation.AbstractVertextAnimInterface
    {
        public CircleHandles() { requiredGeometry = Dradato.Unity.DynamicShapes.VertexMeshGeometry.Flat; requiredShape = Dradato.Unity.DynamicShapes.VertexMeshShape.Circle; }
        public override void updateFromMesh() { }
        protected override void updateFromMe() { }
    }

    [Fact]
    public void StaticShapesShareOnePooledMeshUntilTheLastIsDestroyed()
    {
        Engine.Reset();
        // The pool is static, so it is emptied here too, before any shape starts.
        Dradato.Unity.DynamicShapes.VertexMeshPool.destory();
        Dradato.Unity.DynamicShapes.Primitives.UI.CircleShapeUI a = new GameObject("A").AddComponent<Dradato.Unity.DynamicShapes.Primitives.UI.CircleShapeUI>();
        Dradato.Unity.DynamicShapes.Primitives.UI.CircleShapeUI b = new GameObject("B").AddComponent<Dradato.Unity.DynamicShapes.Primitives.UI.CircleShapeUI>();
        Engine.Frame();
        Assert.Same(a.generatedMesh, b.generatedMesh);
        // A fan of 36 points, the last on the first: 35 triangles, kept when the second shape takes the mesh.
        Assert.Equal(35 * 3, b.generatedMesh.triangles.Length);
        Assert.Same(a.generatedMesh, a.GetComponent<CanvasRenderer>().mesh);
        // Two shapes hold the pooled mesh; destroying one drops the count to 1, and disabling the
        // last takes the mesh off its CanvasRenderer.
        Assert.Equal(2, Dradato.Unity.DynamicShapes.VertexMeshPool.find(a).Value.referenceCount);
        UnityEngine.Object.DestroyImmediate(a.gameObject);
        Assert.Equal(1, Dradato.Unity.DynamicShapes.VertexMeshPool.find(b).Value.referenceCount);
        b.enabled = false;
        Assert.Null(b.GetComponent<CanvasRenderer>().mesh);
    }

    [Fact]
    public void EveryShapeBuildsItsMeshAndTheRectangleFollowsItsHandles()
    {
        Engine.Reset();
        foreach (Type shape in new[] { typeof(Dradato.Unity.DynamicShapes.Primitives.Flat.CircleShape), typeof(Dradato.Unity.DynamicShapes.Primitives.UI.CircleOutlineUI),
            typeof(Dradato.Unity.DynamicShapes.Primitives.Flat.RectangleShape), typeof(Dradato.Unity.DynamicShapes.Primitives.UI.RectangleOutlineUI), typeof(Dradato.Unity.DynamicShapes.Primitives.UI.LineUI) })
        {
            // Each shape type gets its own object; one frame lets it build, and its triangle list
            // must be non-empty and hold whole triangles.
            Dradato.Unity.DynamicShapes.AbstractVertexMesh mesh = (Dradato.Unity.DynamicShapes.AbstractVertexMesh)new GameObject(shape.Name).AddComponent(shape);
            Engine.Frame();
            Assert.True(mesh.generatedMesh.triangles.Length > 0 && mesh.generatedMesh.triangles.Length % 3 == 0, shape.Name);
        }
        // A destroyed shape takes its default material along and leaves an assigned one.
        foreach (Type shape in new[] { typeof(Dradato.Unity.DynamicShapes.Primitives.Flat.CircleShape), typeof(Dradato.Unity.DynamicShapes.Primitives.UI.CircleShapeUI) })
        {
            Material assigned = new Material(Shader.Find("Standard"));
            // Passing the type to the GameObject constructor adds the shape with its default
            // material, while the borrower stays inactive so its material is assigned before the
            // shape starts.
            GameObject owner = new GameObject("Default", shape), borrower = new GameObject("Assigned");
            borrower.SetActive(false);
            ((Dradato.Unity.DynamicShapes.AbstractVertexMesh)borrower.AddComponent(shape)).material = assigned;
            borrower.SetActive(true);
            Material generated = ((Dradato.Unity.DynamicShapes.AbstractVertexMesh)owner.GetComponent(shape)).material;
            UnityEngine.Object.DestroyImmediate(owner);
            UnityEngine.Object.DestroyImmediate(borrower);
            // Unity's overloaded == makes a destroyed Material compare equal to null, so generated
            // == null shows the default went with its shape and assigned != null that the assigned
            // one survived.
            Assert.True(generated == null && assigned != null, shape.Name);
        }
        // A half outline of 12 segments ends at 180°, as the filled circle does.
        Assert.Equal(-50, Dradato.Unity.CaldaNix.MathVertex.circleOutline(50, 12, 180, 2)[12 * 6 - 1].y, 3);

        GameObject go = new GameObject("Rectangle");
        // The object stays inactive until the rectangle has its update behaviour, its 10 × 10
        // vertices and its handles, so all are in place when it starts.
        go.SetActive(false);
        Dradato.Unity.DynamicShapes.Primitives.UI.RectangleShapeUI rectangle = go.AddComponent<Dradato.Unity.DynamicShapes.Primitives.UI.RectangleShapeUI>();
        rectangle.updateBehaviour = Dradato.Unity.DynamicShapes.UpdateBehaviour.Vertices;
        rectangle.vertices = new[] { new Vector3(0, 0, 0), new Vector3(10, 0, 0), new Vector3(10, 10, 0), new Vector3(0, 10, 0) };
        Dradato.Unity.DynamicShapes.Animation.RectangleAnimInterface handles = go.AddComponent<Dradato.Unity.DynamicShapes.Animation.RectangleAnimInterface>();
        // Another animation type's requirements leave the rectangle's own.
        GameObject circle = new GameObject("Circle", typeof(Dradato.Unity.DynamicShapes.Primitives.Flat.CircleShape));
        Assert.True(circle.AddComponent<CircleHandles>().GeometryFits);
        go.SetActive(true);
        Engine.Frame();
        Assert.Equal(new Vector3(10, 10, 0), handles.upperRight);
        handles.upperRight = new Vector3(20, 15, 0);
        Engine.Frame();
        Engine.Frame();
        // Moving the handle moves vertex 2 of the rendered mesh and the RectTransform's size with
        // it, here to 20 × 15.
        Assert.Equal(new Vector3(20, 15, 0), rectangle.GetComponent<CanvasRenderer>().mesh.vertices[2]);
        Assert.Equal(new Vector2(20, 15), ((RectTransform)rectangle.transform).sizeDelta);
    }
}
