/*
 * Audit rule that reports fields guarded by inconsistent locks, using the ClassDesc lock data
 * attached to a class. A field is examined only if some access holds a monitor and has ad.attr
 * value 2 set. The monitor sets of all monitored accesses are then intersected. If any access
 * holds no monitor, or the intersection is empty, one AuditRC.1 message is raised for the field,
 * and each offending access is attached beneath it as AuditRC.2 or AuditRC.3.
 */
namespace com.elrevia.sapient.audit.sync
{
	using System;
	using com.elrevia.sapient.apt;
	using com.elrevia.sapient.audit;
	using com.elrevia.sapient.audit.impl;
	using com.elrevia.sapient.core.plugin.audit;
	using com.elrevia.sapient.util;
	
	public class RC:AuditRuleImpl
	{
		
		public RC():base(DECLARATION_GRP | RESOURCE_LOCK_REQ)
		{
		}
		
		public override void  analyzeClass(AptClass cls)
		{
			ClassDesc csd = (ClassDesc) cls.getAuditData(typeof(ClassDesc));
			if (csd == null)
				return ;
			
			// Shared across fields; each examined field has at least one monitored access, so
			// setItem always resets it before intersecting.
			VertexList result = new VertexList();
			for (FieldDesc fd = csd.fields; fd != null; fd = fd.next)
			{
				bool any_monitor = false;
				for (AccessDesc ad = fd.accesses; ad != null; ad = ad.next)
				{
					if (ad.monitors.Length > 0)
					{
						if ((ad.attr & 2) != 0)
						{
							any_monitor = true;
							break;
						}
					}
				}
				if (any_monitor == false)
				{
					// Field is not lock-protected intentionally.
					continue ;
				}
				
				bool context_unknown = false;
				bool isReadFirst = false;
				for (AccessDesc ad = fd.accesses; ad != null; ad = ad.next)
				{
					if (ad.monitors.Length > 0)
					{
						if (isReadFirst)
						{
							result.intersect(ad.monitors);
						}
						else
						{
							isReadFirst = true;
							result.setItem(ad.monitors);
						}
					}
					else
					{
						context_unknown = true;
					}
				}
				
				if (context_unknown || result.empty())
				{
					// Some accesses is not protected or
					// no monitor used to protect the field.
					IAuditMessage amsg = null;
					CallContext cc;
					for (AccessDesc ad = fd.accesses; ad != null; ad = ad.next)
					{
						if (ad.monitors.Length == 0)
						{
							CallContext pstates;
							pstates = ad.accessor.proceededStates;
							// Stops at the first proceeded call context without monitors; cc ends
							// up null only when every context holds a monitor.
							for (cc = pstates;
									cc != null && cc.monitors.Length != 0;
									cc = cc.next) ;
							// An unguarded access is AuditRC.2 when some calling context is also
							// unguarded or there are no contexts at all; otherwise it becomes
							// AuditRC.3 if any context shares no monitor with the field's common
							// set.
							if (cc != null || pstates == null)
							{
								if (amsg == null)
									amsg = message(fd.field, "AuditRC.1", new System.Object[]{fd.field});
								if (amsg != null)
								{
									message(amsg, ad.position, "AuditRC.2", null);
								}
							}
							else
							{
								for (cc = pstates; cc != null; cc = cc.next)
								{
									if (result.emptyIntersectionWith(cc.monitors))
									{
										if (amsg == null)
											amsg = message(fd.field, "AuditRC.1", new System.Object[]{fd.field});
										if (amsg != null)
										{
											message(amsg, ad.position, "AuditRC.3", null);
										}
										break;
									}
								}
							}
						}
						else if (result.empty())
						{
							if (amsg == null)
								amsg = message(fd.field, "AuditRC.1", new System.Object[]{fd.field});
							if (amsg != null)
							{
								message(amsg, ad.position, "AuditRC.3", null);
							}
						}
					}
				}
			}
		}
	}
}
