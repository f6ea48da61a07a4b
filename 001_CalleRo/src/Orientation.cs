/*
 * Names the two layouts, horizontal or vertical, for the flicker control.
 */
namespace CalleRo
{
    public enum Orientation { Horizontal, Vertical }
}
