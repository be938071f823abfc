/*
 * Reports classes or structs that are copied or passed by value but have no one-argument
 * constructor taking this class. The visit methods mark the referenced class of an assignment
 * target, a method return type or a parameter type with Copyable data. analyzeClass only reads
 * that mark, so it can report only what the visits recorded.
 */
using System;
using com.elrevia.sapient.apt;
using com.elrevia.sapient.audit.impl;
using com.elrevia.sapient.core.plugin.audit;

namespace com.elrevia.sapient.audit.plugin
{
	public class DCPC : AuditRuleImpl
	{
		public DCPC() : base(EXPRESSION_GRP | DECLARATION_GRP)
		{
		}

		internal class Copyable : AptAuditData 
		{
			internal AptPosition copiedHere;
			
			internal Copyable(AptPosition pos) {
				copiedHere = pos;
			}
		}
		
		private static void setCopyable(AptType type, AptObject reference) {
			if (type.Class || type.Struct) {
				AptClass cls = type.ReferencedClass;
				// Only the first marking is kept, so the secondary message always points at the
				// first copy site seen.
				if (cls != null && cls.getAuditData(typeof(Copyable)) == null) {
					cls.setAuditData(new Copyable(reference.Position));
				} 
			}
		}
		
		public override void visitAssignmentExpression(AptAssignmentExpression expr) {
			AptExpression left = expr.LeftOperand;
			AptExpression right = expr.RightOperand;
			// Assignments that initialize a declared variable, or whose right side is a
			// direct-init call, are not counted as copies.
			if (!isDirectInit(right) && !(expr.getParent() is AptVariable)) {
				setCopyable(left.Type, expr);
			}
		}
		
		static private bool isDirectInit(AptExpression expr) {
			return expr.Kind == AptObject_Fields.METHOD_CALL_EXPRESSION
				&& ((AptMethodCallExpression)expr).isDirectInitCall();
		}
		
		public override void visitMethod(AptMethod method) {
			setCopyable(method.ReturnType, method);
			AptVariable[] parameters = method.getParameters();
			for (int i = 0; i < parameters.Length; i++) {
				setCopyable(parameters[i].getType(), parameters[i]);
			}
		}
		
		public override void analyzeClass(AptClass cls) {
			Copyable copyable = (Copyable)cls.getAuditData(typeof(Copyable));
			if (copyable != null) {
				AptMethod[] constructs = cls.Constructors;
				for (int i = 0; i < constructs.Length; i++) {
					AptVariable[] parameters = constructs[i].getParameters();
					if (parameters.Length == 1) {
						AptType parType = parameters[0].getType();
						// One constructor whose single parameter is a pointer or a reference (class)
						// type referring to this class counts as a copy constructor and stops the report.
						if ((parType.Pointer || parType.Class) && parType.ReferencedClass == cls) {
							return;
						} 
					}
				}
				// The copy-site message is attached only when the class-level message was created.
				IAuditMessage message = this.message(cls, "AuditDCPC.1", (object)null);
				if (message != null) {
					this.message(message, copyable.copiedHere, "AuditDCPC.2", null);
				}
			}
		}
	}
}
