// The helpers, each as the game calls it.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class HelperTests : GameTest
{
    [Fact]
    public void HexColoursParseWithOrWithoutHashAndWithAlpha()
    {
        Assert.Equal(new Color(1, 0, 0, 1), ColorManager.Color("#ff0000"));
        Assert.Equal(ColorManager.Color(0, 255, 0, 128), ColorManager.Color("00FF0080"));
        Assert.Equal(ColorManager.Color("00ff0080"), ColorManager.Color("00ff0080"));
        Assert.Throws<System.FormatException>(() => ColorManager.Color("#zz0000"));
    }

    [Fact]
    public void CanvasFadeAndColourLerpRunOverTheirTime()
    {
        Start();
        var group = new GameObject("group").AddComponent<CanvasGroup>();
        ColorManager.instance.fadeCanvas(group, 0, 1, 0);
        Run(0.5f);
        Assert.InRange(group.alpha, 0.4f, 0.6f);

        var text = new GameObject("text").AddComponent<Text>();
        bool done = false;
        var lerp = new ColorLerp(text) { animTime = 1, end = new Color(1, 0, 0, 0), callBack = () => done = true };
        lerp.run();
        Run(0.5f);
        Assert.InRange(text.color.g, 0.4f, 0.6f);
        Assert.False(done);
        Run(1);
        Assert.Equal(0, group.alpha);
        Assert.Equal(new Color(1, 0, 0, 0), text.color);
        Assert.True(done);

        var image = new GameObject("image").AddComponent<Image>();
        image.changeAlpha(0.25f);
        Assert.Equal(new Color(1, 1, 1, 0.25f), image.color);
    }

    [Fact]
    public void GetRandomNeverGivesTheExcludedValue()
    {
        Assert.All(Enumerable.Range(0, 50), _ => Assert.NotEqual(1, ArrayExtentions.GetRandom(0, 3, 1)));
        Assert.Equal(0, ArrayExtentions.GetRandom(0, 1, 0));
        var list = new List<string> { "a", "b" };
        Assert.All(Enumerable.Range(0, 20), _ => Assert.Equal("b", list.GetRandom(0)));
    }

    [Fact]
    public void CheapMathReadsItsTablesAfterInit()
    {
        CheapMath.Init();
        Assert.Equal(1, CheapMath.Sin(Mathf.PI / 2), 3);
        Assert.Equal(-1, CheapMath.Cos(-Mathf.PI), 3);
    }

    [Fact]
    public void BannerHeightFollowsTheDeviceDpi()
    {
        Host.SetScreen(320, 400, 160);
        Assert.Equal(32, BannerSize.BannerHeight());
        Host.SetScreen(1080, 1920, 480);
        Assert.Equal(165, BannerSize.BannerHeight());
    }

    [Fact]
    public void NextPlatformsBallsBob()
    {
        Start();
        var ball = Host.Live<Rotate>().Single().transform;
        float bobbed = System.MathF.Asin(ball.localPosition.y);
        Assert.True(bobbed > 0);
        Run(1);
        Assert.Equal(Mathf.Sin(bobbed + 1), ball.localPosition.y, 3);
    }

    [Fact]
    public void PoolHandsOutUpToItsMaxAndTakesRefreshedDropsBack()
    {
        Start();
        var pool = new Pool(GameController.instance.splashPrefab) { max = 1 };
        var drop = pool.get();
        Assert.Null(pool.get());
        drop.refresh();
        Assert.Same(drop, pool.get());
    }
}
