namespace com.elrevia.sapient.audit.plugin
{
	using System.Collections;
	using System.Text;
	using com.elrevia.sapient.apt;
	using com.elrevia.sapient.audit.impl;
	using com.elrevia.sapient.core.plugin.audit;
	
	/// <auditrule>
	///   <name>Executing non cached parametrized SQL query</name>
	///   <abbreviation>JDBC</abbreviation>
	///   <group>Design</group>
	///   <appliesto>Use of JDBC interfaces</appliesto>
	///   <category>Other</category>
	/// 
	///   <description>
	/// 	Statement which executes parameterized SQL query is not contained in a loop and is used several times
	/// 	(with different parameter values).
	///   </description>
	/// </auditrule>
	public class JDBC : AuditRuleImpl
	{
		public JDBC():base(EXPRESSION_GRP | DECLARATION_GRP)
		{
		}
		
		private Hashtable queryMap = new Hashtable();
		
		/// <summary>
		/// 	Builds the query text, replacing every non-literal part with '?'
		/// </summary>
		/// <param name="expr">expression representing SQL query</param>
		/// <param name="buf">buffer receiving the query text</param>
		private static void  getQueryString(AptExpression expr, StringBuilder buf)
		{
			
			// Only concatenation is flattened; any non-literal part, such as a variable, becomes
			// '?'. For "select * from t where id=" + id this gives "select * from t where id=?".
			if (expr.Kind == AptExpression_Fields.ADD)
			{
				AptBinaryExpression binexp = (AptBinaryExpression) expr;
				getQueryString(binexp.LeftOperand, buf);
				getQueryString(binexp.RightOperand, buf);
			}
			else if (expr.Kind == AptExpression_Fields.STRING_LITERAL)
			{
				buf.Append(((AptLiteralExpression) expr).StringValue);
			}
			else
			{
				buf.Append('?');
			}
		}
		
		/// <summary>
		/// 	Checks the model in the code.
		/// 
		/// </summary>
		/// <param name="model">Model which is being checked by this audit rule.</param>
		public override void  analyzeModel(AptModel model)
		{
			// Runs after all calls were collected; a query text seen at two or more places is
			// reported once, with each place attached to the first message.
			IEnumerator i = queryMap.Values.GetEnumerator();
			while (i.MoveNext())
			{
				ArrayList a = (ArrayList) i.Current;
				int length = a.Count;
				if (length > 1)
				{
					IAuditMessage subMessage = message((AptPosition) a[0], "AuditJDBC.2", null);
					for (int j = 1; j < length; j++)
					{
						message(subMessage, (AptPosition) a[j], "AuditJDBC.2", null);
					}
				}
			}
		}
		
		/// <summary>
		/// 	Checks the method call expression in the code.
		/// 
		/// </summary>
		/// <param name="call">MethodCall which is being checked by this audit rule.</param>
		public override void  visitMethodCallExpression(AptMethodCallExpression call)
		{
			AptMethod method = call.Method;
			if (method != null)
			{
				string fqn = method.QualifiedName;
				if (fqn != null && fqn.StartsWith("java.sql.Statement.execute"))
				{
					AptExpression[] args = call.getArguments();
					if (args.Length == 1)
					{
						AptExpression arg = args[0];
						// A single literal has no parameter part, so only concatenated queries are
						// considered.
						if (arg.Kind == AptExpression_Fields.ADD)
						{
							StringBuilder buf = new StringBuilder();
							getQueryString(arg, buf);
							string queryString = buf.ToString();

							int pos = queryString.IndexOf('?');
							bool match;
							// A query counts as parameterised when its first '?' comes after
							// "where", "values" or "set"; a '?' at position 0 or none at all never
							// counts. The keywords are matched case-sensitively.
							if (pos > 0)
							{
								int index = queryString.IndexOf("where");
								if (index < 0 || index >= pos)
								{
									index = queryString.IndexOf("values");
									if (index < 0 || index >= pos)
									{
										index = queryString.IndexOf("set");
										match = index < 0 || index >= pos;
									}
									else
										match = false;
								}
								else
									match = false;
							}
							else
								match = true;
							
							if (!match)
							{
								AptObject prev = call;
								AptObject ancestor;
								// A parameterised query inside any enclosing loop is reported at
								// once and not recorded for the repeat check.
								while ((ancestor = prev.getParent()) != null)
								{
									if (ancestor is AptLoopStatement)
									{
										message(call, "AuditJDBC.1", null);
										return ;
									}
									prev = ancestor;
								}
								// Queries are grouped by their text with '?' placeholders, so
								// calls differing only in values fall together.
								ArrayList l = (ArrayList) queryMap[queryString];
								if (l == null)
								{
									queryMap[queryString] = l = new ArrayList();
								}
								l.Add(call.Position);
							}
						}
					}
				}
			}
		}
	}
}
