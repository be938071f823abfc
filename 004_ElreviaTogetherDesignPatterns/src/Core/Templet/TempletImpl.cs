/*
 * In-memory form of a loaded template. It holds the registry item it came from, plus its input
 * parameters, output parameters and local variables, each keyed by name. Statements are kept both
 * in load order and by statement number. Loaders fill it through the internal Add methods and
 * other code reads it through the ITemplet members. ContainsVariableName and ContainsStatement let
 * callers detect clashes across these collections.
 */
namespace Elrevia.Together.DesignPatterns.Core.Templet {
	internal class TempletImpl : InternalAPI.Templet.ITemplet {
		private InternalAPI.Registry.IPatternRegistryItem						m_objRegistryItem;
		private InternalAPI.Utils.SafeDictionary<string,InternalAPI.Templet.ITempletInputParameter>	m_mapInputParameters;
		private InternalAPI.Utils.SafeDictionary<string,InternalAPI.Templet.ITempletOutputParameter>	m_mapOutputParameters;
		private InternalAPI.Utils.SafeDictionary<string,InternalAPI.Templet.ITempletVariable>		m_mapLocalVariables;
		private System.Collections.ArrayList						m_arrStatements;
		/// <summary>
		/// Maps a statement Number to its statement for ContainsStatement; the ArrayList keeps the
		/// load order.
		/// </summary>
		private System.Collections.Hashtable						m_htStatements;
		private Engine.TempletContext								m_objContext	= null;

		public TempletImpl(InternalAPI.Registry.IPatternRegistryItem objRegistryItem, Engine.TempletContext objContext) {
			m_objRegistryItem	= objRegistryItem;
			m_mapInputParameters = new InternalAPI.Utils.SafeDictionary<string,InternalAPI.Templet.ITempletInputParameter>();
			m_mapOutputParameters = new InternalAPI.Utils.SafeDictionary<string,InternalAPI.Templet.ITempletOutputParameter>();
			m_mapLocalVariables	= new InternalAPI.Utils.SafeDictionary<string,InternalAPI.Templet.ITempletVariable>();
			m_arrStatements		= new System.Collections.ArrayList();
			m_htStatements		= new System.Collections.Hashtable();

			m_objContext		= objContext;
		}

		public InternalAPI.Registry.IPatternRegistryItem RegistryItem {
			get { return m_objRegistryItem; }
		}

		public int StatementCount {
			get { return m_arrStatements.Count; }
		}

		/// <summary>
		/// The index follows load order, and an index outside 0..StatementCount-1 makes the
		/// ArrayList throw.
		/// </summary>
		public InternalAPI.Templet.ITempletStatement getStatement(int nIndex) {
			return m_arrStatements[nIndex] as InternalAPI.Templet.ITempletStatement;
		}

		public System.Collections.Generic.IDictionary<string, InternalAPI.Templet.ITempletInputParameter> InputParameters {
			get { return m_mapInputParameters; }
		}

		public System.Collections.Generic.IDictionary<string, InternalAPI.Templet.ITempletOutputParameter> OutputParameters {
			get { return m_mapOutputParameters; }
		}

		public System.Collections.Generic.IDictionary<string, InternalAPI.Templet.ITempletVariable> Variables {
			get { return m_mapLocalVariables; }
		}

		internal void AddInputParameter(TempletInputParameter objParameter) {
			m_mapInputParameters.Add(objParameter.Name, objParameter);
		}

		internal void AddOutputParameter(TempletOutputParameter objParameter) {
			m_mapOutputParameters.Add(objParameter.Name, objParameter);
		}

		internal void AddLocalVariable(TempletVariable objVariable) {
			m_mapLocalVariables.Add(objVariable.Name, objVariable);
		}

		/// <summary>
		/// Appends to the ordered list and sets the number index by assignment, so a repeated
		/// Number overwrites the index entry. For example, adding statements numbered "1", "2", "1"
		/// gives StatementCount 3, while the index holds two keys and "1" points at the later
		/// statement.
		/// </summary>
		internal void AddStatement(TempletStatement objStmt) {
			m_arrStatements.Add(objStmt);
			m_htStatements[objStmt.Number] = objStmt;
		}

		/// <summary>
		/// Inputs, outputs and locals share one name space: the result is true if any of the three
		/// maps holds the name.
		/// </summary>
		internal bool ContainsVariableName(string sName) {
			return	InputParameters.ContainsKey(sName) ||
					OutputParameters.ContainsKey(sName) ||
					Variables.ContainsKey(sName);
		}

		internal bool ContainsStatement(string nNumber) {
			return m_htStatements.ContainsKey(nNumber);
		}

		internal Engine.TempletContext Context {
			get { return m_objContext; }
		}
	}
}
