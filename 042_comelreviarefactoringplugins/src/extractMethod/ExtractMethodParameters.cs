using Elrevia.SCI;
using com.elrevia.refactoring.plugins.util.sci;
using com.elrevia.refactoring.service;

namespace com.elrevia.refactoring.plugins.extractMethod
{
	/// <summary>
	/// What Extract Method works on: the selection in its file, and the new method's name,
	/// comment, visibility and static flag the user chooses. The worker fills the body text and
	/// the signature the dialog shows.
	/// </summary>
	public class ExtractMethodParameters : RefactoringParameters
	{
		private SciFile file;
		private int selectionStart;
		private int selectionEnd;
		private string name;
		private string comment;
		private bool isStatic;
		private bool staticEnabled = true;
		private Visibility visibility = Visibility.PRIVATE;
		private string bodyText = "";
		private string newSignature = "";

		public ExtractMethodParameters(SciFile file, int selectionStart, int selectionEnd)
		{
			this.file = file;
			this.selectionStart = selectionStart;
			this.selectionEnd = selectionEnd;
		}

		public override SciProject Project
		{
			get { return file.Project; }
		}

		public SciFile File
		{
			get { return file; }
		}

		public int SelectionStart
		{
			get { return selectionStart; }
		}

		public int SelectionEnd
		{
			get { return selectionEnd; }
		}

		public string Name
		{
			get { return name; }
			set { name = value; }
		}

		public string Comment
		{
			get { return comment; }
			set { comment = value; }
		}

		public bool Static
		{
			get { return isStatic; }
			set { isStatic = value; }
		}

		public Visibility Visibility
		{
			get { return visibility; }
			set { visibility = value; }
		}

		public bool isStaticEnabled()
		{
			return staticEnabled;
		}

		internal void setStaticEnabled(bool enabled)
		{
			staticEnabled = enabled;
		}

		public string getBodyText()
		{
			return bodyText;
		}

		internal void setBodyText(string text)
		{
			bodyText = text;
		}

		public string getNewSignature()
		{
			return newSignature;
		}

		internal void setNewSignature(string signature)
		{
			newSignature = signature;
		}
	}
}
