/*
 * Graph axis orientations and drawing modes; POLY_LINE is the only drawing type.
 */
namespace Lanrino.Utilities.Controls
{
    public enum AxisOrientation
    {
        HORIZONTAL,
        VERTICAL
    }

    public enum GraphDrawingType
    {
        POLY_LINE
    }
}
