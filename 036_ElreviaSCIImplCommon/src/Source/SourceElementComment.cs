/*
 * Exposes an element's documentation comment, whose text lives in the owning element's tag list
 * and not at text positions. Reading the contents returns that list's text. Writing sends the new
 * text to the list inside a file updater scope.
 */
namespace Elrevia.SCI.Impl.Common.Source {
	using Elrevia.SCI;
	using Elrevia.SCI.Impl;

	public class SourceElementComment : SourceLightObject, SciComment {
		private new SourceElement	element;

		private SciComment AsSciComment {
			get { return this; }
		}

		public SourceElementComment(SourceElement element) : base (element.@file, element) {
			this.element	= element;
		}

		/// <summary>
		/// There are no offsets for this comment, so an empty positions value is returned.
		/// </summary>
		public override SciTextPositions GetPositions() {
			return new SciTextPositions();
		}

		#region Implementation of SciComment

		SciCommentKind SciComment.Kind {
			get { return SciCommentKind.SCK_DOC_COMMENT; }
		}

		bool SciComment.CanSetContents(string value) {
			// Editing follows the element: a read-only element refuses any new contents.
			if (element.ReadOnly)
				return false;

			return true;
		}

		string SciComment.Contents {
			get { return ((SourceElement)(this.Owner)).tagList.GetText(); }
			set {
				using (Owner.file.GetUpdater()) {
					((SourceElement)(this.Owner)).tagList.SetTextExternal(value);
				}
			}
		}

		#endregion
	}
}
