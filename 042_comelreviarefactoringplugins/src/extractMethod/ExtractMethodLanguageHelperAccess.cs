using System.Collections;
using System.Text;
using Elrevia.SCI;
using com.elrevia.refactoring.plugins.searcher.selection;
using com.elrevia.refactoring.plugins.util;
using com.elrevia.refactoring.plugins.util.sci;
using com.elrevia.refactoring.plugins.util.sci.collections;

namespace com.elrevia.refactoring.plugins.extractMethod
{
	/// <summary>
	/// The Extract Method helper of each language the refactorings have a language helper for
	/// with a source model: Delphi.
	/// </summary>
	internal class ExtractMethodLanguageHelperAccess
	{
		private static IDictionary helpers = createHelpers();

		private static IDictionary createHelpers()
		{
			Hashtable table = new Hashtable();
			table[SciLanguage.Delphi] = new DelphiExtractMethodLanguageHelper();
			return table;
		}

		/// <summary>
		/// null for a language without a helper.
		/// </summary>
		public static ExtractMethodLanguageHelper getHelper(SciProject project)
		{
			return project == null || project.Language == null ? null : (ExtractMethodLanguageHelper)helpers[project.Language];
		}
	}

	/// <summary>
	/// Delphi text of the extracted method: a procedure, or a function whose Result is the value
	/// the selection hands back; a changed variable read after the selection is a var parameter.
	/// </summary>
	internal class DelphiExtractMethodLanguageHelper : ExtractMethodLanguageHelper
	{
		public void checkOnPreparation(SelectedStatementsSearcher sss)
		{
		}

		public string createCallText(SciVariable variableToReturn, bool needsDeclaration, string methodName, BaseList<SciVariable> parameters, bool[] parmModifiers)
		{
			StringBuilder call = new StringBuilder();
			if (variableToReturn != null)
			{
				if (needsDeclaration)
					call.Append("var ");
				call.Append(variableToReturn.Name).Append(" := ");
			}
			call.Append(methodName);
			if (parameters.size() > 0)
			{
				call.Append('(');
				for (int i = 0; i < parameters.size(); i++)
				{
					if (i > 0)
						call.Append(", ");
					call.Append(parameters[i].Name);
				}
				call.Append(')');
			}
			return call.Append(';').ToString();
		}

		public string createMethodDeclaration(bool isStatic, Visibility visibility, SciVariable returnValue, string methodName, BaseList<SciVariable> parameters, bool[] parmModifiers, SciThrowList throwSpecs)
		{
			StringBuilder decl = new StringBuilder();
			if (isStatic)
				decl.Append("class ");
			decl.Append(returnValue != null ? "function " : "procedure ").Append(methodName);
			if (parameters.size() > 0)
			{
				decl.Append('(');
				for (int i = 0; i < parameters.size(); i++)
				{
					if (i > 0)
						decl.Append("; ");
					if (parmModifiers[i])
						decl.Append("var ");
					decl.Append(parameters[i].Name).Append(": ").Append(typeText(parameters[i]));
				}
				decl.Append(')');
			}
			if (returnValue != null)
				decl.Append(": ").Append(typeText(returnValue));
			return decl.Append(';').ToString();
		}

		public string makePresentableDeclaration(string declaration)
		{
			return declaration.Trim();
		}

		public string createVariableDeclaration(SciVariable var)
		{
			return "var " + var.Name + ": " + typeText(var) + ";" + TextUtils.NL;
		}

		/// <summary>
		/// The locals go to the routine's var section, the statements between begin and end; a
		/// function ends by handing its value to Result.
		/// </summary>
		public string createMethodBody(BaseList<SciVariable> varsToDeclare, BaseList<SciVariable> parmPrototypes, IEnumerable objects, SciVariable returnValue, string methodIndent, string bodyIndent)
		{
			StringBuilder body = new StringBuilder();
			BaseList<SciVariable> locals = new BaseList<SciVariable>();
			foreach (SciVariable var in varsToDeclare.elements())
				locals.add(var);
			if (returnValue != null && !parmPrototypes.contains(returnValue) && !locals.contains(returnValue))
				locals.add(returnValue);
			if (locals.size() > 0)
			{
				body.Append("var").Append(TextUtils.NL);
				foreach (SciVariable var in locals.elements())
					body.Append(bodyIndent).Append(var.Name).Append(": ").Append(typeText(var)).Append(';').Append(TextUtils.NL);
			}
			body.Append("begin").Append(TextUtils.NL);
			foreach (SciObject o in objects)
			{
				string text = o.GetText().Trim();
				body.Append(bodyIndent).Append(text);
				if (!text.EndsWith(";"))
					body.Append(';');
				body.Append(TextUtils.NL);
			}
			if (returnValue != null)
				body.Append(bodyIndent).Append("Result := ").Append(returnValue.Name).Append(';').Append(TextUtils.NL);
			return body.Append("end;").Append(TextUtils.NL).ToString();
		}

		public bool canPassParametersByReference()
		{
			return true;
		}

		private static string typeText(SciVariable var)
		{
			return var.Type == null ? "" : var.Type.GetText().Trim();
		}
	}
}
