/*
 * Tests for text editing, wrapping and sizing against FixedFont, whose characters are half the
 * text size wide and one text size high, so each expected size and line break can be worked out by
 * hand.
 */
namespace Widgets.Ext.Tests;

public class TextTests
{
    private static readonly FixedFont Font = new();

    [Fact]
    public void InsertTextReplacesTheSelectionAndPutsTheCaretAfterIt()
    {
        var input = new TextInputWidget { Text = "abcd", Selection = (1, 3) };

        // The selection (1, 3) covers "bc"; the caret lands at 1 + 2 = 3.
        input.InsertText("XY");

        Assert.Equal(("aXYd", (3, 3)), (input.Text, input.Selection));
    }

    [Fact]
    public void InsertTextClampsASelectionPastTheEnd()
    {
        var input = new TextInputWidget { Text = "ab", Selection = (5, 7) };

        // The selection clamps to the text length 2, so X is appended and the caret is at 3.
        input.InsertText("X");

        Assert.Equal(("abX", (3, 3)), (input.Text, input.Selection));
    }

    [Fact]
    public void WrapTextWrapsWordsAndTheHeightFollows()
    {
        // Five pixels a character: lines under 50 wide hold at most nine.
        var text = new TextWidget { Font = Font, TextSize = 10, Width = 50, Text = "aaa bbb ccc" };
        var cut = new TextWidget { Font = Font, TextSize = 10, Width = 50, Text = "abcdefghijklmnopqrst" };

        text.WrapText();
        // WrapText2 cuts an over-long word: nine characters are 45 wide, while ten would reach 50.
        cut.WrapText2();

        // Two lines give height 20; three give 30.
        Assert.Equal(("aaa bbb\nccc", 20f), (text.Text, text.Height));
        Assert.Equal(("abcdefghi\njklmnopqr\nst", 30f), (cut.Text, cut.Height));
    }

    [Fact]
    public void WrapTextKeepsAHeightTheConstraintsFix()
    {
        var text = new TextWidget { Font = Font, TextSize = 10, Size = (50, 15), Text = "aaa bbb ccc" };
        text.Constraints.SetFloatValue("height", 15);

        text.WrapText();
        // It returns the wrapped text and its measured size without changing the widget.
        var (wrapped, size) = text.BuildWrappedText("abcdefghijklmnopqrst");

        // The fixed height of 15 stays even though the wrapped text needs 20.
        Assert.Equal(("aaa bbb\nccc", 15f), (text.Text, text.Height));
        // Without cutting, an over-long word stays whole on its own line.
        Assert.Equal(("abcdefghijklmnopqrst", (100f, 10f)), (wrapped, size));
    }

    [Fact]
    public void HugAndResizeByTextSizeToTheMeasuredText()
    {
        var hugged = new TextWidget { Font = Font, TextSize = 10, Text = "abcd" };
        var button = new ButtonWidget { Font = Font, TextSize = 10, Text = "ab" };
        var resized = new TextWidget { Font = Font, TextSize = 10, Text = "abc" };
        var parent = new OverflowWidget { Size = (100, 100), Widgets = (resized, new TextWidget()) };

        hugged.Hug();
        button.Hug();
        resized.ResizeByText();

        // Four characters at 5 each: 20 by 10.
        Assert.Equal((20f, 10f), ((float, float))hugged.Size);
        // Two characters: 10 by 10.
        Assert.Equal((10f, 10f), ((float, float))button.Size);
        // The constraints keep the size when the parent lays out again.
        parent.Layout();
        // The 15x10 text is centred in 100x100: (100 - 15) / 2 = 42.5 and (100 - 10) / 2 = 45.
        Check.Placed(resized, 42.5f, 45, 15, 10);
    }
}
