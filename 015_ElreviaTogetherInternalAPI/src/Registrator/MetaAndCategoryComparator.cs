/*
 * Scores how closely a registered string matches an input's meta information. The scores run from
 * 5 for the registration class down through meta type and family to 2 for category, with 1 for an
 * unset registered value or a SUITABLE input and 0 for no match. The first comparator takes the
 * input as a string and looks up its first MetaInfo through a lazily fetched Model, which reset
 * discards. The second comparator reads a MetaInfo passed in directly.
 */
using Elrevia.Together.OpenAPI3.Model.Elements;

using System;

namespace Elrevia.Together.InternalAPI.Registrator
{
	///<summary>
	/// Data tokens:
	/// <br>RegistrationClass, MetaType, MetaFamily, MetaCategory, Category</br>
	/// <br>MetaInfo object as parameter</br>
	///</summary>

	public class MetaAndCategoryComparator : IValueComparator
	{
		private static int REGCLASS = 5;
		private static int METATYPE = 4;
		private static int METAFAMILY = 3;
		private static int METACATEGORY = 2;
		private static int NULL = 1;
		private static int NOT = 0;

		private Model myModel;

		public MetaAndCategoryComparator() : base()
		{
		}

		public int compare(Object regValue, Object inputValue)
		{
			if (regValue == null)
				return NULL;
			if (inputValue == null)
				return NOT;
			if (ValueComparatorInputValue.SUITABLE.Equals(inputValue))
				return NULL;
			// Plain equality with the input string counts as a registration-class match before any
			// model lookup.
			if (regValue.Equals(inputValue))
				return REGCLASS;

			// The input is cast to string, and the first match wins, so a value equal to both the
			// meta type and the family scores 4.
			MetaInfo info = ModelInstance.getFirstMetaInfo((String) inputValue);
			if (info != null)
			{
				String inp = (String) regValue;

				if (inp == info.TheMetaType)
					return METATYPE;
				if (inp == info.TheMetaFamily)
					return METAFAMILY;
				if (inp == info.TheMetaCategory)
					return METACATEGORY;
			}

			return NOT;
		}

		public int getMaxValue(Object regValue)
		{
			if (regValue == null)
				return NULL;
			// A registered meta category can score at most 2, so its reachable maximum is capped
			// there; any other value can reach 5.
			if (MetaCategory.IsMetaCategory((String) regValue))
				return METACATEGORY;
			return REGCLASS;
		}

		public string Type
		{
			get { return ValueComparatorType.META_CATEGORY; }
		}

		public int MaxValue
		{
			get { return REGCLASS; }
		}

		/// <summary>
		/// Dropping the cached model makes the next compare fetch a fresh instance from
		/// ModelAccess.
		/// </summary>
		public void reset(Object inputValue)
		{
			myModel = null;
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
	}

	///<summary>
	/// Data tokens:<br>
	/// RegistrationClass, MetaType, MetaFamily, MetaCategory, Category
	/// You<br>
	/// MetaInfo object as parameter
	///</summary>

	public class MetaAndCategoryComparator2 : IValueComparator
	{
		private static int REGCLASS = 5;
		private static int METATYPE = 4;
		private static int METAFAMILY = 3;
		private static int METACATEGORY = 2;
		private static int NULL = 1;
		private static int NOT = 0;

		public MetaAndCategoryComparator2() : base()
		{
		}

		public int compare(Object regValue, Object inputValue)
		{
			if (regValue == null)
				return NULL;
			if (inputValue == null)
				return NOT;
			if (ValueComparatorInputValue.SUITABLE.Equals(inputValue))
				return NULL;

			MetaInfo info = (MetaInfo) inputValue;

			// The registered value is cast to string and checked against the MetaInfo fields in
			// falling order, stopping at the first equal one.
			String regStr = (String) regValue;
			if (regStr != null)
			{
				if (regStr == info.TheRegistrationClass)
					return REGCLASS;
				if (regStr == info.TheMetaType)
					return METATYPE;
				if (regStr == info.TheMetaFamily)
					return METAFAMILY;
				if (regStr == info.TheMetaCategory)
					return METACATEGORY;
			}
			else
			{
				if (regValue.Equals(info.TheRegistrationClass))
					return REGCLASS;
				if (regValue.Equals(info.TheMetaType))
					return METATYPE;
				if (regValue.Equals(info.TheMetaFamily))
					return METAFAMILY;
				if (regValue.Equals(info.TheMetaCategory))
					return METACATEGORY;
			}

			return NOT;
		}

		public int getMaxValue(Object regValue)
		{
			if (regValue == null)
				return NULL;
			if (MetaCategory.IsMetaCategory((String) regValue))
				return METACATEGORY;
			return REGCLASS;
		}

		public string Type
		{
			get { return ValueComparatorType.META_CATEGORY; }
		}

		public int MaxValue
		{
			get { return REGCLASS; }
		}

		public void reset(Object inputValue)
		{
		}
	}
}
