/*
 * Turns the source text of one templet expression into tokens and adds them to that expression.
 * Compile first collects user-defined macros. If any exist, the expression is marked as a macro
 * expression and each macro's inner text becomes a token keyed by its full macro text; otherwise
 * the whole source text becomes a single token. The first character of each source picks the token
 * kind: '@' for a variable, '#' for a function and anything else for constant text. Problems are
 * reported to the context's compiler and make Compile return false.
 */
using Elrevia.Together.DesignPatterns.Core.Templet.Compiler.Tokens;
using Elrevia.Together.DesignPatterns.InternalAPI.Templet;
using System.Collections;

namespace Elrevia.Together.DesignPatterns.Core.Templet.Compiler {
	internal class ExpressionCompiler {
		private TempletExpression m_objExpression;
		private ArrayList m_arrTokenSources = new ArrayList();
		private Hashtable m_arrMacroSources = new Hashtable();

		public ExpressionCompiler(TempletExpression objExpression) {
			m_objExpression = objExpression;
		}
		
		public bool Compile() {
			bool bReturn = false;
			bool bCompileResult = true;

			ParseMacros();

			if (m_arrMacroSources.Count > 0) {
				m_objExpression.Macro = true;
				// Hashtable key order is unspecified, so macro tokens are not created in source
				// order. The first token that fails stops compilation.
				foreach (string sMacro in m_arrMacroSources.Keys) {
					if (CreateToken((string)m_arrMacroSources[sMacro], sMacro) == false) {
						bCompileResult = false;
						break;
					}
				}
			}
			else {			
				ParseSourceText();
				for (int i = 0; i < m_arrTokenSources.Count; i++) {
					string sTokenSource = m_arrTokenSources[i] as string;
					if (CreateToken(sTokenSource, null) == false) {
						bCompileResult = false;
						break;
					}				
				}
			}
			if (bCompileResult) {
				bReturn = true;
			}

			return bReturn;
		}

		private void ParseSourceText() {
			m_arrTokenSources.Add(m_objExpression.SourceText);	
		}
		
		private void ParseMacros() {
			System.Collections.Generic.List<string> arrCandidats = StringUtil.GetAllUserDefinedMacros(m_objExpression.SourceText);
			
			string strMacro;			
			foreach (string strCandidat in arrCandidats) {
				// Each candidate loses its first and last character to give the macro body. Add
				// throws ArgumentException if the same candidate occurs twice in the list.
				strMacro = strCandidat.Substring(1, strCandidat.Length - 2);
				m_arrMacroSources.Add(strCandidat, strMacro);
			}
		}

		private bool CreateToken(string sSource, string macro) {
			bool bReturn = false;

			char cToken = ' ';
			// An empty source keeps the blank character and so becomes an empty constant-string
			// token.
			if (sSource.Length > 0) {
				cToken = sSource[0];
			}

			AbstractExpressionToken objToken = null;
			const char VARIABLE_PREFIX = '@';
			if (VARIABLE_PREFIX.Equals(cToken)) {
				//there is a variable name in expression.
				ITempletVariable objVariable = FindVariable(sSource);
				if (objVariable != null) {
					objToken = new VariableToken(m_objExpression, sSource, objVariable);
				}
				else {
					m_objExpression.Context.Compiler.AddError(DPResources.GetString("$error_variable_not_found", sSource), "", sSource);
				}	
			}
			else if ('#'.Equals(cToken)) {
				//there is a function name in this expression.
				string sFunctionName = null;
				if (CheckFunctionName(sSource, ref sFunctionName)) {
					objToken = new FunctionToken(m_objExpression, sSource, sFunctionName);
				}
			}
			else {
				//there is a template in this expression.
				objToken = new ConstStringToken(m_objExpression, sSource);
			}

			if (objToken != null) {
				if (macro == null) {
					m_objExpression.AddToken(objToken);
				}
				else {
					m_objExpression.AddToken(objToken, macro);
				}
				bReturn = true;
			}

			return bReturn;
		}

		private ITempletVariable FindVariable(string sSource) {
			ITempletVariable objReturn = null;

			// A lone '@' is rejected here, and because null comes back, CreateToken also reports
			// it as not found.
			if (sSource.Length < 2) {
				m_objExpression.Context.Compiler.AddError(DPResources.GetString("$error_variable_invalid_name", sSource), "", sSource);
			}
			else {
				// Input parameters are searched before output parameters and then templet
				// variables, so an input parameter hides an output parameter or variable of the
				// same name.
				string sVariableName = sSource.Remove(0, 1);
				//the list is searched in input parameters.
				objReturn = m_objExpression.Context.Templet.InputParameters[sVariableName];
				if (objReturn == null) {
					//the list is searched in output parameters.
					objReturn = m_objExpression.Context.Templet.OutputParameters[sVariableName];
				}
				if (objReturn == null) {
					//the list is searched in variables.
					objReturn = m_objExpression.Context.Templet.Variables[sVariableName];
				}
			}

			return objReturn;
		}

		private bool CheckFunctionName(string sSource, ref string sFunctionName) {
			bool bReturn = false;

			if (sSource.Length < 2) {
				m_objExpression.Context.Compiler.AddError(DPResources.GetString("$error_function_invalid_name", sSource), "", sSource);
			}
			else {
				sFunctionName = sSource.Remove(0, 1);
				// Besides the four fixed names, a name is accepted when parseSample with one of
				// the sample forms returns non-null; otherwise a function-not-found error is
				// reported.
				if (!"Container".Equals(sFunctionName)
					&& !"Container.Parent".Equals(sFunctionName)
					&& !"Client".Equals(sFunctionName)
					&& !"Supplier".Equals(sFunctionName)
					&& StringUtil.parseSample("Container.Role(0)", sFunctionName) == null
					&& StringUtil.parseSample("Get(0,1)", sFunctionName) == null
					&& StringUtil.parseSample("Container.Parameter(0)", sFunctionName) == null
					&& StringUtil.parseSample("Element.ParameterList", sFunctionName) == null
				) {					
					m_objExpression.Context.Compiler.AddError(DPResources.GetString("$error_function_not_found", sSource), "", sSource);
				}
				else {
					bReturn = true;
				}
			}

			return bReturn;
		}
	}
}
