/*
 * Typed front end to AStyle: Add either wraps a setter or sets a chosen styled bindable value
 * through SetStyledValue.
 */
using System;
using System.Collections;
using Widgets.Core;

namespace Widgets.Ext;

public class Style<T> : AStyle, IEnumerable
    where T: AWidget
{
    public Style(string? styleId = null, Style<T>? basedOn = null)
        : base(typeof(T), styleId, basedOn)
    {
    }

    public Style(Style<T> basedOn)
        : base(typeof(T), null, basedOn)
    {
    }

    public void Add(Action<T> setter)
    {
        AddInternal(setter);
    }

    public void Add<TValue>(Func<T, StyledBindableValue<TValue>> setter, TValue value)
    {
        AddInternal<T>(w => setter(w).SetStyledValue(value));
    }

    /// <summary>
    /// IEnumerable exists only so collection-initializer syntax can call Add; enumerating throws.
    /// </summary>
    IEnumerator IEnumerable.GetEnumerator() =>
        throw new NotSupportedException();
}
