/*
 * Base expression node that adds a static type, an optional dataflow value domain, per-audit
 * domain objects and a parenthesis count to the position- and comment-caching node. Several
 * properties read the parent node or the flag mask instead of stored fields. LValue inspects how
 * the parent uses this node, and Used, Checked and PassedByRef test mask bits defined in
 * AptObjectImpl. Only the trailing comment is cached, as needBefore and needAfter decide.
 */
namespace com.elrevia.sapient.internals.apt
{
	using AptAssignmentExpression = com.elrevia.sapient.apt.AptAssignmentExpression;
	using AptComment = com.elrevia.sapient.apt.AptComment;
	using AptDeclaration = com.elrevia.sapient.apt.AptDeclaration;
	using AptExpression = com.elrevia.sapient.apt.AptExpression;
	using AptIntegralDomain = com.elrevia.sapient.dataflow.values.AptIntegralDomain;
	using AptMethod = com.elrevia.sapient.apt.AptMethod;
	using AptMethodCallExpression = com.elrevia.sapient.apt.AptMethodCallExpression;
	using AptObject = com.elrevia.sapient.apt.AptObject;
	using AptObjectDomain = com.elrevia.sapient.dataflow.values.AptObjectDomain;
	using AptRecordInitializerExpression = com.elrevia.sapient.apt.AptRecordInitializerExpression;
	using AptType = com.elrevia.sapient.apt.AptType;
	using AptValueDomain = com.elrevia.sapient.dataflow.values.AptValueDomain;
	using AptVariable = com.elrevia.sapient.apt.AptVariable;
	using AptVisitor = com.elrevia.sapient.apt.AptVisitor;
	using BadDomain = com.elrevia.sapient.internals.dataflow.values.BadDomain;
	using SafeArrayList = com.elrevia.sapient.util.SafeArrayList;

	public class AptExpressionImpl : AptObjectWithCachedComment, AptExpression
	{
		protected internal AptType type;
		/// <summary>
		/// asdList stays null until the first audit-specific domain is added. domain stays null
		/// until ValueDomain is assigned, and readers go through Domain.
		/// </summary>
		protected internal SafeArrayList asdList;
		protected internal AptValueDomain domain;
		protected internal int parenthesesLevel;

		public AptType Type
		{
			get
			{
				return type;
			}
		}

		public virtual AptType DeclaredType
		{
			get
			{
				return Type;
			}
		}

		public virtual AptType RuntimeType
		{
			get
			{
				// The front-end type from the domain replaces the static type only when the domain
				// is an object domain and yields a non-null type.
				if (domain is AptObjectDomain)
				{
					AptType t = ((AptObjectDomain)domain).frontEndType();
					if (t != null)
					{
						return t;
					}
				}
				return type;
			}
		}

		public virtual AptExpression ExpressionBeforeCast
		{
			get
			{
				return this;
			}
		}

		public virtual AptDeclaration ReferencedDeclaration
		{
			get
			{
				return null;
			}
		}

		public virtual AptVariable ReferencedVariable
		{
			get
			{
				return null;
			}
		}

		public virtual AptValueDomain Domain
		{
			get
			{
				// An unset domain is reported as BadDomain.getInstance() rather than null.
				return domain == null ? BadDomain.getInstance() : domain;
			}
		}

		public bool LValue
		{
			get
			{
				// Decided by the parent's kind. The node is an lvalue as the left operand of a
				// plain or compound assignment, as the operand of an increment or decrement, or as
				// an argument bound to an out or ref parameter. Any other parent, and a missing
				// parent, give false.
				if (parent != null)
				{
					switch (parent.Kind)
					{
						case com.elrevia.sapient.apt.AptObject_Fields.ASSIGNMENT_EXPRESSION:
						case com.elrevia.sapient.apt.AptObject_Fields.ASSIGNMENT_MUL_EXPRESSION:
						case com.elrevia.sapient.apt.AptObject_Fields.ASSIGNMENT_DIV_EXPRESSION:
						case com.elrevia.sapient.apt.AptObject_Fields.ASSIGNMENT_MOD_EXPRESSION:
						case com.elrevia.sapient.apt.AptObject_Fields.ASSIGNMENT_ADD_EXPRESSION:
						case com.elrevia.sapient.apt.AptObject_Fields.ASSIGNMENT_SUB_EXPRESSION:
						case com.elrevia.sapient.apt.AptObject_Fields.ASSIGNMENT_SL_EXPRESSION:
						case com.elrevia.sapient.apt.AptObject_Fields.ASSIGNMENT_SR_EXPRESSION:
						case com.elrevia.sapient.apt.AptObject_Fields.ASSIGNMENT_BSR_EXPRESSION:
						case com.elrevia.sapient.apt.AptObject_Fields.ASSIGNMENT_BAND_EXPRESSION:
						case com.elrevia.sapient.apt.AptObject_Fields.ASSIGNMENT_BXOR_EXPRESSION:
						case com.elrevia.sapient.apt.AptObject_Fields.ASSIGNMENT_BOR_EXPRESSION:
							// Uses identity (==), not the overridden Equals, so an expression that
							// merely compares equal to the left operand does not count.
							return (((AptAssignmentExpression)parent).LeftOperand == this);
						case com.elrevia.sapient.apt.AptObject_Fields.PRE_INC_EXPRESSION:
						case com.elrevia.sapient.apt.AptObject_Fields.PRE_DEC_EXPRESSION:
						case com.elrevia.sapient.apt.AptObject_Fields.POST_INC_EXPRESSION:
						case com.elrevia.sapient.apt.AptObject_Fields.POST_DEC_EXPRESSION:
							return true;
						case com.elrevia.sapient.apt.AptObject_Fields.CONSTRUCTOR_INVOCATION_EXPRESSION:
						case com.elrevia.sapient.apt.AptObject_Fields.METHOD_CALL_EXPRESSION:
							{
								AptMethodCallExpression parentMethodCall = (AptMethodCallExpression)parent;
								AptMethod method = parentMethodCall.Method;
								// Argument binding is checked only for a resolved callee in one of
								// the listed languages; otherwise the case ends in false.
								if (method != null && (method.Language == com.elrevia.sapient.apt.AptObject_Fields.CSHARP_LANGUAGE || method.Language == com.elrevia.sapient.apt.AptObject_Fields.VBNET_LANGUAGE || method.Language == com.elrevia.sapient.apt.AptObject_Fields.MSIL_LANGUAGE || method.Language == com.elrevia.sapient.apt.AptObject_Fields.DELPHI_LANGUAGE || method.Language == com.elrevia.sapient.apt.AptObject_Fields.CPP_LANGUAGE))
								{
									AptVariable[] parameters = method.getParameters();
									AptExpression[] arguments = parentMethodCall.getArguments();
									for (int i = 0; i < parameters.Length && i < arguments.Length; i++)
									{
										// Arguments are matched to parameters by index. Only
										// indices present in both arrays are compared.
										if (arguments[i] == this)
										{
											return parameters[i].OutParameter || parameters[i].RefParameter;
										}
									}
								}
								break;
							}
						case com.elrevia.sapient.apt.AptObject_Fields.ARRAY_CREATION_EXPRESSION:
							break;
						case com.elrevia.sapient.apt.AptObject_Fields.ARRAY_ACCESS_EXPRESSION:
							break;
					}
				}
				return false;
			}
		}

		public int AutoDereference
		{
			get
			{
				return LValue ? 0 : 1;
			}
		}

		public virtual AptExpression[] Operands
		{
			get
			{
				// Builds a fresh array on each call from the children that visitChildren reports
				// and that are expressions.
				SafeArrayList list = new SafeArrayList();
				visitChildren(new ClassAptVisitor(list));
				return (AptExpression[])list.toArray(new AptExpression[list.size()]);
			}
		}

		public virtual bool Constant
		{
			get
			{
				// Only two Delphi cases count as constant: a record initializer, and a call to a
				// resolved method named High or Low compared case-insensitively, for example
				// "high" or "LOW". Everything else returns false.
				if (Language == com.elrevia.sapient.apt.AptObject_Fields.DELPHI_LANGUAGE && this is AptRecordInitializerExpression)
				{
					return true;
				}
				if (Language == com.elrevia.sapient.apt.AptObject_Fields.DELPHI_LANGUAGE && this is AptMethodCallExpression)
				{
					AptMethodCallExpression expr = (AptMethodCallExpression)this;
					AptMethod method = expr.Method;
					if (method == null)
						return false;
					string methodName = method.Name;
					if (methodName.ToUpper().Equals("High".ToUpper()) || methodName.ToUpper().Equals("Low".ToUpper()))
						return true;
				}
				return false;
			}
		}

		public bool Used
		{
			get
			{
				return ((mask & USED) != 0);
			}
		}

		public bool Checked
		{
			get
			{
				return ((mask & CHECKED) != 0);
			}
		}

		public virtual AptValueDomain ValueDomain
		{
			set
			{
			  this.domain = value;
			}
		}

		public virtual bool hasSideEffect()
		{
		  return false;
		}

		public bool PassedByRef
		{
			get
			{
				return ((mask & (BY_REF | OUTPUT)) != 0);
			}
		}

		public AptComment CommentAfter
		{
			get
			{
				// With caching on, this returns the comment stored by setParent or copyInfo in
				// AptObjectWithCachedComment; otherwise the comment is read on each call.
				if (SourceAccessor.needCache())
				{
					return myCommentAfter;
				}
				else
				{
					return getComment(false);
				}
			}
		}

		public override void visit(AptVisitor visitor)
		{
			visitor.visitExpression(this);
		}

		public bool overflow()
		{
			AptValueDomain d = Domain;
			if (d != null)
			{
				AptIntegralDomain id = d.asIntegral();
				if (id != null)
				{
					// Only bit 0 of the out-of-bounds code signals overflow: 1 or 3 gives true,
					// while 0 or 2 gives false, as does a domain that is not integral.
					int oob = id.getOutOfBounds();
					if ((oob & 1) != 0)
					{
						return true;
					}
					else if (oob == 0)
					{
						return false;
					}
				}
			}
			return false;
		}

		public object getAuditSpecificDomain(System.Type cls)
		{
			if (asdList != null)
			{
				// Searches from the newest entry backwards and compares exact runtime types. The
				// most recently added domain of that class wins, and subclass instances never
				// match. The result is null when nothing matches or the list was never created.
				int i = asdList.size();
				while (--i >= 0)
				{
					object specificDomain = asdList.getItem(i);
					if (specificDomain.GetType() == cls)
					{
						return specificDomain;
					}
				}
			}
			return null;
		}

		public void addAuditSpecificDomain(object specificDomain)
		{
			if (asdList == null)
			{
				asdList = new SafeArrayList();
			}
			asdList.add(specificDomain);
		}

		public void setNumberOfParentheses(int parentheseLevel)
		{
			this.parenthesesLevel = parentheseLevel;
		}

		public void setTranslatedKind(int originalKind)
		{
			// Stored in the inherited originalKind field, which starts at -1 and is read back by
			// getTranslatedKind.
			this.originalKind = originalKind;
		}

		public int getNumberOfParentheses()
		{
			return this.parenthesesLevel;
		}

		private class ClassAptVisitor : AptVisitor
		{
			private SafeArrayList list;

			public ClassAptVisitor(SafeArrayList list)
			{
				this.list = list;
			}

			public override void visit(AptObject expr)
			{
				// Null and non-expression children are dropped, so Operands may hold fewer entries
				// than Children.
				if (expr != null && expr is AptExpression)
				{
					list.add(expr);
				}
			}
		}

		public AptExpressionImpl(int kind, object ast, AptType type) : base(kind, ast)
		{
			this.type = type;
		}

		/// <summary>
		/// Expressions cache no leading comment and always cache the trailing one, which
		/// CommentAfter relies on.
		/// </summary>
		protected internal override bool needBefore()
		{
			return false;
		}

		protected internal override bool needAfter()
		{
			return true;
		}
	}

}
