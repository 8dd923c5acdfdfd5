using System;
using System.ComponentModel;
using System.Globalization;


namespace EvdaLor.Animation
{
    /// <summary>
    /// This converter helps when you have to save a PennerDoubleAnimation
    /// as a design time resource and define its function as well.
    /// 
    /// You can apply this by decorating the Function property with a
    /// TypeConverterAttribute like this:
    /// [TypeConverter(typeof(PennerDoubleAnimationTypeConverter))]
    /// public Equations Function
    /// </summary>
    public class PennerDoubleAnimationTypeConverter : TypeConverter
    {
        public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType)
        {
            return sourceType == typeof(string);
        }

        public override bool CanConvertTo(ITypeDescriptorContext context, Type destinationType)
        {
            return destinationType == typeof(Enum);
        }

        public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value)
        {
            // Names are matched exactly and case-sensitively. No match returns null rather than
            // throwing, and a null value throws. Reading each member as int requires Equations to
            // have int as its underlying type.
            foreach (int d in Enum.GetValues(typeof(PennerDoubleAnimation.Equations)))
            {
                if (Enum.GetName(typeof(PennerDoubleAnimation.Equations), d) == value.ToString())
                    return (PennerDoubleAnimation.Equations)d;
            }
            return null;
        }

        public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
        {
            // A non-null value must be a boxed Equations, or the cast throws.
            if (value != null)
                return ((PennerDoubleAnimation.Equations)value).ToString();
            else
                return null;
        }
    }
}
