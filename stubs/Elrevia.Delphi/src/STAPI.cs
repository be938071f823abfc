// Stand-in for the host IDE's Delphi syntax-tree API (Elrevia.Studio.Delphi.STAPI): the parse manager
// a project serves, and the node/symbol view of the Elrevia.Delphi tree the code uses for bodies and
// compiled units.
using System;
using System.Collections;

namespace Elrevia.Studio.Delphi.STAPI
{
	/// <summary>A node of the syntax tree as the API hands it out (an Elrevia.Delphi.Node).</summary>
	public interface IDelphiNode
	{
	}

	/// <summary>A compiler symbol (an Elrevia.Delphi.Symbol).</summary>
	public interface IDelphiSymbol
	{
	}

	/// <summary>A compiler type (an Elrevia.Delphi.SymType).</summary>
	public interface IDelphiSymType
	{
	}

	/// <summary>Creates the caller's expression objects while the helper walks an expression tree.</summary>
	public interface IDelphiExpressionFactory
	{
		object CreateExpressionAssign(IDelphiNode node, IDelphiNode leftOp, IDelphiNode rightOp, object data);
		object CreateFunctionCallExpression(IDelphiNode node, object functionExpression, IDelphiNode parametersNode, object data);
		object CreateObjectCreationExpression(IDelphiNode node, IDelphiNode accessNode, IDelphiNode typeNode, IDelphiNode ctorNode, IDelphiNode paramNode, object data);
		object CreateExpressionSetOrArray(IDelphiNode node, IEnumerable initlist, object data);
		object CreateRangeExpression(IDelphiNode node, IDelphiNode left, IDelphiNode right, object data);
		object CreateExpressionParenthesis(IDelphiNode node, IDelphiNode innerExpression, object data);
		object CreateMemberAccessExpression(IDelphiNode node, IDelphiNode objectExpression, IDelphiNode memberExpression, string methodName, object data);
		object createExpressionReferenceVar(IDelphiNode node, string varName, object data);
		object createExpressionReferenceVarResult(IDelphiNode node, string varName, object data);
		object CreateExpressionReferenceArgument(IDelphiNode node, string parameterName, object data);
		object CreateExpressionIndexer(IDelphiNode node, IDelphiNode targetExpression, IDelphiNode indicesExpression, bool isPropertyAccess, object data);
		object CreateExpressionInheritedFunctionCall(IDelphiNode node, IDelphiNode rightPart, object data);
		object CreateExpressionReferenceThis(IDelphiNode node, object data);
		object CreateExpressionLiteralBool(IDelphiNode node, Boolean bValue, object data);
		object CreateExpressionLiteral(IDelphiNode node, object value, object data);
		object CreateExpressionUnary(IDelphiNode node, DelphiNodeKind kind, IDelphiNode operand, object data);
		object CreateExpressionBinaryOperator(IDelphiNode node, IDelphiNode leftOperand, IDelphiNode rightOperand, object data);
	}

	/// <summary>Creates the caller's statement objects while the helper walks a statement tree.</summary>
	public interface IDelphiStatementFactory
	{
		object CreateStatementFlow(bool isBreak, IEnumerable labelsNodes, IDelphiNode node, object data);
		object CreateStatementReturn(IEnumerable labelsNodes, IDelphiNode node, object data);
		object CreateStatementExpression(IEnumerable labelsNodes, IDelphiNode node, object data);
		object CreateStatementGoto(IEnumerable labelsNodes, IDelphiNode node, string gotoTargetLabel, object data);
		object CreateStatementThrow(IEnumerable labelsNodes, IDelphiNode node, IDelphiNode throwExpressionNode, object data);
		object CreateStatementCompound(IEnumerable labelsNodes, IDelphiNode node, IDelphiNode statements, object data);
		object CreateStatementIf(IEnumerable labelsNodes, IDelphiNode node, IDelphiNode ifExpression, IDelphiNode thenStatement, IDelphiNode elseStatement, object data);
		object CreateStatementIterationRepeat(IEnumerable labelsNodes, IDelphiNode node, IDelphiNode repeatExpression, IDelphiNode repeatStatements, object data);
		object CreateStatementIterationWhile(IEnumerable labelsNodes, IDelphiNode node, IDelphiNode whileExpression, IDelphiNode whileStatements, object data);
		object CreateStatementIterationForTo(IEnumerable labelsNodes, IDelphiNode node, IDelphiNode symbolNode, IDelphiNode startExpression, IDelphiNode endExpression, IDelphiNode forStatements, object data);
		object CreateStatementIterationForDownto(IEnumerable labelsNodes, IDelphiNode node, IDelphiNode symbolNode, IDelphiNode startExpression, IDelphiNode endExpression, IDelphiNode forStatements, object data);
		object CreateStatementIterationForIn(IEnumerable labelsNodes, IDelphiNode node, IDelphiNode symbolNode, IDelphiNode inExpression, IDelphiNode forStatements, object data);
		object CreateStatementTry(IEnumerable labelsNodes, IDelphiNode node, IDelphiNode tryStatements, IDelphiNode finallyStatements, object data);
		object CreateStatementCase(IEnumerable labelsNodes, IDelphiNode node, IDelphiNode expression, IEnumerable caseSelectorsList, IDelphiNode elseStatement, object data);
		object CreateStatementWith(IEnumerable labelsNodes, IDelphiNode node, IDelphiNode expressionsList, IDelphiNode statement, object data);
	}

	public delegate void DelphiNodesVisitor(IDelphiNode node);

	public delegate void DelphiCatchVisitor(IDelphiNode catchClauseNode, string localName,
		IDelphiNode parameterNameNode, IDelphiNode parameterTypeNode, IDelphiNode onDecl, IDelphiNode statements);

	public interface IProjectParseManager
	{
		IDelphiNode GetCompileUnitNode(string fileName, string text, out IList directives);
		IDelphiNode GetDeepNode(string fileName, int position);
		INodeHelper GetNodesHelper();
	}

	public interface INodeHelper
	{
		DelphiNodeKind GetNodeKind(IDelphiNode node);
		int GetStartLoc(IDelphiNode node);
		int GetEndLoc(IDelphiNode node);
		string GetNodeText(IDelphiNode node);
		string GetNodeType(IDelphiNode node);
		IDelphiSymbol SymbolFromNode(IDelphiNode node);
		object ConvertExpressionNode(IDelphiNode node, IDelphiExpressionFactory factory, object data);
		object ConvertStatementNode(IDelphiNode node, IDelphiStatementFactory factory, object data);
		void EnumerateCompoundStatement(IDelphiNode node, DelphiNodesVisitor visitor);
		void EnumerateNestedStatements(IDelphiNode node, DelphiNodesVisitor visitor);
		void EnumerateCommaSeparatedNodesLR(IDelphiNode node, DelphiNodesVisitor visitor);
		void EnumerateCatchClauses(IDelphiNode node, DelphiCatchVisitor visitor);
		void GetCaseSelector(IDelphiNode node, out IEnumerable caseExpressions, out IDelphiNode statements);
		string GetSymbolFullName(IDelphiSymbol symbol);
		DelphiSymbolKind GetSymbolKind(IDelphiSymbol symbol);
		string GetSymbolSignature(IDelphiSymbol symbol);
		IEnumerable EnumerateAggregateChilds(IDelphiSymType type);
		IEnumerable GetInheritances(IDelphiSymType type);
		string GetTypeString(IDelphiSymType type);
		DelphiTypeForm GetTypeForm(IDelphiSymType type);
		IDelphiSymType GetInteger();
		void GetCompilerSymbolInfo(IDelphiSymbol symbol, out IDelphiSymType type, out string name, out DelphiSymbolKind kind, out DelphiTypeForm form);
		void GetMethodInfo(IDelphiSymType method, out IEnumerable parameters, out IDelphiSymType returnType);
		void GetParameterInfo(IDelphiSymbol parameter, out string name, out IDelphiSymType type, out DelphiSymFlags flags);
		void GetPropertyInfo(IDelphiSymbol property, out bool canRead, out bool canWrite);
		Hashtable GetUnitList();
	}

	public enum DelphiNodeKind
	{
		Unknown,
		NodeId,
		NodeNameQ,
		NodeDot,
		NodeCall,
		NodeCast,
		NodeIndex,
		NodeDeref,
		NodeInherited,
		NodeHLit,
		NodeILit,
		NodeFLit,
		NodeSLit,
		NodeAsn,
		NodeNot,
		NodePlus,
		NodeMinus,
		NodeMul,
		NodeFdiv,
		NodeDiv,
		NodeMod,
		NodeAnd,
		NodeOr,
		NodeEqual,
		NodeNe,
		NodeGt,
		NodeGe,
		NodeLt,
		NodeLe
	}

	public enum DelphiNodeType
	{
		Unknown
	}

	public enum DelphiSymbolKind
	{
		Unknown,
		Type,
		Variable,
		Parameter,
		LocalParameter,
		Procedure,
		Ordinal,
		TypeConverter,
		syFormalClass,
		syFormalClassOf,
		syFormalConst,
		syFormalConstructor,
		syFormalDestructor,
		syFormalField,
		syFormalGlobalMethod,
		syFormalMethod,
		syFormalProperty,
		syFormalType,
		syFormalVar,
		syFormalWideString
	}

	[Flags]
	public enum DelphiSymFlags
	{
		None = 0,
		Var = 0x1,
		Out = 0x2
	}

	public enum DelphiTypeForm
	{
		dtfAny,
		dtfClass,
		dtfInterface,
		dtfObject,
		dtfRecord,
		dtfEnumeration,
		Helper,
		Function,
		FunRes,
		tfArray,
		tfPointer,
		tfVoid,
		Class = dtfClass,
		Interface = dtfInterface,
		Object = dtfObject,
		tfObject = dtfObject,
		Record = dtfRecord,
		tfRecord = dtfRecord,
		tfEnum = dtfEnumeration
	}
}
