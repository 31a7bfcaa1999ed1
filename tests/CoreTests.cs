/*
 * Tests for bindable values, text widget drawing and scroll layout. Each builds objects, changes a
 * property, then asserts what followed: the values a subscriber saw and how often it ran, the
 * redraw count and the single text unit, or where the scrolled child ended up.
 */
using Utils;

namespace Widgets.Ext.Tests;

public class CoreTests
{
    [Fact]
    public void SubscribeRunsAtOnceAndAfterEachChangeButNotForAnEqualValue()
    {
        var value = new BindableValue<int>(1);
        var seen = new List<int>();
        var detached = new CompositeDisposable();
        var calls = 0;

        // This subscriber has no disposable, so it stays attached throughout: it sees 1 at once, 2
        // once despite the repeated assignment, and 3.
        value.Subscribe(seen.Add);
        // It runs at subscription and for the change to 2; clearing the disposable detaches it
        // before 3, so calls ends at 2.
        value.Subscribe(() => calls++, detached);
        value.Value = 2;
        value.Value = 2;
        detached.Clear();
        value.Value = 3;

        Assert.Equal(new[] { 1, 2, 3 }, seen);
        Assert.Equal(2, calls);
    }

    [Fact]
    public void TextWidgetDrawsOneTextUnitPlacedByItsAlignmentsAndRedrawsOnChange()
    {
        var text = new TextWidget { Text = "hi", TextSize = 12, HorizontalTextAlignment = TextAlignment.Center, VerticalTextAlignment = TextAlignment.End };
        var redraws = 0;
        text.VisualInvalidated += () => redraws++;

        text.Text = "hello";
        var unit = Assert.IsType<TextUnit>(Assert.Single(text.OnVisual(100, 40)));

        Assert.Equal(1, redraws);
        // Center on width 100 gives x 50 and End on height 40 gives y 40; the origin (0.5, 1)
        // anchors the text there.
        Assert.Equal(("hello", 12f, (50.0, 40.0), (0.5f, 1f)), (unit.Text, unit.TextSize, unit.Position, ((float, float))unit.Origin));
    }

    [Fact]
    public void ScrollKeepsItsContentScrolledAndAsWideAsItself()
    {
        var content = new BorderWidget { Height = 300 };
        var scroll = new ScrollWidget { Size = (80, 100), Content = content };

        scroll.ScrollYValue.Value = 30;
        scroll.Width = 90;

        // ScrollY 30 moves the content up to y -30, and its width follows the scroll's new width
        // of 90.
        Check.Placed(content, 0, -30, 90, 300);
    }
}
