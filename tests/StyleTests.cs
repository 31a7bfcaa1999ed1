/*
 * Tests for themes and styles. A Theme holds styles keyed by widget type and style id, ApplyTheme
 * walks a widget tree applying the matching style, and values set directly on a widget stay over
 * styled ones. The second test checks the type-matching rules and what a repeated or unknown key
 * does.
 */
namespace Widgets.Ext.Tests;

public class StyleTests
{
    [Fact]
    public void ThemeAppliesStylesDownTheTreeBasedOnFirstAndDirectValuesOutliveThem()
    {
        var theme = new Theme();
        // A style without an id applies to each TextWidget that has no StyleId.
        var plainStyle = theme.Add(new Style<TextWidget> { { w => w.TextSizeValue, 10f }, { w => w.TextValue, "styled" } });
        // The title style is based on plainStyle: it inherits the text "styled", overrides the
        // size with 20, and adds an alignment setter.
        theme.Add(new Style<TextWidget>("title", plainStyle) { { w => w.TextSizeValue, 20f }, w => w.HorizontalTextAlignment = TextAlignment.End });
        var plain = new TextWidget();
        var title = new TextWidget { StyleId = "title" };
        var own = new TextWidget { StyleId = "title", Text = "mine" };
        var button = new ButtonWidget { Text = "OK" };
        var root = new OverflowWidget { Widgets = (plain, new VerticalStackWidget { Widgets = (title, own) }, button) };

        root.ApplyTheme(theme);

        Assert.Equal((10f, "styled"), (plain.TextSize, plain.Text));
        Assert.Equal((20f, "styled", TextAlignment.End), (title.TextSize, title.Text, title.HorizontalTextAlignment));
        // The directly set text stays, while the size still comes from the style.
        Assert.Equal((20f, "mine"), (own.TextSize, own.Text));
        // The button's inner text widget is not reached.
        Assert.Equal(0f, button.TextSize);
    }

    private class MismatchedStyle : AStyle
    {
        /// <summary>
        /// The style is declared for TextWidget but adds a setter for ButtonWidget; the constructor
        /// throws.
        /// </summary>
        public MismatchedStyle() : base(typeof(TextWidget), "", null) => AddInternal<ButtonWidget>(_ => { });
    }

    [Fact]
    public void StylesMatchOneExactTypeAndThemeKeysReplaceOrIgnore()
    {
        Assert.ThrowsAny<Exception>(() => new MismatchedStyle());
        // Apply rejects widgets of any type other than the style's own.
        Assert.ThrowsAny<Exception>(() => new Style<TextWidget>().Apply(new TextInputWidget()));
        Assert.ThrowsAny<Exception>(() => new Style<TextWidget>().Apply(new BorderWidget()));

        var theme = new Theme();
        theme.Add(new Style<TextWidget>("a") { w => w.TextSize = 1 });
        // A second style with the same type and id replaces the first, so 2 applies.
        theme.Add(new Style<TextWidget>("a") { w => w.TextSize = 2 });
        var replaced = new TextWidget();
        theme.Apply(replaced, "a");
        var unknownId = new TextWidget();
        // An unknown id leaves the widget unstyled at 0.
        theme.Apply(unknownId, "b");
        var unknownType = new TextInputWidget();
        // No style exists for TextInputWidget, so applying is ignored.
        theme.Apply(unknownType, "a");

        Assert.Equal((2f, 0f, 0f), (replaced.TextSize, unknownId.TextSize, unknownType.TextSize));
    }
}
