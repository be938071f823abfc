/*
 * Implements a named statement label that records its target statement and the statements
 * registered as referring to it. It also supplies the comment before the label. Branch statements
 * register through addReference when they are built, and setTarget is separate, so the target can
 * be filled in after references exist.
 */
namespace com.elrevia.sapient.internals.apt
{
	using SafeArrayList = com.elrevia.sapient.util.SafeArrayList;
	using AptComment = com.elrevia.sapient.apt.AptComment;
	using AptLabel = com.elrevia.sapient.apt.AptLabel;
	using AptStatement = com.elrevia.sapient.apt.AptStatement;
	using AptVisitor = com.elrevia.sapient.apt.AptVisitor;

	public class AptLabelImpl : AptObjectWithCachedComment, com.elrevia.sapient.apt.AptLabel
	{
		private string name;
		private com.elrevia.sapient.apt.AptStatement target;
		private com.elrevia.sapient.util.SafeArrayList refsList;

		public AptLabelImpl next = null;

		public com.elrevia.sapient.apt.AptStatement[] References
		{
			get
			{
				// Copies the list into a new array on each call, so callers cannot change the
				// stored references through the result.
				return (AptStatement[]) refsList.toArray(new AptStatement[refsList.size()]);
			}
		}

		public string LabelName
		{
			get
			{
				return name;
			}
		}

		public com.elrevia.sapient.apt.AptStatement getTarget()
		{
			return target;
		}

		public void setTarget(com.elrevia.sapient.apt.AptStatement target)
		{
			this.target = target;
		}

		public void addReference(com.elrevia.sapient.apt.AptStatement stmt)
		{
			refsList.add(stmt);
		}

		public com.elrevia.sapient.apt.AptComment CommentBefore
		{
			get
			{
				// When SourceAccessor calls for caching, the stored comment is returned; otherwise
				// the comment is fetched again through getComment(true).
				if (SourceAccessor.needCache())
				{
					return myCommentBefore;
				}
				else
				{
					return (AptComment) getComment(true);
				}
			}
		}

		public override void visit(com.elrevia.sapient.apt.AptVisitor visitor)
		{
			visitor.visitLabel(this);
		}

		public AptLabelImpl(int kind, object ast, string name) : base(kind, ast)
		{
			this.name = name;
			refsList = new SafeArrayList();
		}

		protected internal override bool needBefore()
		{
			return true;
		}

		protected internal override bool needAfter()
		{
			return false;
		}
	}
}
