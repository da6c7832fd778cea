/*
 * Enumerates a shape's four edges, with none meaning no edge.
 */
namespace DrawingControlFinal
{

    public enum ShapeEdge
    {
        top,
        left,
        bottom,
        right,
        none

    }

}
