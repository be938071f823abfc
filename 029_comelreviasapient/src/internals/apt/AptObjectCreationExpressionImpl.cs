/*
 * Represents object creation as a specialised method call whose method is the constructor; the
 * created class and declaration are read from the expression's type. An optional class body can be
 * set after construction through setClassBody. That body is visited after the ordinary call
 * children and also takes part in equality.
 */
using System;

using AptKinds = com.elrevia.sapient.apt.AptKinds;
using AptClass = com.elrevia.sapient.apt.AptClass;
using AptDeclaration = com.elrevia.sapient.apt.AptDeclaration;
using AptExpression = com.elrevia.sapient.apt.AptExpression;
using AptMethod = com.elrevia.sapient.apt.AptMethod;
using AptObjectCreationExpression = com.elrevia.sapient.apt.AptObjectCreationExpression;
using AptType = com.elrevia.sapient.apt.AptType;
using AptVisitor = com.elrevia.sapient.apt.AptVisitor;

namespace com.elrevia.sapient.internals.apt
{				
	public class AptObjectCreationExpressionImpl:AptMethodCallExpressionImpl,  AptObjectCreationExpression
	{
		public AptClass ObjectClass
		{
			get
			{
				return Type.ReferencedClass;
			}
			
		}
		public AptDeclaration CreatedDeclaration
		{
			get
			{
				return Type.ReferencedDeclaration;
			}
			
		}
		public AptMethod Constructor
		{
			get
			{
				return this.Method;
			}
			
		}
		
		public AptClass getClassBody()
		{
			return body;
		}
		
		public override void  visit(AptVisitor visitor)
		{
			visitor.visitObjectCreationExpression(this);
		}

		public override void  visitChildren(AptVisitor visitor)
		{
			base.visitChildren(visitor);
			if (body != null) {
				visitor.visitClass(body);
			}
		}            

		public  override bool Equals(System.Object o)
		{
			// Adds a body check to the base equality: the bodies match when they are the same
			// reference, or when this body is non-null and equals the other one.
			return base.Equals(o) && (this.body == ((AptObjectCreationExpressionImpl) o).body || this.body != null && this.body.Equals(((AptObjectCreationExpressionImpl) o).body));
		}
		
		/// <summary>
		/// Stays null until setClassBody is called, and visitChildren skips it while it is null.
		/// </summary>
		private AptClass body;  
		
		public AptObjectCreationExpressionImpl(System.Object ast, AptType type, AptExpression baseExpr, AptMethodReference constructor, AptExpression[] arguments):base(AptKinds.AptObjectCreationExpression, ast, type, baseExpr, constructor, arguments)
		{
		}
		
		public void  setClassBody(AptClass body)
		{
			this.body = body;
		}
	}
}
