/*
 * Serves strings and objects from one named resource of an assembly. A ResourceSet is loaded
 * lazily for each culture and cached by culture name, and failed loads are cached too. The
 * resource name's suffix marks it as a string-only or image-only resource, which AsmResourcesCache
 * uses to choose where to look.
 */
namespace Elrevia.Together.Core.Resources
{
    using System;
	using System.Collections;
	using System.Globalization;
	using System.Reflection;
	using System.Resources;

	internal class AsmResCulturesCache
	{
		private Hashtable m_htAsmResCulturesCache = new Hashtable();

		private System.Resources.ResourceManager m_ResourceManager;

		public readonly bool IsStringResource;
		public readonly bool IsImageResource;
		
        public AsmResCulturesCache(Assembly objAssembly, string sResourceName)
		{
			// Example: "A.B.Strings.resources" becomes "A.B.Strings", which sets IsStringResource
			// and is the base name given to the ResourceManager.
			int lengthResources = sResourceName.LastIndexOf(".resources");
			if (lengthResources > 0) sResourceName = sResourceName.Substring(0,lengthResources);
			IsStringResource = sResourceName.EndsWith(".Strings") || sResourceName.EndsWith(".String");
			IsImageResource = sResourceName.EndsWith(".Images");
			m_ResourceManager = new System.Resources.ResourceManager(sResourceName, objAssembly);
		}

		public string GetString(string sKey, CultureInfo objCultureInfo)
		{
			string sValue = null;
			try
			{
				ResourceSet rsources = GetResourceSet(objCultureInfo);
				if (rsources != null)
                {
					sValue = rsources.GetString(sKey);
                }
			}
			catch(Exception)
			{
				// A lookup that throws, such as a non-string value read by GetString, yields null,
				// just as a missing key does.
				sValue = null;
			}
			return sValue;
		}

		public object GetObject(string sKey, CultureInfo objCultureInfo)
		{
			object oValue = null;
			try
			{
				ResourceSet rsources = GetResourceSet(objCultureInfo);
				if (rsources != null)
                {
					oValue = rsources.GetObject(sKey);
                }
			}
			catch(Exception)
			{
				oValue = null;
			}
			return oValue;
		}

        private ResourceSet GetResourceSet(CultureInfo objCultureInfo)
        {
            ResourceSet objResourceSet = m_htAsmResCulturesCache[objCultureInfo.Name] as ResourceSet;

            // The ContainsKey check keeps a culture whose load failed cached as null, so it is not
            // retried. The load may fall back to parent cultures.
            if( objResourceSet == null && !m_htAsmResCulturesCache.ContainsKey(objCultureInfo.Name) )
            {
				try {
                objResourceSet = m_ResourceManager.GetResourceSet( objCultureInfo, true, true );
				} catch {
				}
                this.m_htAsmResCulturesCache.Add(objCultureInfo.Name, objResourceSet);
            }

            return objResourceSet;
        }
	}
}
