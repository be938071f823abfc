namespace com.elrevia.sapient.audit.plugin
{
	using com.elrevia.sapient.apt;
	using com.elrevia.sapient.audit.impl;
	using com.elrevia.sapient.core;
	using com.elrevia.sapient.core.plugin.audit;
	
	/// <auditrule>
	///   <name>Index out of bounds</name>
	///   <abbreviation>IOB</abbreviation>
	///   <group>Implementation</group>
	///   <appliesto>Expressions</appliesto>
	///   <category>Array Index</category>
	/// 
	///   <description>
	/// 	Array index variable may be out of bounds when access array.
	///   </description>
	/// 
	///   <parameter name="level" type="Integer" default="1">
	/// 	Level of strictness. From level 1 on, an array access is reported when the array length
	/// 	and the index are checked in different enclosing loops.
	/// 	From level 2 on, an array access is also reported when its index is bounded by
	/// 	the length of another array.
	///   </parameter>
	///  <tutorial id="AuditIOB.tut"/>
	///   <tutorial id="InternalModelConstrArrayAccess.tut"/>
	/// </auditrule>
	public class IOB : AuditRuleImpl
	{
		public IOB():base(EXPRESSION_GRP)
		{
		}
		
		/// <summary>
		/// 	Command to continue
		/// </summary>
		private const int CONTINUE = 0;
		
		/// <summary>
		/// 	The 'stop' command
		/// </summary>
		private const int STOP = 1;
		
		/// <summary>
		/// 	The 'found array length' command
		/// </summary>
		private const int ARRAY_LENGTH_CHECKED = 2;
		
		/// <summary>
		/// 	The 'index checked' command
		/// </summary>
		private const int INDEX_CHECKED = 3;
		
		/// <summary>
		/// 	The level of correctness
		/// </summary>
		private int level;
		
		/// <summary>
		/// 	This method gets all audit rule parameters from their parameter registry and sets 
		/// 	them to appropriate fields in object.
		/// </summary>
		/// <param name="registry">Parameter registry containing all audit rule parameters.</param>
		public override void  setParameters(IParameterRegistry registry)
		{
			level = (int) registry.getIntegerValue("level", 1);
		}
		
		/// <summary>
		/// 	Checks an indirect expression in the code.
		/// </summary>
		/// <param name="expr">Expression which is being checked by this audit rule.</param>
		public override void  visitIndirectExpression(AptIndirectExpression expr)
		{
			// A pointer access written as a cast of an address-of is unwrapped so the base
			// compares equal to the array named in loop conditions.
			AptExpression baseExpr = getArrayExpression(expr.Pointer);
			AptExpression index = expr.Shift;
			if (index != null)
			{
				processArrayAccessExpression(expr, baseExpr, new AptExpression[]{index});
			}
		}
		
		/// <summary>
		/// 	Checks an array access expression in the code.
		/// </summary>
		/// <param name="aref">Expression which is being checked by this audit rule.</param>
		public override void  visitArrayAccessExpression(AptArrayAccessExpression aref)
		{
			AptExpression baseExpr = aref.Base;
			processArrayAccessExpression(aref, baseExpr, aref.Index);
		}
		
		/// <summary>
		/// 	Returns array expression referenced by given expression
		/// </summary>
		/// <param name="baseExpr">An expression referencing an array</param>
		private static AptExpression getArrayExpression(AptExpression baseExpr)
		{
			if (baseExpr.Kind == AptExpression_Fields.CAST)
			{
				AptExpression operand = ((AptCastExpression) baseExpr).Operand;
				if (operand.Kind == AptExpression_Fields.ADDRESS_OF)
				{
					return ((AptAddressOfExpression) operand).Reference;
				}
			}
			return baseExpr;
		}
		
		/// <summary>
		/// 	Processes any expression causing array access
		/// </summary>
		/// <param name="aref">An expression causing array access</param>
		/// <param name="baseExpr">The accessed array</param>
		/// <param name="indexes">Array of indexes</param>
		private void  processArrayAccessExpression(AptExpression aref, AptExpression baseExpr, AptExpression[] indexes)
		{
			// An address-of base is reduced to the referenced array; with no referenced array
			// there is nothing to compare against, so the access is skipped.
			if (baseExpr.Kind == AptExpression_Fields.ADDRESS_OF)
			{
				baseExpr = ((AptAddressOfExpression) baseExpr).Reference;
				if (baseExpr == null)
				{
					return ;
				}
			}

			// Each index of a multi-dimensional access is checked separately, and its position i
			// selects which length expression may bound it.
			for (int i = 0; i < indexes.Length; i++)
			{
				AptExpression index = indexes[i];
				AptObject ancestor = aref;
				AptObject prev = null;
				AptExpression cond = null;
				bool indexChecked = false;
				// Walks outward through enclosing nodes; a loop counts only when the previous node
				// was its body, so conditions and initializers of a loop do not count as enclosing
				// the access.
				while ((ancestor = ancestor.getParent()) != null)
				{
					if (ancestor is AptLoopStatement && ((AptLoopStatement) ancestor).getBody() == prev)
					{
						AptExpression checkedCond = ((AptLoopStatement) ancestor).Condition;
						if (checkedCond != null)
						{
							switch (checkArrayAccess(baseExpr, index, checkedCond, i))
							{
								
								case CONTINUE: 
									break;
								
								case STOP: 
									// STOP ends the whole access, not just this index: either the
									// index is proven bounded by this array or a message was
									// already given.
									return ;
								
								case ARRAY_LENGTH_CHECKED: 
									cond = checkedCond;
									break;
								
								case INDEX_CHECKED:
									indexChecked = true;
									break;
								
							}
						}
					}
					prev = ancestor;
				}


				// Reported only when the index is tested in one enclosing loop and this array's
				// length in a different one, so neither condition alone bounds the access.
				if (cond != null && indexChecked)
				{
					if (level >= 1)
					{
						IAuditMessage subMessage = message(index, "AuditIOB.1", null);
						if (subMessage != null)
						{
							message(subMessage, cond, "AuditIOB.4", null);
						}
					}
				}
			}
		}
		
		/// <summary>
		/// 	Returns node corresponding to the array length field access in given expression
		/// 
		/// </summary>
		/// <param name="expr">An expression evaluating value of array length</param>
		/// <param name="i">The number of multiple index this length corresponds to</param>
		private AptExpression lengthOfArray(AptExpression expr, int i)
		{
			// Returns the array whose length the expression reads, or null when the expression is
			// not recognised as a length of index position i.
			AptType type;
			if (expr.Kind == AptExpression_Fields.FIELD_ACCESS)
			{
				if (expr is AptArrayAccessExpression)
				{
					// For an access like a[x].length, the number of indexes must equal i, so
					// a[x].length only bounds the second index.
					if (((AptArrayAccessExpression) expr).Index.Length != i)
					{
						return null;
					}
				}
				else if (i != 0)
				{
					return null;
				}
				if (expr.Language == AptExpression_Fields.LANGUAGE_C_CPP)
				{
					type = expr.Type.ElementType;
					if (type != null && type.Kind != AptType_Fields.POINTER && type.Kind != AptType_Fields.ARRAY)
					{
						// ignore cases where array length is accessed through some structure field like 'str.length'
						message(expr, "AuditIOB.5", null);
						// A length reached through a non-array field in C or C++ is reported as
						// unusual and never treated as an array length.
						return null;
					}
				}
				return ((AptAccessExpression) expr).Reference;
			}
			else
			{
				if (expr is AptBinaryExpression)
				{
					AptBinaryExpression binexp = (AptBinaryExpression) expr;
					AptExpression lo = binexp.LeftOperand;
					AptExpression ro = binexp.RightOperand;
					if (expr.Language == AptExpression_Fields.LANGUAGE_C_CPP)
					{
						type = expr.Type.ElementType;
						// A MIN of two lengths is attributed to its left operand only.
						if (binexp.Kind == AptExpression_Fields.MIN && lo.Kind == AptExpression_Fields.FIELD_ACCESS && ro.Kind == AptExpression_Fields.FIELD_ACCESS)
						{
							return ((AptAccessExpression) lo).Reference;
						}
						else if (type != null && type.Kind != AptType_Fields.POINTER && type.Kind != AptType_Fields.ARRAY)
						{
							message(expr, "AuditIOB.5", null);
						}
					}
					// A binary expression counts only when exactly one side is a length, as in
					// "a.length - 1"; two lengths are ambiguous and give null.
					if (lo.Kind == AptExpression_Fields.FIELD_ACCESS && ro.Kind != AptExpression_Fields.FIELD_ACCESS)
					{
						return ((AptAccessExpression) lo).Reference;
					}
					else if (ro.Kind == AptExpression_Fields.FIELD_ACCESS && lo.Kind != AptExpression_Fields.FIELD_ACCESS)
					{
						return ((AptAccessExpression) ro).Reference;
					}
				}
			}
			return null;
		}
		
		/// <summary>
		/// 	Skips increment of the index variable
		/// </summary>
		private AptExpression skipIndexIncrement(AptExpression index)
		{
			// "i++ < n" and "i < n" both test the same variable, so the increment is removed
			// before comparing with the index.
			switch (index.Kind)
			{
				
				case AptExpression_Fields.POSTFIX_DECREMENT: 
				case AptExpression_Fields.POSTFIX_INCREMENT: 
				case AptExpression_Fields.PREFIX_DECREMENT: 
				case AptExpression_Fields.PREFIX_INCREMENT: 
					index = ((AptUnaryExpression) index).Operand;
					break;
				
			}
			return index;
		}
		
		/// <summary>
		/// 	The basic method, on which entire algorithm of IOB audit rule is based
		/// 
		/// </summary>
		/// <returns> STOP if further processing is not desired,
		///         CONTINUE if we need to process next enclosing statement,
		///         ARRAY_LENGTH_CHECKED if we found array length field,
		///         INDEX_CHECKED if we found index increment</returns>
		/// <param name="baseExpr">Array which is accessed by aref, null if we are checking statements preceding aref</param>
		/// <param name="index">Index expression in aref, null if we are checking statement preceding aref</param>
		/// <param name="cond">Condition of the enclosing loop statement</param>
		/// <param name="i">The number of index currently being processed by this method.</param>
		private int checkArrayAccess(AptExpression baseExpr, AptExpression index, AptExpression cond, int i)
		{
			// Only conditions of the form "index op bound" or "index++ op bound" are understood;
			// anything else lets the walk go on outward.
			if (cond is AptBinaryExpression)
			{
				AptBinaryExpression binexp = (AptBinaryExpression) cond;
				AptExpression left = binexp.LeftOperand.ExpressionBeforeCast;
				AptExpression right = binexp.RightOperand.ExpressionBeforeCast;
				if (left.Equals(skipIndexIncrement(index)))
				{
					AptExpression len = lengthOfArray(right, i);
					if (len != null)
					{
						switch (binexp.Kind)
						{
							
							case AptExpression_Fields.LT: 
							case AptExpression_Fields.NE: 
                                // The index is bounded by this very array's length, so the access
                                // is fine and the walk stops.
                                if (len.Equals(baseExpr))
                                    return STOP;
                                
								// At level 2 an index bounded by another array's length is
								// reported, since that array may be longer.
								if (level >= 2)
								{
									IAuditMessage subMessage = message(index, "AuditIOB.1", null);
									if (subMessage != null)
									{
										message(subMessage, cond, "AuditIOB.2", null);
									}
									return STOP;
								}
								break;
							
							case AptExpression_Fields.LE: 
								// In C# and Java "i <= length" is left to the runtime bound check;
								// in other languages it is flagged as reaching one past the end.
								if (cond.Language == AptExpression_Fields.LANGUAGE_CSHARP || cond.Language == AptExpression_Fields.LANGUAGE_JAVA)
									break;
								message(cond, "AuditIOB.3", null);
								return STOP;
							
							case AptExpression_Fields.GE: 
							case AptExpression_Fields.GT: 
							case AptExpression_Fields.EQ: 
								message(cond, "AuditIOB.3", null);
								return STOP;
							
						}
					}
					// The index appears in the condition even if no usable length was found, which
					// marks it as checked for the different-loop test.
					return INDEX_CHECKED;
				}
				else if (left is AptUnaryExpression)
				{
					AptUnaryExpression unexp = (AptUnaryExpression) left;
					if (unexp.Operand.Equals(index))
					{
						int unexpKind = unexp.Kind;
						if (unexpKind == AptExpression_Fields.POSTFIX_INCREMENT || unexpKind == AptExpression_Fields.PREFIX_INCREMENT)
						{
							AptExpression len = lengthOfArray(right, i);
							if (len != null)
							{
								switch (binexp.Kind)
								{
									
									case AptExpression_Fields.LT: 
									case AptExpression_Fields.NE: 
										// "++i < n" compares the value already used as index; "i++
										// < n" lets the body see i equal to n, so only the prefix
										// form is accepted.
										if (unexpKind == AptExpression_Fields.PREFIX_INCREMENT)
										{
											if (len.Equals(baseExpr))
												return STOP;
											if (level >= 2)
											{
												IAuditMessage subMessage = message(index, "AuditIOB.1", null);
												if (subMessage != null)
												{
													message(subMessage, cond, "AuditIOB.2", null);
												}
												return STOP;
											}
											break;
										}
										message(cond, "AuditIOB.3", null);
										return STOP;
									
									case AptExpression_Fields.GE: 
									case AptExpression_Fields.GT: 
									case AptExpression_Fields.LE: 
									case AptExpression_Fields.EQ: 
										message(cond, "AuditIOB.3", null);
										return STOP;
								}
							}
						}
						else if (unexpKind == AptExpression_Fields.PREFIX_DECREMENT || unexpKind == AptExpression_Fields.POSTFIX_DECREMENT)
						{
							// A count-down loop is judged only when compared to literal 0: "i-- >
							// 0" and "--i >= 0" leave the index in range, other forms are
							// reported.
							if (right.Kind == AptExpression_Fields.INTEGER_LITERAL)
							{
								if (((AptLiteralExpression) right).IntValue == 0)
								{
									switch (binexp.Kind)
									{
										
										case AptExpression_Fields.GE: 
											if (unexpKind != AptExpression_Fields.PREFIX_DECREMENT)
											{
												message(cond, "AuditIOB.3", null);
												return STOP;
											}
											
											break;
										
										case AptExpression_Fields.GT: 
										case AptExpression_Fields.NE: 
											if (unexpKind == AptExpression_Fields.POSTFIX_DECREMENT)
											{
												break;
											}
											message(cond, "AuditIOB.3", null);
											return STOP;
										
										case AptExpression_Fields.LT: 
										case AptExpression_Fields.LE: 
										case AptExpression_Fields.EQ: 
											message(cond, "AuditIOB.3", null);
											return STOP;
										}
									}
								}
							}
						return INDEX_CHECKED;
					}
				}
				else
				{
					// A condition that does not mention the index may still bound this array's
					// length, which is recorded for the different-loop test.
					AptExpression len = lengthOfArray(right, i);
					if (len != null && len.Equals(baseExpr))
					{
						return ARRAY_LENGTH_CHECKED;
					}
				}
			}
			return CONTINUE;
		}
	}
}
