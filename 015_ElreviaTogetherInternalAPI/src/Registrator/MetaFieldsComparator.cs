/*
 * Scores a registered string against an input's registration class, meta type and meta family,
 * giving 4, 3 and 2 for those matches. An unset registered value or a SUITABLE input scores 1,
 * anything else 0, and meta category is not considered. The first comparator resolves the input
 * string to its first MetaInfo through a cached Model that reset clears; the second receives the
 * MetaInfo itself.
 */
using System;

using Elrevia.Together.OpenAPI3.Model.Elements;
using Elrevia.Together.OpenAPI3.Model.Utils;

namespace Elrevia.Together.InternalAPI.Registrator
{
	///<summary>
	/// Data tokens:<br>
	/// RegistrationClass, MetaType, MetaFamily, MetaCategory
	/// You<br>
	/// MetaInfo object as parameter
	///</summary>

	public class MetaFieldsComparator : IValueComparator
	{
		private static int REGCLASS = 4;
		private static int METATYPE = 3;
		private static int METAFAMILY = 2;
		private static int NULL = 1;
		private static int NOT = 0;

		private Model myModel;

		public int compare(Object regValue, Object inputValue)
		{
			int returnValue = NOT;
			if (regValue == null)
				returnValue = NULL;
			else if (inputValue == null)
				returnValue = NOT;
			else if (ValueComparatorInputValue.SUITABLE.Equals(inputValue))
				returnValue = NULL;
			else if (regValue.Equals(inputValue))
				returnValue = REGCLASS;
			else
			{
				// Reached only when the input and the registered value differ; a registered value
				// equal to the input's meta family, for example, scores 2.
				MetaInfo info = ModelInstance.getFirstMetaInfo((String) inputValue);
				if (info != null)
				{
					if (regValue.Equals(info.TheMetaType))
						returnValue = METATYPE;
					else if (regValue.Equals(info.TheMetaFamily))
						returnValue = METAFAMILY;
				}
			}

			return returnValue;
		}

		public int getMaxValue(Object regValue)
		{
			if (regValue == null)
				return NULL;

			// Unlike MetaAndCategoryComparator, every non-null registered value can reach the top
			// score of 4.
			return REGCLASS;
		}

		public string Type
		{
			get { return ValueComparatorType.META_FIELDS; }
		}

		public int MaxValue
		{
			get { return REGCLASS; }
		}

		private Model ModelInstance
		{
			get
			{
				if (myModel == null)
					myModel = ModelAccess.getInstance();
				return myModel;
			}
		}

		public void reset(Object inputValue)
		{
			myModel = null;
		}
	}

	///<summary>
	/// Data tokens:<br>
	/// RegistrationClass, MetaType, MetaFamily ... You
	/// <br>
	/// MetaInfo object as parameter
	///</summary>

	public class MetaFieldsComparator2 : IValueComparator
	{
		private static int REGCLASS = 4;
		private static int METATYPE = 3;
		private static int METAFAMILY = 2;
		private static int NULL = 1;
		private static int NOT = 0;

		public int compare(Object regValue, Object inputValue)
		{
			int returnValue = NOT;
			if (regValue == null)
				returnValue = NULL;
			else if (inputValue == null)
				returnValue = NOT;
			else if (ValueComparatorInputValue.SUITABLE.Equals(inputValue))
				returnValue = NULL;
			else
			{
				// Here the input must be a MetaInfo, not a string; checks run from the
				// registration class downward, and the first match decides.
				MetaInfo info = ((MetaInfo) inputValue);
				if (regValue.Equals(info.TheRegistrationClass))
					returnValue = REGCLASS;
				else if (regValue.Equals(info.TheMetaType))
					returnValue = METATYPE;
				else if (regValue.Equals(info.TheMetaFamily))
					returnValue = METAFAMILY;
			}

			return returnValue;
		}

		public int getMaxValue(Object regValue)
		{
			if (regValue == null)
				return NULL;
			return REGCLASS;
		}

		public string Type
		{
			get { return ValueComparatorType.META_FIELDS; }
		}

		public int MaxValue
		{
			get { return REGCLASS; }
		}

		/// <summary>
		/// Holds no cached state, so there is nothing to clear.
		/// </summary>
		public void reset(Object inputValue)
		{
		}
	}
}
