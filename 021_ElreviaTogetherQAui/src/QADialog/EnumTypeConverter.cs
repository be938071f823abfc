/*
 * Translates between stored codes and display labels held in a two-column string table, for a
 * property grid that offers the labels as a fixed drop-down. ConvertTo maps a code to its label
 * and ConvertFrom maps a label back to its code. Strings that match nothing pass through
 * unchanged.
 */
using System;
using System.Globalization;
using System.ComponentModel;
using System.Collections;

namespace Elrevia.Together.QAui.QADialog
{
	public class EnumTypeConverter : TypeConverter
	{
		/// <summary>
		/// Row i holds the stored code at [i,0] and the shown label at [i,1].
		/// </summary>
		protected string[,] myData;

		public EnumTypeConverter(string[,] data)
		{
			myData = data;
		}

		public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType)
		{
			return (typeof(string) == sourceType);
		}

		public override bool CanConvertTo(ITypeDescriptorContext context, Type destinationType)
		{
			return (typeof(string) == destinationType);
		}

		public override object ConvertFrom(ITypeDescriptorContext context,
			CultureInfo culture, object value)
		{
			string name = value as string;

			if (name != null)
			{
				for (int i = 0; i < myData.GetLength(0); i++)
				{
					// Ordinal, case-sensitive match, and the first matching row wins.
					if (myData[i,1].Equals(name))
					{
						return myData[i,0];
					}
				}

				// An unmatched label is kept as typed, e.g. "7" stays "7".
				return name;
			}

			return base.ConvertFrom(context, culture, value);
		}

		public override Object ConvertTo(ITypeDescriptorContext context,
			CultureInfo culture, object value, Type destinationType)
		{
			string result = null;

			// A null value skips the lookup and is returned as null.
			if ( value != null && typeof(string) == value.GetType())
			{
				for (int i = 0; i < myData.GetLength(0); i++)
				{
					if (myData[i,0].Equals(value))
					{
						return myData[i,1];
					}
				}
			}

			// A string code with no matching row comes back unchanged, and a non-string value
			// becomes null.
			result = value as string;

			return result;
		}


		public override bool GetStandardValuesSupported(ITypeDescriptorContext context)
		{
			return true;
		}

		public override bool GetStandardValuesExclusive(ITypeDescriptorContext context)
		{
			return true;
		}

		public override StandardValuesCollection GetStandardValues(ITypeDescriptorContext context)
		{
			// Labels are offered in table order, and only for string-typed properties.
			if (typeof(string) == context.PropertyDescriptor.PropertyType)
			{
				ArrayList values = new ArrayList();

				for (int i = 0; i < myData.GetLength(0); i++)
				{
					values.Add(myData[i,1]);
				}

				return new StandardValuesCollection(values);
			}

			return base.GetStandardValues(context);
		}
	}
}
