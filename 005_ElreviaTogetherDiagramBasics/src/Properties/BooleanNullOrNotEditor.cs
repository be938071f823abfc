/*
 * Edits a flag stored as the presence or absence of a value rather than as a boolean string: the
 * nested converter stores "on" as an empty string and "off" as null, and maps the stored value
 * back to a display string through the base editor's myInternal2Display table.
 */
using System;

using Elrevia.Together.InternalAPI.Util;
using Elrevia.Together.OpenAPI3.Inspector;

namespace Elrevia.Together.Diagram.Basics.Properties
{
	internal class BooleanNullOrNotEditor : BooleanEditor
	{
		public BooleanNullOrNotEditor()
			: base("$editor.booleannullornot")
		{
		}

		protected override IPropertyValueConverter createConverter()
		{
			return new BooleanValueConverter(this);
		}

		private class BooleanValueConverter : IPropertyValueConverter
		{
			/// <summary>
			/// Holds lower-case forms only in effect, since input is lower-cased before lookup;
			/// bool.TrueString ("True") can never match after ToLower.
			/// </summary>
			private static readonly Hashset ourBooleanTrueStrings = new Hashset(new string[]{"true", bool.TrueString, "1"});
			private BooleanNullOrNotEditor myEditor;
			public BooleanValueConverter(BooleanNullOrNotEditor editor)
			{
				myEditor = editor;
			}

			#region IPropertyValueConverter Members

			public string ConvertFromDisplayValue(string displayValue)
			{
				string storedValue = null;
				if (displayValue != null)
				{
					// Case-insensitive: "TRUE" or "1" give an empty string; any other text,
					// including "false" or "yes", gives null.
					if (ourBooleanTrueStrings.Contains(displayValue.ToLower()))
					{
						storedValue = String.Empty;
					}
				}
				return storedValue;
			}

			public string ConvertToDisplayValue(string val)
			{
				// Any non-null stored value, even an empty string, counts as true; the display
				// text is looked up under "True" or "False", and the raw stored value is returned
				// if the table has no string for that key.
				var b = val == null ? bool.FalseString : bool.TrueString;
				var c = myEditor.myInternal2Display[b] as string;
				b = c == null ? val : c;
				return b;
			}

			#endregion
		}
	}
}
