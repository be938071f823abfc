/*
 * Audit data kept for one field. It can be chained to other entries through next, and it records
 * where the field is initialized or which method initializes it; clean drops every reference.
 */
using com.elrevia.sapient.apt;
namespace com.elrevia.sapient.audit.plugin
{
	internal class FieldGlobalData : AptAuditData
	{
		internal AptVariable field;
		internal FieldGlobalData next = null;
		// Only one of these will have a value.
		internal AptPosition initialized = null;
		internal AptMethod initializeMethod = null;
		internal FieldGlobalData(AptVariable field)
		{
			this.field = field;
		}
		internal override void clean()
		{
			base.clean();
			this.field = null;
			this.initializeMethod = null;
			this.initialized = null;
		}
	}
}
