/*
 * Builds the parameter list for one analyzer, wrapping each parameter returned by
 * getParameters(true) in an AuditParameter and keeping the registry's order.
 */
using com.elrevia.sapient.core;

namespace Elrevia.Together.QAui.Core.Registry
{
	public class AuditParameters:CommonParameters
	{
		/// <summary>
		/// constructor
		/// </summary>
		public AuditParameters()
		{
		}

		public AuditParameters(IParameterRegistry pr)
		{
			IParameter[] parameters = pr.getParameters(true);
			foreach ( IParameter p in parameters )
				this.Add(new AuditParameter(p));
		}
	}
}
