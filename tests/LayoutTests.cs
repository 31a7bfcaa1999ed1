/*
 * Layout tests for overflow, grid, stack and wrap containers. The With helper writes named float
 * constraints onto a child before it is added; each test then assigns the children, changes a
 * size, padding, visibility or constraint, and checks positions and sizes with Check.Placed. The
 * expected numbers trace how padding, spacing, fixed sizes and proportional weights divide the
 * container's space.
 */
namespace Widgets.Ext.Tests;

public class LayoutTests
{
    /// <summary>
    /// Returns the same widget, so it can be created and constrained in one expression.
    /// </summary>
    private static T With<T>(T widget, params (string key, float value)[] constraints)
        where T : AWidget
    {
        foreach (var (key, value) in constraints)
        {
            widget.Constraints.SetFloatValue(key, value);
        }
        return widget;
    }

    [Fact]
    public void OverflowPlacesEachChildByItsConstraintsInsideThePadding()
    {
        var byRight = With(new BorderWidget(), ("width", 20), ("right", 10));
        var stretched = With(new BorderWidget(), ("left", 4), ("right", 6), ("top", 1), ("bottom", 2));
        var centred = With(new BorderWidget(), ("width", 20), ("height", 10));
        var overflow = new OverflowWidget { Padding = 5, Size = (100, 50) };

        overflow.Widgets = (byRight, stretched, centred);

        // x = 100 - 5 padding - 10 right - 20 width = 65; with no vertical constraint it fills the
        // padded height 50 - 10 = 40.
        Check.Placed(byRight, 65, 5, 20, 40);
        // x = 5 + 4 = 9 and width 90 - 4 - 6 = 80; y = 5 + 1 = 6 and height 40 - 1 - 2 = 37.
        Check.Placed(stretched, 9, 6, 80, 37);
        // With only a size, it is centred: (100 - 20) / 2 = 40 and (50 - 10) / 2 = 20.
        Check.Placed(centred, 40, 20, 20, 10);
    }

    [Fact]
    public void OverflowLeftWinsOverRightAndLayoutFollowsConstraintChanges()
    {
        var child = With(new BorderWidget(), ("width", 20), ("left", 3), ("right", 10));
        var overflow = new OverflowWidget { Size = (100, 50), Widgets = (child, new BorderWidget()) };
        // Given both left and right, left wins: x is 3 with no padding.
        Assert.Equal(3, child.X);

        child.Constraints.SetFloatValue("width", 30);
        // The constraint change relays out the parent immediately.
        Assert.Equal(30, child.Width);
        overflow.Width = 200;
        // An unconstrained child follows the parent's new width.
        Assert.Equal(200, overflow.Widgets[1].Width);
    }

    [Fact]
    public void HorizontalGridSharesFreeWidthByProportionInOrderSkippingInvisibleChildren()
    {
        var fixedWidth = With(new BorderWidget(), ("width", 40));
        var single = new BorderWidget();
        // Order -1 puts this child before the others, whatever its position in the tuple.
        var twice = With(new BorderWidget(), ("width_proportional", 2), ("order", -1));
        var hidden = new BorderWidget { Visible = false };
        var grid = new HorizontalGridWidget { Padding = 5, Spacing = 10, Size = (220, 50) };

        grid.Widgets = (fixedWidth, single, twice, hidden);

        // 220 - 10 padding - 20 spacing - 40 fixed leaves 150: 50 a unit.
        Check.Placed(twice, 5, 5, 100, 40);
        // It comes after twice and one spacing: 5 + 100 + 10 = 115.
        Check.Placed(fixedWidth, 115, 5, 40, 40);
        // 115 + 40 + 10 = 165 with one unit of 50; the hidden child takes neither a share nor
        // spacing, so only two spacings are subtracted.
        Check.Placed(single, 165, 5, 50, 40);
    }

    [Fact]
    public void GridGivesProportionalChildrenNothingWhenNoRoomIsLeftAndFollowsVisibility()
    {
        var wide = With(new BorderWidget(), ("width", 60));
        var proportional = new BorderWidget();
        var grid = new HorizontalGridWidget { Size = (50, 10), Widgets = (wide, proportional) };
        // The fixed child's 60 exceeds 50, so the proportional child gets 0 rather than a negative
        // width.
        Assert.Equal(0, proportional.Width);

        wide.Visible = false;

        // With wide hidden, the proportional child takes the full width.
        Check.Placed(proportional, 0, 0, 50, 10);
    }

    [Fact]
    public void VerticalGridSharesFreeHeightBetweenFixedAndProportionalChildren()
    {
        var fixedHeight = With(new BorderWidget(), ("height", 40));
        var one = new BorderWidget();
        var three = With(new BorderWidget(), ("height_proportional", 3), ("left", 5), ("width", 20));
        var grid = new VerticalGridWidget { Spacing = 10, Size = (50, 200) };

        grid.Widgets = (fixedHeight, one, three);

        // 200 - 20 spacing - 40 fixed leaves 140: 35 a unit.
        Check.Placed(fixedHeight, 0, 0, 50, 40);
        // It follows fixedHeight and one spacing: 40 + 10 = 50, with one unit of 35.
        Check.Placed(one, 0, 50, 50, 35);
        // y = 50 + 35 + 10 = 95 and height 3 × 35 = 105; left 5 and width 20 replace the
        // full-width fill.
        Check.Placed(three, 5, 95, 20, 105);
    }

    [Fact]
    public void HorizontalStackPlacesChildrenInTurnAndTakesTheirWidth()
    {
        var first = new BorderWidget { Width = 10 };
        var second = With(new BorderWidget { Width = 10 }, ("height", 6));
        var stack = new HorizontalStackWidget { Padding = 4, Spacing = 2, Height = 30 };

        stack.Widgets = (first, second);

        // The stack's width is 4 + 10 + 2 + 10 + 4 = 30.
        Assert.Equal(30, stack.Width);
        // Without a height constraint, a child fills the padded height 30 - 8 = 22.
        Check.Placed(first, 4, 4, 10, 22);
        // x = 4 + 10 + 2 = 16; height 6 is centred in 22: 4 + (22 - 6) / 2 = 12.
        Check.Placed(second, 16, 12, 10, 6);
    }

    [Fact]
    public void VerticalStackPlacesChildrenInTurnAndTakesTheirHeight()
    {
        var first = new BorderWidget { Height = 30 };
        var second = new BorderWidget { Height = 40 };
        var stack = new VerticalStackWidget { Padding = 5, Spacing = 10, Width = 100 };

        stack.Widgets = (first, second);

        // 5 + 30 + 10 + 40 + 5 = 90.
        Assert.Equal(90, stack.Height);
        Check.Placed(first, 5, 5, 90, 30);
        // 5 + 30 + 10 = 45.
        Check.Placed(second, 5, 45, 90, 40);
        second.Visible = false;
        stack.CollapseInvisible = true;
        stack.Layout();
        // When collapsed, the hidden child and its spacing drop out: 5 + 30 + 5 = 40.
        Assert.Equal(40, stack.Height);
    }

    [Fact]
    public void ALayoutAskedForDuringALayoutRunsOnceMoreAfterIt()
    {
        var growing = new BorderWidget { Height = 30 };
        var next = new BorderWidget { Height = 10 };
        var stack = new VerticalStackWidget { Widgets = (growing, next) };
        // Before any width is set, next already sits below growing's 30.
        Assert.Equal(30, next.Y);
        float? nextYWhenAsked = null;
        // Once the stack gives it a width, the child asks for a height of 50, as wrapped text
        // would: nothing is laid out inside the running layout, and the pass after it places the
        // next child below the new height.
        growing.SizeValue.Changed += () =>
        {
            if (growing.Width > 0 && nextYWhenAsked is null)
            {
                growing.Constraints.SetFloatValue("height", 50);
                nextYWhenAsked = next.Y;
            }
        };

        stack.Width = 100;

        // Inside the handler the next child had not yet moved.
        Assert.Equal(30f, nextYWhenAsked);
        Check.Placed(next, 0, 50, 100, 10);
        // The stack grows to 50 + 10 = 60.
        Assert.Equal(60, stack.Height);
    }

    [Fact]
    public void WrapPlacesMeasuredChildrenInLinesThatWrapAtTheWidth()
    {
        var font = new FixedFont();
        // With FixedFont, each eight-character word measures 8 × 10 / 2 = 40 by 10.
        TextWidget Word() => new() { Text = "aaaaaaaa", TextSize = 10, Font = font };
        var (a, b, c) = (Word(), Word(), Word());
        var wrap = new HorizontalWrapWidget { HorizontalSpacing = 5 };
        // This lets the wrap take its height from its lines.
        wrap.Constraints.UseActualHeight = true;
        wrap.Widgets = (a, b, c);

        wrap.Width = 100;

        // Two words take 40 + 5 + 40 = 85 of the 100; a third would need 130, so it starts a new
        // line at y 10.
        Check.Placed(a, 0, 0, 40, 10);
        Check.Placed(b, 45, 0, 40, 10);
        Check.Placed(c, 0, 10, 40, 10);
        // Two lines of 10.
        Assert.Equal(20, wrap.Height);

        wrap.Padding = new Thickness(2, 3, 2, 1);

        // Padding moves every child by (2, 3); the inner width of 96 still holds two words.
        Check.Placed(a, 2, 3, 40, 10);
        Check.Placed(b, 47, 3, 40, 10);
        Check.Placed(c, 2, 13, 40, 10);
        // 3 + 20 + 1 = 24.
        Assert.Equal(24, wrap.Height);
    }
}
