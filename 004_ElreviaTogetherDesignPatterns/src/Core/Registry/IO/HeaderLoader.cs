/*
 * Holds one pattern's header data. Load converts the header XML and copies each header child's
 * `value` attribute into a table. GetProperty returns those values, and a value starting with '$'
 * is replaced by the matching entry from the sibling localized properties file. A packed version
 * number is also read from the root.
 */
using System;
using System.Collections;

using Elrevia.Together.DesignPatterns.InternalAPI.Registry;
using Elrevia.Together.DesignPatterns.InternalAPI.Utils;
using Elrevia.Together.InternalAPI.Util.XmlUtil;

namespace Elrevia.Together.DesignPatterns.Core.Registry.IO
{
using Elrevia.Together.DesignPatterns.Gate;
    

    internal class HeaderLoader : IPatternHeader
    {
        private Hashtable m_htProperties = new Hashtable();
        /// <summary>
        /// Created in Load. Its file is read lazily, on the first '$' lookup in GetProperty.
        /// </summary>
        private Hashtable m_htLocalProperties;
        private long version;
        
        public HeaderLoader()
        {
        }
        
        public long GetVersion()
        {
            return version;
        }
        
        public bool Load(string sFileName)
        {
            bool result = false;
            try
            {
                // Removes the extension to give the base name of the properties file. A name
                // without a '.' throws here, and Load then returns false.
                string sNameWOExt = sFileName.Substring(0, sFileName.LastIndexOf("."));
                m_htLocalProperties = new ExtendedProperties(sNameWOExt);

                XDocument xDoc = new HeaderConverter(sFileName).PostLoad();
                XDocNodes headerNodes = xDoc.Root.GetChilds("patternheader");
                if(headerNodes.Count > 0)
                {
                    XDocNode headerNode = headerNodes[0];
                    headerNode.CollectProperties("value", m_htProperties);
                    // True only when a header element exists. The version below is still read even
                    // without a header.
                    result = true;
                }

                version = initVersion(xDoc.Root.GetAttribute("version", "0.0"));
            }
            catch (Exception exc)
            {
                if(Tracer.Debug && (Tracer.MIN_LEVEL>=Tracer.ERROR))
                    Tracer.Trace(Tracer.ERROR, exc);
            }
            return result;
        }
        
        /// <summary>
        /// Packs a dotted version into a long as major times 10000 plus minor. For example, `2.1`
        /// gives 20001 and `3` gives 30000. A part that fails to parse adds nothing, so `1.2.3`
        /// gives 10000 because `2.3` is not an int.
        /// </summary>
        internal static long initVersion(string v)
        {
            long vers = 0;
            string iStr;
            string pStr;
            int dotIndex = v.IndexOf('.');
            if(dotIndex >= 0)
            {
                iStr = v.Substring(0, dotIndex);
                pStr = v.Substring(dotIndex + 1);
            }
            else
            {
                iStr = v;
                pStr = "";
            }
            if(iStr.Length > 0)
            {
                try
                {
                    vers = vers + int.Parse(iStr) * 10000;
                }
                catch(Exception)
                {
                }
            }
            if(pStr.Length > 0)
            {
                try
                {
                    vers = vers + int.Parse(pStr);
                }
                catch(Exception)
                {
                }
            }
            return vers;
        }
        
        /// <summary>
        /// Returns "" for an unknown name. A '$' value that the properties file does not contain is
        /// returned unchanged.
        /// </summary>
        public string GetProperty(string sName)
        {
            string sResult = "";
            if(m_htProperties.ContainsKey(sName))
            {
                sResult = m_htProperties[sName] as string;
                if(sResult != null && sResult.StartsWith("$") && m_htLocalProperties.Contains(sResult))
                {
                    sResult = m_htLocalProperties[sResult] as string;
                }
            }
            return sResult;
        }
    }
}
