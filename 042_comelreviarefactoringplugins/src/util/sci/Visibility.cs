using System;
using Elrevia.SCI;

namespace com.elrevia.refactoring.plugins.util.sci
{
	/// <summary>
	/// A member visibility the refactorings offer, with the model property that sets it.
	/// Visibilities sort from the narrowest to the widest; Delphi's unit-wide private and
	/// protected stand apart from the strict ones.
	/// </summary>
	public class Visibility : IComparable
	{
		public static readonly Visibility NONE = new Visibility("", SciProperty.Default, -1);
		public static readonly Visibility STRICT_PRIVATE = new Visibility("strict private", SciProperty.StrictPrivate, 0);
		public static readonly Visibility PRIVATE = new Visibility("private", SciProperty.Private, 1);
		public static readonly Visibility DELPHI_PRIVATE = new Visibility("private", SciProperty.Private, 1);
		public static readonly Visibility STRICT_PROTECTED = new Visibility("strict protected", SciProperty.StrictProtected, 2);
		public static readonly Visibility PROTECTED = new Visibility("protected", SciProperty.Protected, 3);
		public static readonly Visibility DELPHI_PROTECTED = new Visibility("protected", SciProperty.Protected, 3);
		public static readonly Visibility PUBLIC = new Visibility("public", SciProperty.Public, 4);

		private string name;
		private SciProperty property;
		private int width;

		private Visibility(string name, SciProperty property, int width)
		{
			this.name = name;
			this.property = property;
			this.width = width;
		}

		public SciProperty SciProperty
		{
			get
			{
				return property;
			}
		}

		/// <summary>
		/// Whether element has this visibility.
		/// </summary>
		public bool match(SciElement element)
		{
			return getVisibililtyByElement(element) == this;
		}

		/// <summary>
		/// The visibility element declares; published counts as public, and an element with
		/// none of them is public.
		/// </summary>
		public static Visibility getVisibililtyByElement(SciElement element)
		{
			SciProperties props = element.SciProperties;
			bool delphi = SciLanguage.Delphi.Equals(element.Language);
			if (has(props, SciProperty.StrictPrivate))
				return STRICT_PRIVATE;
			if (has(props, SciProperty.StrictProtected))
				return STRICT_PROTECTED;
			if (has(props, SciProperty.Private))
				return delphi ? DELPHI_PRIVATE : PRIVATE;
			if (has(props, SciProperty.Protected))
				return delphi ? DELPHI_PROTECTED : PROTECTED;
			return PUBLIC;
		}

		private static bool has(SciProperties props, SciProperty property)
		{
			return props.Readable(property) && props[property];
		}

		public int CompareTo(object obj)
		{
			return width.CompareTo(((Visibility)obj).width);
		}

		public override string ToString()
		{
			return name;
		}
	}
}
