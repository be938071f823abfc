/*
 * Builds a delegate's parameter list from the parameters of its invoke method. Each parameter is
 * wrapped in a ClsParameterLib owned by the delegate.
 */
using System;
using System.Reflection;

namespace Elrevia.SCI.Impl.MSIL
{
	[Serializable]
	internal class ClsDelegateParameterListLib : ClsParameterListLib
	{
		private ClsDelegateLib _owner;
		public ClsDelegateParameterListLib(ClsObjectLibSite site, ClsDelegateLib owner, MethodInfo invokeMethod)
			: base(owner)
		{
			_owner = owner;
			// Runs after _owner is set, because each parameter records it as its owner.
			buildParameters(invokeMethod);
		}

		protected void buildParameters(MethodInfo invokeMethod)
		{
			ParameterInfo[] p = invokeMethod.GetParameters();
			for (int i = 0; i < p.Length;i++)
			{
				_parameters.Add(new ClsParameterLib(Site, _owner, p[i]));
			}
		}

	}
}
