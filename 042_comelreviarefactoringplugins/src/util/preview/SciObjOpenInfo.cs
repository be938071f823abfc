using Elrevia.SCI;
using com.elrevia.refactoring.service;

namespace com.elrevia.refactoring.plugins.util.preview
{
	/// <summary>
	/// Where a model object stands in its file. Made live, it reads the object's positions
	/// each time it is asked, so it follows the object through the refactoring; otherwise it
	/// keeps the positions the object had when it was made.
	/// </summary>
	public class SciObjOpenInfo : OpenInfo
	{
		private SciObject obj;
		private SciFile file;
		private SciTextPositions positions;

		public SciObjOpenInfo(SciObject obj, bool live)
		{
			if (live)
				this.obj = obj;
			file = obj is SciFile ? (SciFile)obj : obj.ContainingFile;
			positions = obj is SciFile ? new SciTextPositions(0, 0) : obj.Positions;
		}

		public SciObjOpenInfo(SciFile file, SciTextPositions positions)
		{
			this.file = file;
			this.positions = positions;
		}

		public SciFile File
		{
			get
			{
				return file;
			}
		}

		public string FileQualifiedName
		{
			get
			{
				return file == null ? null : file.QualifiedName;
			}
		}

		public int Start
		{
			get
			{
				return Positions.StartOffset;
			}
		}

		public int End
		{
			get
			{
				return Positions.EndOffset;
			}
		}

		private SciTextPositions Positions
		{
			get
			{
				return obj == null || obj is SciFile ? positions : obj.Positions;
			}
		}
	}
}
