/*
 * Keeps shared static sets of registration-class strings that decide whether a model element is a
 * type, a classifier or a unique element. The static constructor seeds the sets from the arrays
 * below, and the Add methods extend them for all later callers. Each Is method looks up the
 * element's registration class through MetaInfoUtils and tests membership.
 */
using System;
using System.Collections;

using Elrevia.Together.OpenAPI3.Model.Elements;

using Elrevia.Together.InternalAPI.Util;

namespace Elrevia.Together.UMLDiagrams1x.Common.Utils
{
	public class Types
	{
		private static Hashset ourTypes = new Hashset();
		private static Hashset ourClassifiers = new Hashset();
		private static Hashset ourUniqueRegclasses = new Hashset();

		internal static string[] TYPES = new string[] {
			"rc:design:Interface",
			"rc:design:Class",
			"rc:design:AssociationClass"
		};
		internal static string[] CLASSIFIERS = new string[] {
			"rc:design:Interface",
			"rc:design:Class",
			"rc:design:AssociationClass"
		};
		internal static string[] INHERITENCE_TYPES = new string[] {
			"rc:design:Interface",
			"rc:design:Class",
			"rc:design:AssociationClass"
		};
		internal static string[] UNIQUE_REGCLASSES = new string[] {
			"rc:design:Interface",
			"rc:design:Class",
			"rc:design:AssociationClass",
			"rc:design:Operation",
			"rc:design:Constructor",
			"rc:design:Attribute",
			"rc:design:Namespace"
		};

		/// <summary>
		/// Runs before the first use of Types, so the seed entries are present before any Is or Add
		/// call.
		/// </summary>
		static Types()
		{
			ourTypes.AddRange(TYPES);
			ourClassifiers.AddRange(CLASSIFIERS);
			ourUniqueRegclasses.AddRange(UNIQUE_REGCLASSES);
		}

		public static bool IsTypeElement(Elrevia.Together.OpenAPI3.Model.Elements.Element element)
		{
			return ourTypes.Contains(MetaInfoUtils.GetMetaInfo(element).TheRegistrationClass);
		}

		public static bool IsClassifier(Elrevia.Together.OpenAPI3.Model.Elements.Element element)
		{
			return ourClassifiers.Contains(MetaInfoUtils.GetMetaInfo(element).TheRegistrationClass);
		}

		public static bool IsUnique(Elrevia.Together.OpenAPI3.Model.Elements.Element element)
		{
			return ourUniqueRegclasses.Contains(MetaInfoUtils.GetMetaInfo(element).TheRegistrationClass);
		}

		/// <summary>
		/// Nothing here removes entries, so an addition affects every later Is call.
		/// </summary>
		public static void AddTypes(ICollection types)
		{
			ourTypes.AddRange(types);
		}

		public static void AddClassifiers(ICollection types)
		{
			ourClassifiers.AddRange(types);
		}

		public static void AddUniqueElements(ICollection elements)
		{
			ourUniqueRegclasses.AddRange(elements);
		}

		public static Hashset UniqueElements
		{
			get
			{
				// Returns a clone instead of the shared set itself.
				return (Hashset)ourUniqueRegclasses.Clone();
			}
		}
	}
}
