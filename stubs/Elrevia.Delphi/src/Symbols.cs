// Stand-in for the host IDE's Delphi symbols (Elrevia.Delphi): what a name in the tree resolves to.
using System;
using Elrevia.Studio.Delphi.STAPI;

namespace Elrevia.Delphi
{
	public class Symbol : IDelphiSymbol
	{
	}

	public class SymType : Symbol, IDelphiSymType
	{
	}
}
