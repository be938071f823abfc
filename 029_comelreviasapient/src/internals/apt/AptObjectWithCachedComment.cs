/*
 * Caches a node's leading and trailing comments when the source accessor requires caching, reading
 * them when setParent attaches the node. Subclasses pick the sides through needBefore and
 * needAfter, and copyInfo copies the cached position and both comments from another node.
 */
namespace com.elrevia.sapient.internals.apt
{
	using AptComment = com.elrevia.sapient.apt.AptComment;
	using AptObject = com.elrevia.sapient.apt.AptObject;

	public abstract class AptObjectWithCachedComment : AptObjectWithCachedPosition
	{
		protected internal AptComment myCommentBefore;
		protected internal AptComment myCommentAfter;

		protected internal abstract bool needBefore();
		protected internal abstract bool needAfter();

		protected internal AptObjectWithCachedComment(int kind, object ast) : base(kind, ast)
		{
		}

		protected internal void copyInfo(AptObjectWithCachedComment from)
		{
			base.copyInfo(from);
			myCommentAfter = from.myCommentAfter;
			myCommentBefore = from.myCommentBefore;
		}

		public override void setParent(AptObject parent)
		{
			base.setParent(parent);
			if (SourceAccessor.needCache())
			{
				if (needBefore())
					myCommentBefore = SourceAccessor.getComment(this, true);
				if (needAfter())
					myCommentAfter = SourceAccessor.getComment(this, false);
			}
		}
	}

}
