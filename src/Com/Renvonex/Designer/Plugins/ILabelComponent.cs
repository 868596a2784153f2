using System;
using System.Drawing;

namespace Com.Renvonex.Designer.Plugins
{
    /// <summary>
    /// A component placed on a label, in label units.
    /// </summary>
    public interface ILabelComponent : ICloneable
    {
        int Left { get; set; }

        int Top { get; set; }

        Point Location { get; set; }

        int Width { get; set; }

        int Height { get; set; }
    }

    /// <summary>
    /// A component the canvas can resize by its handles, down to its minimum size.
    /// </summary>
    public interface IRotatable : ILabelComponent
    {
        Size MinimumSize { get; }
    }

    /// <summary>
    /// Marks a component that gets the top and bottom resize handles.
    /// </summary>
    public interface IRenderable
    {
    }

    /// <summary>
    /// Marks a component that gets the left and right resize handles.
    /// </summary>
    public interface HorizontalHandleTarget
    {
    }

    /// <summary>
    /// Marks a component that gets the four corner resize handles.
    /// </summary>
    public interface CornerHandleTarget
    {
    }

    /// <summary>
    /// A field whose printed value comes from an expression.
    /// </summary>
    public interface IDynamicField
    {
        string Expression { get; set; }
    }

    /// <summary>
    /// A field whose printed value comes from a data field.
    /// </summary>
    public interface IVariableField
    {
        string DataField { get; set; }
    }

    /// <summary>
    /// An address placeholder, filled from the address named by its data field.
    /// </summary>
    public interface IAddressBlock
    {
        string DataField { get; }
    }

    /// <summary>
    /// Rotation of a field in degrees, counter clockwise; the three unrotated names are one value.
    /// </summary>
    public enum FieldRotation
    {
        NORMAL = 0,
        ROTATION_0_DEGREES = 0,
        ROTATION_NONE = 0,
        ROTATED_90_DEGREES = 90,
        INVERTED_180_DEGREES = 180,
        BOTTOM_UP_270_DEGREES = 270
    }
}
