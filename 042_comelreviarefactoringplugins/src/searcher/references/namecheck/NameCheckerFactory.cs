using System;
using Elrevia.SCI;

namespace com.elrevia.refactoring.plugins.searcher.references.namecheck
{
	/// <summary>
	/// Makes the quick name filter of a reference search: a class whose file holds none of the
	/// names, or a reference whose text holds none of them, can't refer to the elements
	/// searched. Names are compared without case.
	/// </summary>
	public class NameCheckerFactory
	{
		private static NameCheckerFactory instance = new NameCheckerFactory();

		public static NameCheckerFactory Instance
		{
			get
			{
				return instance;
			}
		}

		public virtual NameChecker createChecker(SciElement[] elements)
		{
			string[] names = new string[elements.Length];
			for (int i = 0; i < elements.Length; i++)
				names[i] = elements[i].Name;
			return createChecker(names);
		}

		public virtual NameChecker createChecker(string[] names)
		{
			return new TextNameChecker(names);
		}

		private class TextNameChecker : NameChecker
		{
			private string[] names;

			internal TextNameChecker(string[] names)
			{
				this.names = names;
			}

			public bool CheckNames(SciClass cls)
			{
				SciFile file = cls.ContainingFile;
				if (file == null)
					return true;
				string text = file.GetText();
				foreach (string name in names)
				{
					if (string.IsNullOrEmpty(name) || (text == null ? file.ContainsString(name) : text.IndexOf(name, StringComparison.OrdinalIgnoreCase) >= 0))
						return true;
				}
				return false;
			}

			/// <summary>
			/// Strict: the reference's last name is one of the names; else its text holds one.
			/// </summary>
			public bool CheckNames(SciReference refer, bool strict)
			{
				string text = refer.ReferenceText;
				if (text == null)
					return true;
				if (strict)
					text = text.Substring(text.LastIndexOf('.') + 1);
				foreach (string name in names)
				{
					if (string.IsNullOrEmpty(name))
						return true;
					if (strict ? string.Equals(text, name, StringComparison.OrdinalIgnoreCase) : text.IndexOf(name, StringComparison.OrdinalIgnoreCase) >= 0)
						return true;
				}
				return false;
			}
		}
	}
}
