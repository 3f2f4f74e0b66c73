/*
 * Drives the Regions scene through Game.Run and checks the map window's region list, page counter
 * and map labels, then the region window that each row opens, with its chef and worker slots. Main
 * and Region are the path prefixes of those two windows.
 */
using System.Linq;
using Xunit;

public class RegionTests
{
    const string Main = "Canvas/MainWindow/";
    const string Region = "Canvas/MainWindow/RegionWindow/";

    [Fact]
    public void StartPlacesTheRegionsOnTheMapAndListsThemOnOnePage()
    {
        // With seven regions on one page, Forward and Back both leave the counter at 1/1, and row
        // 7 is still printed but with empty text.
        string output = new Game().Run("Regions", "show Canvas", "click " + Main + "Forward", "click " + Main + "Back", "show " + Main + "Page");
        Assert.Equal(new[] { "1/1", "1/1" }, Game.Get(output, Main + "Page", "text"));
        Assert.Equal("Восточная шахта 1/2 3/4", Game.Get(output, Main + "RegionList/0/Text", "text")[0]);
        Assert.Equal("Северный пригород 0/1 0/3", Game.Get(output, Main + "RegionList/6/Text", "text")[0]);
        Assert.Equal("", Game.Get(output, Main + "RegionList/7/Text", "text")[0]);
        Assert.Contains(Main + "MapWindow/MapScrean/0 @(800,550) text=\"Восточная шахта\"\n", output);
        Assert.Contains(Main + "MapWindow/MapScrean/5 @(600,250) text=\"Изумрудный пруд\"\n", output);
        Assert.DoesNotContain(Main + "MapWindow/MapScrean/7", output);
        Assert.DoesNotContain("Canvas/MainWindow/RegionWindow", output);
    }

    [Fact]
    public void RowsOpenTheirRegionsWithTheirSlotsAndTheCloseButtonGoesBackToTheMap()
    {
        // Clicking filled worker slot 2 and chef slot 0 each prints a line of two numbers, while
        // the empty worker slot 3 prints that it takes no click.
        string output = new Game().Run("Regions", "click " + Main + "RegionList/0", "show " + Region.TrimEnd('/'), "click " + Region + "WorkerList/2",
            "click " + Region + "WorkerList/3", "click " + Region + "ChefList/0", "click " + Region + "WorkersForward", "click " + Region + "WorkersBack",
            "show " + Region + "WorkerList/2", "click " + Region + "Close", "show Canvas", "click " + Main + "RegionList/1", "show " + Region.TrimEnd('/'));
        Assert.Equal(new[] { "Region: Восточная шахта", "Region: Северная шахтаа" }, Game.Get(output, Region + "RegionName", "text"));
        // These match the first row's text, whose two counts are chef then worker: 1/2 and 3/4.
        Assert.Equal(new[] { "Chef:1/2", "Chef:0/1" }, Game.Get(output, Region + "ChefText", "text"));
        Assert.Equal(new[] { "Worker:3/4", "Worker:0/3" }, Game.Get(output, Region + "WorkerText", "text"));
        Assert.Equal(new[] { "Gloria", "" }, Game.Get(output, Region + "ChefList/0/Name", "text"));
        Assert.Equal(new[] { "Trish", "Trish", "" }, Game.Get(output, Region + "WorkerList/2/Name", "text"));
        Assert.Equal(new[] { "2 3", Region + "WorkerList/3 takes no click", "0 1" }, output.Split('\n').Where(l => l.Contains(" takes no click") || l.Contains(' ') && char.IsDigit(l[0])));
        Assert.Contains(Region + "WorkerList/2/Avatar ", output);
        Assert.DoesNotContain(Region + "WorkerList/3/Avatar", output);
        // The map window is printed exactly once, by the show Canvas after Close.
        Assert.Equal(1, output.Split("\nCanvas/MainWindow/MapWindow\n").Length - 1);
    }
}
