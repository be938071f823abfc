// Stand-in for the host IDE's node helper (Elrevia.Studio.Delphi.NodesHelper): reads nodes and symbols
// of the Elrevia.Delphi tree for the STAPI view, and hands the statements and expressions of a body to
// the caller's factories. The only compiled unit is the stand-in's System unit (its types, no members).
using System;
using System.Collections;
using Elrevia.Delphi;
using Elrevia.Studio.Delphi.STAPI;

namespace Elrevia.Studio.Delphi
{
	[System.Serializable]
	public class NodesHelper : INodeHelper
	{
		/// <summary>Type name text of a symbol's type, as written in the declaration.</summary>
		public static string convertType(SymType type, bool qualified)
		{
			if (type == null)
				return String.Empty;
			return qualified ? type.FullName : type.Name;
		}

		public DelphiNodeKind GetNodeKind(IDelphiNode node)
		{
			Node n = node as Node;
			if (n == null)
				return DelphiNodeKind.Unknown;
			switch (n.kind)
			{
				case Node.Kind.Unresolved: return DelphiNodeKind.NodeId;
				case Node.Kind.Dot: return DelphiNodeKind.NodeDot;
				case Node.Kind.CastOrCall: return DelphiNodeKind.NodeCall;
				case Node.Kind.Index: return DelphiNodeKind.NodeIndex;
				case Node.Kind.Deref: return DelphiNodeKind.NodeDeref;
				case Node.Kind.Inherited: return DelphiNodeKind.NodeInherited;
				case Node.Kind.Assign: return DelphiNodeKind.NodeAsn;
				case Node.Kind.Not: return DelphiNodeKind.NodeNot;
				case Node.Kind.Add: return DelphiNodeKind.NodePlus;
				case Node.Kind.Subtract: return DelphiNodeKind.NodeMinus;
				case Node.Kind.Multiply: return DelphiNodeKind.NodeMul;
				case Node.Kind.Divide: return DelphiNodeKind.NodeFdiv;
				case Node.Kind.Div: return DelphiNodeKind.NodeDiv;
				case Node.Kind.Mod: return DelphiNodeKind.NodeMod;
				case Node.Kind.And: return DelphiNodeKind.NodeAnd;
				case Node.Kind.Or: return DelphiNodeKind.NodeOr;
				case Node.Kind.EQ: return DelphiNodeKind.NodeEqual;
				case Node.Kind.NE: return DelphiNodeKind.NodeNe;
				case Node.Kind.GT: return DelphiNodeKind.NodeGt;
				case Node.Kind.GE: return DelphiNodeKind.NodeGe;
				case Node.Kind.LT: return DelphiNodeKind.NodeLt;
				case Node.Kind.LE: return DelphiNodeKind.NodeLe;
				case Node.Kind.Literal:
					{
						Literal l = (Literal)n;
						if (l.type == Literal.Type.Real)
							return DelphiNodeKind.NodeFLit;
						if (l.type == Literal.Type.String || l.type == Literal.Type.Char)
							return DelphiNodeKind.NodeSLit;
						return DelphiNodeKind.NodeILit;
					}
			}
			return DelphiNodeKind.Unknown;
		}

		public int GetStartLoc(IDelphiNode node)
		{
			Node n = node as Node;
			return n == null ? -1 : n.startLoc;
		}

		public int GetEndLoc(IDelphiNode node)
		{
			Node n = node as Node;
			return n == null ? -1 : n.endLoc;
		}

		public string GetNodeText(IDelphiNode node)
		{
			return Node.NameOf(node as Node);
		}

		/// <summary>The name of a node's type; a type name's type is the type it names.</summary>
		public string GetNodeType(IDelphiNode node)
		{
			Node n = node as Node;
			if (n != null && n.type == null && n.symbol != null && n.symbol.Kind == SymKind.Type)
				return n.symbol.Name;
			if (n == null || n.type == null)
				return null;
			return n.type.Name;
		}

		public IDelphiSymbol SymbolFromNode(IDelphiNode node)
		{
			Node n = node as Node;
			return n == null ? null : n.symbol;
		}

		/// <summary>
		/// The caller's expression for an expression node (or the expression of an expression
		/// statement); null for a node that is no expression.
		/// </summary>
		public object ConvertExpressionNode(IDelphiNode node, IDelphiExpressionFactory factory, object data)
		{
			return ConvertExpressionNode(node, factory, data, false);
		}

		/// <summary>called: the node is the routine of a call already (a statement's, or one with arguments).</summary>
		object ConvertExpressionNode(IDelphiNode node, IDelphiExpressionFactory factory, object data, bool called)
		{
			Node n = node as Node;
			// a property's accessor name is converted as its deep node, bound to the field or method it names
			if (n is Unresolved && n.symbol != null && n.symbol.Kind == SymKind.identifier_ && n.symbol.Data is Node)
				n = (Node)n.symbol.Data;
			if (n == null)
				return null;
			Special st = n as Special;
			if (st != null && st.kind == Node.Kind.Statement)
			{
				Node e = st.expression;
				// A statement is an assignment or a call: a routine named alone is called without arguments.
				if (e != null && e.kind != Node.Kind.Assign && e.kind != Node.Kind.CastOrCall && e.kind != Node.Kind.Inherited)
					return factory.CreateFunctionCallExpression(e, ConvertExpressionNode(e, factory, data, true), null, data);
				return ConvertExpressionNode(e, factory, data);
			}
			// A constructor named after its class makes an object (TLedger.Create(ANote), TLedger.Create).
			BinaryOp op = n as BinaryOp;
			Node access = n.kind == Node.Kind.CastOrCall ? op.left : called ? null : n;
			if (Constructs(access))
			{
				((Unresolved)((BinaryOp)access).right).context = access;
				return factory.CreateObjectCreationExpression(n, access, ((BinaryOp)access).left, ((BinaryOp)access).right, access == n ? null : op.right, data);
			}
			// So is a routine named without parentheses inside an expression (if FStock.Available then); a
			// member after a dot is called with its access, not apart from it, and a name assigned to or
			// after @ is no call (Total := 5, Sort(@Compare)).
			Node named = n.kind == Node.Kind.Dot ? ((BinaryOp)n).right : n;
			Node.Kind? by = named is Unresolved && ((Unresolved)named).context != null ? ((Unresolved)named).context.kind : (Node.Kind?)null;
			if (!called && (n.kind == Node.Kind.Dot ? by != Node.Kind.Assign && by != Node.Kind.AddressOf : by == null) && GetSymbolKind(named.symbol) == DelphiSymbolKind.Procedure)
				return factory.CreateFunctionCallExpression(n, ConvertExpressionNode(n, factory, data, true), null, data);
			switch (n.kind)
			{
				case Node.Kind.Assign:
					Refers(op.left, n);
					return factory.CreateExpressionAssign(n, op.left, op.right, data);
				case Node.Kind.Literal:
					return factory.CreateExpressionLiteral(n, ((Literal)n).value, data);
				case Node.Kind.Unresolved:
					{
						string name = ((Unresolved)n).name;
						if (String.Compare(name, "True", true) == 0 || String.Compare(name, "False", true) == 0)
							return factory.CreateExpressionLiteralBool(n, String.Compare(name, "True", true) == 0, data);
						if (String.Compare(name, "Self", true) == 0)
							return factory.CreateExpressionReferenceThis(n, data);
						if (String.Compare(name, "Result", true) == 0)
							return factory.createExpressionReferenceVarResult(n, name, data);
						if (GetSymbolKind(n.symbol) == DelphiSymbolKind.Parameter)
							return factory.CreateExpressionReferenceArgument(n, name, data);
						return factory.createExpressionReferenceVar(n, name, data);
					}
				case Node.Kind.Dot:
					// the member's context is its access (unless assigned to or after @)
					if (op.right is Unresolved && by == null)
						((Unresolved)op.right).context = n;
					return factory.CreateMemberAccessExpression(n, op.left, op.right, Node.NameOf(op.right), data);
				case Node.Kind.CastOrCall:
					return factory.CreateFunctionCallExpression(n, ConvertExpressionNode(op.left, factory, data, true), op.right, data);
				case Node.Kind.Index:
					return factory.CreateExpressionIndexer(n, op.left, op.right, false, data);
				case Node.Kind.Paren:
					return factory.CreateExpressionParenthesis(n, op.left, data);
				case Node.Kind.Inherited:
					return factory.CreateExpressionInheritedFunctionCall(n, op.left, data);
				case Node.Kind.SubRange:
					return factory.CreateRangeExpression(n, op.left, op.right, data);
				case Node.Kind.SetOrArray:
					{
						ArrayList items = new ArrayList();
						EnumerateCommaSeparatedNodesLR(((SetOrArrayNode)n).elements, delegate(IDelphiNode item) { items.Add(item); });
						return factory.CreateExpressionSetOrArray(n, items, data);
					}
				case Node.Kind.AddressOf:
					Refers(op.left, n);
					return factory.CreateExpressionUnary(n, GetNodeKind(n), op.left, data);
				case Node.Kind.Not:
				case Node.Kind.NegativeOf:
				case Node.Kind.PositiveOf:
				case Node.Kind.Deref:
					return factory.CreateExpressionUnary(n, GetNodeKind(n), op.left, data);
				case Node.Kind.Add:
				case Node.Kind.Subtract:
				case Node.Kind.Multiply:
				case Node.Kind.Divide:
				case Node.Kind.Div:
				case Node.Kind.Mod:
				case Node.Kind.And:
				case Node.Kind.Or:
				case Node.Kind.Xor:
				case Node.Kind.Shl:
				case Node.Kind.Shr:
				case Node.Kind.EQ:
				case Node.Kind.NE:
				case Node.Kind.LT:
				case Node.Kind.LE:
				case Node.Kind.GT:
				case Node.Kind.GE:
				case Node.Kind.In:
				case Node.Kind.Is:
				case Node.Kind.As:
					return factory.CreateExpressionBinaryOperator(n, op.left, op.right, data);
			}
			return null;
		}

		/// <summary>A constructor of a class named after the class (TLedger.Create, Shops.TLedger.Create).</summary>
		static bool Constructs(Node access)
		{
			BinaryOp dot = access != null && access.kind == Node.Kind.Dot ? (BinaryOp)access : null;
			Node type = dot == null ? null : dot.left.kind == Node.Kind.Dot ? ((BinaryOp)dot.left).right : dot.left;
			return type != null && type.symbol != null && type.symbol.Kind == SymKind.Type && dot.right is Unresolved
				&& dot.right.symbol != null && dot.right.symbol.Kind == SymKind.Constructor;
		}

		/// <summary>The name (or member after a dot) assigned to or taken the address of is referred to by that node, not called.</summary>
		static void Refers(Node target, Node by)
		{
			Node named = target != null && target.kind == Node.Kind.Dot ? ((BinaryOp)target).right : target;
			if (named is Unresolved)
				((Unresolved)named).context = by;
		}

		/// <summary>The caller's statement for a statement node; labels in front of it are handed on with it.</summary>
		public object ConvertStatementNode(IDelphiNode node, IDelphiStatementFactory factory, object data)
		{
			Node n = node as Node;
			ArrayList labels = null;
			while (n is Labeled)
			{
				if (labels == null)
					labels = new ArrayList();
				labels.Add(((Labeled)n).label);
				n = ((Labeled)n).statement;
			}
			if (n == null)
				return null;
			switch (n.kind)
			{
				case Node.Kind.Compound:
				case Node.Kind.StatementList:
				case Node.Kind.AsmCompound:
					return factory.CreateStatementCompound(labels, n, n, data);
				case Node.Kind.If:
					{
						If s = (If)n;
						return factory.CreateStatementIf(labels, n, s.expression, s.thenPart, s.elsePart, data);
					}
				case Node.Kind.While:
					return factory.CreateStatementIterationWhile(labels, n, ((While)n).expression, ((While)n).statement, data);
				case Node.Kind.Repeat:
					return factory.CreateStatementIterationRepeat(labels, n, ((Repeat)n).expression, ((Repeat)n).statementList, data);
				case Node.Kind.For:
					{
						For f = (For)n;
						if (f.forKind == For.ForKind.In)
							return factory.CreateStatementIterationForIn(labels, n, f.forSymbol, f.inExpression, f.statement, data);
						if (f.forKind == For.ForKind.DownTo)
							return factory.CreateStatementIterationForDownto(labels, n, f.forSymbol, f.initializer, f.terminator, f.statement, data);
						return factory.CreateStatementIterationForTo(labels, n, f.forSymbol, f.initializer, f.terminator, f.statement, data);
					}
				case Node.Kind.Case:
					{
						CaseStatement c = (CaseStatement)n;
						IEnumerable selectors = c.caseSelectors == null ? (IEnumerable)new ArrayList() : c.caseSelectors;
						return factory.CreateStatementCase(labels, n, c.expression, selectors, c.elseStatementList, data);
					}
				case Node.Kind.With:
					return factory.CreateStatementWith(labels, n, ((With)n).expressionList, ((With)n).statement, data);
				case Node.Kind.Try:
					return factory.CreateStatementTry(labels, n, ((Try)n).statements, ((Try)n).finallyStatements, data);
				case Node.Kind.Raise:
					return factory.CreateStatementThrow(labels, n, ((Raise)n).expression, data);
				case Node.Kind.Goto:
					return factory.CreateStatementGoto(labels, n, Node.NameOf(((Goto)n).label), data);
				case Node.Kind.Statement:
					{
						// Break, Continue and Exit are routines of the System unit that change the flow.
						Node e = ((Special)n).expression;
						Node called = e != null && e.kind == Node.Kind.CastOrCall ? ((BinaryOp)e).left : e;
						string name = called is Unresolved ? ((Unresolved)called).name : null;
						if (String.Compare(name, "Break", true) == 0 || String.Compare(name, "Continue", true) == 0)
							return factory.CreateStatementFlow(String.Compare(name, "Break", true) == 0, labels, n, data);
						if (String.Compare(name, "Exit", true) == 0)
							return factory.CreateStatementReturn(labels, n, data);
						return factory.CreateStatementExpression(labels, n, data);
					}
			}
			return null;
		}

		/// <summary>The statements of a compound statement or statement list, in order.</summary>
		public void EnumerateCompoundStatement(IDelphiNode node, DelphiNodesVisitor visitor)
		{
			Statement first = node is CompoundStatement ? ((CompoundStatement)node).statementList : node as Statement;
			for (Statement s = first; s != null; s = s.next)
				visitor(s);
		}

		/// <summary>The statements nested in a statement list (a case statement's else part).</summary>
		public void EnumerateNestedStatements(IDelphiNode node, DelphiNodesVisitor visitor)
		{
			EnumerateCompoundStatement(node, visitor);
		}

		/// <summary>Items of a comma list, left to right.</summary>
		public void EnumerateCommaSeparatedNodesLR(IDelphiNode node, DelphiNodesVisitor visitor)
		{
			Node n = node as Node;
			if (n == null)
				return;
			if (n.kind == Node.Kind.Comma)
			{
				EnumerateCommaSeparatedNodesLR(((BinaryOp)n).left, visitor);
				EnumerateCommaSeparatedNodesLR(((BinaryOp)n).right, visitor);
			}
			else
				visitor(n);
		}

		/// <summary>
		/// The handlers of a try-except: each "on [Name:] Type do" with its statement, or the except
		/// part's statements as one handler.
		/// </summary>
		public void EnumerateCatchClauses(IDelphiNode node, DelphiCatchVisitor visitor)
		{
			Try t = node as Try;
			if (t == null || t.exceptClause == null)
				return;
			foreach (Node clause in t.exceptClause)
			{
				OnStatement on = clause as OnStatement;
				if (on == null)
					visitor(clause, null, null, null, null, clause);
				else
					visitor(on, Node.NameOf(on.declaration.name), on.declaration.name, on.declaration.typeName, on.declaration, on.statement);
			}
		}

		/// <summary>The labels and the statement of a case selector.</summary>
		public void GetCaseSelector(IDelphiNode node, out IEnumerable caseExpressions, out IDelphiNode statements)
		{
			CaseSelector selector = node as CaseSelector;
			caseExpressions = selector == null || selector.labels == null ? (IEnumerable)new ArrayList() : selector.labels;
			statements = selector == null ? null : selector.statement;
		}

		public string GetSymbolFullName(IDelphiSymbol symbol)
		{
			Symbol s = symbol as Symbol;
			return s == null ? null : s.FullName;
		}

		public DelphiSymbolKind GetSymbolKind(IDelphiSymbol symbol)
		{
			Symbol s = symbol as Symbol;
			if (s == null)
				return DelphiSymbolKind.Unknown;
			switch (s.Kind)
			{
				case SymKind.Type:
				case SymKind.NestedType:
				case SymKind.GenericType:
					return DelphiSymbolKind.Type;
				case SymKind.Variable:
				case SymKind.ThreadVariable:
				case SymKind.Field:
				case SymKind.Constant:
				case SymKind.TypedConstant:
					return DelphiSymbolKind.Variable;
				case SymKind.ValueParameter:
				case SymKind.VariableParameter:
				case SymKind.ConstParameter:
				case SymKind.OutVariableParameter:
					return DelphiSymbolKind.Parameter;
				case SymKind.Procedure:
				case SymKind.Function:
				case SymKind.Method:
				case SymKind.Constructor:
				case SymKind.Destructor:
					return DelphiSymbolKind.Procedure;
			}
			return DelphiSymbolKind.Unknown;
		}

		public string GetSymbolSignature(IDelphiSymbol symbol)
		{
			Symbol s = symbol as Symbol;
			if (s == null)
				return null;
			return s.SymType == null ? s.Name : s.Name + ": " + s.SymType.Name;
		}

		/// <summary>The symbols of a compiled unit (the System unit's types); the stand-in lists no members of its types.</summary>
		public IEnumerable EnumerateAggregateChilds(IDelphiSymType type)
		{
			return type == SystemUnit.Unit ? SystemUnit.Types : null;
		}

		public IEnumerable GetInheritances(IDelphiSymType type)
		{
			return new ArrayList();
		}

		public string GetTypeString(IDelphiSymType type)
		{
			SymType t = type as SymType;
			return t == null ? null : t.Name;
		}

		public DelphiTypeForm GetTypeForm(IDelphiSymType type)
		{
			SymType t = type as SymType;
			switch (t == null ? TypeForm.Unknown : t.Form)
			{
				case TypeForm.ObjectType: return DelphiTypeForm.dtfClass;
				case TypeForm.RecordType:
				case TypeForm.Char: return DelphiTypeForm.dtfRecord;	// the System unit's value types, as records
				case TypeForm.EnumType: return DelphiTypeForm.dtfEnumeration;
				case TypeForm.PointerType: return DelphiTypeForm.tfPointer;
				case TypeForm.ArrayType: return DelphiTypeForm.tfArray;
			}
			return DelphiTypeForm.dtfAny;
		}

		public IDelphiSymType GetInteger()
		{
			return SystemUnit.Type("Integer");
		}

		public void GetCompilerSymbolInfo(IDelphiSymbol symbol, out IDelphiSymType type, out string name, out DelphiSymbolKind kind, out DelphiTypeForm form)
		{
			Symbol s = symbol as Symbol;
			type = s == null ? null : s.SymType;
			name = s == null ? null : s.Name;
			kind = GetSymbolKind(symbol);
			form = GetTypeForm(type);
		}

		public void GetMethodInfo(IDelphiSymType method, out IEnumerable parameters, out IDelphiSymType returnType)
		{
			parameters = null;
			returnType = null;
		}

		public void GetParameterInfo(IDelphiSymbol parameter, out string name, out IDelphiSymType type, out DelphiSymFlags flags)
		{
			Symbol s = parameter as Symbol;
			name = s == null ? null : s.Name;
			type = s == null ? null : s.SymType;
			flags = DelphiSymFlags.None;
			if (s != null && s.Kind == SymKind.VariableParameter)
				flags = DelphiSymFlags.Var;
			else if (s != null && s.Kind == SymKind.OutVariableParameter)
				flags = DelphiSymFlags.Out;
		}

		public void GetPropertyInfo(IDelphiSymbol property, out bool canRead, out bool canWrite)
		{
			canRead = canWrite = false;
		}

		/// <summary>Compiled units known to the compiler, by qualified name: the stand-in's System unit.</summary>
		public Hashtable GetUnitList()
		{
			Hashtable units = new Hashtable();
			units[SystemUnit.Unit.Name] = SystemUnit.Unit;
			return units;
		}
	}
}
