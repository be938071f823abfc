/*
 * Models an indirect access through a pointer expression with an optional shift expression.
 * Reference and Pointer both return the same pointer field. visitChildren visits the pointer first
 * and the shift only when one is present.
 */
using System;

using AptKinds = com.elrevia.sapient.apt.AptKinds;
using AptExpression = com.elrevia.sapient.apt.AptExpression;
using AptIndirectExpression = com.elrevia.sapient.apt.AptIndirectExpression;
using AptType = com.elrevia.sapient.apt.AptType;
using AptValueDomain = com.elrevia.sapient.dataflow.values.AptValueDomain;
using AptVisitor = com.elrevia.sapient.apt.AptVisitor;

namespace com.elrevia.sapient.internals.apt
{				
	public class AptIndirectExpressionImpl:AptExpressionImpl, AptIndirectExpression
	{
		protected internal AptExpression pointer;
		
		protected internal AptExpression shift;
		
		public AptExpression Reference
		{
			get
			{
				return pointer;
			}
			
		}
		
		public AptExpression Pointer
		{
			get
			{
				return pointer;
			}
		}
		
		public AptExpression Shift
		{
			get
			{
				return shift;
			}
		}
		
		/// <summary>
		/// Only the setter is overridden, and it forwards to the base, so the value domain is
		/// stored the same way the base expression stores it.
		/// </summary>
		public override AptValueDomain ValueDomain
		{
			set
			{
				base.ValueDomain = value;
			}
		}
		
		public override void  visit(AptVisitor visitor)
		{
			visitor.visitIndirectExpression(this);
		}
		
		public override void  visitChildren(AptVisitor visitor)
		{
			visitor.visitExpression(pointer);
			if (shift != null)
				visitor.visitExpression(shift);
		}
		
		public AptIndirectExpressionImpl(System.Object ast, AptType type, AptExpression pointer, AptExpression shift):base(AptKinds.AptIndirectExpression, ast, type)
		{
			this.pointer = pointer;
			this.shift = shift;
		}
	}
}
