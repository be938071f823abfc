/*
 * Pairs a property ID with the metaclasses it applies to and an optional language. A null single
 * metaclass or a null array adds nothing. Null entries inside an array, or passed to AddMetaclass,
 * are kept, and duplicates are not removed.
 */
using System.Collections;

namespace Elrevia.Together.OpenAPI3.Inspector.Basics
{
	public class PropertyInfo : IPropertyInfo
	{
		private string myId;

		private string myLanguage;

		private ArrayList myMetaclasses = new ArrayList();

		public string Id
		{
			get
			{
				return myId;
			}
		}

		public PropertyInfo(string propertyId, string metaclass, string language)
		{
			myId = propertyId;
			if ((object)metaclass != null)
			{
				myMetaclasses.Add(metaclass);
			}
			myLanguage = language;
		}

		public PropertyInfo(string propertyId, string metaclass)
			: this(propertyId, metaclass, null)
		{
		}

		public PropertyInfo(string propertyId, string[] metaclasses)
			: this(propertyId, metaclasses, null)
		{
		}

		public PropertyInfo(string propertyId, string[] metaclasses, string language)
		{
			myId = propertyId;
			if (metaclasses != null)
			{
				for (int i = 0; i < metaclasses.Length; i++)
				{
					myMetaclasses.Add(metaclasses[i]);
				}
			}
			myLanguage = language;
		}

		/// <summary>
		/// Returns a new array on each call, so changing it does not affect this object.
		/// </summary>
		public string[] GetMetaclasses()
		{
			return (string[])myMetaclasses.ToArray(typeof(string));
		}

		public string Language
		{
			get
			{
				return myLanguage;
			}
		}

		public void AddMetaclass(string metaclass)
		{
			myMetaclasses.Add(metaclass);
		}
	}
}
