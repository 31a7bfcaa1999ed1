namespace Utils;

public static class Cts
{
    /// <summary>
    /// Cancels the source held in cts, if any, stores a new one there and returns it.
    /// </summary>
    public static CancellationTokenSource NewCts(ref CancellationTokenSource? cts)
    {
        cts?.Cancel();
        cts = new CancellationTokenSource();
        return cts;
    }
}
