namespace Widgets.Core;

public static class WidgetUtils
{
    /// <summary>
    /// Forwards to the value's own Subscribe and passes no CompositeDisposable.
    /// </summary>
    public static void Subscribe<T>(BindableValue<T> value, Action action)
    {
        value.Subscribe(action);
    }

    public static void Subscribe<T>(BindableValue<T> value, Action<T> action)
    {
        value.Subscribe(action);
    }
}
