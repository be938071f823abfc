// Stand-in for the host IDE's Elrevia.Studio.Delphi.SciHelper: parses fragments of Delphi text
// (names, types, attributes, parameter lists) with the parser stand-in.
using System;
using System.Collections;
using Elrevia.Delphi;
using Elrevia.Delphi.Parser.Internals;

namespace Elrevia.Studio.Delphi
{
	public static class SciHelper
	{
	}
}
