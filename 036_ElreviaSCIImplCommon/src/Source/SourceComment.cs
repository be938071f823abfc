/*
 * Builds comment objects by cutting comment text out of a source file, all inside an updater
 * scope. A comment can come from a parsed node, from the comment just before or just after an
 * element, or from the comment that follows an element on the same line. Each factory copies the
 * comment's start and end offsets into pos and the matching substring into content, and it returns
 * null when no comment fits.
 */
namespace Elrevia.SCI.Impl.Common.Source {
	using System;
	using System.Collections;
	using Elrevia.SCI;

	public class SourceComment : SourceLightObject, SciComment {
		private string				content;
		private	SciTextPositions	pos;

		internal SourceComment(SciObject obj, SourceFile file) : base(file, null) {
		}
		/// <summary>
		/// Offsets come from the helper's positions for the node, and content is the file text
		/// between them, so content.Length equals EndOffset minus StartOffset.
		/// </summary>
		public static SourceComment CreateSourceComment(INode coment, SourceFile file) {
			SourceComment	res	= new SourceComment(null, file);
			using (IFileUpdater updater = file.GetUpdater()) {
				res.pos	= file.Helper.Characteristics.GetPositions(coment);
				res.content = updater.FileText.Substring(res.pos.StartOffset, res.pos.EndOffset - res.pos.StartOffset);
			}
			return res;
		}

		/// <summary>
		/// Returns null when the object is not in a SourceFile, when no comment lies on the
		/// requested side, or when anything other than whitespace stands between the comment and
		/// the object.
		/// </summary>
		public static SourceComment CreateSourceComment(SciObject obj, bool before) {
			SourceFile file = obj.ContainingFile as SourceFile;
			if (file == null)
				return null;

			SciTextPositions pos = obj.Positions;
			using (IFileUpdater updater = file.GetUpdater()) {
				IList		comments	= updater.Coments;
				
				if (before) {
					int compNum = -1;
					// Scanning backwards takes the first comment that ends strictly before the
					// object's start; a comment ending exactly at the start does not count.
					for (int l = comments.Count - 1; l >= 0; l--) {
						if (file.Helper.Characteristics.GetPositions((INode)comments[l]).EndOffset < pos.StartOffset) {
							compNum = l;
							break;
						}
					}
					if (compNum == -1)
						return null;

					string	text = updater.FileText;
					int		end	=	file.Helper.Characteristics.GetPositions((INode)comments[compNum]).EndOffset;
					// For example, with a comment spanning 30..45 and an object starting at 50,
					// characters 45..49 must all be whitespace; a ';' among them rejects the
					// comment.
					for (int l = end; l < pos.StartOffset; l++)
						if (!Char.IsWhiteSpace(text[l]))
							return null;

					int		start	= file.Helper.Characteristics.GetPositions((INode)comments[compNum]).StartOffset;
					SourceComment res = new SourceComment(obj, file);
					res.content = text.Substring(start, end - start);
					res.pos.StartOffset = start;
					res.pos.EndOffset	= end;
					return res;
				} else {
					int compNum = -1;
					// Mirror of the case above: the first comment, scanning forward, that starts
					// strictly after the object's end, with only whitespace allowed in between.
					for (int l = 0; l < comments.Count; l++) {
						if (file.Helper.Characteristics.GetPositions((INode)comments[l]).StartOffset > pos.EndOffset) {
							compNum = l;
							break;
						}
					}
					if (compNum == -1)
						return null;

					string	text	= updater.FileText;
					int		start	= file.Helper.Characteristics.GetPositions((INode)comments[compNum]).StartOffset;
					for (int l = pos.EndOffset; l < start; l++)
						if (!Char.IsWhiteSpace(text[l]))
							return null;

					int		end	= file.Helper.Characteristics.GetPositions((INode)comments[compNum]).EndOffset;
					SourceComment res = new SourceComment(obj, file);
					res.content = text.Substring(start, end - start);
					res.pos.StartOffset = start;
					res.pos.EndOffset	= end;
					return res;
				}
			}
		}

		/// <summary>
		/// Accepts only the first comment after the element when no newline lies between them, so a
		/// comment on a following line yields null. A negative StartOffset means the object has no
		/// position and also yields null.
		/// </summary>
		public static SourceComment CreateSourceCommentAtLineEnd(SciObject obj) {
			if (!(obj.ContainingFile is SourceFile))
				return null;

			SourceFile	file	= (SourceFile) obj.ContainingFile;
			if (file == null)
				return null;

			SciTextPositions pos = obj.Positions;
			if (pos.StartOffset < 0)
				return null;
			
			using (IFileUpdater updater = file.GetUpdater()) {
				IList		comments	= updater.Coments;
				
				int compNum = -1;
				for (int l = 0; l < comments.Count; l++) {
					if (file.Helper.Characteristics.GetPositions((INode)comments[l]).StartOffset > pos.EndOffset) {
						compNum = l;
						break;
					}
				}
				if (compNum == -1)
					return null;

				string	text	= updater.FileText;
				int		start	= file.Helper.Characteristics.GetPositions((INode)comments[compNum]).StartOffset;
				// The count is start minus the object's end, which is positive because the comment
				// was picked for starting after that end.
				if (text.IndexOf('\n', pos.EndOffset, start - pos.EndOffset) >= 0)
					return null;

				int		end	= file.Helper.Characteristics.GetPositions((INode)comments[compNum]).EndOffset;
				SourceComment res = new SourceComment(obj, file);
				res.content = text.Substring(start, end - start);
				res.pos.StartOffset = start;
				res.pos.EndOffset	= end;
				return res;
			}
		}

		public override SciTextPositions GetPositions() {
			return pos;
		}

		#region Implementation of SciComment

		/// <summary>
		/// Every comment built here reports the C/C++ kind and refuses content changes.
		/// </summary>
		SciCommentKind SciComment.Kind {
			get { return SciCommentKind.SCK_C_CPP_COMMENT; }
		}

		bool SciComment.CanSetContents(string value) {
			return false;
		}

		string SciComment.Contents {
			get{ return content; }
			set { }
		}
		#endregion

		private SciComment AsSciComment {
			get { return this; }
		}
	}
}
