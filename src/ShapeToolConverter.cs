using System;
using System.ComponentModel;
using System.Drawing.Design;
using System.Globalization;
using System.Linq;
using System.Windows.Forms.Design;

namespace DrawingControlFinal
{
    /// <summary>
    /// Converts between shape names and shape types for the property grid.
    /// </summary>
    public class ShapeToolConverter : System.ComponentModel.TypeConverter
    {
        // Indicates whether this converter can provide a list of standard values.
        public override bool GetStandardValuesSupported(ITypeDescriptorContext context)
        {
            return true;
        }

        /// <summary>
        /// Returns whether or not this converter has Fixed list of StandardValues.
        /// </summary>
        public override bool GetStandardValuesExclusive(ITypeDescriptorContext context)
        {
            // The property can have only values from list of StandardValues
            // combo is not editable.
            return true;
        }
        /// <summary>
        /// The combo box will be populated with the values from this method.
        /// </summary>
        public override StandardValuesCollection GetStandardValues(ITypeDescriptorContext context)
        {
            // ShapeTypes.
            return new StandardValuesCollection(
                new String[] { "Circle", "Square", "Triangle", "Cross", "Line", "CustomIcon" });
        }

        /// <summary>
        /// Sets to convert from string.
        /// </summary>
        public override Boolean CanConvertFrom(ITypeDescriptorContext context, Type sourceType)
        {
            return true;
        }

        /// <summary>
        /// Returns a Type from a String.
        /// </summary>
        public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value)
        {
            // A string is matched by name; any other value, including null, falls through to the
            // Square type below.
            if (value is string )
            {
                // Square is matched with Contains while the others need an exact match, so any
                // name holding "Square" resolves to Square.
                if (((string)value).Contains("Square") )
                {

                    // The instance exists only to read its runtime type; its colour, position and
                    // size are never used.
                    Square Square = new Square(System.Drawing.Color.Yellow, new System.Drawing.Point(25, 25), new System.Drawing.Size(20,20));

                    return Square.GetType();
                }
                else if ((string)value == "Circle" )
                {
                    Circle Circle = new Circle(System.Drawing.Color.Yellow, new System.Drawing.Point(25, 25), new System.Drawing.Size(20, 20));

                    return Circle.GetType();
                }
                else if ((string)value == "Triangle" )
                {
                    Triangle Triangle = new Triangle(System.Drawing.Color.Yellow, new System.Drawing.Point(25, 25), new System.Drawing.Size(20, 20));

                    return Triangle.GetType();
                }
                else if ((string)value == "Cross" )
                {
                    Cross Cross = new Cross(System.Drawing.Color.Gray, new System.Drawing.Point(25, 25), new System.Drawing.Size(20, 20));

                    return Cross.GetType();
                }
                else if ((string)value == "Line" )
                {
                    // A zero-length line at the origin is enough, since only the type is returned.
                    Line Line = new Line(System.Drawing.Color.Pink,0, new System.Drawing.Point(0,0), new System.Drawing.Point(0, 0),0);

                    return Line.GetType();
                }
                else if ((string)value == "CustomIcon")
                {
                    // A null icon and zero size are accepted here because the object is discarded
                    // once its type is read.
                    System.Drawing.Icon i = null;
                    CustomIcon custom = new CustomIcon(i,new System.Drawing.Point(0,0), new System.Drawing.Size(0,0));

                    return custom.GetType();
                }
                else if ((string)value == "TextDrawing")
                {

                    TextDrawing text = new TextDrawing("", System.Drawing.Color.Black, new System.Drawing.Point(0,0), new System.Drawing.Size(0,0));

                    return text.GetType();
                }
                else
                {
                    // Throw an exception.
                    throw new ArgumentException();
                }
            }
            else
            {
                // Non-string input always yields the Square type, so CanConvertFrom returning true
                // for every source type never throws here.
                Square drawingSquare = new Square(System.Drawing.Color.Yellow, new System.Drawing.Point(25, 25), new System.Drawing.Size(20, 20));
                return drawingSquare.GetType();


            }
        }

        /// <summary>
        /// Converts a shape type to its short name.
        /// </summary>
        public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
        {
            if (value is Type)
            {
                if (destinationType == typeof(string))
                {
                    // Keeps the text after the last dot of the full type name, e.g.
                    // "DrawingControlFinal.Circle" gives "Circle", which ConvertFrom maps back to
                    // the same type.
                    return value.ToString().Substring(value.ToString().LastIndexOf('.') + 1);
                }
            }
            // Non-Type values, or destinations other than string, go to the base converter even
            // though CanConvertTo reports every destination as supported.
            return base.ConvertTo(context, culture, value, destinationType);
        }

        /// <summary>
        /// Sets to convert to any type.
        /// </summary>
        public override bool CanConvertTo(ITypeDescriptorContext context, Type destinationType)
        {
            return true;
        }
    }
}
