// Stand-in for the host IDE's Delphi parser: the recursive-descent parser over the Scanner's tokens,
// building the Elrevia.Delphi syntax tree.
using System;
using System.Collections;

namespace Elrevia.Delphi.Parser.Internals
{
	public static class Parser
	{
		public static Node Parse(ParseLevel level)
		{
			throw new NotImplementedException();
		}

		public static ConstExprNode ConstExpr()
		{
			throw new NotImplementedException();
		}
	}
}
