/*
 * One statement of a template: an action, a statement number, a use-existent flag, and two named
 * property collections for inputs and outputs. The collections are filled through AddInProperty
 * and AddOutProperty. Properties can be read by position or by name. The owning TempletImpl
 * supplies the context and the statement's place in the template.
 */
namespace Elrevia.Together.DesignPatterns.Core.Templet {
	internal class TempletStatement : InternalAPI.Templet.ITempletStatement {
		private InternalAPI.Templet.TempletStatementAction			m_enAction;
		/// <summary>
		/// The constructor replaces this initial value, so Number is whatever the loader passed in.
		/// </summary>
		private string								m_sNumber = "0";
		private bool								m_bUseExistent;
		private TempletVariableContainer			m_objInProperties = new TempletVariableContainer();
		private TempletVariableContainer			m_objOutProperties = new TempletVariableContainer();
		private TempletImpl							m_objOwner;

		public TempletStatement(InternalAPI.Templet.TempletStatementAction enAction, string sNumber, bool bUseExistent, TempletImpl objOwner) {
			m_enAction		= enAction;
			m_sNumber		= sNumber;
			m_bUseExistent		= bUseExistent;
			m_objOwner		= objOwner;
		}

		public InternalAPI.Templet.TempletStatementAction Action {
			get { return m_enAction; }
		}

		public string Number {
			get { return m_sNumber; }
		}

		public bool UseExistent {
			get { return m_bUseExistent; }
		}

		public int InPropertyCount {
			get { return m_objInProperties.Count; }
		}

		/// <summary>
		/// Position follows the order in which AddInProperty was called.
		/// </summary>
		public InternalAPI.Templet.ITempletStatementProperty getInProperty(int nIndex) {
			return m_objInProperties[nIndex] as InternalAPI.Templet.ITempletStatementProperty;
		}

		public InternalAPI.Templet.ITempletStatementProperty getInProperty(string sName) {
			return m_objInProperties.GetByName(sName) as InternalAPI.Templet.ITempletStatementProperty;
		}

		public int OutPropertyCount {
			get { return m_objOutProperties.Count; }
		}

		public InternalAPI.Templet.ITempletStatementProperty getOutProperty(int nIndex) {
			return m_objOutProperties[nIndex] as InternalAPI.Templet.ITempletStatementProperty;
		}

		public InternalAPI.Templet.ITempletStatementProperty getOutProperty(string sName) {
			return m_objOutProperties.GetByName(sName) as InternalAPI.Templet.ITempletStatementProperty;
		}

		internal void AddInProperty(TempletStatementProperty objProperty) {
			m_objInProperties.Add(objProperty.Name, objProperty);
		}

		internal void AddOutProperty(TempletStatementProperty objProperty) {
			m_objOutProperties.Add(objProperty.Name, objProperty);
		}

		/// <summary>
		/// Forwards to the owner, so a statement built with a null owner throws here.
		/// </summary>
		internal Engine.TempletContext Context {
			get { return m_objOwner.Context; }
		}

		internal TempletImpl Owner {
			get { return m_objOwner; }
		}
	}
}
