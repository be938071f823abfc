/*
 * Keeps one MethodGlobalData per method and one FieldGlobalData per field. Each is attached to its
 * member as audit data and pushed onto a singly linked list through next, newest first.
 */
using com.elrevia.sapient.apt;

namespace com.elrevia.sapient.audit.plugin
{
	internal class MemberGlobalData
	{
		public MethodGlobalData methods = null;
		public FieldGlobalData fields = null;

		public MethodGlobalData createMethodData(AptMethod method)
		{
			// A repeated call returns the attached instance, so each method sits on the list once.
			MethodGlobalData data = (MethodGlobalData)method.getAuditData(typeof(MethodGlobalData));
			if (data == null)
			{
				data = new MethodGlobalData(method);
				method.setAuditData(data);
				data.next = methods;
				methods = data;
			}
			return data;
		}

		public FieldGlobalData createFieldData(AptVariable field)
		{
			FieldGlobalData data = (FieldGlobalData)field.getAuditData(typeof(FieldGlobalData));
			if (data == null)
			{
				data = new FieldGlobalData(field);
				field.setAuditData(data);
				data.next = fields;
				fields = data;
			}
			return data;
		}

		public void clean()
		{
			if (fields != null)
			{
				FieldGlobalData last = null;
				for (FieldGlobalData data = fields; data != null; data = data.next)
				{
					// A node's link is cut only after the loop has moved past it, so the walk
					// still reaches every node.
					if (last != null)
					{
						last.next = null;
					}
					data.clean();
					last = data;
				}
				if (last != null)
				{
					last.next = null;
				}
				fields = null;
			}
			if (methods != null)
			{
				MethodGlobalData last = null;
				for (MethodGlobalData data = methods; data != null; data = data.next)
				{
					if (last != null)
					{
						last.next = null;
					}
					data.clean();
					last = data;
				}
				if (last != null)
				{
					last.next = null;
				}
				methods = null;
			}
		}
	}
}
