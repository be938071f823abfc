using System;
using System.Collections;

using Elrevia.Together.OpenAPI3.ModuleManager;
using Elrevia.Together.OpenAPI3.ModuleManager.Basics;
using Elrevia.Together.OpenAPI3.Model.Elements;
using Elrevia.Together.OpenAPI3.Model.Enums;

namespace Elrevia.Together.InternalAPI.Registrator
{
	///<summary>
	/// EN    Comparator which compares two object by the following rule:
	///     if two element, last has a same name property value as the first one, 
	///     then is selects.<br><br>
	///
	/// RU    Компаратор по элементам и их свойствам.
	///</summary>
	public class ElementPropertyComparator : IValueComparator
	{
		/// <summary>
		/// Match scores. A higher score is a better match, and AND is the highest.
		/// </summary>
		private static int AND = 3;
		private static int OR = 2;
		private static int NULL = 1;
		private static int NOT = 0;

		private Hashtable myElemToPropsTable = new Hashtable();

		/// <summary>
		/// Scores an element against registered property name/values. A null registration gives
		/// NULL, a SUITABLE string input gives NULL, and any failure gives NOT.
		/// </summary>
		public int compare(object regValue, object inputValue)
		{
			int returnValue = NOT;

			PropertyNameValues vals = regValue as PropertyNameValues;

			if (regValue == null)
				return NULL;
			if (vals == null || vals.Name == null)
				return NOT;

			if (inputValue == null)
				return NOT;

			if (inputValue is string && ValueComparatorInputValue.SUITABLE.Equals((string) inputValue))
				return NULL;

			Element modelElem = inputValue as Element;
			try
			{
				ICollection props = null;
				// Property lists are cached per element and per name until reset(element) is
				// called, so values that change in the meantime are not seen.
				Hashtable elemMap = myElemToPropsTable[modelElem] as Hashtable;
				if (elemMap != null)
				{
					props = elemMap[vals.Name] as ICollection;
				}
				else
				{
					elemMap = new Hashtable();
					myElemToPropsTable[modelElem] = elemMap;
				}
				if (props == null)
				{
					// Property collection should never ever be empty.
					// If it is happens. It is a bug in Core OpenAPI.
					// If it is empty use a fake copy. See below, please.
					props = ((PropertyMap) modelElem).properties(vals.Name).Collection;
					// An empty list is replaced by the single property from getProperty.
					if (props.Count == 0)
					{
						// Fake copy kluge
						props = new ArrayList(new Property[] { ((PropertyMap) modelElem).getProperty(vals.Name) });
					}

					elemMap[vals.Name] = props;
				}

				if (props == null || props.Count == 0)
					return NOT;

				returnValue = vals.IsANDUnion ? AND : NOT;
				// In OR mode, the first registered value that equals any property returns OR. In
				// AND mode, every registered value must equal every property, otherwise the result
				// is NOT.
				foreach (String val in (object[]) vals.Values)
				{
					foreach (Property property in props)
					{
						bool isEquals = val.Equals(property.getValue());
						if (!vals.IsANDUnion)
						{
							if (isEquals)
								return OR;
						}

						if (vals.IsANDUnion && !isEquals)
							return NOT;
					}
				}
			}
			catch (Exception)
			{
				returnValue = NOT;
			}

			return returnValue;
		}

		public int getMaxValue(object regValue)
		{
			if (regValue == null)
				return NULL;
			return AND;
		}

		public string Type
		{
			get { return ValueComparatorType.ELEMENT_PROPERTY; }
		}

		public int MaxValue
		{
			get { return AND; }
		}

		/// <summary>
		/// Clears the property cache for one element.
		/// </summary>
		public void reset(object inputValue)
		{
			if (inputValue != null)
				myElemToPropsTable.Remove(inputValue);
		}
	}
}
