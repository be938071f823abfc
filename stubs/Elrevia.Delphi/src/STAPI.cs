// Stand-in for the host IDE's Delphi syntax-tree API (Elrevia.Studio.Delphi.STAPI): the parse manager
// a project serves, and the node/symbol view of the Elrevia.Delphi tree used for method bodies.
using System;
using System.Collections;

namespace Elrevia.Studio.Delphi.STAPI
{
	public interface IDelphiNode
	{
	}

	public interface INodeHelper
	{
	}

	public interface IDelphiSymbol
	{
	}

	public interface IDelphiSymType : IDelphiSymbol
	{
	}

	public interface IProjectParseManager
	{
	}

	public interface IDelphiExpressionFactory
	{
	}

	public interface IDelphiStatementFactory
	{
	}

	public enum DelphiNodeKind
	{
	}

	public enum DelphiNodeType
	{
	}

	public enum DelphiSymFlags
	{
	}

	public enum DelphiTypeForm
	{
	}
}
