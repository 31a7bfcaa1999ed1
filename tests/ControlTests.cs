namespace Widgets.Ext.Tests;

public class ControlTests
{
    /// <summary>
    /// Every gesture gets each event in turn, with no hit testing. Gestures must themselves judge
    /// whether a point is inside.
    /// </summary>
    private static void Send(AWidget widget, params AGestureEvent[] events)
    {
        foreach (var e in events)
        {
            foreach (var gesture in widget.Gestures)
            {
                gesture.OnEvent(e);
            }
        }
    }

    [Fact]
    public void ButtonShowsTheHighlightWhilePressedAndRunsClickActionThenCommand()
    {
        var calls = new List<string>();
        var button = new ButtonWidget { Text = "OK", TextColor = 0x102030ffu, Size = (100, 40), ClickAction = () => calls.Add("click") };
        button.Command.Subscribe(() => calls.Add("command"));
        // Child 1 is the press highlight, and with text there are three children.
        var highlight = (BorderWidget)button.Widgets[1];
        Assert.Equal(3, button.Widgets.Count);
        // The highlight fill is drawn at alpha 32.
        Assert.Equal((byte)32, highlight.FillColor.A);

        Send(button, new MouseDownEvent(5, 5));
        Assert.True(highlight.Visible);
        Send(button, new MouseUpEvent(5, 5));

        Assert.False(highlight.Visible);
        // ClickAction runs before Command subscribers.
        Assert.Equal(new[] { "click", "command" }, calls);
        // The children fill the button.
        Check.Placed(button.Widgets[2], 0, 0, 100, 40);
        // Empty text removes the text child, and setting an Icon puts an ImageWidget in its place.
        button.Text = "";
        Assert.Equal(2, button.Widgets.Count);
        button.Icon = new SizedImage(4, 4);
        Assert.IsType<ImageWidget>(button.Widgets[2]);
    }

    [Fact]
    public void ImageButtonDrawsItsImageOverTheBordersAndFiresCommandOnRelease()
    {
        var image = new SizedImage(10, 10);
        var fired = 0;
        var button = new ImageButtonWidget { Image = image, Size = (20, 20) };
        button.Command.Subscribe(() => fired++);

        var imageWidget = Assert.IsType<ImageWidget>(button.Widgets[2]);
        Assert.Same(image, imageWidget.Image);
        // (19, 19) is still inside the 20x20 button, so the release counts.
        Send(button, new FingerDownEvent(1, 1), new FingerUpEvent(19, 19));

        Assert.Equal(1, fired);
    }

    [Fact]
    public void ButtonGestureClicksOnlyOnAReleaseInsideAfterAPress()
    {
        var clicks = 0;
        var button = new ButtonWidget { Size = (100, 40), ClickAction = () => clicks++ };
        var highlight = button.Widgets[1];

        // A move without a press changes nothing.
        Send(button, new MouseMoveEvent(5, 5));
        Assert.False(highlight.Visible);
        // Leaving while pressed hides the highlight, coming back shows it; a release outside does
        // not click.
        Send(button, new MouseDownEvent(5, 5), new MouseMoveEvent(150, 5));
        Assert.False(highlight.Visible);
        // (100, 40) on a 100x40 button counts as inside, because the far edges are inclusive. 101
        // is outside.
        Send(button, new MouseMoveEvent(100, 40));
        Assert.True(highlight.Visible);
        Send(button, new MouseUpEvent(101, 5));
        Assert.False(highlight.Visible);
        Assert.Equal(0, clicks);

        // A lost capture or a cancelled finger ends the press: later moves show nothing.
        Send(button, new MouseDownEvent(5, 5), new MouseCaptureLostEvent(), new MouseMoveEvent(6, 6));
        Assert.False(highlight.Visible);
        Send(button, new FingerDownEvent(5, 5), new FingerCancelEvent(), new FingerMoveEvent(6, 6));
        Assert.False(highlight.Visible);
        Assert.Equal(0, clicks);
    }

    [Fact]
    public void ButtonWithoutAnimationShowsNoHighlight()
    {
        var button = new ButtonWidget { Size = (10, 10), AnimateInteractions = false };

        Send(button, new MouseDownEvent(5, 5));

        Assert.False(button.Widgets[1].Visible);
    }

    [Fact]
    public void SimpleClickRunsOnPress()
    {
        var clicks = 0;
        var gesture = new SimpleClickGesture(() => clicks++);

        // Fires on each press and never on release, so two presses give 2.
        gesture.OnEvent(new MouseDownEvent(0, 0));
        gesture.OnEvent(new MouseUpEvent(0, 0));
        gesture.OnEvent(new FingerDownEvent(0, 0));

        Assert.Equal(2, clicks);
    }

    [Fact]
    public async Task LongClickRunsAfterAOneSecondHoldButNotWhenReleasedSooner()
    {
        var held = 0;
        var tapped = 0;
        var hold = new LongLeftClickGesture(() => Interlocked.Increment(ref held));
        var tap = new LongLeftClickGesture(() => Interlocked.Increment(ref tapped));
        var clock = System.Diagnostics.Stopwatch.StartNew();
        var pressedAgainAt = -1L;
        var again = new LongLeftClickGesture(() => Interlocked.Exchange(ref pressedAgainAt, clock.ElapsedMilliseconds));

        hold.OnEvent(new MouseDownEvent(0, 0));
        tap.OnEvent(new FingerDownEvent(0, 0));
        await Task.Delay(500);
        Assert.Equal(0, Volatile.Read(ref held));
        // Releasing before one second cancels the pending action.
        tap.OnEvent(new FingerUpEvent(0, 0));

        // Released and pressed again half a second into a press: only the second press counts, so
        // the action waits a full second from it.
        again.OnEvent(new MouseDownEvent(0, 0));
        await Task.Delay(500);
        again.OnEvent(new MouseUpEvent(0, 0));
        var secondPressAt = clock.ElapsedMilliseconds;
        again.OnEvent(new MouseDownEvent(0, 0));

        await Check.Eventually(() => Volatile.Read(ref held) == 1);
        // The tap was pressed at the same time as the hold. Waiting past the hold's firing proves
        // the early release cancelled the tap.
        await Task.Delay(200);
        Assert.Equal(0, Volatile.Read(ref tapped));
        await Check.Eventually(() => Interlocked.Read(ref pressedAgainAt) >= 0);
        // 950 rather than 1000 allows for timer slack. A count from the first press would be about
        // 500.
        Assert.True(pressedAgainAt - secondPressAt >= 950, $"fired {pressedAgainAt - secondPressAt} ms after the second press");
    }

    [Fact]
    public async Task UnfocusTapClearsFocusBelowTheWidgetButALongHoldDoesNothing()
    {
        var input = new TextInputWidget { Focused = true };
        var multiline = new TextMultilineInputWidget();
        var cleared = 0;
        multiline.ClearFocus.Subscribe(() => cleared++);
        // Focus must be found through a nested ScrollWidget and OverflowWidget.
        var root = new OverflowWidget { Widgets = (input, new ScrollWidget { Content = new OverflowWidget { Widgets = (multiline, new TextWidget()) } }) };
        var gesture = new UnfocusGesture(root);

        gesture.OnEvent(new MouseDownEvent(0, 0));
        // 1100 ms exceeds the one-second long press, so the release clears nothing.
        await Task.Delay(1100);
        gesture.OnEvent(new MouseUpEvent(0, 0));
        Assert.True(input.Focused);
        Assert.Equal(0, cleared);

        gesture.OnEvent(new FingerDownEvent(0, 0));
        gesture.OnEvent(new FingerUpEvent(0, 0));
        Assert.False(input.Focused);
        Assert.Equal(1, cleared);
    }
}
