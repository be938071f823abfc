namespace com.elrevia.sapient.audit.plugin
{
	using Elrevia.Together.InternalAPI.Util;
	using com.elrevia.sapient.apt;
	using com.elrevia.sapient.audit.impl;
	
	/// <auditrule>
	///   <name>Unusual index variable</name>
	///   <abbreviation>IVNU</abbreviation>
	///   <group>Implementation</group>
	///   <appliesto>For statements</appliesto>
	///   <category>Other</category>
	/// 
	///   <description>
	/// 	Index variable of a for loop is not used within the body of the loop
	/// 	and in its initializer.
	///   </description>
	/// 
	/// </auditrule>
	public class IVNU : AuditRuleImpl
	{
		public IVNU():base(STATEMENT_GRP)
		{
		}
		
		/// <summary>
		/// 	Checks the for statement in the code.
		/// </summary>
		/// <param name="stmt">Statement which is being checked by this audit rule.</param>
		public override void  visitLoopStatement(AptLoopStatement stmt)
		{
			// Only for loops are checked, since only they have initializers declaring an index.
			if (stmt.Kind != AptStatement_Fields.FOR)
			{
				return ;
			}
			AptStatement body = stmt.getBody();
			// An index used in its own body is normal and gives no message.
			if (body == null || indexVariableIsUsedIn(body, stmt))
				return;
			
			// The message is given only when the body uses an outer loop's index instead, which
			// suggests the wrong variable.
			for (AptObject loop = stmt.getParent(); loop != null; loop = loop.getParent())
			{
				if (loop is AptLoopStatement)
				{
					if (indexVariableIsUsedIn(body, (AptLoopStatement) loop))
					{
						message(stmt, "AuditIVNU.1", null);
						return ;
					}
				}
			}
		}

        private static bool indexVariableIsUsedIn(AptStatement body, AptLoopStatement stmt)
        {
			// Collects every variable read anywhere in the body, nested statements included.
			ReferenceCollector refs = new ReferenceCollector();
			AptVisitor refCollector = new AptRecursiveVisitor(refs);
			body.visit(refCollector);
			AptStatement[] inits = stmt.Initializers;
			for (int i = 0; i < inits.Length; i++)
			{
				// Covers both "i = 0" initializers and declarations like "int i = 0"; other
				// initializer forms are ignored.
				if (inits[i] is AptExpressionStatement && ((AptExpressionStatement) inits[i]).Expression is AptAssignmentExpression)
				{
					AptExpression left = ((AptAssignmentExpression) ((AptExpressionStatement) inits[i]).Expression).LeftOperand;
					AptVariable index = left.ReferencedVariable;
					if (index != null && refs.variables.Contains(index))
					{
						return true;
					}
				}
				else if (inits[i] is AptDeclarationStatement)
				{
					AptDeclaration[] dec = ((AptDeclarationStatement) inits[i]).Declarations;
					for (int j = 0; j < dec.Length; j++)
					{
						if (dec[j] is AptVariable)
						{
							if (refs.variables.Contains(dec[j]))
							{
								return true;
							}
						}
					}
				}
			}
			return false;
		    }
		
			private class ReferenceCollector : AptVisitor
			{
				public Hashset variables = new Hashset();

				public override void visitVariableAccessExpression(AptVariableAccessExpression expr)
				{
					AptVariable var = expr.ReferencedVariable;
					if(var != null)
						variables.Add(var);
				}
			}
	}
}
