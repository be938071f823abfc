/*
 * Audit variant of the run model: it names its progress and trace messages "audit" and asks the
 * bridge to translate standard functions.
 */
using System;
using Elrevia.Together.QAui.Core.Registry;
using Elrevia.Together.QAui.Core.ListModel;
using com.elrevia.sapient.core;

namespace Elrevia.Together.QAui.AuditView
{
	class AuditRunModel : CommonRunModel
	{
		internal AuditRunModel(IStaticAnalyzer analizer, ILogListener items, AuditItem root, System.Collections.Generic.List<object> modelSelection, string selection, string Language, string platform) : base(analizer, items, root, modelSelection, selection, Language, platform) {
		}
		
		protected internal override string Type {
			get { return "audit"; }
		}

		protected internal override bool TranslateStdFunction {
			get { return true; }
		}
		
		/// <summary>
		/// Uses as, so the getter returns null when the listener is not an AuditListItems.
		/// </summary>
		public AuditListItems List {
			get { return (Listener as AuditListItems); }
			set { this.Listener = value; }
		}
	}
}
