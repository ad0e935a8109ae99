/*
 * Runs the Eco app end to end through the EcoPlayer harness: each test builds a Player, sends it
 * typed commands such as click, slide, size, frames and wait, then checks the text screenshot, the
 * found objects or the parsed XML singletons. Three helpers hold the shared steps: start sets the
 * working folder and screen size and opens the content folder, line picks one element's entry from
 * the screenshot, and alpha reads a view's visibility. The calculation and tracker tests call the
 * model classes directly instead of through the player.
 */
using System;
using System.IO;
using System.Linq;
using EcoPlayer;
using Eco.XML;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// The Eco app's jobs, driven through example/EcoPlayer as a user types them.
/// </summary>
public class EcoAppTests
{
    /// <summary>
    /// Path prefix of the per-product views; the shown product's view sits under it by the
    /// product's title.
    /// </summary>
    private const string View = "Canvas/ItemViews/Container/";

    /// <summary>
    /// Points the working directory at the test binaries so relative paths resolve there, and fixes
    /// a 1920×1080 screen so layout figures start from a known size before the Player reads the
    /// StreamingAssets content.
    /// </summary>
    private static Player start()
    {
        Directory.SetCurrentDirectory(AppContext.BaseDirectory);
        Screen.width = 1920;
        Screen.height = 1080;
        return new Player(Path.Combine(AppContext.BaseDirectory, "StreamingAssets"));
    }

    /// <summary>
    /// Takes the first screenshot line that starts with the path plus ": " or " = ". The separator
    /// keeps a parent path from matching its children's lines. The result is null when no line
    /// matches, and tests use that null to show an element is hidden or absent.
    /// </summary>
    private static string line(Player p, string path)
    {
        return p.Screenshot().Split('\n').FirstOrDefault(l => l.StartsWith(path + ": ") || l.StartsWith(path + " = "));
    }

    /// <summary>
    /// Visibility check: the tests expect 1 for a shown view and 0 for a hidden one.
    /// </summary>
    private static float alpha(string path)
    {
        return Player.Find(path).GetComponent<CanvasGroup>().alpha;
    }

    [Fact]
    public void StartLoadsContentLabelsTablesAndImages()
    {
        Player p = start();
        Assert.Equal("Canvas/Calculator/Title: Savings calculator", line(p, "Canvas/Calculator/Title"));
        // The first parsed item is Eco 100; later tests index the list the same way.
        EcoItemElement eco100 = EcoContentXMLParser.Instance.ItemList[0];
        Assert.Equal(4, eco100.Img.texture.width);
        // Eco 25 ships no image: the blank placeholder.
        Assert.Equal(2362, EcoContentXMLParser.Instance.ItemList[1].Img.texture.width);
        Assert.Equal(6, eco100.PowerAttributesTBL.List.Count);
        Assert.Equal("en_GB", EcoLabelXMLParser.Instance.CurrentLanguage);
    }

    [Fact]
    public void MenuSelectsFirstShowsPressedEntryAndPagesWithArrows()
    {
        Player p = start();
        // Eco 100 is the view shown first; picking another entry replaces it instead of adding
        // beside it.
        Assert.True(Player.Find(View + "Eco 100") != null);
        p.Run("click Canvas/Menu/Mask/Window/Strip/Eco 50");
        Assert.Null(Player.Find(View + "Eco 100"));
        Assert.Equal(View + "Eco 50/Title: Eco 50", line(p, View + "Eco 50/Title"));

        // Two entries a page: the arrows page and hide at either end.
        p.Run("size 520 800");
        Assert.Null(Player.Find("Canvas/Menu/MoreL"));
        // Run echoes a successful click as "clicked " plus the path.
        Assert.Equal("clicked Canvas/Menu/MoreR", p.Run("click Canvas/Menu/MoreR"));
        p.Frames(1);
        Assert.Null(Player.Find("Canvas/Menu/MoreR"));
        Assert.NotNull(Player.Find("Canvas/Menu/MoreL"));
        // After one page step the strip sits at -177.8, to one decimal place.
        Assert.Equal(-177.8f, Player.Find("Canvas/Menu/Mask/Window/Strip").transform.localPosition.x, 1);
    }

    [Fact]
    public void SlidersShowTitlesValuesAndSnapToCustomSteps()
    {
        Player p = start();
        Assert.Equal("Canvas/Calculator/Sliders/runtime_hours/Title: Runtime", line(p, "Canvas/Calculator/Sliders/runtime_hours/Title"));
        Assert.Equal("Canvas/Calculator/Sliders/runtime_months/Note: months a year", line(p, "Canvas/Calculator/Sliders/runtime_months/Note"));
        // Sliders snap to their own steps, so 0.6 is shown as 0.55 and 30 hours as 24.
        p.Run("slide power 0.6");
        Assert.Equal("Canvas/Calculator/Sliders/power/Value: 0.55", line(p, "Canvas/Calculator/Sliders/power/Value"));
        p.Run("slide runtime_hours 30");
        Assert.Equal("Canvas/Calculator/Sliders/runtime_hours/Value: 24", line(p, "Canvas/Calculator/Sliders/runtime_hours/Value"));
        // A malformed command gets the usage line.
        Assert.Equal(new[] { Player.Usage, Player.Usage, Player.Usage }, new[] { p.Run("slide power"), p.Run("frames x"), p.Run("size 100") });
    }

    [Fact]
    public void CalculateShowsTheShownProductsSavings()
    {
        Player p = start();
        p.Run("click Canvas/Calculator/Calculate");
        // Waiting lets the figures finish counting up before they are read. They equal
        // getInputs(30, 0.5, 10, 12): 0.65·10·12·30.5 = 2379 and 0.25·10·12·30.5 = 915. The saving
        // is 1464 kWh, which gives 439 €/year at price 30. The total saving is 1464/2379 ≈ 62 %,
        // and the payback is 300/439 ≈ 0.7 years.
        p.Run("wait 2");
        string cost = View + "Eco 100/Cost/Graphic/";
        Assert.Equal(cost + "PowerYearExisting: 2379 kWh/year", line(p, cost + "PowerYearExisting"));
        Assert.Equal(cost + "PowerYearEco: 915 kWh/year", line(p, cost + "PowerYearEco"));
        Assert.Equal(cost + "MoneyYearSaving: 439 €/year", line(p, cost + "MoneyYearSaving"));
        Assert.Equal(cost + "TotalSaving: 62 %", line(p, cost + "TotalSaving"));
        Assert.Equal(cost + "PayBack: 0.7 years", line(p, cost + "PayBack"));
        Assert.Equal(View + "Eco 100/Cost/Panel/DisplayImg/N: 2500", line(p, View + "Eco 100/Cost/Panel/DisplayImg/N"));

        // New inputs reset the figures and count up again.
        p.Run("slide price 10");
        p.Run("click Canvas/Calculator/Calculate");
        p.Run("frames 1");
        // Only proves the figure is still counting one frame after Calculate; the end value 146
        // (1464 at price 10) is checked after the wait.
        Assert.NotEqual(cost + "MoneyYearSaving: 146 €/year", line(p, cost + "MoneyYearSaving"));
        p.Run("wait 2");
        Assert.Equal(cost + "MoneyYearSaving: 146 €/year", line(p, cost + "MoneyYearSaving"));
    }

    [Fact]
    public void DisplayPanelStepsSpeedsAndShowsPopupAtEitherEnd()
    {
        Player p = start();
        string display = View + "Eco 100/Cost/Panel/DisplayImg/";
        p.Run("click Canvas/Calculator/Calculate");
        // Calculate leaves the panel at 2500, the middle speed. One Up reaches the top, and the
        // second raises the NoHigher popup.
        p.Run("click " + display + "Up");
        p.Run("click " + display + "Up");
        Assert.Equal(View + "Eco 100/PopUp/NoHigher: A higher speed saves nothing more.", line(p, View + "Eco 100/PopUp/NoHigher"));
        p.Run("click " + View + "Eco 100/PopUp/Close");
        // Close removes the popup from the hierarchy, not just from view.
        Assert.Null(Player.Find(View + "Eco 100/PopUp"));
        p.Run("click " + display + "N1");
        Assert.Equal(display + "N: 1500", line(p, display + "N"));
        p.Run("click " + display + "Down");
        p.Run("click " + display + "Down");
        Assert.NotNull(Player.Find(View + "Eco 100/PopUp/NoLower"));
        p.Run("click " + display + "Info");
        Assert.Equal(display + "P: P  50", line(p, display + "P"));

        // Panel 3 cycles N1, N2, N3; panel 4 lights the chosen speed's LED.
        p.Run("click Canvas/Menu/Mask/Window/Strip/Eco 25");
        // One frame passes after switching products so the new view exists before its buttons are
        // clicked.
        p.Run("frames 1");
        p.Run("click " + View + "Eco 25/Cost/Panel/DisplayImg/Prev");
        Assert.Equal(View + "Eco 25/Cost/Panel/DisplayImg/NIndex: N1", line(p, View + "Eco 25/Cost/Panel/DisplayImg/NIndex"));
        p.Run("click Canvas/Menu/Mask/Window/Strip/Eco 50");
        p.Run("click " + View + "Eco 50/Cost/Panel/DisplayImg/N3");
        // Only the chosen speed carries an LED child; the others have none.
        Assert.NotNull(Player.Find(View + "Eco 50/Cost/Panel/DisplayImg/N3/LED"));
        Assert.Null(Player.Find(View + "Eco 50/Cost/Panel/DisplayImg/N2/LED"));
    }

    [Fact]
    public void TooWeakPumpShowsTheMessageInPlaceOfTheCostGraphic()
    {
        Player p = start();
        p.Run("click Canvas/Menu/Mask/Window/Strip/Eco 25");
        p.Run("slide power 2.2");
        p.Run("slide runtime_hours 24");
        p.Run("click Canvas/Calculator/Calculate");
        // With 2.2 kW for 24 h the Eco 25 is flagged as too weak. The message view becomes visible
        // and the cost graphic is hidden, so its figures drop out of the screenshot.
        Assert.Equal(1, alpha(View + "Eco 25/NoOpt"));
        Assert.Equal(0, alpha(View + "Eco 25/Cost/Graphic"));
        Assert.Equal(View + "Eco 25/NoOpt: The Eco 25 is too weak for this system.", line(p, View + "Eco 25/NoOpt"));
        Assert.Null(line(p, View + "Eco 25/Cost/Graphic/PowerYearEco"));
    }

    [Fact]
    public void CostAndInfoViewsSwitchTogetherForAllProducts()
    {
        Player p = start();
        // The Info/Cost choice is kept across products: a product picked later opens on the same
        // view.
        p.Run("click Canvas/ItemViews/Info");
        Assert.Equal(1, alpha(View + "Eco 100/Info"));
        p.Run("click Canvas/Menu/Mask/Window/Strip/Eco 50");
        Assert.Equal(1, alpha(View + "Eco 50/Info"));
        Assert.Equal(0, alpha(View + "Eco 50/Cost"));
        Assert.Null(line(p, View + "Eco 50/Cost/Graphic/PowerYearEco"));
        p.Run("click Canvas/ItemViews/Cost");
        Assert.Equal(1, alpha(View + "Eco 50/Cost"));
        Assert.Null(line(p, View + "Eco 50/Info/Left/Scroll/InfoText"));
    }

    [Fact]
    public void ProductInfoShowsTextsTablesImageAndWebsite()
    {
        Player p = start();
        string info = View + "Eco 100/Info/";
        p.Run("click Canvas/ItemViews/Info");
        // Table rows are joined by newlines, which the screenshot writes as a literal backslash-n.
        Assert.Equal(info + "Left/Scroll/TechData/Table(Clone)/Keys: Speeds\\nPower input\\n", line(p, info + "Left/Scroll/TechData/Table(Clone)/Keys"));
        Assert.Equal(info + "Left/Scroll/Materials/Table(Clone)/Values: Grey cast iron\\nPPS\\n", line(p, info + "Left/Scroll/Materials/Table(Clone)/Values"));
        // Same reference: the info image shows the parsed sprite object itself.
        Assert.Same(EcoContentXMLParser.Instance.ItemList[0].Img, Player.Find(info + "Right/Image").GetComponent<Image>().sprite);
        p.Run("click " + info + "Right/Website");
        // Opened URLs are recorded, so the last entry is the one the Website button opened.
        Assert.Equal("https://localhost/eco-100", Application.OpenedURLs.Last());
    }

    [Fact]
    public void LayoutFollowsTheScreen()
    {
        Player p = start();
        p.Run("size 1280 769");
        // At 1280×769 the calculator panel is 60 narrower than the screen, and the menu spans the
        // full width.
        Assert.Equal(1220, ((RectTransform)Player.Find("Canvas/Calculator/Panel").transform).sizeDelta.x);
        Assert.Equal(1280, ((RectTransform)Player.Find("Canvas/Menu").transform).sizeDelta.x);
        // Six entries fit beside the arrows: 6 * 162.8 + 5 * 15 + 6.
        Assert.Equal(1057.8f, ((RectTransform)Player.Find("Canvas/Menu/Mask").transform).sizeDelta.x, 1);
        // Slider rows stack below each other.
        float first = Player.Find("Canvas/Calculator/Sliders/price").transform.localPosition.y;
        // Each slider row sits 107 units below the one before.
        Assert.Equal(first - 107, Player.Find("Canvas/Calculator/Sliders/power").transform.localPosition.y, 1);
    }

    [Fact]
    public void CalculationMatchesNearestPumpPicksSpeedsAndRejectsOnlyZeroPrice()
    {
        start();
        EcoCalculation calc = new EcoCalculation(EcoContentXMLParser.Instance.ItemList[0]);
        // Arguments are price, power, hours a day and months; a zero price returns false.
        Assert.False(calc.getInputs(0, 0.55f, 10, 12));
        Assert.True(calc.getInputs(30, 0.5f, 10, 12));
        // 0.5 kW is nearest the 0.55 kW pump: 0.65 kW for 10 h a day.
        Assert.Equal(0.65f * 10 * 12 * 30.5f, calc.powerYearExistingPump(), 1);
        // Eco 100's speed steps.
        Assert.Equal(new[] { 1500f, 2500f, 3500f }, new[] { calc.N1, calc.N2, calc.N3 });
        // The figures read N2's row at once: 37 dB(A), 0.25 kW for 10 h a day.
        Assert.Equal(37, calc.getNoise());
        Assert.Equal(0.25f * 10 * 12 * 30.5f, calc.powerYearEcoPump(), 1);
        // Payback is 300 divided by the yearly money saved.
        Assert.Equal(300 / (calc.moneyYearExistingPump() - calc.moneyYearEcoPump()), calc.getPayback(), 3);
        Assert.False(calc.notEnoughPower());

        // New inputs move to the new N2: 3000 at 2.2 kW, 0.4 kW for 20 h a day.
        Assert.True(calc.getInputs(30, 2.2f, 10, 12));
        // Changing the inputs moves RotationSpeed to the new N2.
        Assert.Equal(3000, calc.RotationSpeed);
        Assert.Equal(0.4f * 20 * 12 * 30.5f, calc.powerYearEcoPump(), 1);
        // A zero power is accepted: the smallest existing pump, 0.3 kW.
        Assert.True(calc.getInputs(30, 0, 10, 12));
        // A zero power gives the smallest existing pump, 0.3 kW.
        Assert.Equal(0.3f * 10 * 12 * 30.5f, calc.powerYearExistingPump(), 1);
    }

    [Fact]
    public void UserStatsTrackerWritesTimestampedLines()
    {
        // Sets the working folder itself, since this test builds no Player.
        Directory.SetCurrentDirectory(AppContext.BaseDirectory);
        UserStatsTracker.Instance.initialize();
        UserStatsTracker.Instance.log("click", "Eco 100");
        // Takes the last tracker file by name order.
        string file = Directory.GetFiles("DATA/tracking/", "tracker_*.tck").OrderBy(f => f).Last();
        // Lines are semicolon-separated, with the event and its target last.
        Assert.EndsWith(";click;Eco 100", File.ReadAllLines(file).Last());
    }
}
