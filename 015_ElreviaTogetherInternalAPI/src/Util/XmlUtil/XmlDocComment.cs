using System;
using System.Collections;
using System.Xml;

using Elrevia.Together.InternalAPI.Diagnostics;

namespace Elrevia.Together.InternalAPI.Util.XmlUtil
{
	/// <summary>
	/// Keeps tool properties inside the TgData section of an xml doc comment.
	/// </summary>
	public class XmlDocComment
	{
		// TG elements tags and tag attributes
		private const string TG_PROPERTY_SECTION = "TgData";
		private const string TG_PROPERTY_LINKS_SECTION = "Links";
		private const string TG_PROPERTY_DESIGN_SECTION = "Design";

		// List property data string element
		private const char PROPERTIES_SEPARATOR = '-';
		// A list item's element, where an item holds the separator
		private const string TG_PROPERTY_LIST_ITEM = "Item";


        /// <summary>
        /// Properties are read from and written to the hashtables below; the DOM is rebuilt from
        /// them only in GetXmlString.
        /// </summary>
        XmlDocument m_XmlDocument;

		// Xml document cached parts
		Hashtable m_htCache;
		Hashtable m_htCacheLinks;
		Hashtable m_htCacheList;

        //keeps parts of doc that are out of TgData area
		// Original prefix and suffix
		string m_sPrefix;
		string m_sSuffix;

		#region Constructor/Init

		/// <summary>
		/// Empty or null text gives a fresh doc element; malformed XML is swallowed, leaving the
		/// caches empty.
		/// </summary>
		public XmlDocComment(string sXmlText)
		{

			m_XmlDocument = new XmlDocument();

			m_htCache = new Hashtable();
			m_htCacheLinks = new Hashtable();
			m_htCacheList = new Hashtable();

			m_sPrefix = "";
			m_sSuffix = "";

			if ((sXmlText != null) && (sXmlText.Length > 0))
				try
				{
					// Gets the original parts of the xml
					StoreOriginalParts(sXmlText);

					// Load xml document
					m_XmlDocument.LoadXml(sXmlText);

					// Caches parsed DOM object
					CacheProperties();
				}
				catch (XmlException)
				{
				}
			else
				// Creates empty xml document
				CreateDocument();
		}

		#endregion

		#region Properties

		public string GetProperty(string sKey)
		{
			string sResult = null;

			// Gets property from the main list
			object obj = m_htCache[sKey];

			if(obj != null)
				sResult = obj as string;

			return sResult;
		}

		public void SetProperty(string sKey, string sValue)
		{
			// Removes from cache if empty
			if ( (sValue == null) || (sValue.Length <= 0) ) {
               //delete props then..
				m_htCache.Remove(sKey);

            } else {
                m_htCache[sKey] = sValue;
            }
        }


		public string GetLinkProperty(string sUin, string sKey)
		{
			string sResult = null;

			// Gets linked property
			object obj = m_htCacheLinks[ReplaceNonXmlChars(sUin)];

			if(obj != null)
			{
				Hashtable htProperties = obj as Hashtable;

                //gets link props from  key->attr pair
				obj = htProperties[sKey];

				if(obj != null)
					sResult = obj as string;
            }

			return sResult;

		}

		public void SetLinkProperty(string sUin, string sKey, string sValue){

			//for not allowed and keeped xml chars replace the symbols
			string sUinMod = ReplaceNonXmlChars(sUin);

 			// Gets link properties and locations
			object objLinkCollection = m_htCacheLinks[sUinMod];

			Hashtable htProperties;
				
            if (objLinkCollection != null)
			{
				// Existing link properties
				htProperties = objLinkCollection as Hashtable;

			}
            else {
				
				htProperties = new Hashtable();

				//put non default info
				m_htCacheLinks[sUinMod] = htProperties;
			}

			// Removes property if empty
			if ( (sValue == null) || (sValue.Length <= 0) )
				htProperties.Remove(sKey);
			else
				htProperties[sKey] = sValue; // makes storate,store sval with key propname in hashtabl

			// Removes emty link
			if(htProperties.Count <= 0)
				m_htCacheLinks.Remove(sUinMod);
		}


		/// <summary>
		/// Deletes comments for link collection by key - UIN
		/// </summary>
		/// <param name="sUin">Uin - link key</param>
		public void DeleteLink(string sUin)
		{
			m_htCacheLinks.Remove(ReplaceNonXmlChars(sUin));

		}

		#endregion

		#region List Properties

		/// <summary>
		/// Returns a total number of a string values  by key
		/// </summary>
		/// <param name="sName">List name</param>
		/// <returns>A total number of list's item</returns>
		public int GetListPropertyCount(string sName)
		{
			int nResult = 0;

			// Gets list item collection by name
			object objListCollection = m_htCacheList[ReplaceNonXmlChars(sName)];

			if (objListCollection != null)
				// Returns a total number of the collection
				nResult = (objListCollection as ArrayList).Count;

			return nResult;
		}

        /// <summary>
        /// Get the property value by key and index, string variant
        /// </summary>
        /// <param name="sName"></param>
        /// <param name="nIndex"></param>
        /// <returns></returns>
		public string GetListProperty(string sName, int nIndex)
		{
			string sResult = null;

			// Gets list item collection by name
			object objListCollection = m_htCacheList[ReplaceNonXmlChars(sName)];

			if(objListCollection != null)
			{
				ArrayList alItems = objListCollection as ArrayList;

				// Gets item by an index
				if(nIndex < alItems.Count)
					sResult = alItems[nIndex] as string;
			}

			return sResult;
		}

		/// <summary>
		/// Adds a value to a list property, string variant
		/// </summary>
		/// <param name="sName"></param>
		/// <param name="sValue"></param>
		public void SetListProperty(string sName, string sValue)
		{
			// Prevents duplication
			RemoveListProperty(sName, sValue);

			sName = ReplaceNonXmlChars(sName);

			// Gets list item collection by name
			object objListCollection = m_htCacheList[sName];

			ArrayList alItems;

            if(objListCollection != null)
            {
               // existing list properties
               alItems = objListCollection as ArrayList;
            }
            else
            {
               alItems = new ArrayList();
               m_htCacheList[sName] = alItems;
            }

			// Adds value
			alItems.Add(sValue);
		}

		public void RemoveListProperty(string sName, string sValue)
		{
			string sNameMod = ReplaceNonXmlChars(sName);

			// Gets list item collection by name
			Object objListCollection = m_htCacheList[sNameMod];

			if (objListCollection != null)
			{
				ArrayList alItems = objListCollection as ArrayList;

				// Removes item by an index
				alItems.Remove(sValue);

				// Removes empty list
				if (alItems.Count <= 0)
					m_htCacheList.Remove(sNameMod);
			}
		}
		#endregion

		/// <summary>
		/// Returns an xml documet as a text string
		/// </summary>
		/// <returns>Xml text</returns>

		public string GetXmlString()
		{
			// Saves cached properties
			SaveCachedProperties();

			string sPropertyText = m_XmlDocument.InnerXml;

			// Takes only tgdata part of text
			string sMiddlePart = "";

            int nTgDatabegin = sPropertyText.IndexOf("<"+TG_PROPERTY_SECTION+">"); //+nTgBegin Tag length.
			int nTgDatanEnd = sPropertyText.IndexOf("</"+TG_PROPERTY_SECTION+">");
			// A match at position 0 is treated as missing; then only the prefix and suffix are
			// returned.
			if (nTgDatabegin > 0 && nTgDatanEnd > 0)
			{
                int nTgDataTagExtraLength  =(TG_PROPERTY_SECTION.Length + 2);
				// Spans through the end of the closing tag: for TgData, the closing tag
				// "</TgData>" is 9 characters, which is 6 + 2 + 1.
				sMiddlePart = sPropertyText.Substring(nTgDatabegin, nTgDatanEnd + nTgDataTagExtraLength + 1  - nTgDatabegin);
				sMiddlePart = sMiddlePart.Replace("><", ">\n<");
			}

			// Saves the original parts of xml
			return m_sPrefix + sMiddlePart + m_sSuffix;
		}

		protected void SaveCachedProperties()
		{
			try{
         
             //Gets old Tg section
			
             XmlNodeList xmlTgSections = m_XmlDocument.GetElementsByTagName(TG_PROPERTY_SECTION);			
             XmlNode xmlTgSection = (xmlTgSections.Count > 0) ? xmlTgSections[0] : null;

            // The TgData section is rebuilt from the caches every time, so edits made directly in
            // the DOM are overwritten.
            if(m_htCache.Count>0 || m_htCacheLinks.Count >0 || m_htCacheList.Count>0)
			 {
				//removeall

				if(xmlTgSection!=null)
					xmlTgSection.RemoveAll();
				else {				
				xmlTgSection = m_XmlDocument.CreateElement(TG_PROPERTY_SECTION);
				m_XmlDocument.DocumentElement.AppendChild(xmlTgSection);
				}
				
			 }

            else if(xmlTgSection!=null)
            {				

				// With every cache empty the section is removed entirely; the null checks below
				// are never reached because the Links and Design nodes are only created when a
				// cache has entries.
				xmlTgSection.ParentNode.RemoveChild(xmlTgSection);
                xmlTgSection = null;

            }
			 //Links props node
			 XmlNode xmlLinksNode =null;
			 if(m_htCacheLinks.Count>0) {
				xmlLinksNode = m_XmlDocument.CreateElement(TG_PROPERTY_LINKS_SECTION);				
				xmlTgSection.AppendChild(xmlLinksNode);
			 }

			 //Design node
			 XmlNode xmlDesignNode=null;
			 if(m_htCacheList.Count>0) {
				xmlDesignNode = m_XmlDocument.CreateElement(TG_PROPERTY_DESIGN_SECTION);				
				xmlTgSection.AppendChild(xmlDesignNode);
			 }
            
             //== MAIN props strings SAVE

			IEnumerator enumm;
			 enumm = m_htCache.Keys.GetEnumerator();			 

			 while(enumm.MoveNext()){
				 // Keys become element names, so a key that is not a valid XML name throws; the
				 // exception is caught below and the save ends partway.
				 XmlNode xmlTmp = m_XmlDocument.CreateNode(XmlNodeType.Element,enumm.Current as String,"");
				 xmlTmp.InnerText=m_htCache[enumm.Current] as String;
				 xmlTgSection.AppendChild(xmlTmp);
			 }

             // == LIST props SAVE
			 //m_htCacheList enumerate
			 enumm = m_htCacheList.Keys.GetEnumerator();			 

			 while(enumm.MoveNext()){
				 
				 ArrayList ala = m_htCacheList[enumm.Current] as ArrayList;
				 string sAllProps="";
                 
				 // join all list items with the separator
				 for (int nI=0;nI<ala.Count;nI++){
					if(nI>0)
						sAllProps+='-';

					sAllProps+=ala[nI] as string;
				 }

                 //put collected props strings with filed key to xml
				if(sAllProps.Length >0){
				XmlNode xmlTmp = m_XmlDocument.CreateNode(XmlNodeType.Element,enumm.Current as String,"");
				if (sAllProps.Split(PROPERTIES_SEPARATOR).Length == ala.Count)
					xmlTmp.InnerText=sAllProps;
				else
					// An item holds the separator, so each item is written as an element of its own.
					for (int nI=0;nI<ala.Count;nI++)
						xmlTmp.AppendChild(m_XmlDocument.CreateElement(TG_PROPERTY_LIST_ITEM)).InnerText=ala[nI] as string;
				xmlDesignNode.AppendChild(xmlTmp);
				}

			 }

			 //== LINK PROPS SAVE.

			 //for all links
			 enumm = m_htCacheLinks.Keys.GetEnumerator();	
			 while(enumm.MoveNext()){

				XmlNode xxxNode = m_XmlDocument.CreateNode(XmlNodeType.Element,enumm.Current as String,""); //put tag with uin of link in link tags section

				Hashtable probs = m_htCacheLinks[enumm.Current] as Hashtable;				

				IEnumerator enumProps;
				enumProps = probs.Keys.GetEnumerator();

				 while(enumProps.MoveNext()){

					XmlNode xmlTmp = m_XmlDocument.CreateNode(XmlNodeType.Element,enumProps.Current as String,""); //link property key name
					xmlTmp.InnerText=probs[enumProps.Current] as String;  //value of link props;
					xxxNode.AppendChild(xmlTmp);
				 }


				xmlLinksNode.AppendChild(xxxNode);
                  
			 }

                   

			}
			catch(Exception exC){
			    DebugMonitor.TraceException(this,exC);
			}
        }




            

       /// <summary>
       /// Fills cache from current XmlDocument
       /// </summary>
    private void CacheProperties()
    {
       CacheMainProperties();
       CacheLinkProperties();
       CacheDesignProperties();
    }


    /// <summary>
    /// Cache tgdata main props
    /// </summary>
    private void CacheMainProperties()
    {
        XmlNodeList TgDataNodeList = m_XmlDocument.GetElementsByTagName(TG_PROPERTY_SECTION);
        if(TgDataNodeList.Count>0)
        {
            XmlNodeList tgDataChildrenList = TgDataNodeList[0].ChildNodes;
            for(int i=0; i<tgDataChildrenList.Count; i++)
            {
            // Links and Design are children of TgData but are cached separately, so they are
            // skipped here.
            if(!tgDataChildrenList[i].Name.Equals(TG_PROPERTY_LINKS_SECTION) && !tgDataChildrenList[i].Name.Equals(TG_PROPERTY_DESIGN_SECTION))
                m_htCache.Add(tgDataChildrenList[i].Name, tgDataChildrenList[i].InnerText);
            
            
            }
        }
		}

       /// <summary>
       /// Cache tgdata link props
       /// </summary>
      private void CacheLinkProperties()
      {
        // Takes the first Links element anywhere in the document, not only inside TgData.
        XmlNodeList TgDataNodeList = m_XmlDocument.GetElementsByTagName(TG_PROPERTY_LINKS_SECTION);
        if(TgDataNodeList.Count>0)
        {
            XmlNodeList tgLinksChildrenList = TgDataNodeList[0].ChildNodes;
            if(tgLinksChildrenList.Count>0)
            {
                for(int i=0; i<tgLinksChildrenList.Count; i++){

                    XmlNode objLink =tgLinksChildrenList[i];

                    XmlNodeList objProps=objLink.ChildNodes;

                    if(objProps.Count >0){

                        Hashtable htTbl = new Hashtable();


                        for(int j=0; j<objProps.Count; j++){
                            htTbl.Add(objProps[j].Name, objProps[j].InnerText);
                        }

                        m_htCacheLinks.Add(objLink.Name, htTbl);

                     }

                   }
              }
           }
	    }


       /// <summary>
       /// Cache tgdata design list props
       /// </summary>
    private void CacheDesignProperties()
    {
        XmlNodeList TgDataNodeList = m_XmlDocument.GetElementsByTagName(TG_PROPERTY_DESIGN_SECTION);
        if(TgDataNodeList.Count>0)
          {
            XmlNodeList tgDesignChildrenList = TgDataNodeList[0].ChildNodes;

            if(tgDesignChildrenList.Count>0)
            {
              for(int i=0; i<tgDesignChildrenList.Count; i++)
              {
                 //separate

                 string sAll =   tgDesignChildrenList[i].InnerText;
                 // Split always returns at least one entry, so an empty element becomes a list
                 // holding one empty string.
                 string[] sProps = sAll.Split(PROPERTIES_SEPARATOR); //take separator
                 // Items written as elements of their own (one holds the separator) are taken whole.
                 if (tgDesignChildrenList[i].FirstChild is XmlElement)
                 {
                     sProps = new string[tgDesignChildrenList[i].ChildNodes.Count];
                     for (int j=0;j<sProps.Length;j++)
                         sProps[j] = tgDesignChildrenList[i].ChildNodes[j].InnerText;
                 }

                 if (sProps.Length > 0)
                 {
                       ArrayList ala = new ArrayList();

                        for (int j=0;j<sProps.Length;j++)
                            ala.Add(sProps[j]);

                        m_htCacheList.Add(tgDesignChildrenList[i].Name, ala);
                 }

              }
            }
          }
    }

       /// <summary>
       /// Keeps comment part out of tgdata part
       /// </summary>
       /// <param name="sXmlText"></param>
    private void StoreOriginalParts(string sXmlText)
    {
        int nTgBegin = sXmlText.IndexOf("<"+TG_PROPERTY_SECTION+">");
        int nTgEnd = sXmlText.IndexOf("</"+TG_PROPERTY_SECTION+">");

        if(nTgBegin>0 && nTgEnd>0)
        {
            int nEndLen = TG_PROPERTY_SECTION.Length + 2;
            m_sPrefix = sXmlText.Substring(0, nTgBegin);
            // The suffix starts just after "</TgData>", using the same length arithmetic as
            // GetXmlString.
            m_sSuffix = sXmlText.Substring(nTgEnd + nEndLen + 1);
        }
        else
        {
            // Without a TgData section, the text is split before the first "</doc>"; if that tag
            // is missing, the whole text is kept as the prefix.
            int nDocEnd = sXmlText.IndexOf("</doc>");
            if (nDocEnd >= 0)
            {
                m_sPrefix = sXmlText.Substring(0, nDocEnd);
                m_sSuffix = "</doc>";
            }
            else
            {
                m_sPrefix = sXmlText;
                m_sSuffix = "";
            }
        }
    }

       /// <summary>
       /// Creates an empty document
       /// </summary>
    private void CreateDocument()
    {
        m_XmlDocument.AppendChild(m_XmlDocument.CreateElement("doc"));
                
        // Initializes original prefix and suffix
        m_sPrefix = "<doc>";
        m_sSuffix = "</doc>";
    }


		/// <summary>
		/// Replaces all lexemes that are not supported in XML files
		/// </summary>
		/// <param name="sSource"></param>
		/// <returns></returns>
		private string ReplaceNonXmlChars(string sSource)
		{
			string sResult = sSource;

			// Each character is replaced by its decimal code, for example "a b" becomes "a32b";
			// the result cannot be turned back, so different keys can end up the same.
			sResult = sResult.Replace("#", System.Convert.ToInt32('#').ToString());
			sResult = sResult.Replace(";", System.Convert.ToInt32(';').ToString());
			sResult = sResult.Replace("\\", System.Convert.ToInt32('\\').ToString());
            sResult = sResult.Replace("|", System.Convert.ToInt32('|').ToString());
			sResult = sResult.Replace(",", System.Convert.ToInt32(',').ToString());
            sResult = sResult.Replace("$", System.Convert.ToInt32('$').ToString());
            sResult = sResult.Replace(" ", System.Convert.ToInt32(' ').ToString());
           
           
           return sResult;
		}

	}

}
