/*
 * Checks the colour picker opened from row 3 of the layer list in TestCarterRoom, and a two-axis
 * slider in the SliderArea scene, each on a fresh data copy through Game.Run. Results are read
 * from the printed lines: positions appear as @(x,y) words, sprites as size and colour, and the
 * row's Count text gives the palette slot in use.
 */
using System.IO;
using System.Linq;
using Xunit;

public class PickerTests
{
    const string Row = "Canvas/AvatarLayerList/3/";
    /// <summary>
    /// Palette colours the row can fall back to, indexed by the number before the slash in the
    /// Count text minus one, so a Count of 2/4 picks #E6B38CFF.
    /// </summary>
    static readonly string[] Skin = { "#FFDBBFFF", "#E6B38CFF", "#B38059FF", "#734C33FF" };

    [Fact]
    public void PickerOpensTowardTheCentrePreviewsThePointersColourAndStoresItOnClick()
    {
        var game = new Game();
        string output = game.Run("TestCarterRoom", "mouse 100 100", "click " + Row + "Strip", "show Canvas/ColorSelector", "mouse 900 100",
            "click " + Row + "Strip", "show Canvas/ColorSelector", "enter Canvas/ColorSelector/Picker", "mouse 25 100", "show " + Row + "Color",
            "show Fox/Model/Drawables/Skin_1", "down", "up", "show Canvas", "show Fox/Model/Drawables/Skin_1");
        // The selector's spot follows the pointer: opened with the pointer at x 100 it sits at
        // @(265,0), and at x 900 it sits at @(-25,0).
        Assert.Equal(new[] { "@(265,0)", "@(-25,0)" }, output.Split('\n').Where(l => l.StartsWith("Canvas/ColorSelector ")).Select(l => l.Split(' ')[1]));
        Assert.Equal(new[] { "#BFFF80FF", "#BFFF80FF" }, Game.Get(output, Row + "Color", "color"));
        Assert.Equal(new[] { "#BFFF80FF", "#BFFF80FF" }, Game.Get(output, "Fox/Model/Drawables/Skin_1", "color"));
        // Only the two explicit shows print the selector, so the final show Canvas after down and
        // up lists no open selector.
        Assert.Equal(2, output.Split("\nCanvas/ColorSelector ").Length - 1);
        int index = int.Parse(Game.Get(output, Row + "Count", "text")[0].Split('/')[0]) - 1;
        // The click must also write the picked colour into that pixel of the saved palette image
        // and save the model's texture.
        Assert.Equal("#BFFF80FF", Game.Pixel(Path.Combine(game.Data, "Data/Pallete/3.png"), index).ToString());
        Assert.True(File.Exists(Path.Combine(game.Data, "Data/GModel/Fox/0.png")));
    }

    [Fact]
    public void BrightnessSliderRedrawsThePickerOnlyWhileThePointerIsOverIt()
    {
        string output = new Game().Run("TestCarterRoom", "click " + Row + "Strip", "show Canvas/ColorSelector/Picker", "slide Canvas/ColorSelector/Brightness 0.5",
            "show Canvas/ColorSelector/Picker", "enter Canvas/ColorSelector/Brightness", "show Canvas/ColorSelector", "slide Canvas/ColorSelector/Brightness 0.53",
            "show Canvas/ColorSelector/Picker");
        // At brightness 0.5 the picker's #80FFFFFF becomes #408080FF, but only in the shows taken
        // after the pointer entered the slider.
        Assert.Equal(new[] { "200x200:#80FFFFFF", "200x200:#80FFFFFF", "200x200:#408080FF", "200x200:#408080FF" }, Game.Get(output, "Canvas/ColorSelector/Picker", "sprite"));
        Assert.Equal("0.5", Game.Get(output, "Canvas/ColorSelector/Brightness", "value")[0]);
    }

    [Fact]
    public void LeavingThePickerWindowPutsThePalettesColourBack()
    {
        string output = new Game().Run("TestCarterRoom", "click " + Row + "Palette", "click Canvas/PalletWindow/Close", "click " + Row + "Strip",
            "enter Canvas/ColorSelector/Picker", "mouse 315 100", "show " + Row + "Color", "exit Canvas/ColorSelector", "show Canvas", "show Fox/Model/Drawables/Skin_1");
        int index = int.Parse(Game.Get(output, Row + "Count", "text")[0].Split('/')[0]) - 1;
        // The preview colour shows first, then leaving the selector restores the palette slot's
        // colour.
        Assert.Equal(new[] { "#BFFF80FF", Skin[index] }, Game.Get(output, Row + "Color", "color"));
        Assert.Equal(Skin[index], Game.Get(output, "Fox/Model/Drawables/Skin_1", "color")[0]);
        Assert.DoesNotContain("Canvas/ColorSelector", output);
    }

    [Fact]
    public void SliderAreaHandleFollowsThePointerWithinTheAreaWhileTheButtonIsHeld()
    {
        string output = new Game().Run("SliderArea", "mouse 220 210", "down", "send Canvas/Area MouseDown", "mouse 260 230", "mouse 400 500",
            "show Canvas/Area/Handle", "mouse 420 520", "mouse 100 100", "show Canvas/Area/Handle", "up", "mouse 250 220", "show Canvas/Area/Handle");
        Assert.Equal(new[] { "(0.20, 0.20)", "(0.60, 0.60)", "(1.00, 1.00)", "(0.00, 0.00)" }, output.Split('\n').Where(l => l.StartsWith("(")));
        // Only the first show of the handle carries a position word; the later shows print none.
        Assert.Equal(new[] { "@(300,250)", null, null }, output.Split('\n').Where(l => l.StartsWith("Canvas/Area/Handle")).Select(l => l.Split(' ').FirstOrDefault(w => w.StartsWith("@"))));
    }
}
