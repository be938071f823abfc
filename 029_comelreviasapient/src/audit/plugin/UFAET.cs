/*
 * Reports an enum declaration whose values are cast to an integer type inside a bitwise operator
 * or a compound bitwise assignment. A declaration carrying FlagsAttribute, directly or on any
 * class part, is exempt. The report goes on the enum declaration, so each qualifying cast can
 * report it again.
 */
using System;

using com.elrevia.sapient.apt;
using com.elrevia.sapient.audit.impl;
using com.elrevia.sapient.core;
using com.elrevia.sapient.core.plugin.audit;

namespace com.elrevia.sapient.audit.plugin
{
	
	public class UFAET:AuditRuleImpl
	{
		public UFAET():base(EXPRESSION_GRP)
		{
		}
		
		// Check if cast or access is a part of bit operation
		private static bool isBitOperation(AptObject expr)
		{
			switch (expr.Kind)
			{
				
				case AptObject_Fields.ASSIGNMENT_BAND_EXPRESSION: 
				case AptObject_Fields.ASSIGNMENT_BXOR_EXPRESSION: 
				case AptObject_Fields.ASSIGNMENT_BOR_EXPRESSION: 
				case AptObject_Fields.BAND_EXPRESSION: 
				case AptObject_Fields.BXOR_EXPRESSION: 
				case AptObject_Fields.BOR_EXPRESSION: 
				// The unary bitwise not is included.
				case AptObject_Fields.BNOT_EXPRESSION: 
					
					return true;
				
			}
			return false;
		}
		
		public override void  visitCastExpression(AptCastExpression expr)
		{
			if (expr.Type.IntegerType && expr.Operand.Type.Enum && isBitOperation(expr.getParent()))
			{
				AptDeclaration d = expr.Operand.Type.ReferencedDeclaration;
				if (d != null && !(isFlagAttribute(d)))
				{
					message(d, "AuditUFAET.1");
				}
			}
		}
		
		private static bool isFlagAttribute(AptDeclaration decl)
		{
			AptAttribute[] attrs = decl.getAttributes();
			for (int i = 0; i < attrs.Length; i++)
			{
				if (checkFlag(attrs[i]))
				{
					return true;
				}
			}
			if (decl is AptClass)
			{
                AptClassPart[] pparts = ((AptClass)decl).getClassParts();
				if (pparts != null)
				{
					for (int pi = 0; pi < pparts.Length; pi++)
					{
						attrs = pparts[pi].getAttributes();
						for (int i = 0; i < attrs.Length; i++)
						{
							if (checkFlag(attrs[i]))
							{
								return true;
							}
						}
					}
				}
			}
			return false;
		}
		
		private static bool checkFlag(AptAttribute attr)
		{
			// Only the simple class name is compared, so any attribute class named FlagsAttribute
			// qualifies.
			return attr.AttributeClass != null && "FlagsAttribute".Equals(attr.AttributeClass.Name);
		}
	}
}
