using Elrevia.SCI;

namespace com.elrevia.refactoring.api
{
	/// <summary>
	/// Where a refactoring was invoked: a file with the selected text range in an editor, or the
	/// model objects selected elsewhere. The other half is null (offsets -1).
	/// </summary>
	public class RefactoringInvocationContext
	{
		private SciFile file;
		private int selectionStart = -1;
		private int selectionEnd = -1;
		private SciObject[] sciObjects;

		public RefactoringInvocationContext( SciFile file, int selectionStart, int selectionEnd )
		{
			this.file = file;
			this.selectionStart = selectionStart;
			this.selectionEnd = selectionEnd;
		}

		public RefactoringInvocationContext( SciObject[] sciObjects )
		{
			this.sciObjects = sciObjects;
		}

		public SciFile File
		{
			get
			{
				return file;
			}
		}

		public int SelectionStart
		{
			get
			{
				return selectionStart;
			}
		}

		public int SelectionEnd
		{
			get
			{
				return selectionEnd;
			}
		}

		public SciObject[] SciObjects
		{
			get
			{
				return sciObjects;
			}
		}
	}
}
