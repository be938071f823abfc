/*
 * Named, typed template variable; name and type are fixed at construction, while the value can be
 * set later.
 */
namespace Elrevia.Together.DesignPatterns.Core.Templet {
	internal class TempletVariable : InternalAPI.Templet.ITempletVariable {
		private string						m_sName;
		private InternalAPI.Templet.TempletVariableType			m_enType;
		private object						m_objValue;

		public TempletVariable(string sName, InternalAPI.Templet.TempletVariableType enType) {
			m_sName	= sName;
			m_enType	= enType;
		}

		public string Name {
			get { return m_sName; }
		}

		public InternalAPI.Templet.TempletVariableType Type {
			get { return m_enType; }
		}

		public object Value {
			get { return m_objValue; }
			set { m_objValue = value; }
		}

		/// <summary>
		/// True once Value is non-null; setting it back to null makes the variable unassigned
		/// again.
		/// </summary>
		public bool IsAssigned {
			get { return m_objValue != null; }
		}
	}
}
