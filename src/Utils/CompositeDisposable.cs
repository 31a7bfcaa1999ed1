namespace Utils;

/// <summary>
/// Holds disposables so that they can be disposed together, as when subscriptions to a container's
/// old children are dropped.
/// </summary>
public class CompositeDisposable
{
    private readonly List<IDisposable> _items = new();

    public void Add(IDisposable item)
    {
        _items.Add(item);
    }

    /// <summary>
    /// Disposes every item held, then empties itself.
    /// </summary>
    public void Clear()
    {
        foreach (var item in _items)
        {
            item.Dispose();
        }
        _items.Clear();
    }
}
