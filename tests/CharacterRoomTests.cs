using System.IO;
using System.Linq;
using Xunit;

public class CharacterRoomTests
{
    const string Row = "Canvas/AvatarLayerList/";
    static readonly string[] Chestnut = { "#452414FF", "#663319FF", "#8C4A26FF", "#B26633FF", "#CC8C59FF" };
    static readonly string[] Blond = { "#E6CC80FF", "#F2D999FF", "#FFE6B3FF" };

    static string Room(Game game, params string[] commands) => game.Run("TestCarterRoom", commands);

    /// <summary>Creates a palette named name from the palette window, for the row it was opened on.</summary>
    static string[] Create(string name, string action = "0") =>
        new[] { "click Canvas/PalletWindow/PalletListButton/" + action, "type Canvas/WarningWindow/Input " + name, "click Canvas/WarningWindow/Yes" };

    [Fact]
    public void ModelsStepWithWrapAndFromTheModelWindowAndStartOnTheirFirstRow()
    {
        string output = Room(new Game(), "key W", "key E", "show Canvas", "key E", "show Canvas/ModelName", "key Q",
            "key Q", "show Canvas/ModelName", "click Canvas/Models", "click Canvas/ModelWindow/ModelList/1", "show Canvas");
        Assert.Equal(new[] { "Wolf", "Fox", "Fox", "Wolf" }, Game.Get(output, "Canvas/ModelName", "text"));
        Assert.Equal(new[] { "Fur1", "Fur1" }, Game.Get(output, Row + "3/Name", "text"));
        Assert.Equal(new[] { "#CCCCCCFF", "#CCCCCCFF" }, Game.Get(output, Row + "0", "color"));
        Assert.DoesNotContain(Row + "5", output);
        Assert.DoesNotContain("Canvas/ModelWindow", output.Substring(output.LastIndexOf("Canvas/ModelName")));
    }

    [Fact]
    public void WeightStepsUpAndDownWithinZeroToTwo()
    {
        string[] steps = { "key C", "key C", "key C", "key Z", "key Z", "key Z" };
        string output = Room(new Game(), steps.SelectMany(s => new[] { s, "show Fox/Model/Parameters/Fat" }).ToArray());
        Assert.Equal(new[] { "0.5", "1", "1", "0.5", "0", "0" }, Game.Get(output, "Fox/Model/Parameters/Fat", "value"));
    }

    [Fact]
    public void RowsAndTheirColoursStepWithWrapOnTheSwatchCountAndAvatar()
    {
        string output = Room(new Game(), "key S", "show " + Row + "0", "show " + Row + "1", "key W", "key W", "show " + Row + "6",
            "show " + Row + "1/Count", "click " + Row + "1/Next", "show " + Row + "1", "click " + Row + "1/Next", "show " + Row + "1",
            "click " + Row + "1/Next", "show " + Row + "1", "key A", "show " + Row + "1", "show Fox/Model/Drawables/Hair_2");
        Assert.Equal(new[] { "#FFFFFFFF", "#CCCCCCFF" }, Game.Get(output, Row + "0", "color").Concat(Game.Get(output, Row + "1", "color").Take(1)));
        Assert.Equal("#CCCCCCFF", Game.Get(output, Row + "6", "color")[0]);
        int first = int.Parse(Game.Get(output, Row + "1/Count", "text")[0].Split('/')[0]) - 1;
        int[] expected = { first + 1, first + 2, first + 3, first + 2 };
        Assert.Equal(expected.Select(i => $"{i % 3 + 1}/ 3"), Game.Get(output, Row + "1/Count", "text").Skip(2));
        Assert.Equal(expected.Select(i => Blond[i % 3]), Game.Get(output, Row + "1/Color", "color").Skip(1));
        Assert.Equal(Blond[(first + 2) % 3], Game.Get(output, "Fox/Model/Drawables/Hair_2", "color")[0]);
    }

    [Fact]
    public void ColoursAreAddedAndRemovedWithTheRowsFollowingAndThePaletteSaved()
    {
        var game = new Game();
        string output = Room(game, new[] { "click " + Row + "0/AddColor", "show " + Row + "0", "click " + Row + "0/Next", "click " + Row + "0/Next",
            "click " + Row + "1/Palette", "click Canvas/PalletWindow/PalletList/0", "click Canvas/PalletWindow/PalletListButton/2",
            "click " + Row + "1/Previous", "click " + Row + "1/Previous",
            "click " + Row + "0/RemoveColor", "show Canvas/WarningWindow/Text", "click Canvas/WarningWindow/Yes", "show Canvas/AvatarLayerList",
            "show Fox/Model/Drawables", "key A", "click " + Row + "0/RemoveColor", "click Canvas/WarningWindow/Yes",
            "show " + Row + "0", "key E", "key Q" });
        Assert.Equal("6/ 6", Game.Get(output, Row + "0/Count", "text")[0]);
        Assert.StartsWith("6x1:", Game.Get(output, Row + "0/Strip", "sprite")[0]);
        Assert.Equal("Are you sure you want to remove this color?", Game.Get(output, "Canvas/WarningWindow/Text", "text")[0]);
        Assert.Equal(new[] { "2/ 5", "1/ 4" }, Game.Get(output, Row + "0/Count", "text").Skip(1));
        Assert.Equal(new[] { Chestnut[2], Chestnut[2] }, Game.Get(output, Row + "0/Color", "color").Skip(1));
        Assert.Equal(new[] { "4/ 5" }, Game.Get(output, Row + "1/Count", "text"));
        Assert.Equal(new[] { Chestnut[4] }, Game.Get(output, Row + "1/Color", "color"));
        Assert.Equal(new[] { Chestnut[2], Chestnut[4] }, Game.Get(output, "Fox/Model/Drawables/Hair_1", "color").Concat(Game.Get(output, "Fox/Model/Drawables/Hair_2", "color")));
        Assert.StartsWith("4x1:", Game.Get(output, Row + "0/Strip", "sprite").Last());
        Assert.Equal(Chestnut[2], Game.Pixel(Path.Combine(game.Data, "Data/Pallete/0.png"), 0).ToString());
        Assert.True(File.Exists(Path.Combine(game.Data, "Data/GModel/Fox/0.png")));
    }
}
