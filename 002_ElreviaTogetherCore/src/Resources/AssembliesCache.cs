/*
 * Keeps one resource provider per assembly, keyed by the assembly's full name. The culture only
 * matters when the provider is first created, so later calls with another culture return that same
 * provider. ClearCache drops every provider.
 */
namespace Elrevia.Together.Core.Resources
{
    using System.Collections;
    using System.Globalization;
    using System.Reflection;
    using Elrevia.Together.OpenAPI3.Resources;

    internal class AssembliesCache
	{
        private Hashtable m_htAssembliesCache = new Hashtable();

        public IResProvider GetResourceProvider(Assembly objAssembly, CultureInfo objCultureInfo)
		{
            IResProvider objResProvider = m_htAssembliesCache[objAssembly.FullName] as IResProvider;
            if(objResProvider == null)
            {
                objResProvider = new ResProviderImpl(objAssembly, objCultureInfo);
                m_htAssembliesCache.Add(objAssembly.FullName, objResProvider);
            }
			return objResProvider;
		}

        public void ClearCache()
        {
            m_htAssembliesCache.Clear();
        }
	}
}
