/*
 * Parses grid text as an unsigned integer and rejects values outside the parameter's
 * MinValue..MaxValue range, with a localized message naming the parameter and its bounds.
 */
using System;
using System.Globalization;
using System.ComponentModel;
using Elrevia.Together.QAui.Core.Registry;

namespace Elrevia.Together.QAui.QADialog
{
	public class IntegerConvertor : UInt32Converter 
	{
		private long max;
		private long min;
		private string name;

		public IntegerConvertor(CommonParameter objParameter) : base()
		{
			min = long.Parse(objParameter.MinValue);
			max = long.Parse(objParameter.MaxValue);
			name = objParameter.DisplayName;
            
		}

		public override object ConvertFrom(ITypeDescriptorContext context,
			CultureInfo culture, object value)
		{
			// uint.Parse rejects negative or non-numeric text before the range test. With min 1
			// and max 10, "12" throws the bounds message.
			long val = uint.Parse(value.ToString());

			if ((val < min) || (val > max))
			{
				string msg = QAResources.GetString("integer.parameter.bounds", 
						name, min.ToString(), max.ToString());
				throw new Exception(msg);
			}

			return base.ConvertFrom (context, culture, value);
		}
	}
}
