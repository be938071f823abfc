// Stand-in for the host IDE's node helper (Elrevia.Studio.Delphi.NodesHelper): reads nodes and symbols
// of the Elrevia.Delphi tree for the STAPI view. The parser stand-in skips statement bodies and knows
// no compiled units, so body walks find no statements and compiled-unit queries find nothing.
using System;
using System.Collections;
using Elrevia.Delphi;
using Elrevia.Studio.Delphi.STAPI;

namespace Elrevia.Studio.Delphi
{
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

		public string GetNodeType(IDelphiNode node)
		{
			Node n = node as Node;
			if (n == null || n.type == null)
				return null;
			return n.type.Name;
		}

		public IDelphiSymbol SymbolFromNode(IDelphiNode node)
		{
			Node n = node as Node;
			return n == null ? null : n.symbol;
		}

		public object ConvertExpressionNode(IDelphiNode node, IDelphiExpressionFactory factory, object data)
		{
			return null;
		}

		public object ConvertStatementNode(IDelphiNode node, IDelphiStatementFactory factory, object data)
		{
			return null;
		}

		public void EnumerateCompoundStatement(IDelphiNode node, DelphiNodesVisitor visitor)
		{
		}

		public void EnumerateNestedStatements(IDelphiNode node, DelphiNodesVisitor visitor)
		{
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

		public void EnumerateCatchClauses(IDelphiNode node, DelphiCatchVisitor visitor)
		{
		}

		public void GetCaseSelector(IDelphiNode node, out IEnumerable caseExpressions, out IDelphiNode statements)
		{
			caseExpressions = new ArrayList();
			statements = null;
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

		public IEnumerable EnumerateAggregateChilds(IDelphiSymType type)
		{
			return null;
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
			return DelphiTypeForm.dtfAny;
		}

		public IDelphiSymType GetInteger()
		{
			return new SymType(SymKind.Type, "Integer");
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

		/// <summary>Compiled units known to the compiler, by qualified name; the stand-in has none.</summary>
		public Hashtable GetUnitList()
		{
			return new Hashtable();
		}
	}
}
