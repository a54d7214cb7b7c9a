/*
 * Checks the menu, per-frame, task and fade helpers on small objects built in code. TestMenu makes
 * its own entry tree and records presses and Back calls. StartWithMenu starts the world, shows the
 * menu with its first visible entry selected, hands it to MenuInputManager and steps one frame.
 * The tests then press keys or click object paths and compare what was recorded.
 */
using System;
using System.Collections.Generic;
using Assets.Scripts.Controllers.Engine;
using Assets.Scripts.Core.Effects;
using Assets.Scripts.Core.FrameManager;
using Assets.Scripts.Core.GameObjectManager;
using Assets.Scripts.Core.TaskManager;
using Assets.Scripts.View.Menu;
using UnityEngine;
using Xunit;

[Collection("Engine")]
public class FrameworkTests
{
    /// <summary>
    /// Entries A, B (hidden) and C, in a view built here.
    /// </summary>
    private class TestMenu : MenuContext
    {
        public List<string> Pressed = new List<string>();
        public int Backs;

        /// <summary>
        /// Null, because Init below builds the entries in code instead of loading a view.
        /// </summary>
        protected override string ViewPath()
        {
            return null;
        }

        public override void Init(int depth)
        {
            Clip = new GameObject("TestMenu");
            foreach (string name in new[] { "A", "B", "C" })
            {
                GameObject entry = new GameObject(name);
                // Each entry becomes a child of the root and gets a Label child with a text mesh,
                // so paths such as TestMenu/C/Label exist for clicks.
                Clip.SetParent(entry);
                GameObject label = new GameObject("Label");
                label.AddComponent<tk2dTextMesh>();
                entry.SetParent(label);
            }
            InitButtons();
        }

        protected override void InitButtons()
        {
            AddButton("A", "a", () => Pressed.Add("A"));
            // B is hidden at once, so arrow navigation has to skip it.
            AddButton("B", "b", () => Pressed.Add("B")).SetVisible(false);
            AddButton("C", "c", () => Pressed.Add("C"));
        }

        public override void Back()
        {
            Backs++;
        }
    }

    private static TestMenu ShowMenu()
    {
        TestMenu menu = new TestMenu();
        menu.Init(0);
        menu.Show();
        // The selection starts on A, the first visible entry.
        menu.SelectFirstActive();
        return menu;
    }

    private static TestMenu StartWithMenu()
    {
        World.Start(null, false);
        TestMenu menu = ShowMenu();
        MenuInputManager.Instance.Init();
        MenuInputManager.Instance.SetMenuContext(menu);
        World.Step();
        return menu;
    }

    [Fact]
    public void Arrows_SkipHiddenEntries_AndWrap_ReturnPressesTheSelected_EscapeGoesBack()
    {
        TestMenu menu = StartWithMenu();
        // From A, Down skips hidden B and reaches C; the next Down wraps to A, and Up wraps back
        // to C, giving the presses C, A, C. Escape then calls Back once.
        World.Press(KeyCode.DownArrow);
        World.Press(KeyCode.Return);
        World.Press(KeyCode.DownArrow);
        World.Press(KeyCode.Return);
        World.Press(KeyCode.UpArrow);
        World.Press(KeyCode.Return);
        World.Press(KeyCode.Escape);

        Assert.Equal(new[] { "C", "A", "C" }, menu.Pressed);
        Assert.Equal(1, menu.Backs);
    }

    [Fact]
    public void NullContext_TakesNoInput()
    {
        TestMenu menu = StartWithMenu();
        // With a null context, neither Return nor Escape reaches the menu.
        MenuInputManager.Instance.SetMenuContext(null);
        World.Press(KeyCode.Return);
        World.Press(KeyCode.Escape);

        Assert.Empty(menu.Pressed);
        Assert.Equal(0, menu.Backs);
    }

    [Fact]
    public void AMenuOpenedEarlierInTheFrame_IgnoresThePressThatOpenedIt()
    {
        TestMenu first = StartWithMenu();
        // second is shown but does not take input until the opener makes it the context.
        TestMenu second = ShowMenu();
        // Another per-frame reader, running before the menu input, opens a menu on Escape
        // (as the pause key does).
        Action opener = () =>
        {
            if (Input.GetKeyDown(KeyCode.Escape))
            {
                MenuInputManager.Instance.SetMenuContext(second);
            }
        };
        FrameCreator.AddNormal(opener);
        MenuInputManager.Instance.Init();

        // The Escape that opens second reaches neither first, which held the context when the
        // frame began, nor second, which got the context during that frame.
        World.Press(KeyCode.Escape);
        Assert.Equal(0, first.Backs);
        Assert.Equal(0, second.Backs);

        FrameCreator.RemoveNormal(opener);
        // With the opener removed, the next Escape goes to second as usual.
        World.Press(KeyCode.Escape);
        Assert.Equal(1, second.Backs);
    }

    [Fact]
    public void ATapOnAnEntrysChild_PressesIt_OnlyWhileTheMenuIsShown()
    {
        TestMenu menu = StartWithMenu();
        // The click lands on the label, a child of entry C, and still presses C; after Hide, the
        // same click presses nothing.
        Engine.Click("TestMenu/C/Label");
        menu.Hide();
        Engine.Click("TestMenu/C/Label");

        Assert.Equal(new[] { "C" }, menu.Pressed);
    }

    [Fact]
    public void TaskExecutor_RunsItsTasksInOrder_OnlyAfterThePause()
    {
        World.Start(null, false);
        List<int> order = new List<int>();
        TaskExecutor tasks = new TaskExecutor();
        // Neither task runs in the first three steps; both run on the fourth, in the order they
        // were added.
        tasks.Pause(3);
        tasks.AddInstantTask(new TaskAction(() => order.Add(1)));
        tasks.AddInstantTask(new TaskAction(() => order.Add(2)));

        World.Step(3);
        Assert.Empty(order);
        World.Step();
        Assert.Equal(new[] { 1, 2 }, order);
    }

    [Fact]
    public void FrameCreator_ACallbackRemovedByAnEarlierOne_DoesNotRun()
    {
        World.Start(null, false);
        int runs = 0;
        Action second = () => runs++;
        // first removes second while the frame's callbacks are running, before second's turn, so
        // second never runs and runs stays 0 over two steps.
        Action first = () => FrameCreator.RemoveNormal(second);
        FrameCreator.AddNormal(first);
        FrameCreator.AddNormal(second);

        World.Step(2);
        Assert.Equal(0, runs);
    }

    [Fact]
    public void Alpha_FadesAfterTheDelay_ThenCallsOnFadeOut()
    {
        World.Start(null, false);
        GameObject logo = new GameObject("Logo");
        tk2dSprite sprite = logo.AddComponent<tk2dSprite>();
        Alpha fader = new Alpha(logo);
        fader.SetAlpha(1);
        bool done = false;
        fader.OnFadeOut = () => done = true;
        // The assertions fit a ten-step wait and then a ten-step fade: at step 15 alpha is 0.5, at
        // step 19 OnFadeOut has not run, and at step 20 it has run and alpha is 0.
        fader.FadeOut(0, 10, 10);

        World.Step(15);
        Assert.Equal(0.5f, sprite.color.a, 3);
        World.Step(4);
        Assert.False(done);
        World.Step();
        Assert.True(done);
        Assert.Equal(0f, sprite.color.a);
    }
}
