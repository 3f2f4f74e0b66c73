/*
 * Runs the start program with no scene argument and expects it to end in the character room, whose
 * layer list has exactly seven rows, Hair1 to Lip1.
 */
using Xunit;

public class StartTests
{
    [Fact]
    public void FirstSceneReachesTheCharacterRoomWithOneRowForEachColouredLayer()
    {
        string output = new Game().Run(null, "show Canvas/AvatarLayerList");
        string[] names = { "Hair1", "Hair2", "Cloth1", "Skin1", "Accessories1", "Eye1", "Lip1" };
        for (int i = 0; i < names.Length; i++) Assert.Equal(names[i], Game.Get(output, $"Canvas/AvatarLayerList/{i}/Name", "text")[0]);
        Assert.DoesNotContain("Canvas/AvatarLayerList/7", output);
    }
}
