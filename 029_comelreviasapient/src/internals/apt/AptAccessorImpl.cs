/*
 * Models a property accessor: its effective modifiers are always read from the parent, which must
 * be an AptProperty. A body given through setBody is kept in its own field and returned ahead of
 * the base method's lazily loaded body.
 */
using com.elrevia.sapient.apt;

namespace com.elrevia.sapient.internals.apt
{
	public class AptAccessorImpl : AptMethodImpl
	{
		private AptCompoundStatement myDelegateBody;

		public override int Modifiers
		{
			get
			{
				return ((AptProperty) getParent()).Modifiers;
			}
		}

		public AptAccessorImpl(object ast, AptAttribute[] attributes, int modifiers, AptAttribute[] returnAttributes, AptType returnType, AptVariable[] parameters, AptClassReference[] exceptions) : base(309, ast, attributes, modifiers, returnAttributes, returnType, parameters, exceptions, null)
		{
		}

		public override void cleanDeep()
		{
			base.cleanDeep();

			if (myDelegateBody != null)
			{
				myDelegateBody = null;
			}
		}

		public override void setBody(AptCompoundStatement body)
		{
			// The body is reparented to this accessor and buildTree is run on it, so navigation
			// upward from its nodes reaches the accessor.
			myDelegateBody = body;
			if (body is AptObjectImpl)
			{
				AptObjectImpl obj = (AptObjectImpl) body;
				obj.setParent(this);
				obj.buildTree();
			}
		}

		public override AptCompoundStatement getBody()
		{
			if (myDelegateBody != null)
			{
				return myDelegateBody;
			}
			return base.getBody();
		}
	}
}
