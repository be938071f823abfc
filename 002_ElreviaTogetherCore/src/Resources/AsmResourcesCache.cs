/*
 * Searches every manifest resource of one assembly for a key. Strings are read from resources not
 * marked as images, and objects from resources not marked as strings. Resources are tried in
 * manifest order, and the first non-null value is returned.
 */
namespace Elrevia.Together.Core.Resources
{
	using System.Collections;
	using System.Globalization;
	using System.Reflection;

	internal class AsmResourcesCache
	{
		private ArrayList m_arrAsmResources = new ArrayList();

		public AsmResourcesCache(Assembly objAssembly)
		{
			string[] manifestNames = objAssembly.GetManifestResourceNames();
			for (int i=0; i < manifestNames.Length; i++)
			{
				AsmResCulturesCache cache = new AsmResCulturesCache(objAssembly, manifestNames[i]);
                m_arrAsmResources.Add(cache);
			}
		}

		public string GetString(string sKey, CultureInfo objCultureInfo)
		{
			string sValue = null;

			for(int i=0; i<m_arrAsmResources.Count; i++)
			{
				AsmResCulturesCache objCache = m_arrAsmResources[i] as AsmResCulturesCache;

                if( !objCache.IsImageResource )
                {
                    sValue = objCache.GetString(sKey, objCultureInfo);
                }

                // Skipping a resource leaves the value null, so the search moves on to the next
                // resource.
                if( sValue != null )
				{
					break;
				}
			}
			return sValue;
		}

		public object GetObject(string sKey, CultureInfo objCultureInfo)
		{
			object oValue = null;

			for(int i=0; i<m_arrAsmResources.Count; i++)
			{
				AsmResCulturesCache objCache = m_arrAsmResources[i] as AsmResCulturesCache;

                if( !objCache.IsStringResource )
                {
                    oValue = objCache.GetObject(sKey, objCultureInfo);
                }

				if( oValue != null )
				{
					break;
				}
			}

			return oValue;
		}
	}
}
