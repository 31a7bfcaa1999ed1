using Utils;

namespace Widgets.Core;

/// <summary>
/// A value that tells its subscribers when it changes. Setting a value equal to the current one
/// (EqualityComparer&lt;T&gt;.Default) changes nothing and raises nothing.
/// </summary>
public class BindableValue<T>
{
    private T _value;

    public event Action? Changed;

    public BindableValue()
        : this(default!)
    {
    }

    public BindableValue(T value)
    {
        _value = value;
    }

    public virtual T Value
    {
        get => _value;
        set
        {
            if (EqualityComparer<T>.Default.Equals(_value, value))
            {
                return;
            }
            _value = value;
            Changed?.Invoke();
        }
    }

    /// <summary>
    /// Calls the action at once, then after every change.
    /// </summary>
    public void Subscribe(Action action)
    {
        action();
        Changed += action;
    }

    public void Subscribe(Action<T> action)
    {
        Subscribe(() => action(Value));
    }

    /// <summary>
    /// Subscribes the action, and adds to the composite what detaches it again.
    /// </summary>
    public void Subscribe(Action action, CompositeDisposable disposables)
    {
        Subscribe(action);
        disposables.Add(new Unsubscriber(() => Changed -= action));
    }

    /// <summary>
    /// Subscribe under the name that collection-initializer syntax calls.
    /// </summary>
    public void Add(Action<T> action)
    {
        Subscribe(action);
    }

    private sealed class Unsubscriber : IDisposable
    {
        private readonly Action _detach;

        public Unsubscriber(Action detach)
        {
            _detach = detach;
        }

        public void Dispose()
        {
            _detach();
        }
    }
}
