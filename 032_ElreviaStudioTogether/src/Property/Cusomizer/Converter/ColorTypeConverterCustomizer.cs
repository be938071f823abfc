/*
 * Supplies a colour converter for properties that PropertyUtil marks as colours.
 * ColorTypeConverterCustomizer only decides whether to hand one out. StringColorConverter rewrites
 * text of the form "A=..., R=..., G=..., B=..." into a plain comma list before ColorConverter
 * parses it.
 */
using System;
using Elrevia.Together.OpenAPI3.Inspector;
using System.Text.RegularExpressions;
using System.Drawing;
using System.ComponentModel;
using System.Globalization;

namespace Elrevia.Studio.Together.Property.Cusomizer.Converter
{
    class ColorTypeConverterCustomizer : ITypeConverterCustomizer
    {
        public bool GetTypeConverter(IProperty property, out TypeConverter typeConverter)
        {
            if (PropertyUtil.IsPropertyColor(property))
            {
                typeConverter = new StringColorConverter();
                return true;
            }
            typeConverter = null;
            return false;
        }
    }

    class StringColorConverter : ColorConverter
    {
        /// <summary>
        /// Example: "A=255, R=10, G=20, B=30" splits into four parts, the unanchored pattern skips
        /// the leading spaces, and the result "255,10,20,30" is parsed with the invariant culture.
        /// Parts may come in any order, and a repeated letter keeps its last value.
        /// </summary>
        public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value)
        {
            string svalue = value.ToString();
            String[] argbValues = new String[4];
           
            bool foundAll = true;
            foreach (String component in svalue.Split(','))
            {
                Match match = Regex.Match(component, "(?<component>[ARGB])=(?<value>[0-9]+)");
                if (match.Success)
                {
                    String c = match.Result("${component}");
                    String v = match.Result("${value}");
                    switch (c)
                    {
                        case "A":
                            argbValues[0] = v;
                            break;
                        case "R":
                            argbValues[1] = v;
                            break;
                        case "G":
                            argbValues[2] = v;
                            break;
                        case "B":
                            argbValues[3] = v;
                            break;
                    }
                }
                else
                {
                    // A single part without a letter=number pair leaves the whole input unchanged
                    // and parsed with the caller's culture, so plain colour names such as "Red"
                    // still reach ColorConverter as typed.
                    foundAll = false;
                    break;
                }
            }
            if (foundAll)
            {
                svalue = String.Format("{0},{1},{2},{3}", 
                    argbValues[0], argbValues[1], argbValues[2], argbValues[3]);
            }
            return base.ConvertFrom(context, foundAll ? CultureInfo.InvariantCulture : culture, svalue);
        }
    }
}
