using Elrevia.SCI;

namespace com.elrevia.refactoring.plugins.searcher.references
{
	/// <summary>
	/// One name of a qualified reference, as "B" in "A.B.C": it refers to its own element and
	/// covers only its own text, and everything else is that of the reference it was split from.
	/// </summary>
	public class SplitReference : SciReference
	{
		private SciReference original;
		private SciElement element;
		private string text;
		private SciTextPositions positions;

		public SplitReference(SciReference original, SciElement element, string text, SciTextPositions positions)
		{
			this.original = original;
			this.element = element;
			this.text = text;
			this.positions = positions;
		}

		public SciReference OriginalReference
		{
			get
			{
				return original;
			}
		}

		public SciElement ReferencedElement
		{
			get
			{
				return element;
			}
			set
			{
				element = value;
			}
		}

		public bool CanSetReferencedElement(SciElement element)
		{
			return false;
		}

		public string ReferenceText
		{
			get
			{
				return text;
			}
			set
			{
				text = value;
			}
		}

		public bool CanSetReferenceText(string text)
		{
			return false;
		}

		public SciObject Owner
		{
			get
			{
				return original.Owner;
			}
		}

		public string Language
		{
			get
			{
				return original.Language;
			}
		}

		public SciProject Project
		{
			get
			{
				return original.Project;
			}
		}

		public SciFile ContainingFile
		{
			get
			{
				return original.ContainingFile;
			}
		}

		public SciScope ContainingScope
		{
			get
			{
				return original.ContainingScope;
			}
		}

		public SciTextPositions Positions
		{
			get
			{
				return positions;
			}
		}

		public string GetText()
		{
			return text;
		}

		public bool ReadOnly
		{
			get
			{
				return original.ReadOnly;
			}
		}

		public SciUserData UserData
		{
			get
			{
				return original.UserData;
			}
		}

		public SciObject Copy()
		{
			return original.Copy();
		}

		public SciObject Cut()
		{
			return null;
		}

		public bool CanCut()
		{
			return false;
		}

		public void Delete()
		{
		}

		public bool CanDelete()
		{
			return false;
		}

		public SciObject Replace(SciObject newObj)
		{
			return null;
		}

		public bool CanReplace(SciObject newObj)
		{
			return false;
		}
	}
}
