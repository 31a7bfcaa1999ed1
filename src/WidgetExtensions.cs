/*
 * Text helpers for widgets: inserting at the selection, sizing a widget to its measured text, and
 * greedy word wrapping in two forms. The wrap builders fill lines while the measured line stays
 * narrower than the widget's current width, then return the joined text with its measured size.
 * The WrapText methods write that text back and adjust the height when the constraints leave it
 * free.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using Widgets.Core;

namespace Widgets.Ext;

public static class WidgetExtensions
{
    public static void InsertText(this TextInputWidget input, string enter)
    {
        // The selection is replaced and the caret lands after the inserted text: "abcd" with
        // selection (1, 3) and "X" becomes "aXd" with the caret at 2.
        var (start, end) = input.Selection;
        var text = input.Text ?? "";
        // Bounds past the end clamp: a start at or beyond the length keeps all the text before,
        // and an end there leaves nothing after.
        var before = start < text.Length ? text[..start] : text;
        var after = end < text.Length ? text[end..] : "";
        input.Text = before + enter + after;
        var newCaret = before.Length + enter.Length;
        input.Selection = (newCaret, newCaret);
    }

    public static void WrapText(this TextWidget widget)
    {
        var (text, (textWidth, textHeight)) = widget.BuildWrappedText(widget.Text);
        if (text != widget.Text)
        {
            widget.Text = text;
        }

        // Height follows the wrapped text only when the constraints set no height of their own.
        if (!LayoutParamsUtils.TryGetHeight(widget.Constraints, out _))
        {
            var (_, height) = widget.Size;
            if (!height.EqualsEpsilon(textHeight))
            {
                widget.Height = textHeight;
            }
        }
    }

    public static void Hug(this TextWidget text)
    {
        var font = text.Font;
        if (font is null)
        {
            return;
        }

        // Size is written only when a dimension differs from the measured size by 0.00001 or more.
        var actualSize = font.MeasureText(text.Text, text.TextSize);
        var currentSize = text.Size;
        if (currentSize.X.EqualsEpsilon(actualSize.X) && currentSize.Y.EqualsEpsilon(actualSize.Y))
        {
            return;
        }
        text.Size = actualSize;
    }

    public static void Hug(this ButtonWidget button)
    {
        var font = button.Font;
        if (font is null)
        {
            return;
        }

        var actualSize = font.MeasureText(button.Text, button.TextSize);
        var currentSize = button.Size;
        if (currentSize.X.EqualsEpsilon(actualSize.X) && currentSize.Y.EqualsEpsilon(actualSize.Y))
        {
            return;
        }
        button.Size = actualSize;
    }

    /// <summary>
    /// The comparison is absolute and strict, so values exactly epsilon apart count as different.
    /// </summary>
    public static bool EqualsEpsilon(this float x, float y, float epsilon = 0.00001f)
    {
        var sub = Math.Abs(x - y);
        return sub < epsilon;
    }

    public static (string text, (float width, float height) actualSize) BuildWrappedText(this TextWidget widget, string text)
    {
        // Without a font or text, the widget's current text and size come back unchanged.
        if (widget.Font is null || text is null)
        {
            return (widget.Text, widget.Size);
        }

        var fontSize = widget.FontSize;
        var maxWidth = widget.Width;
        // Empty entries are dropped, so existing line breaks, tabs and runs of spaces collapse
        // into single spaces or new wraps.
        var words = text.Split(new[] { ' ', '\r', '\t', '\n' }, StringSplitOptions.RemoveEmptyEntries);
        var lines = new List<List<string>> { new() };

        void NewLine(string word)
        {
            // A word that does not fit stays on the current line only when that line is still
            // empty, so an oversized word gets a line to itself.
            if (lines.Last().Count == 0)
            {
                lines.Last().Add(word);
            }
            else
            {
                lines.Add(new List<string> { word });
            }
        }

        for (var i = 0; i < words.Length; i++)
        {
            var word = words[i];
            var newLine = string.Join(" ", lines.Last().Concat(new[] { word }));
            var (w, h) = widget.Font.MeasureText(newLine, fontSize);
            // The test is strictly less than, so a line exactly as wide as the widget wraps.
            if (w < maxWidth)
            {
                lines.Last().Add(word);
            }
            else
            {
                NewLine(word);
            }
        }

        // Empty text yields one empty line, so the result is an empty string.
        var result = string.Join("\n", lines.Select(line => string.Join(" ", line)));
        var actualSize = widget.Font.MeasureText(result, fontSize);
        return (result, actualSize);
    }

    public static void WrapText2(this TextWidget widget)
    {
        var (text, (textWidth, textHeight)) = widget.BuildWrappedText2(widget.Text);
        if (text != widget.Text)
        {
            widget.Text = text;
        }

        if (!LayoutParamsUtils.TryGetHeight(widget.Constraints, out _))
        {
            var (_, height) = widget.Size;
            if (!height.EqualsEpsilon(textHeight))
            {
                widget.Height = textHeight;
            }
        }
    }
    public static (string text, (float width, float height) actualSize) BuildWrappedText2(this TextWidget widget, string text)
    {
        if (widget.Font is null || text is null)
        {
            return (widget.Text, widget.Size);
        }

        var fontSize = widget.FontSize;
        var maxWidth = widget.Width;
        var words = text.Split(new[] { ' ', '\r', '\t', '\n' }, StringSplitOptions.RemoveEmptyEntries);
        var lines = new List<List<string>> { new() };

        void NewLine(string word)
        {
            if (lines.Last().Count == 0)
            {
                lines.Last().Add(word);
            }
            else
            {
                lines.Add(new List<string> { word });
            }
        }

        for (var i = 0; i < words.Length; i++)
        {
            var word = words[i];
            var newLine = string.Join(" ", lines.Last().Concat(new[] { word }));
            var (w, h) = widget.Font.MeasureText(newLine, fontSize);
            if (w < maxWidth)
            {
                lines.Last().Add(word);
            }
            else
            {
                (w, h) = widget.Font.MeasureText(word, fontSize);

                if (w < maxWidth)
                {
                    NewLine(word);
                }
                else
                {
                    // Estimates the characters per chunk from the word's average character width,
                    // minus one, with a minimum of one: 20 characters measuring 200 in a width of
                    // 100 give 9, so the chunks are 9, 9 and 2.
                    var charWidth = Math.Max(1, (int)(word.Length * maxWidth / w) - 1);
                    for (var j = 0; j < word.Length; j += charWidth)
                    {
                        if (j + charWidth < word.Length)
                        {
                            // Each chunk goes through NewLine, so every chunk after the first
                            // starts a new line, and the next word may join the last chunk.
                            NewLine(word.Substring(j, charWidth));
                        }
                        else
                        {
                            NewLine(word.Substring(j));
                            break;
                        }
                    }
                }
            }
        }

        var result = string.Join("\n", lines.Select(line => string.Join(" ", line)));
        var actualSize = widget.Font.MeasureText(result, fontSize);
        return (result, actualSize);
    }
}
