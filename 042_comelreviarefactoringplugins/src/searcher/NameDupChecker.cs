using System;
using System.Collections.Generic;
using Elrevia.SCI;
using com.elrevia.refactoring.plugins.util.sci;

namespace com.elrevia.refactoring.plugins.searcher
{
	/// <summary>
	/// Tells whether a new local variable put before an anchor statement would take a name
	/// already declared in the routine holding it: by its parameters, by its body's declared
	/// elements or by any declaration of its body. Delphi names are compared without case.
	/// </summary>
	public class NameDupChecker
	{
		private List<string> names = new List<string>();
		private bool ignoreCase;

		public NameDupChecker(SciStatement anchor)
		{
			if (anchor == null)
				return;
			ignoreCase = SciLanguage.Delphi.Equals(anchor.Language);
			SciCodeBlock body = SciTools.getTopMostCodeBlock(anchor);
			if (body == null)
				return;
			names.AddRange(new DeclarationStatementsSearcher().search(body));
			// A Delphi routine declares its locals in its var section, not by statements: its
			// body block lists them.
			foreach (SciElement local in body.DeclaredElements)
				names.Add(local.Name);
			SciObject owner = body.Owner;
			if (owner is SciMemberDefinition)
				owner = ((SciMemberDefinition)owner).Member;
			if (owner is SciFunction && ((SciFunction)owner).ParameterList != null)
			{
				foreach (SciParameter parameter in ((SciFunction)owner).ParameterList.Parameters)
					names.Add(parameter.Name);
			}
		}

		public bool contains(string name)
		{
			foreach (string used in names)
			{
				if (string.Equals(used, name, ignoreCase ? StringComparison.OrdinalIgnoreCase : StringComparison.Ordinal))
					return true;
			}
			return false;
		}
	}
}
