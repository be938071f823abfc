/*
 * Per-method audit data: one ParameterData per declared parameter, each with a visited flag that
 * starts false, plus next for chaining entries. clean releases the method and the parameter array.
 */
using com.elrevia.sapient.apt;
namespace com.elrevia.sapient.audit.plugin
{
	internal class MethodGlobalData : AptAuditData
	{
		/// <summary>
		/// Pairs a called method's data with an argument position, pos.
		/// </summary>
		internal class PassedToMethod
		{
			internal MethodGlobalData called;
			internal int pos;
			internal PassedToMethod(MethodGlobalData called, int pos)
			{
				this.called = called;
				this.pos = pos;
			}
		}
		internal class ParameterData : AptAuditData
		{
			internal bool visited = false;
			internal ParameterData()
			{
			}
		}
		internal MethodGlobalData.ParameterData[] parameters;
		internal AptMethod method;
		internal MethodGlobalData next = null;
		internal MethodGlobalData(AptMethod method)
		{
			int size = method.getParameters().Length;
			this.method = method;
			this.parameters = new MethodGlobalData.ParameterData[size];
			for (int i = 0; i < size; i++)
			{
				this.parameters[i] = new MethodGlobalData.ParameterData();
			}
		}
		internal override void clean()
		{
			base.clean();
			this.method = null;
			this.parameters = null;
		}
	}
}
