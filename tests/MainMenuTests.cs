/*
 * Runs the main menu in this process on a fresh copy of the game data and drives it with engine
 * commands, checking the captured printout and engine state such as Scene and Running. StartMenu
 * must come before each batch of commands: it points the loader at the copy, registers, loads the
 * scene and updates it once.
 */
using UnityEngine;
using Xunit;

public class MainMenuTests
{
    static void StartMenu(Game game)
    {
        FileLoader.GData.mainPath = game.Data + "/";
        Program.Register();
        Engine.Load("MainMenu");
        Engine.Update();
    }

    [Fact]
    public void MenuBuildsItsButtonsShowsTheFlagOpensTheLanguageWindowAndHandsOver()
    {
        var game = new Game();
        string output = Game.InProcess(() =>
        {
            StartMenu(game);
            Engine.Command("click Canvas/LangButton");
            Engine.Command("show Canvas");
            // The hand over to TestCarterRoom is expected once this frame ends, which is why the
            // layer list is shown only after it.
            Engine.EndFrame();
            Engine.Command("show Canvas/AvatarLayerList");
        });
        Assert.Equal(new[] { "ActorView" }, Game.Get(output, "Canvas/MainList/0/Text", "text"));
        Assert.Equal(new[] { "Exit" }, Game.Get(output, "Canvas/MainList/1/Text", "text"));
        Assert.DoesNotContain("Canvas/MainList/2", output);
        Assert.Equal(new[] { "6x4:#FFFFFFFF" }, Game.Get(output, "Canvas/LangButton/Flag", "sprite"));
        Assert.Contains("Canvas/LangWindow ", output);
        Assert.Equal("TestCarterRoom", Engine.Scene);
        Assert.Equal(new[] { "Lip1" }, Game.Get(output, "Canvas/AvatarLayerList/6/Name", "text"));
    }

    [Fact]
    public void ExitButtonBeforeTheHandOverAndEscapeEndTheRun()
    {
        var game = new Game();
        // Each exit path starts the menu again; after one frame Running must be false while the
        // scene is still MainMenu.
        foreach (string command in new[] { "click Canvas/MainList/1", "key Escape" })
        {
            Game.InProcess(() =>
            {
                StartMenu(game);
                Engine.Command(command);
                Engine.Frame();
            });
            Assert.False(Engine.Running);
            Assert.Equal("MainMenu", Engine.Scene);
        }
    }
}
