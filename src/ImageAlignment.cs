/*
 * Declares five alignment values: Stretch, plus inner and outer centred or bottom placement.
 */
namespace Widgets.Ext;

public enum ImageAlignment
{
    Stretch,
    InnerCenter,
    InnerBottom,
    OuterCenter,
    OuterBottom,
}
