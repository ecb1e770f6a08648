/*
 * Drives one player through the game from the start's scene builder. Setting
 * Application.levelLoaded to Program.Build builds each scene that LoadLevelAsync asks for, and the
 * test then walks the loading screen, map, level panel, level 1, a move, the story and the title.
 * The finally block clears the hook so other tests load no built scenes.
 */
using UnityEngine;
using Xunit;
using static SceneBuilder;

/// <summary>The start (examples/Game) builds each scene the game loads, so a player goes through the game from it.</summary>
public class StartTests
{
    [Fact]
    public void EachSceneTheGameAsksForIsBuiltByTheStart()
    {
        SceneBuilder.LoggedIn("start1");
        Application.levelLoaded = Program.Build;
        try
        {
            // Scene 3 is the loading screen, and loadScenes picks where it leads: 1 goes to the
            // map here, and 0 later goes to the title.
            myglobal.loadScenes = 1;
            Application.LoadLevelAsync(3);
            Assert.True(Loop.Until(() => GameObject.Find("Candies") != null), "loading screen");
            Assert.True(Loop.Until(() => On("Level1")), "map");
            GameHost.Click("Level1");
            Assert.True(Loop.Until(() => On("Continue")), "level panel");
            GameHost.Click("Continue");
            Assert.True(Loop.Until(() => Object.FindObjectOfType<UIControllerGame>()?.BarShowOver == true), "level 1");
            LevelScene.Tap();
            // Moves are only accepted once the pieces have dropped in after the tap.
            Assert.True(Loop.Until(() => Board.PlayerCanMove), "pieces in");
            LevelScene.Drag(4, 4, 1, 0);
            Assert.True(Loop.Until(() => Board.MoveNum == 5), "a move");

            GameHost.Click("TeamButton");
            Assert.True(Loop.Until(() => Object.FindObjectOfType<animation>() != null), "story");
            myglobal.loadScenes = 0;
            Application.LoadLevelAsync(3);
            Assert.True(Loop.Until(() => Object.FindObjectOfType<start_Scripts>() != null), "title");
        }
        finally
        {
            Application.levelLoaded = null;
        }
    }
}
