/*
 * xUnit tests that drive the TestCarterRoom scene through Game.Run with a script of commands: key
 * presses, clicks and typing on object paths, and show requests. Game.Get then reads back the
 * values recorded for a path and field, one entry for each show that reached it, in the order they
 * ran. Colours compare as the eight-digit RGBA hex that Color.ToString prints. Each test makes its
 * own Game. Where two runs share one, the second sees what the first saved, and some tests also
 * read the saved palette and model files under game.Data.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

public class CharacterRoomTests
{
    /// <summary>
    /// Prefix of the avatar layer rows; the path segment after it is the row's index in the list.
    /// </summary>
    const string Row = "Canvas/AvatarLayerList/";
    /// <summary>
    /// Expected colours of the Chestnut and Blond palettes, in swatch order, in the RGBA hex form
    /// Color.ToString prints.
    /// </summary>
    static readonly string[] Chestnut = { "#452414FF", "#663319FF", "#8C4A26FF", "#B26633FF", "#CC8C59FF" };
    static readonly string[] Blond = { "#E6CC80FF", "#F2D999FF", "#FFE6B3FF" };

    static string Room(Game game, params string[] commands) => game.Run("TestCarterRoom", commands);

    [Fact]
    public void ModelsStepWithWrapAndFromTheModelWindowAndStartOnTheirFirstRow()
    {
        // Starting on Fox, E steps forward and Q back over the two models with wrap, so the four
        // ModelName values read Wolf (E), Fox (E again), Fox (Q, Q) and Wolf (picked as list item
        // 1). The W pressed before the first E does not survive the model change: both times row 0
        // is the grey highlighted row and row 3 is named Fur1.
        string output = Room(new Game(), "key W", "key E", "show Canvas", "key E", "show Canvas/ModelName", "key Q",
            "key Q", "show Canvas/ModelName", "click Canvas/Models", "click Canvas/ModelWindow/ModelList/1", "show Canvas");
        Assert.Equal(new[] { "Wolf", "Fox", "Fox", "Wolf" }, Game.Get(output, "Canvas/ModelName", "text"));
        Assert.Equal(new[] { "Fur1", "Fur1" }, Game.Get(output, Row + "3/Name", "text"));
        Assert.Equal(new[] { "#CCCCCCFF", "#CCCCCCFF" }, Game.Get(output, Row + "0", "color"));
        // No show ever lists a sixth row, and no ModelWindow line follows the last ModelName, so
        // picking from the list closes the window.
        Assert.DoesNotContain(Row + "5", output);
        Assert.DoesNotContain("Canvas/ModelWindow", output.Substring(output.LastIndexOf("Canvas/ModelName")));
    }

    [Fact]
    public void WeightStepsUpAndDownWithinZeroToTwo()
    {
        // Each key is followed by a show of Fat. C raises the value by 0.5 and Z lowers it, and
        // both stop at the ends: 0.5, 1, 1 going up, then 0.5, 0, 0 going down.
        string[] steps = { "key C", "key C", "key C", "key Z", "key Z", "key Z" };
        string output = Room(new Game(), steps.SelectMany(s => new[] { s, "show Fox/Model/Parameters/Fat" }).ToArray());
        Assert.Equal(new[] { "0.5", "1", "1", "0.5", "0", "0" }, Game.Get(output, "Fox/Model/Parameters/Fat", "value"));
    }

    [Fact]
    public void RowsAndTheirColoursStepWithWrapOnTheSwatchCountAndAvatar()
    {
        // S moves the highlight from row 0 to row 1, so row 0 turns white and row 1 grey. W twice
        // then goes up past row 0 and wraps to row 6, the last row.
        string output = Room(new Game(), "key S", "show " + Row + "0", "show " + Row + "1", "key W", "key W", "show " + Row + "6",
            "show " + Row + "1/Count", "click " + Row + "1/Next", "show " + Row + "1", "click " + Row + "1/Next", "show " + Row + "1",
            "click " + Row + "1/Next", "show " + Row + "1", "key A", "show " + Row + "1", "show Fox/Model/Drawables/Hair_2");
        Assert.Equal(new[] { "#FFFFFFFF", "#CCCCCCFF" }, Game.Get(output, Row + "0", "color").Concat(Game.Get(output, Row + "1", "color").Take(1)));
        Assert.Equal("#CCCCCCFF", Game.Get(output, Row + "6", "color")[0]);
        // The swatch row 1 starts on is read from its first Count text rather than assumed: a
        // first Count of "2/ 3" gives the zero-based first = 1.
        int first = int.Parse(Game.Get(output, Row + "1/Count", "text")[0].Split('/')[0]) - 1;
        // Three Next clicks step row 1 up by one with wrap over Blond's three swatches, and key A
        // steps it back one. With first = 1 the Counts read 3/ 3, 1/ 3, 2/ 3, then 1/ 3.
        int[] expected = { first + 1, first + 2, first + 3, first + 2 };
        // Skip(2) drops the two Counts shown before any Next click: the one from the first show of
        // row 1 and the one from the show of its Count.
        Assert.Equal(expected.Select(i => $"{i % 3 + 1}/ 3"), Game.Get(output, Row + "1/Count", "text").Skip(2));
        // Skip(1) drops the colour from the first show of row 1; Blond[i % 3] maps each index to
        // the swatch it should show.
        Assert.Equal(expected.Select(i => Blond[i % 3]), Game.Get(output, Row + "1/Color", "color").Skip(1));
        // Row 1 colours the Hair_2 drawable, which ends on the same swatch as the row.
        Assert.Equal(Blond[(first + 2) % 3], Game.Get(output, "Fox/Model/Drawables/Hair_2", "color")[0]);
    }

    [Fact]
    public void ColoursAreAddedAndRemovedWithTheRowsFollowingAndThePaletteSaved()
    {
        var game = new Game();
        // Row 0 holds Chestnut's five colours. AddColor appends a sixth and selects it (6/ 6), and
        // two Next clicks wrap to 2/ 6, which is Chestnut[1]. Row 1 then takes the palette at list
        // item 0, and two Previous clicks leave it on Chestnut[4].
        string output = Room(game, new[] { "click " + Row + "0/AddColor", "show " + Row + "0", "click " + Row + "0/Next", "click " + Row + "0/Next",
            "click " + Row + "1/Palette", "click Canvas/PalletWindow/PalletList/0", "click Canvas/PalletWindow/PalletListButton/2",
            "click " + Row + "1/Previous", "click " + Row + "1/Previous",
            "click " + Row + "0/RemoveColor", "show Canvas/WarningWindow/Text", "click Canvas/WarningWindow/Yes", "show Canvas/AvatarLayerList",
            "show Fox/Model/Drawables", "key A", "click " + Row + "0/RemoveColor", "click Canvas/WarningWindow/Yes",
            "show " + Row + "0", "key E", "key Q" });
        Assert.Equal("6/ 6", Game.Get(output, Row + "0/Count", "text")[0]);
        // The strip sprite has one pixel per colour, so its width follows the count: 6x1 here and
        // 4x1 at the end.
        Assert.StartsWith("6x1:", Game.Get(output, Row + "0/Strip", "sprite")[0]);
        Assert.Equal("Are you sure you want to remove this color?", Game.Get(output, "Canvas/WarningWindow/Text", "text")[0]);
        // Removing row 0's current colour, Chestnut[1], leaves five and slides Chestnut[2] into
        // its place, so row 0 reads 2/ 5. Row 1 shares the palette and keeps Chestnut[4], now at
        // 4/ 5. Key A then moves row 0 to 1/ 5, and the second removal leaves Chestnut[2] first,
        // at 1/ 4.
        Assert.Equal(new[] { "2/ 5", "1/ 4" }, Game.Get(output, Row + "0/Count", "text").Skip(1));
        Assert.Equal(new[] { Chestnut[2], Chestnut[2] }, Game.Get(output, Row + "0/Color", "color").Skip(1));
        Assert.Equal(new[] { "4/ 5" }, Game.Get(output, Row + "1/Count", "text"));
        Assert.Equal(new[] { Chestnut[4] }, Game.Get(output, Row + "1/Color", "color"));
        Assert.Equal(new[] { Chestnut[2], Chestnut[4] }, Game.Get(output, "Fox/Model/Drawables/Hair_1", "color").Concat(Game.Get(output, "Fox/Model/Drawables/Hair_2", "color")));
        Assert.StartsWith("4x1:", Game.Get(output, Row + "0/Strip", "sprite").Last());
        // The saved palette image now starts with Chestnut[2], the first colour left after both
        // removals, and the Fox model's image file exists.
        Assert.Equal(Chestnut[2], Game.Pixel(Path.Combine(game.Data, "Data/Pallete/0.png"), 0).ToString());
        Assert.True(File.Exists(Path.Combine(game.Data, "Data/GModel/Fox/0.png")));
    }
}

public class PaletteWindowTests
{
    const string Row = "Canvas/AvatarLayerList/";
    const string List = "Canvas/PalletWindow/PalletList/";

    [Fact]
    public void PaletteWindowOpensOnTheRowsPaletteFiltersByGroupPagesAndSelects()
    {
        // P8 to P39 are thirty-two new palettes. The All tab starts with eight (items 0 to 7), so
        // after them it holds forty and still shows 1/1; P40 makes forty-one and opens a second
        // page.
        string[] creates = Enumerable.Range(8, 32).SelectMany(i => Game.PaletteAction("P" + i))
            .Concat(new[] { "click Canvas/PalletWindow/PalletListHead/0", "click Canvas/PalletWindow/Forward", "show Canvas/PalletWindow/Page",
            "click Canvas/PalletWindow/PalletListHead/2" }).Concat(Game.PaletteAction("P40")).ToArray();
        // Opened from row 2, the window shows the tab of row 2's group, with PalletListHead/2 lit,
        // and Denim highlighted gold.
        string output = new Game().Run("TestCarterRoom", new[] { "click " + Row + "2/Palette", "show Canvas/PalletWindow", "click Canvas/PalletWindow/Forward",
            "show Canvas/PalletWindow", "click Canvas/PalletWindow/PalletListHead/0", "show " + List + "7", "click " + List + "5", "show Canvas/PalletWindow/PalletList",
            "click Canvas/PalletWindow/PalletListHead/2" }
            .Concat(creates).Concat(new[] { "click Canvas/PalletWindow/PalletListHead/0", "click Canvas/PalletWindow/Forward", "show Canvas/PalletWindow",
            "click Canvas/PalletWindow/Forward", "show Canvas/PalletWindow/Page", "click Canvas/PalletWindow/Back", "show Canvas/PalletWindow/Page",
            "click Canvas/PalletWindow/Close", "show Canvas" }).ToArray());
        Assert.Equal(new[] { "Denim", "Denim" }, Game.Get(output, List + "0/Text", "text").Take(2));
        Assert.Equal("#FFCC33FF", Game.Get(output, List + "0", "color")[0]);
        Assert.Equal("#FFCC33FF", Game.Get(output, "Canvas/PalletWindow/PalletListHead/2", "color")[0]);
        // Nothing past item 0 is listed before the All tab is shown, so row 2's group holds Denim
        // alone.
        Assert.DoesNotContain(List + "1", output.Substring(0, output.IndexOf(List + "7")));
        // Pages: 1/1 twice in row 2's group (Forward cannot move), 1/1 on All with forty palettes,
        // then 2/2 after P40; Forward on the last page stays at 2/2 and Back returns to 1/2.
        Assert.Equal(new[] { "1/1", "1/1", "1/1", "2/2", "2/2", "1/2" }, Game.Get(output, "Canvas/PalletWindow/Page", "text"));
        Assert.Equal("Lipstick", Game.Get(output, List + "7/Text", "text")[0]);
        // Clicking item 5 on the All tab lights it gold and leaves item 4 in the grey of an
        // unselected item.
        Assert.Equal(new[] { "#CCCCCCFF", "#FFCC33FF" }, new[] { Game.Get(output, List + "4", "color").Last(), Game.Get(output, List + "5", "color").Last() });
        Assert.Equal("P40", Game.Get(output, List + "0/Text", "text").Last());
        Assert.DoesNotContain(List + "1 ", output.Substring(output.LastIndexOf(List + "0")));
        // Close hides the window: nothing under Canvas/PalletWindow follows the line of the last
        // Page show.
        Assert.DoesNotContain("Canvas/PalletWindow", output.Substring(output.LastIndexOf("Canvas/PalletWindow/Page")).Split('\n', 2)[1]);
    }

    [Fact]
    public void PaletteActionsGoThroughTheWarningWindowAndAreSaved()
    {
        var game = new Game();
        // Blond already exists, so creating it raises the warning. Raven goes through, and row 0
        // takes it as a one-colour palette of grey #CCCCCC, which also colours Hair_1. Removing
        // that single colour opens no warning and leaves 1/ 1.
        string output = game.Run("TestCarterRoom", new[] { "click " + Row + "0/Palette" }.Concat(Game.PaletteAction("Blond"))
            .Concat(new[] { "show Canvas/WarningWindow/Text" }).Concat(Game.PaletteAction("Raven")).Concat(new[] { "show Canvas/WarningWindow", "show " + Row + "0", "show Fox/Model/Drawables/Hair_1",
            "click " + Row + "0/RemoveColor", "show Canvas/WarningWindow", "show " + Row + "0/Count", "click " + List + "0" }).Concat(Game.PaletteAction("Copper", "1"))
            .Concat(new[] { "show " + Row + "0", "click " + List + "1", "click Canvas/PalletWindow/PalletListButton/2", "show " + Row + "0", "click " + Row + "0/Palette",
            "click " + List + "2" }).Concat(Game.PaletteAction("Crow", "3")).Concat(new[] { "show " + List + "2/Text", "click Canvas/PalletWindow/PalletListButton/4",
            "show Canvas/WarningWindow/Groups/0", "click Canvas/WarningWindow/Groups/1", "click Canvas/WarningWindow/Yes", "show Canvas" }).ToArray());
        // The duplicate-name message is the last line of the warning text, after a newline.
        Assert.EndsWith("\nThis palette has already been created, please choose another name", Game.Get(output, "Canvas/WarningWindow/Text", "text")[0]);
        // No show ever lists the warning window itself, so it is closed each time the script asks
        // for it.
        Assert.DoesNotContain("Canvas/WarningWindow ", output);
        // Row 0's palette goes Raven, then Copper (five colours, starting #452414FF), then Blond
        // (three colours, starting Blond[0]).
        Assert.Equal(new[] { "Raven", "Copper", "Blond" }, Game.Get(output, Row + "0/Palette/Text", "text").Take(3));
        Assert.Equal(new[] { "1/ 1", "1/ 1", "1/ 5", "1/ 3" }, Game.Get(output, Row + "0/Count", "text").Take(4));
        Assert.Equal(new[] { "#CCCCCCFF", "#452414FF", "#E6CC80FF" }, Game.Get(output, Row + "0/Color", "color").Take(3));
        Assert.Equal("#CCCCCCFF", Game.Get(output, "Fox/Model/Drawables/Hair_1", "color")[0]);
        // List item 2 ends up named Crow. The group list opens with group 0 lit, and after group 1
        // is chosen, Crow is listed beside Denim on the tab PalletListHead/2 lights.
        Assert.Equal(new[] { "Crow" }, Game.Get(output, List + "2/Text", "text").Take(1));
        Assert.Equal("#FFCC33FF", Game.Get(output, "Canvas/WarningWindow/Groups/0", "color")[0]);
        Assert.Equal(new[] { "Denim", "Crow" }, new[] { Game.Get(output, List + "0/Text", "text").Last(), Game.Get(output, List + "1/Text", "text").Last() });
        Assert.Equal("#FFCC33FF", Game.Get(output, "Canvas/PalletWindow/PalletListHead/2", "color").Last());
        // The palette index, the English name list and the Fox model file are checked as exact
        // saved text, and 9.png's first pixel is Chestnut[0].
        Assert.Contains("<Data>0_0_1_2_3_4_5_6_1_0</Data>", File.ReadAllText(Path.Combine(game.Data, "Data/Pallete.xml")));
        Assert.Contains("<Word8>Crow</Word8>", File.ReadAllText(Path.Combine(game.Data, "Localization/Eng/Pallete/Pallete.xml")));
        Assert.Contains("<Data>1_1_2_3_4_6_7</Data>", File.ReadAllText(Path.Combine(game.Data, "Data/GModel/Fox/0.xml")));
        Assert.Equal("#452414FF", Game.Pixel(Path.Combine(game.Data, "Data/Pallete/9.png"), 0).ToString());
    }

    [Fact]
    public void GroupTabsKeepTheSelectedPaletteAndAPaletteMadeUnderAllJoinsTheFirstGroup()
    {
        var game = new Game();
        // On the All tab, row 2's palette, item 2, stays gold. Row 0 then clicks item 1, switches
        // to tab 2 and applies; row 0 ends on Chestnut and row 2 keeps Denim.
        string output = game.Run("TestCarterRoom", new[] { "click " + Row + "2/Palette", "click Canvas/PalletWindow/PalletListHead/0", "show " + List + "2",
            "click Canvas/PalletWindow/PalletListButton/2", "click " + Row + "0/Palette", "click " + List + "1", "click Canvas/PalletWindow/PalletListHead/2",
            "click Canvas/PalletWindow/PalletListButton/2", "show " + Row + "0/Palette", "show " + Row + "2/Palette", "click Canvas/PalletWindow/PalletListHead/0" }
            .Concat(Game.PaletteAction("Ash")).Concat(new[] { "click Canvas/PalletWindow/PalletListButton/4", "show Canvas/WarningWindow/Groups/0" }).ToArray());
        Assert.Equal("#FFCC33FF", Game.Get(output, List + "2", "color")[0]);
        Assert.Equal(new[] { "Chestnut", "Denim" }, new[] { 0, 2 }.Select(i => Game.Get(output, Row + i + "/Palette/Text", "text")[0]));
        // Ash, made with the All tab open, comes up in the group list with group 0 lit, and the
        // saved index text ends in 0.
        Assert.Equal("#FFCC33FF", Game.Get(output, "Canvas/WarningWindow/Groups/0", "color")[0]);
        Assert.Contains("<Data>0_0_1_2_3_4_5_6_0</Data>", File.ReadAllText(Path.Combine(game.Data, "Data/Pallete.xml")));
    }
}

public class ModelWindowTests
{
    const string Row = "Canvas/AvatarLayerList/";

    [Fact]
    public void ModelAndPresetAreRenamedAndChosenFromTheirWindows()
    {
        // The rename box opens filled with the current name, Fox. After the renames, Models lists
        // Vixen and Wolf, and choosing Wolf brings its own preset, Deffaut. Row 0, set to All item
        // 7 (Lipstick), goes back to Chestnut when the preset is picked. The preset's list item
        // keeps the name Instantiate gave it, AvatarModelIcon(Clone).
        string output = new Game().Run("TestCarterRoom", "click Canvas/RenameModel", "show Canvas/WarningWindow/Input", "type Canvas/WarningWindow/Input Vixen",
            "click Canvas/WarningWindow/Yes", "click Canvas/RenamePreset", "type Canvas/WarningWindow/Input Winter", "click Canvas/WarningWindow/Yes",
            "show Canvas/ModelName", "show Canvas/PresetName", "click Canvas/Models", "show Canvas/ModelWindow", "click Canvas/ModelWindow/ModelList/1",
            "show Canvas/ModelWindow", "show Canvas/ModelName", "show Canvas/PresetName", "click " + Row + "0/Palette", "click Canvas/PalletWindow/PalletListHead/0", "click Canvas/PalletWindow/PalletList/7",
            "click Canvas/PalletWindow/PalletListButton/2", "show " + Row + "0/Palette", "click Canvas/Presets", "show Canvas/ModelWindow",
            "click Canvas/ModelWindow/ModelList/AvatarModelIcon(Clone)", "show " + Row + "0", "click Canvas/Presets", "click Canvas/ModelWindow/Close", "show Canvas/ModelWindow");
        Assert.Equal("Fox", Game.Get(output, "Canvas/WarningWindow/Input", "input")[0]);
        Assert.Equal(new[] { "Vixen", "Wolf" }, Game.Get(output, "Canvas/ModelName", "text"));
        Assert.Equal(new[] { "Winter", "Deffaut" }, Game.Get(output, "Canvas/PresetName", "text"));
        Assert.Equal(new[] { "Select Model", "Select Preset" }, Game.Get(output, "Canvas/ModelWindow/Title", "text"));
        Assert.Equal(new[] { "Vixen", "Wolf" }, new[] { 0, 1 }.Select(i => Game.Get(output, $"Canvas/ModelWindow/ModelList/{i}/Text", "text")[0]));
        Assert.Equal("Deffaut", Game.Get(output, "Canvas/ModelWindow/ModelList/AvatarModelIcon(Clone)/Text", "text")[0]);
        Assert.StartsWith("5x5:", Game.Get(output, "Canvas/ModelWindow/ModelList/AvatarModelIcon(Clone)/Palette", "sprite")[0]);
        Assert.Equal(new[] { "Lipstick", "Chestnut" }, Game.Get(output, Row + "0/Palette/Text", "text"));
        // Of the four shows of the window, only the two made while it was open print its line:
        // choosing a model closes it as Close does.
        Assert.Equal(2, output.Split("\nCanvas/ModelWindow @").Length - 1);
    }

    [Fact]
    public void PhotoIsSavedWithItsBackgroundTransparentAndTheCameraLetsGoOfItsTexture()
    {
        var game = new Game();
        string folder = Directory.GetCurrentDirectory();
        // Application.dataPath is built from the working directory, which the whole process
        // shares, so the test moves into the game's folder for the run and moves back in finally.
        Directory.SetCurrentDirectory(game.Folder);
        try
        {
            FileLoader.GData.mainPath = game.Data + "/";
            Program.Register();
            // The scene runs in this process so that Engine state can be inspected after it.
            Game.InProcess(() => { Engine.Load("TestCarterRoom"); Engine.Frame(); Engine.Command("key P"); Engine.Frame(); });
        }
        finally { Directory.SetCurrentDirectory(folder); }
        // After the photo, the capture camera's target and the active render texture are both
        // cleared.
        Assert.Null(Engine.Find("CaptureCamera").GetComponent<Camera>().targetTexture);
        Assert.Null(RenderTexture.active);
        string photo = Directory.GetFiles(Path.Combine(game.Folder, "Assets_Photo"), "*.png").Single();
        var texture = new UnityEngine.Texture2D(1, 1);
        texture.LoadImage(File.ReadAllBytes(photo));
        // The camera draws nothing and only fills its target with the background colour, so the
        // 600x600 photo's centre pixel is that colour: transparent black.
        Assert.Equal((600, 600, "#00000000"), (texture.width, texture.height, texture.GetPixel(300, 300).ToString()));
    }

    [Fact]
    public void EscapeAsksBeforeQuitting()
    {
        // Escape opens the exit question, and No closes it with the game still running. Escape and
        // Yes then quit, so the last show of ModelName gets no answer.
        string output = new Game().Run("TestCarterRoom", "key Escape", "show Canvas/WarningWindow/Text", "click Canvas/WarningWindow/No",
            "show Canvas/WarningWindow", "key Escape", "click Canvas/WarningWindow/Yes", "show Canvas/ModelName");
        Assert.Equal("Are you sure you want to exit?", Game.Get(output, "Canvas/WarningWindow/Text", "text").Single());
        Assert.DoesNotContain("Canvas/ModelName", output);
        Assert.DoesNotContain("Canvas/WarningWindow ", output);
    }
}

public class SavedStateTests
{
    const string Row = "Canvas/AvatarLayerList/";

    [Fact]
    public void WhatWasSavedComesBackWhenTheProgramStartsAgain()
    {
        var game = new Game();
        // The first run makes P8 to P11 from row 0's window, leaving row 0 on P11 with one colour.
        // Three AddColor clicks and one confirmed removal leave three colours, matched by the "/
        // 3" after the restart. P11 is then put in group 1, and the model and preset are renamed.
        game.Run("TestCarterRoom", new[] { "click " + Row + "0/Palette" }.Concat(new[] { "P8", "P9", "P10", "P11" }.SelectMany(name => Game.PaletteAction(name)))
            .Concat(new[] { "click " + Row + "0/AddColor", "click " + Row + "0/AddColor", "click " + Row + "0/AddColor", "click " + Row + "0/RemoveColor",
            "click Canvas/WarningWindow/Yes", "click Canvas/PalletWindow/PalletListButton/4", "click Canvas/WarningWindow/Groups/1", "click Canvas/WarningWindow/Yes",
            "click Canvas/RenameModel", "type Canvas/WarningWindow/Input Vixen", "click Canvas/WarningWindow/Yes",
            "click Canvas/RenamePreset", "type Canvas/WarningWindow/Input Winter", "click Canvas/WarningWindow/Yes" }).ToArray());
        // A second Run on the same Game reads back what the first saved.
        string output = game.Run("TestCarterRoom", "show Canvas/ModelName", "show Canvas/PresetName", "show " + Row + "0", "click " + Row + "0/Palette",
            "show Canvas/PalletWindow", "click Canvas/PalletWindow/PalletListHead/0", "show Canvas/PalletWindow/PalletList", "click Canvas/Presets", "show Canvas/ModelWindow/ModelList");
        Assert.Equal(new[] { "Vixen", "Winter", "P11" }, new[] { "ModelName", "PresetName", "AvatarLayerList/0/Palette/Text" }.Select(p => Game.Get(output, "Canvas/" + p, "text")[0]));
        Assert.EndsWith("/ 3", Game.Get(output, Row + "0/Count", "text")[0]);
        // P11, put in group 1, is listed beside Denim on the tab PalletListHead/2 lights, as Crow
        // is in the palette tests.
        Assert.Equal("#FFCC33FF", Game.Get(output, "Canvas/PalletWindow/PalletListHead/2", "color")[0]);
        Assert.Equal(new[] { "Denim", "P11" }, new[] { 0, 1 }.Select(i => Game.Get(output, $"Canvas/PalletWindow/PalletList/{i}/Text", "text")[0]));
        // On the All tab, P8 to P11 follow the eight starting palettes, so P10 is item 10.
        Assert.Equal("P10", Game.Get(output, "Canvas/PalletWindow/PalletList/10/Text", "text").Last());
        Assert.Equal("Winter", Game.Get(output, "Canvas/ModelWindow/ModelList/AvatarModelIcon(Clone)/Text", "text")[0]);
        // The preset's avatar picture loads back as a 100x100 sprite.
        Assert.StartsWith("100x100:", Game.Get(output, "Canvas/ModelWindow/ModelList/AvatarModelIcon(Clone)/Avatar", "sprite")[0]);
    }
}
