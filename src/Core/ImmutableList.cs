using System.Collections;

namespace Widgets.Core;

/// <summary>
/// A list that does not change once made.
/// </summary>
public class ImmutableList<T> : IReadOnlyList<T>
{
    public static readonly ImmutableList<T> Empty = new(Array.Empty<T>());

    private readonly T[] _items;

    /// <summary>
    /// Keeps the array it is given without copying it. ToImmutableList passes a fresh array from
    /// ToArray.
    /// </summary>
    internal ImmutableList(T[] items)
    {
        _items = items;
    }

    public T this[int index] => _items[index];

    public int Count => _items.Length;

    public IEnumerator<T> GetEnumerator() => ((IEnumerable<T>)_items).GetEnumerator();

    IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();

    /// <summary>
    /// These tuple conversions let two to four items be assigned as (a, b, c).
    /// </summary>
    public static implicit operator ImmutableList<T>((T, T) items) =>
        new(new[] { items.Item1, items.Item2 });

    public static implicit operator ImmutableList<T>((T, T, T) items) =>
        new(new[] { items.Item1, items.Item2, items.Item3 });

    public static implicit operator ImmutableList<T>((T, T, T, T) items) =>
        new(new[] { items.Item1, items.Item2, items.Item3, items.Item4 });
}

public static class ImmutableListExtensions
{
    public static ImmutableList<T> ToImmutableList<T>(this IEnumerable<T> items) => new(items.ToArray());
}
