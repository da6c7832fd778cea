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
                    return typeof(Square);
                }
                else if ((string)value == "Circle" )
                {
                    return typeof(Circle);
                }
                else if ((string)value == "Triangle" )
                {
                    return typeof(Triangle);
                }
                else if ((string)value == "Cross" )
                {
                    return typeof(Cross);
                }
                else if ((string)value == "Line" )
                {
                    return typeof(Line);
                }
                else if ((string)value == "CustomIcon")
                {
                    return typeof(CustomIcon);
                }
                else if ((string)value == "TextDrawing")
                {
                    return typeof(TextDrawing);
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
                return typeof(Square);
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
