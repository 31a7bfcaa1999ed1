/*
 * Tests for ListWidget, which builds one row per item of ItemsSource through DataTemplate, and
 * RecycledListWidget, whose content container holds only the rows inside its scroll window. They
 * cover the placeholder row, full-width row placement, cancellation of the tokens handed to
 * earlier rows, the slice held at a scroll offset, and scroll clamping when the items shrink.
 */
namespace Widgets.Ext.Tests;

public class ListTests
{
    [Fact]
    public void ListBuildsOneFullWidthRowPerItem()
    {
        var list = new ListWidget { Size = (120, 60) };
        list.ItemsSource = new object[] { 1 };
        var placeholder = Assert.IsType<TextWidget>(Assert.Single(((ContainerWidget)list.Content!).Widgets));
        // With no DataTemplate, each item becomes a placeholder text naming it.
        Assert.Equal("Not found 1", placeholder.Text);

        list.DataTemplate = (item, _) => new TextWidget { Text = $"row {item}" };
        list.ItemsSource = new object[] { "a", "b" };
        list.Width = 150;

        var rows = ((ContainerWidget)list.Content!).Widgets.Cast<TextWidget>().ToList();
        Assert.Equal(new[] { "row a", "row b" }, rows.Select(row => row.Text));
        // Rows stack 20 high, so the second sits at y 20 and follows the list's new width of 150;
        // the content is 2 × 20 = 40 high.
        Check.Placed(rows[1], 0, 20, 150, 20);
        Assert.Equal(40, list.Content!.Height);
    }

    [Fact]
    public void ANewItemsSourceCancelsTheTokenGivenToThePreviousRows()
    {
        var tokens = new List<CancellationToken>();
        var list = new ListWidget
        {
            DataTemplate = (item, token) =>
            {
                tokens.Add(token);
                return new TextWidget();
            }
        };

        list.ItemsSource = new object[] { 1 };
        list.ItemsSource = new object[] { 2 };

        // Setting a new ItemsSource cancels the first rows' token, while the new rows get a live
        // one.
        Assert.True(tokens[0].IsCancellationRequested);
        Assert.False(tokens[1].IsCancellationRequested);
    }

    private static List<AWidget> Items(int count) =>
        Enumerable.Range(0, count).Select(_ => (AWidget)new BorderWidget { Height = 20 }).ToList();

    [Fact]
    public void RecycledListHoldsOnlyTheItemsInsideTheScrollWindow()
    {
        var items = Items(10);
        var list = new RecycledListWidget { Size = (50, 50), RecycledWidgets = items.ToImmutableList() };

        // With rows 20 high, a window from 45 to 95 overlaps rows 2 (40–60), 3 and 4 (80–100).
        list.ScrollYValue.Value = 45;

        Assert.Equal(items.Skip(2).Take(3), ((ContainerWidget)list.Content!).Widgets);
        Check.Placed(items[2], 0, 40, 50, 20);
        // The content moves up by the scroll and spans all ten rows: 10 × 20 = 200.
        Check.Placed(list.Content!, 0, -45, 50, 200);
    }

    [Fact]
    public void RecycledListClampsTheScrollWhenTheListShrinks()
    {
        var list = new RecycledListWidget { Size = (50, 50), Spacing = 5, RecycledWidgets = Items(10).ToImmutableList() };
        list.ScrollYValue.Value = 150;

        // The new, shorter list clamps the scroll that was set to 150.
        list.RecycledWidgets = Items(3).ToImmutableList();

        // Three items of 20 with spacing 5 are 70 high; a window of 50 can scroll 20.
        Assert.Equal(20, list.ScrollYValue.Value);
        // The whole 70-high list fits within the scrolled window, so all three rows are held.
        Assert.Equal(3, ((ContainerWidget)list.Content!).Widgets.Count);
    }
}
