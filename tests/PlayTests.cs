// Start, drag, swallow, next sub-level, win, game over and skip, played through typed input.
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

public class PlayTests : GameTest
{
    [Fact]
    public void StartBuildsTheSavedLevelsSubLevelsWithThemeAndProgressBar()
    {
        UseCommaDecimals(); // level files write 0.15 on any device
        Start(level: 1);

        // Level 1 of the default order is "4,5": each file on its own platform.
        var levels = GameController.instance.levels.Select(l => l.GetComponent<Level>()).ToArray();
        Assert.Equal(2, levels.Length);
        Assert.Equal(new[] { 4, 5 }, levels.Select(l => l.GetComponentsInChildren<Brick>().Count(b => b.gameObject.layer == 9)));
        Assert.All(levels[0].GetComponentsInChildren<Brick>(), b => Assert.Equal(b.type == ObjectType.Kill ? 9 : 10, b.gameObject.layer));
        // The next sub-level, not yet enabled, holds its bricks in the lists of their kind.
        Assert.Equal(5, levels[1].killBricks.Count);
        Assert.All(levels[1].killBricks, b => Assert.Equal(ObjectType.Kill, b.type));
        Assert.All(levels[1].saveBricks, b => Assert.Equal(ObjectType.Save, b.type));
        Assert.NotEmpty(levels[1].saveBricks);
        Assert.Equal(14.174f, levels[1].transform.position.z - levels[0].transform.position.z, 3);
        Assert.Equal(0.15f, levels[0].GetComponentsInChildren<Brick>()[0].transform.position.y, 3);

        Assert.Equal(ColorManager.Color("#ff1c7d"), ThemeController.Instance.GetMaterial(ObjectColor.KillColor).color);
        Assert.Equal(ColorManager.Color("#7cc8ff"), ThemeController.Instance.GetMaterial(ObjectColor.WaterColor).color);
        Assert.Equal(2, ProgressBar.Instance.fills.Length);
        Assert.Equal(new[] { "2", "3" }, new[] { ProgressBar.Instance.currentLevel.text, ProgressBar.Instance.nextLevel.text });
        Assert.Equal(-0.84f, Hole.z, 2);
        Assert.Equal(new Vector3(0, 2.9f, -2.3f), Camera.main.transform.position);
        Assert.Empty(Host.Errors);

        // A brick that no level file colours is a kill brick unless its name marks it save.
        Assert.Equal(9, UnityEngine.Object.Instantiate(levels[0].shapes[0]).layer);
    }

    [Fact]
    public void PressInTheLowerHalfStartsAndDragKeepsTheHoleOnThePlatform()
    {
        Start();
        Play("down 540 1500", "run 1", "up", "run 1");
        Assert.Equal(0, Host.Live<Transform>().Single(t => t.name == "settingsButton").position.x);

        Press();
        DragTo(0.5f, 0);
        Run(0.5f);
        Assert.Equal(-400, Host.Live<Transform>().Single(t => t.name == "settingsButton").position.x);
        Assert.Equal(0, InterfaceController.Instance.swipeText.color.a);
        Assert.Equal(0.5f, Hole.x, 2);
        Assert.Equal(0f, Hole.z, 2);

        DragTo(9, 9);
        Near(new Vector3(1.15f, 0, 2.15f), Hole);
        DragTo(-9, -9);
        Near(new Vector3(-1.15f, 0, -2.15f), Hole);
    }

    [Fact]
    public void TouchedKillBrickIsFreedFallsAndFillsTheBar()
    {
        Start();
        var brick = CurrentLevel.killBricks[1];
        Press();
        DragTo(brick.transform.position.x, brick.transform.position.z);
        Run(0.1f);
        Assert.Equal(12, brick.gameObject.layer);
        Assert.Equal(RigidbodyConstraints.None, brick.GetComponent<Rigidbody>().constraints);

        Run(2);
        Assert.True(brick == null);
        Assert.Equal(4, CurrentLevel.killBricks.Count);
        Assert.Equal(0.2f, ProgressBar.Instance.fills[0].fillAmount, 3);
        Assert.Null(Host.Live<Drop>().FirstOrDefault());
    }

    [Fact]
    public void KillBrickWithinTheHolesReachOfTheCentreStaysUntilTheHoleIsDraggedThere()
    {
        string file = Path.Combine(AppContext.BaseDirectory, "Resources", "Levels", "centre.txt");
        File.WriteAllText(file, "B,0.3@0.3@0.3,0@0.15@-0.3,0,0;B,0.3@0.3@0.3,1@0.15@2,0,0;");
        try { Start("{\"level_order\": \"1|centre\"}"); } finally { File.Delete(file); }
        Run(1.5f);
        Assert.Equal(2, CurrentLevel.killBricks.Count);

        var brick = CurrentLevel.killBricks.First(b => b.transform.position.x < 0.5f);
        Press();
        DragTo(0, brick.transform.position.z);
        Run(2);
        Assert.True(brick == null);
        Assert.Single(CurrentLevel.killBricks);
    }

    [Fact]
    public void SplashComesFromThePoolWhenRemoteConfigAsks()
    {
        Start("{\"splash_anim\": \"1\"}");
        Press();
        var brick = CurrentLevel.killBricks[0];
        DragTo(brick.transform.position.x, brick.transform.position.z);
        Run(1.5f);
        var drop = Host.Live<Drop>().Single();
        Assert.True(drop.GetComponent<ParticleSystem>().isPlaying);
        Run(1);
        Assert.Equal(9999, drop.transform.position.x);
    }

    [Fact]
    public void LastKillBrickOfASubLevelMovesEverythingToTheNext()
    {
        Start();
        Press();
        var gate = GameController.instance.levels[0].GetComponent<Level>().platform.gate.transform;
        ClearSubLevel();

        Assert.True(Logged("Firebase event level_2_completed"));
        Assert.Equal(1, GameConfig.LevelIndex);
        Assert.Equal(1f, ProgressBar.Instance.fills[0].fillAmount);
        Run(3);
        Assert.Equal(-1f, gate.localPosition.y, 3);
        Assert.Equal(14.174f + 2.9f - 2.3f, Camera.main.transform.position.y + Camera.main.transform.position.z, 2);
        Near(new Vector3(0, 0, 14.174f - 0.84f), Hole);

        // Input is back: the next sub-level's bricks fill the next fill.
        var brick = CurrentLevel.killBricks[0];
        DragTo(brick.transform.position.x, brick.transform.position.z);
        Run(2);
        Assert.Equal(1f / 3, ProgressBar.Instance.fills[1].fillAmount, 3);
    }

    [Fact]
    public void ClearingTheLastSubLevelWinsAndReloadsAtTheNextLevel()
    {
        Start();
        var themeIndex = typeof(ThemeController).GetField("ThemeIndex", BindingFlags.NonPublic | BindingFlags.Static);
        var firstTheme = themeIndex.GetValue(null);
        Press();
        ClearSubLevel();
        Run(3);
        ClearSubLevel();

        Assert.True(GameController.instance.confetti.isPlaying);
        Assert.Equal(1, PlayerPrefsManager.GetLevel());
        Assert.True(Open("gameWinPopup"));
        int loads = Host.Loads;
        Run(2);
        Assert.Equal(loads + 1, Host.Loads);
        Play("run 3");
        Assert.Equal(new[] { 4, 5 }, GameController.instance.levels.Select(l => l.GetComponentsInChildren<Brick>().Length - 1));
        Assert.NotEqual(firstTheme, themeIndex.GetValue(null));
        Assert.Equal("2", ProgressBar.Instance.currentLevel.text);
    }

    static void DropSaveBrick()
    {
        Press();
        var save = CurrentLevel.saveBricks[0].transform.position;
        DragTo(save.x, save.z);
        Run(2);
    }

    [Fact]
    public void FallenSaveBrickWithGameOverScreenCountsDownToRestart()
    {
        Start("{\"game_over\": \"1\"}");
        var cameraChild = Camera.main.transform.GetChild(0);
        DropSaveBrick();

        Assert.Null(cameraChild.parent.GetComponent<Camera>());
        Assert.True(Open("gameOverPopup"));
        Run(5);
        Assert.Equal("4", InterfaceController.Instance.timerText.text);
        Run(5);
        Assert.False(Open("gameOverPopup"));
        Assert.True(Open("restartPopup"));

        // The hole no longer follows the finger.
        var hole = Hole;
        DragTo(hole.x + 0.5f, hole.z);
        Assert.Equal(hole, Hole);
    }

    [Fact]
    public void WatchAdContinuesTheSubLevelAndNoThanksBeginsTheLevelAgain()
    {
        Start("{\"game_over\": \"1\"}");
        Press();
        ClearSubLevel();
        Run(3);
        DropSaveBrick();
        Assert.True(Open("gameOverPopup"));
        Play("call ClickListener onWatchAdClicked", "run 4");
        Assert.Equal(1, GameConfig.LevelIndex);
        Assert.Equal(14.174f - 0.84f, Hole.z, 2);
        Assert.Equal(1f, ProgressBar.Instance.fills[0].fillAmount);

        DropSaveBrick();
        Play("call ClickListener onNoThanksClicked", "run 4");
        Assert.Equal(0, GameConfig.LevelIndex);
        Assert.Equal(-0.84f, Hole.z, 2);
    }

    [Fact]
    public void GameOverWithoutTheScreenReloads()
    {
        Start();
        int loads = Host.Loads;
        DropSaveBrick();
        Assert.Equal(loads + 1, Host.Loads);
    }

    [Fact]
    public void GameOverWithNoAdToShowOpensRestart()
    {
        System.Environment.SetEnvironmentVariable("MOPUB_NO_FILL", "1");
        Start("{\"game_over\": \"1\"}");
        Assert.False(AdManager.instance.isRewardedReady());
        DropSaveBrick();
        Run(1);
        Assert.True(Open("restartPopup"));
        Assert.False(Open("gameOverPopup"));
    }

    [Fact]
    public void SkipButtonShowsWithRemoteConfigAndItsAdRaisesTheLevel()
    {
        Start();
        Assert.False(InterfaceController.Instance.skipButton.activeSelf);

        Start("{\"skip_level\": \"1\"}", level: 3);
        Assert.True(InterfaceController.Instance.skipButton.activeSelf);
        int loads = Host.Loads;
        Play("call ClickListener onSkipClicked", "run 1");
        Assert.Equal(4, PlayerPrefsManager.GetLevel());
        Assert.Equal(loads + 1, Host.Loads);
        Assert.True(Logged("REWARDED VIDEO SHOWN"));
    }
}
