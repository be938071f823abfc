/*
 * Reports single-letter variable names unless the name is allowed for the variable's type.
 * setParameters fills allowed from the "name-list-java" and "name-list-cpp" lists, keying each
 * string entry by language plus parameter id. visitVariable looks up its language prefix plus type
 * name, falling back to the "pointer" entry for pointer types.
 */
using System;
using System.Collections;

using com.elrevia.sapient.apt;
using com.elrevia.sapient.audit.impl;
using com.elrevia.sapient.core;
using com.elrevia.sapient.core.plugin.audit;
using Elrevia.Together.InternalAPI.Util;

namespace com.elrevia.sapient.audit.plugin
{
	
	public class UCVN:AuditRuleImpl
	{
        private Hashtable allowed = new Hashtable();

        public UCVN():base(DECLARATION_GRP)
		{
		}
		
		public override void  setParameters(IParameterRegistry registry)
		{
			setParameters(registry, "java");
			setParameters(registry, "cpp");
		}
		
		private void  setParameters(IParameterRegistry registry, System.String lang)
		{
			IListParameter list = (IListParameter) registry.getParameter("name-list-" + lang, IParameter_Fields.LIST_PARAMETER);
			if (list != null)
			{
				IParameter[] parameters = list.getParameters(false);
				for (int i = 0; i < parameters.Length; i++)
				{
					
					// The "severity" entry and non-string entries are not name lists.
					if (parameters[i].Type == IParameter_Fields.STRING_PARAMETER && !parameters[i].Id.Equals("severity"))
					{
						System.String scope = lang + ":" + parameters[i].Id;
						Hashset names = (Hashset) allowed[scope];
						if (names == null)
						{
							names = new Hashset();
							allowed[scope] = names;
						}
						System.String value = ((IStringParameter) parameters[i]).getValue();
						// Splits on both comma and space, so "i, j" yields i, an empty token and
						// j.
						System.String[] toks = value.Split(", ".ToCharArray());
						for (int t = 0; t < toks.Length; t++)
						{
							names.Add(toks[t]);
						}
					}
				}
			}
		}
		
		public override void  visitVariable(AptVariable var)
		{
			if (var.Name.Length == 1)
			{
				// Every language other than C++ uses the java lists.
				System.String scope = "java:";
				if (var.Language == AptElement_Fields.CPP)
				{
					scope = "cpp:";
				}
				Hashset names = (Hashset) allowed[scope + var.getType().getTypeName(var.Language)];
				if (names == null && var.getType().Pointer)
				{
					names = (Hashset) allowed[scope + "pointer"];
				}
				// A type without a list reports any single-letter name.
				if (names == null || !names.Contains(var.Name))
				{
					message(var, "AuditUCVN.1");
				}
			}
		}
	}
}
