/*
 * Fills a method's or constructor's parameter list from its reflected parameters, each owned by
 * the method.
 */
using System;
using System.Reflection;

namespace Elrevia.SCI.Impl.MSIL
{

	[Serializable]
	internal class ClsMethodParameterListLib : ClsParameterListLib
	{
		private ClsMethodLib _owner;
		public ClsMethodParameterListLib(ClsObjectLibSite site, ClsMethodLib owner, MethodBase mi)
			: base(owner)
		{
			_owner = owner;
			buildParameters(mi);
		}

		protected void buildParameters(MethodBase mi)
		{
			
				// An exception here is discarded, and the list keeps whatever parameters were
				// added before it.
				try {
					ParameterInfo[] p = mi.GetParameters();
					for (int i = 0; i < p.Length;i++)
					{
						_parameters.Add(new ClsParameterLib(Site, _owner, p[i]));
					}
				}
				catch (Exception)
				{
				}
		}
	}
	
}
