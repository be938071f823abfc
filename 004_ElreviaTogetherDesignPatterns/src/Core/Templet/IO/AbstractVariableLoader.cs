/*
 * Base for loaders that read one XML section of variable declarations into a templet. Load takes
 * the first section child and, for each item, copies the configured attributes into Values. It
 * then asks the subclass to check them through DoValidate and lets DoAddItem add the item.
 * ContextRef gives subclasses the context to report errors to, and TempletRef gives them the
 * target templet.
 */
using System.Collections;
using System.Collections.Specialized;


using Elrevia.Together.DesignPatterns.Core.Templet.Engine;
using Elrevia.Together.DesignPatterns.InternalAPI.Templet;
using Elrevia.Together.InternalAPI.Util.XmlUtil;


namespace Elrevia.Together.DesignPatterns.Core.Templet.IO
{
	/// <summary>
	/// Summary description for AbstractVariableLoader.
	/// </summary>
	internal abstract class AbstractVariableLoader
	{
		/// <summary>
		/// Attribute names read for every item, in the order the subclass passed them.
		/// </summary>
		private ArrayList                 m_arrNames     = new ArrayList(); 
		private StringDictionary		  m_sdcValues    = new StringDictionary(); 
		private TempletContext            m_objContext;
		private TempletImpl               m_objTemplet; 
		private string                    m_sSectionTag;
		private string                    m_sItemTag;

		protected abstract bool DoValidate();
		protected abstract void DoAddItem();
		
		protected AbstractVariableLoader(TempletContext objContext, TempletImpl objTemplet, string sSectionTag, string sItemTag, string[] arrAttributes)
		{
			m_objContext= objContext;
			m_objTemplet= objTemplet; 
			m_sSectionTag= sSectionTag;
			m_sItemTag= sItemTag;
			for (int i = 0; i < arrAttributes.Length; i++)
			{
				string sAttribute = arrAttributes [i];
				m_arrNames.Add(sAttribute);
			}
		}

		public bool Load(XDocNode xmlParent)
		{
			bool      bResult= true;
            // A missing section yields true with nothing loaded; only the first matching section
            // is read.
            XDocNodes xmlSections= xmlParent.GetChilds(m_sSectionTag); 
			if (xmlSections.Count>0)
			{
				XDocNode xmlSection= xmlSections[0]; 
				XDocNodes xmlItems= xmlSection.GetChilds(m_sItemTag);
				for (int i = 0; i < xmlItems.Count; i++)
				{
					XDocNode xmlItem = xmlItems[i];
					LoadItem(xmlItem); 
					// Loading stops at the first invalid item, and items added before it stay in
					// the templet.
					if (!DoValidate())
					{
						bResult= false; 
						break; 
					}
					DoAddItem(); 
				}
			}
			return bResult; 
		}
		private void LoadItem(XDocNode xmlItem)
		{
			// Cleared for each item, so DoValidate and DoAddItem never see attributes left over
			// from the previous one.
			m_sdcValues.Clear(); 
			for (int i=0; i<m_arrNames.Count; i++)
			{
				string sName= (string)m_arrNames[i]; 
				string sValue= xmlItem.GetAttribute(sName, ""); 
				m_sdcValues[sName]= sValue; 
			}
		}

		protected TempletImpl TempletRef
		{
			get
			{
				return m_objTemplet; 
			}
		}
		protected StringDictionary Values
		{
			get
			{
				return m_sdcValues; 
			}
		}
		protected TempletContext ContextRef
		{
			get
			{
				return m_objContext; 
			}
		}
	}
}
