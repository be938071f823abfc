/*
 * Models an access expression whose single child is the referenced expression, and records the
 * declaration named by that expression's type. Equality and hashing are redefined on kind,
 * declaration and reference. As a result, two access nodes at different source positions that
 * reach the same declaration through equal references compare equal, unlike the position-based
 * equality inherited from AptObjectImpl.
 */
namespace com.elrevia.sapient.internals.apt
{
	using AptAccessExpression = com.elrevia.sapient.apt.AptAccessExpression;
	using AptDeclaration = com.elrevia.sapient.apt.AptDeclaration;
	using AptExpression = com.elrevia.sapient.apt.AptExpression;
	using AptObject = com.elrevia.sapient.apt.AptObject;
	using AptType = com.elrevia.sapient.apt.AptType;
	using AptVisitor = com.elrevia.sapient.apt.AptVisitor;

	/// <summary>
	/// Represents the Ast node for the shared AST of all access
	/// expressions.
	/// 
	/// Can store a reference to an AptExpressionImpl Actual AST node
	/// which is used by some alias analysis code.
	/// </summary>
	public class AptAccessExpressionImpl : AptExpressionImpl, AptAccessExpression
	{
		private AptExpression reference;
		private AptDeclaration decl;

		public AptExpression Reference
		{
			get
			{
				return reference;
			}
		}

		public override AptDeclaration ReferencedDeclaration
		{
			get
			{
				return decl;
			}
		}

		public AptAccessExpressionImpl(int kind, object ast, AptType type, AptExpression reference) : base(kind, ast, type)
		{
			this.reference = reference;
			// sizeof expressions keep a null declaration even when they have a reference, and a
			// null reference leaves decl null too.
			if ((reference != null) && (kind != com.elrevia.sapient.apt.AptObject_Fields.SIZEOF_EXPRESSION))
			{
				decl = reference.Type.ReferencedDeclaration;
			}
		}

		public override void visit(AptVisitor visitor)
		{
			visitor.visitAccessExpression(this);
		}

		public override void visitChildren(AptVisitor visitor)
		{
			visitor.visitExpression(reference);
		}

		public override bool Equals(object o)
		{
			if (o is AptAccessExpressionImpl)
			{
				AptAccessExpressionImpl other = (AptAccessExpressionImpl)o;
				return ((kind == other.Kind) && ((decl == null && other.decl == null) || (decl != null && decl.Equals(other.decl))) && ((reference == null && other.reference == null) || (reference != null && reference.Equals(other.reference))));

			}
			else
			{
				return false;
			}
		}

		public override int GetHashCode()
		{
			// The hash combines the kind with the same non-null parts Equals compares, so equal
			// nodes hash alike; for example, a node with both parts null hashes to its kind.
			int hashcode = kind;
			if (decl != null)
			{
				hashcode ^= decl.GetHashCode();
			}
			if (reference != null)
			{
				hashcode ^= reference.GetHashCode();
			}

			return hashcode;
		}
	}

}
