namespace Widgets.Core;

/// <summary>
/// A uint is read as 0xRRGGBBAA, so 0x102030ffu gives R 0x10, G 0x20, B 0x30, A 0xff.
/// </summary>
public readonly struct RgbaColor
{
    public byte R { get; init; }
    public byte G { get; init; }
    public byte B { get; init; }
    public byte A { get; init; }

    /// <summary>
    /// Returns a copy with only alpha changed.
    /// </summary>
    public RgbaColor WithAlpha(byte alpha) => this with { A = alpha };

    public static implicit operator RgbaColor((byte r, byte g, byte b, byte a) value) =>
        new() { R = value.r, G = value.g, B = value.b, A = value.a };

    /// <summary>
    /// Reads the value as 0xRRGGBBAA.
    /// </summary>
    public static implicit operator RgbaColor(uint rgba) =>
        ((byte)(rgba >> 24), (byte)(rgba >> 16), (byte)(rgba >> 8), (byte)rgba);
}
