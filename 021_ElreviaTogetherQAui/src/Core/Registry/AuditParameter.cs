/*
 * Wraps one Sapient parameter as a CommonParameter; when the parameter has no display name it uses
 * a resource string for "severity" and the parameter id for anything else.
 */
using System;
using com.elrevia.sapient.core;

namespace Elrevia.Together.QAui.Core.Registry
{
	public class AuditParameter:CommonParameter
	{
		/// <summary>
		/// constructor
		/// </summary>
		public AuditParameter()
		{
		}

		public AuditParameter(IParameter p) : base(p)
		{
			if ( this.DisplayName==null || this.DisplayName.Length==0 )
			{
				if ( "severity".Equals(this.Name) )
				{
					this.DisplayName = QAResources.GetString("audit.severity.parameter");
				}
				else
				{
					this.DisplayName = p.Id;
				}
			}
		}
	}
}
