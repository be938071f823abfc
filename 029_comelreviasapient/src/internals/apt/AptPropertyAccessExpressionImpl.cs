/*
 * Represents a property or indexer access, held as an optional target expression, a property
 * reference and an optional argument array. The property and its accessor method are both resolved
 * through the reference, and the node presents itself to visitors as a method call. Equality
 * compares the base, the reference, the target and the arguments element by element.
 */
using System;

using AptClass = com.elrevia.sapient.apt.AptClass;
using AptDeclaration = com.elrevia.sapient.apt.AptDeclaration;
using AptExpression = com.elrevia.sapient.apt.AptExpression;
using AptMethod = com.elrevia.sapient.apt.AptMethod;
using AptProperty = com.elrevia.sapient.apt.AptProperty;
using AptPropertyAccessExpression = com.elrevia.sapient.apt.AptPropertyAccessExpression;
using AptType = com.elrevia.sapient.apt.AptType;
using AptVisitor = com.elrevia.sapient.apt.AptVisitor;

namespace com.elrevia.sapient.internals.apt
{
	public class AptPropertyAccessExpressionImpl:AptExpressionImpl, AptPropertyAccessExpression
	{
		private AptExpression target;
		
		private AptPropertyReference propRef;
		
		private AptExpression[] arguments;
		
		public AptMethod Method
		{
			get
			{
				return propRef.Method;
			}
		}
		
		public override AptDeclaration ReferencedDeclaration
		{
			get
			{
				return Method;
			}
		}
		
		public bool SelfVariable
		{
			get
			{
				return target == null;
			}			
		}
		
		public com.elrevia.sapient.apt.AptVariable Variable
		{
			get
			{
				return Property;
			}
			
		}
		public AptProperty Property
		{
			get
			{
				return propRef.Property;
			}
			
		}
		public AptExpression Target
		{
			get
			{
				return target;
			}
		}
		
		public AptExpression Reference
		{
			get
			{
				return target;
			}
			
		}
		
		public override AptClass[] Exceptions
		{
			get
			{
				AptDeclaration m = Method;
				// Exceptions come from the resolved accessor method; when no method resolves, the
				// shared empty class set is returned.
				return (m != null) ? m.Exceptions : EMPTY_CLASS_SET;
			}
		}
		
		public bool ExecutedAlwaysCall
		{
			get
			{
				return (mask & CALLED_ALWAYS) != 0;
			}
			
		}
		
		public AptExpression[] getArguments()
		{
			return arguments;
		}
		
		public void  setArguments(AptExpression[] arguments)
		{
			this.arguments = arguments;
		}
		
		public override bool hasSideEffect()
		{
			// Reported as having a side effect whatever the accessor does, so analyses treat every
			// property access like a call.
			return true;
		}
		
		public override void  visit(AptVisitor visitor)
		{
			// Dispatches to the method-call hook rather than a property hook, so visitors handle
			// property accesses with the same code as calls.
			visitor.visitMethodCallExpression(this);
		}
		
		public override void  visitChildren(AptVisitor visitor)
		{
			visitor.visitExpression(target);
			visitor.visitExpressions(arguments);
		}

		private bool comparePropRef(AptPropertyAccessExpressionImpl o)
		{
			// Both helpers compare null-safely: two nulls are equal, a single null is unequal, and
			// otherwise Equals decides.
			return (this.propRef == null && o.propRef == null) || (this.propRef != null && o.propRef != null) && this.propRef.Equals(o.propRef);
		}
		private bool compareTarget(AptPropertyAccessExpressionImpl o)
		{
			return (this.target == null && o.target == null) || (this.target != null && o.target != null) && this.target.Equals(o.target);
		}
		
		public override bool Equals(System.Object o)
		{
			if (base.Equals(o) && comparePropRef((AptPropertyAccessExpressionImpl) o) && compareTarget((AptPropertyAccessExpressionImpl) o))
			{
				AptExpression[] args = ((AptPropertyAccessExpressionImpl) o).getArguments();
				// Arguments match when both arrays are null, or when they have the same length and
				// each element of this array is non-null and equals the element at the same index.
				// For example, arrays of lengths 2 and 3 never match.
				if (arguments == null && args == null)
					return true;
				if (arguments != null && args != null && arguments.Length == args.Length)
				{
					for (int i = 0; i < arguments.Length; i++)
					{
						if ((arguments[i] == null) || !arguments[i].Equals(args[i]))
							return false;
					}
					return true;
				}
			}
			return false;
		}
		
		public override int GetHashCode()
		{
			// Mixes kind, property reference and target but leaves out the arguments, so accesses
			// that differ only in their arguments share a hash code; Equals still tells them
			// apart.
			return kind ^ propRef.GetHashCode() ^ (target != null?target.GetHashCode():0);
		}
		
		public bool isDirectInitCall()
		{
			return false;
		}
		
		public AptPropertyAccessExpressionImpl(int kind, System.Object ast, AptType type, AptExpression target, AptPropertyReference propRef, AptExpression[] arguments):base(kind, ast, type)
		{
			this.target = target;
			this.propRef = propRef;
			this.arguments = arguments;
		}
	}
}
