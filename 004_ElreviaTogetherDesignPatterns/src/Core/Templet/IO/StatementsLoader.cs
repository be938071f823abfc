/*
 * Parses the "stmt" children of the first "body" node into TempletStatement objects and adds them
 * to the templet. Each statement needs a known action, a number not already used, and a
 * useExistent of "true" or "false". Its "in" and "out" children become named statement properties.
 * The first problem adds a Loader error to the context and stops loading, leaving earlier
 * statements in place.
 */
using System;
using System.Xml;

using Elrevia.Together.InternalAPI.Util.XmlUtil;
using Elrevia.Together.DesignPatterns.InternalAPI.Templet;
using Elrevia.Together.DesignPatterns.Core.Templet.Engine;

namespace Elrevia.Together.DesignPatterns.Core.Templet.IO
{
	/// <summary>
	/// Summary description for StatementsLoader.
	/// </summary>
	internal class StatementsLoader
	{
		private TempletContext m_objContext; 
		private TempletImpl m_objTemplet; 
		public StatementsLoader(TempletContext objContext, TempletImpl objTemplet)
		{
			m_objContext= objContext;
			m_objTemplet= objTemplet; 
		}
		public bool Load(XDocNode xmlParent)
		{
			// A templet without a body section loads as empty and succeeds.
			bool bResult= true; 
			XDocNodes xmlStatements= xmlParent.GetChilds("body"); 
			if (xmlStatements.Count>0)
			{
				XDocNode xmlStatement= xmlStatements[0]; 
				xmlStatements= xmlStatement.GetChilds("stmt"); 
				for (int i=0; i<xmlStatements.Count; i++)
				{
					XDocNode xmlNode= xmlStatements[i]; 
					if (!LoadStatement(xmlNode))
					{
						bResult= false; 
						break; 
					}
				}
			}
			return bResult; 
		}
		private bool LoadStatement(XDocNode xmlNode)
		{
			bool bResult= false; 
			// The action is matched case-sensitively against TempletDataConverter's table, so
			// "Create" is rejected.
			string sAction= xmlNode.GetAttribute("action", ""); 
			if (!TempletDataConverter.IsValidAction(sAction))
			{
				m_objContext.AddError(TempletErrorType.Loader, DPResources.GetString("$error_statement_action", sAction), "", sAction); 
			}
			else
			{
				TempletStatementAction enAction= TempletDataConverter.Str2Action(sAction); 
				string sNumber= xmlNode.GetAttribute("number", ""); 
				// Numbers are compared with statements already added, so the later of two repeated
				// numbers is the one rejected.
				if (m_objTemplet.ContainsStatement(sNumber))
				{
					m_objContext.AddError(TempletErrorType.Loader, DPResources.GetString("$error_statement_dupnumber", sNumber), "", sNumber); 
				}
				else
				{
					// A missing useExistent means "false"; any other text, such as "True", is
					// rejected.
					string sUseExistent= xmlNode.GetAttribute("useExistent", "false"); 
					if (!TempletDataConverter.IsValidUseExistent(sUseExistent))
					{
						m_objContext.AddError(TempletErrorType.Loader, DPResources.GetString("$error_statement_use_existent", sUseExistent), "", sUseExistent); 
					}
					else
					{
						bool bUseExistent= TempletDataConverter.UseExistent2bool(sUseExistent); 
						TempletStatement objStatement= new TempletStatement(enAction, sNumber, bUseExistent, m_objTemplet); 
						// The statement is added only when both property lists load, and && skips
						// the out properties once the in properties fail.
						if (LoadStatementInProps(xmlNode, objStatement) && LoadStatementOutProps(xmlNode, objStatement))
						{
							m_objTemplet.AddStatement(objStatement); 
							bResult= true; 
						}
					}
				}
			}
			return bResult; 
		}
		private bool LoadStatementInProps(XDocNode xmlNode, TempletStatement objStatement)
		{
			bool bResult= true; 
			XDocNodes xmlProps= xmlNode.GetChilds("in"); 
			for (int i=0; i<xmlProps.Count; i++)
			{
				XDocNode xmlProp= xmlProps[i]; 
				string sName= xmlProp.GetAttribute("name", ""); 
				if (sName.Length==0)
				{
					m_objContext.AddError(TempletErrorType.Loader, DPResources.GetString("$error_stmtprop_name", sName), DPResources.GetString("$error_detail_in"), sName); 
					bResult= false; 
					break; 
				}
				// Duplicates are found among properties already added to this statement, so the
				// second occurrence of a name fails.
				if (objStatement.getInProperty(sName)!=null)
				{
					m_objContext.AddError(TempletErrorType.Loader, DPResources.GetString("$error_stmtprop_dupname", sName), DPResources.GetString("$error_detail_in"), sName); 
					bResult= false; 
					break; 
				}

				// With null as the default, a missing value attribute leads to the child-text
				// lookup below.
				string sValue= xmlProp.GetAttribute("value", null); 
				
				if (sValue==null) 
				{
					// Maybe it is a text node
					XmlNode node = xmlProp.NodeApi.FirstChild;
					// Takes the text of a grandchild, e.g. <in name="x"><v>abc</v></in> gives
					// "abc". Text placed directly inside <in>, or CDATA, has no Text grandchild
					// and yields "".
					if (node != null && node.FirstChild != null && node.FirstChild.NodeType.Equals(XmlNodeType.Text))
						sValue = node.FirstChild.Value;
					
					// Value = ""
					if (sValue == null)
						sValue = "";
				}

				TempletStatementProperty objProperty= new TempletStatementProperty(sName, sValue, TempletStatementPropertyKind.In, objStatement); 
				objStatement.AddInProperty(objProperty); 
			}
			return bResult; 
		}
		private bool LoadStatementOutProps(XDocNode xmlNode, TempletStatement objStatement)
		{
			bool bResult= true; 
			XDocNodes xmlProps= xmlNode.GetChilds("out"); 
			for (int i=0; i<xmlProps.Count; i++)
			{
				XDocNode xmlProp= xmlProps[i]; 
				string sName= xmlProp.GetAttribute("name", ""); 
				if (sName.Length==0)
				{
					m_objContext.AddError(TempletErrorType.Loader, DPResources.GetString("$error_stmtprop_name", sName), DPResources.GetString("$error_detail_out"), sName); 
					bResult= false; 
					break; 
				}
				if (objStatement.getOutProperty(sName)!=null)
				{
					m_objContext.AddError(TempletErrorType.Loader, DPResources.GetString("$error_stmtprop_dupname", sName), DPResources.GetString("$error_detail_out"), sName); 
					bResult= false; 
					break; 
				}
				// Out properties take only the attribute, with "" when it is missing.
				string sValue= xmlProp.GetAttribute("value", ""); 
				TempletStatementProperty objProperty= new TempletStatementProperty(sName, sValue, TempletStatementPropertyKind.Out, objStatement); 
				objStatement.AddOutProperty(objProperty); 
			}
			return bResult; 
		}
	}
}
