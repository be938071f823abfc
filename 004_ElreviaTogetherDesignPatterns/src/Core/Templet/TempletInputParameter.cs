/*
 * Input parameter of a template: a TempletVariable plus a display name, description and default
 * value fixed at construction. Validation and Entities stay writable, so TempletPattern can
 * replace a 'Participants(...)' rule with an enumeration and its matching entities before the
 * parameter grid is built.
 */
namespace Elrevia.Together.DesignPatterns.Core.Templet {
	internal class TempletInputParameter : TempletVariable, InternalAPI.Templet.ITempletInputParameter {
		private string						m_sDisplayName;
		private string						m_sDescription;
		private object						m_objDefaultValue;
		private string						m_sValid;
		/// <summary>
		/// Null until a caller assigns it.
		/// </summary>
		private OpenAPI3.Model.Elements.Entity[] entities;

		public TempletInputParameter(string sName, InternalAPI.Templet.TempletVariableType enType, string sDisplayName,
									 string sDescription, object objDefaultValue, string sValid) : base(sName, enType) {
			m_sDisplayName			= sDisplayName;
			m_sDescription			= sDescription;
			m_objDefaultValue		= objDefaultValue;
			m_sValid				= sValid;
		}

		public string DisplayName {
			get { return m_sDisplayName; }
		}

		public string Description {
			get { return m_sDescription; }
		}

		public object DefaultValue {
			get { return m_objDefaultValue; }
		}

		public string Validation {
			get { return m_sValid; }
			set { m_sValid = value; }
		}

		public OpenAPI3.Model.Elements.Entity[] Entities {
			get {return entities;}
			set {entities = value;}
		}
	}
}
