/*
 * Builds an indexer's parameter list from the read accessor that the owner picks for the property.
 * When that accessor returns void, its trailing value parameter is dropped.
 */
using System;
using System.Reflection;


namespace Elrevia.SCI.Impl.MSIL
{

	[Serializable]
	internal class ClsIndexerParameterListLib : ClsParameterListLib
	{

		private ClsCompoundMemberIndexerLib _owner;
		public ClsIndexerParameterListLib(ClsObjectLibSite site, ClsCompoundMemberIndexerLib owner, PropertyInfo pi)
			: base(owner)
		{
			this._owner = owner;
			buildParameters(owner.GetAccessorToReadProps(pi));
		}

		private ParameterInfo[] explicitParams(MethodInfo mi)
		{
			ParameterInfo[] explParams = null;

			// A void return marks a setter. For example, set_Item(int i, string value) keeps only
			// i.
			if (mi.ReturnType == typeof(void))
			{
				// setter: the last parameter is the value and is left out
				ParameterInfo[]allParams = mi.GetParameters();
				explParams = new ParameterInfo[allParams.Length-1]; 
				for(int i=0; i< explParams.Length; i++)
					explParams[i] = allParams[i];
			} 
			else
			{
				explParams = mi.GetParameters();
			}
			return explParams;
		}

		protected void buildParameters(MethodInfo o)
		{
			ParameterInfo[] p = explicitParams(o);
			for (int i = 0; i < p.Length;i++)
			{
				// Kept parameters stay in the accessor's declaration order.
				_parameters.Add(new ClsParameterLib(Site, this._owner, p[i]));
			}
		}
	}
}
