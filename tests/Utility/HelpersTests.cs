/*
 * Runs the Utility helpers inside the shared test game and checks what each returns: weighted and
 * plain random picks, ordered list comparison, subclass lookup by reflection, grid neighbours, and
 * two UI helpers. The helpers that need time or components use real GameObjects and advance the
 * game with TestGame.Frames.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Utility;
using Xunit;

public class HelpersTests
{
    /// <summary>
    /// TestGame.Start returns at once after its first call, so every test instance shares one built
    /// game.
    /// </summary>
    public HelpersTests() => TestGame.Start();

    /// <summary>
    /// Lets each test set the weight that ChooseData reads through GetPow.
    /// </summary>
    private class Weighted : IProbChooseable
    {
        public float Pow;
        public float GetPow() => Pow;
    }

    [Fact]
    public void ProbabilityTool_DrawsByWeight_WithoutReplacement()
    {
        // A fixed seed makes the draw counts below repeatable, so the 2800 to 3200 band does not
        // fail at random.
        UnityEngine.Random.InitState(7);
        Assert.False(Enumerable.Range(0, 200).Any(_ => ProbabilityTool.Simulation(0)));
        Assert.True(Enumerable.Range(0, 200).All(_ => ProbabilityTool.Simulation(1)));

        var light = new Weighted { Pow = 1 };
        var heavy = new Weighted { Pow = 3 };
        // With weights 1 and 3 the heavy item should win 3/4 of 4000 draws, about 3000; the band
        // allows 200 either way.
        int heavyCount = Enumerable.Range(0, 4000).Count(_ => ProbabilityTool.ChooseData(new[] { light, heavy }) == heavy);
        Assert.InRange(heavyCount, 2800, 3200);
        // A new Weighted has Pow 0, so the heavy item must be chosen every time.
        Assert.Same(heavy, ProbabilityTool.ChooseData(new[] { new Weighted(), heavy }));
        // Assert.Throws matches the exact type, so the empty list must raise a plain Exception,
        // not a subclass.
        Assert.Throws<Exception>(() => ProbabilityTool.ChooseData(new List<Weighted>()));

        var picked = ProbabilityTool.RandSelect(new[] { 1, 2, 3, 4, 5 }, 3);
        Assert.Equal(3, picked.Distinct().Count());
        // Asking for more items than exist returns all of them in their original order.
        Assert.Equal(new[] { 1, 2 }, ProbabilityTool.RandSelect(new[] { 1, 2 }, 5));
    }

    [Fact]
    public void IListHelp_ComparesInOrder()
    {
        // Two nulls count as equal; one null against a list does not.
        Assert.True(IListHelp.IsContentEquals<int>(null, null));
        Assert.False(IListHelp.IsContentEquals(new List<int> { 1 }, null));
        Assert.False(IListHelp.IsContentEquals(new List<int> { 1, 2 }, new List<int> { 2, 1 }));
        Assert.True(IListHelp.IsContentEquals(new List<string> { null, "a" }, new List<string> { null, "a" }));
        Assert.False(IListHelp.IsContentEquals(new List<string> { null }, new List<string> { "a" }));
    }

    public abstract class Shape { }
    public class Circle : Shape { }
    public class BigCircle : Circle { }

    [Fact]
    public void ReflectionHelp_FindsDirectSubclassesOnly()
    {
        // BigCircle derives from Circle, not Shape, so only Circle is expected.
        Assert.Equal(new[] { typeof(Circle) }, ReflectionHelp.GetInherit<Shape>());
        var made = new List<Shape>();
        ReflectionHelp.CreateInherit<Shape>(made.Add);
        Assert.IsType<Circle>(Assert.Single(made));
    }

    [Fact]
    public void Vector2Help_GivesTheEightNeighbours()
    {
        // The centre is left out; the expected order starts at the lower-left corner, goes up the
        // left column, across the top, down the right side and ends below the centre.
        var round = Vector2Help.GetRound(new Vector2(2, 3), 1);
        Assert.Equal(new[]
        {
            new Vector2(1, 2), new Vector2(1, 3), new Vector2(1, 4), new Vector2(2, 4),
            new Vector2(3, 4), new Vector2(3, 3), new Vector2(3, 2), new Vector2(2, 2),
        }, round);
    }

    [Fact]
    public void ScrollNumber_CountsOverOneSecond()
    {
        var text = new GameObject("score").AddComponent<Text>();
        text.ScrollNumber("0", "30");
        TestGame.Frames(0.5f);
        // Halfway through the count the text must hold a value strictly between the start and the
        // end.
        Assert.InRange(text.text.ToInt(), 1, 29);
        TestGame.Frames(0.6f);
        Assert.Equal("30", text.text);
        UnityEngine.Object.Destroy(text.gameObject);
    }

    [Fact]
    public void UILayerFloat_AddsTheTopCanvas_AndRemovesIt()
    {
        var parent = new GameObject("parent");
        var node = new GameObject("node");
        node.transform.SetParent(parent.transform);
        var layer = node.AddComponent<UILayerFloat>();
        layer._RenderNode = node.transform;

        // Floating to top adds a Canvas that overrides sorting at order 201; turning it off is
        // expected to remove that Canvas straight away.
        layer.FloatToTop(true);
        var canvas = node.GetComponent<Canvas>();
        Assert.True(canvas.overrideSorting);
        Assert.Equal(201, canvas.sortingOrder);
        layer.FloatToTop(false);
        Assert.Null(node.GetComponent<Canvas>());

        // While a parent is inactive the node is switched on but no canvas is added.
        node.SetActive(false);
        parent.SetActive(false);
        // The node is switched on, but since its parent stays inactive no Canvas is added.
        layer.FloatToTop(true);
        Assert.True(node.activeSelf);
        Assert.Null(node.GetComponent<Canvas>());
        UnityEngine.Object.Destroy(parent);
    }
}
