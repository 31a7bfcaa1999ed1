namespace Widgets.Core;

public class BindableCallback
{
    /// <summary>
    /// Only Fire can raise this event; Subscribe can only add handlers.
    /// </summary>
    private event Action? Fired;

    public void Subscribe(Action handler)
    {
        Fired += handler;
    }

    public void Fire()
    {
        Fired?.Invoke();
    }
}
