/*
 * Translates strings found in templet XML into engine values through three static tables built
 * once by the static constructor: variable types, statement actions and useExistent flags. Each
 * table has an IsValid check and a string-to-value lookup, and the first two also map a value back
 * to its string. Keys are matched case-sensitively.
 */
using System.Collections;

using Elrevia.Together.DesignPatterns.InternalAPI.Templet;


namespace Elrevia.Together.DesignPatterns.Core.Templet.IO
{
	/// <summary>
	/// Summary description for TempletDataConverter.
	/// </summary>
	internal class TempletDataConverter
	{
		static private Hashtable m_htVartypes; 
		static private Hashtable m_htActions; 
		static private Hashtable m_htUseExistent;

		static TempletDataConverter()
		{
			m_htVartypes= new Hashtable(); 
			m_htActions= new Hashtable(); 
			m_htUseExistent= new Hashtable();  
			m_htVartypes.Add("element",  TempletVariableType.TVT_ModelElement); 
			m_htVartypes.Add("string", TempletVariableType.TVT_String); 

			m_htActions.Add("call", TempletStatementAction.Call); 
			m_htActions.Add("create", TempletStatementAction.Create); 
			m_htActions.Add("modify", TempletStatementAction.Modify); 
			m_htActions.Add("createdeepsource", TempletStatementAction.CreateDeepSource); 
			m_htActions.Add("let", TempletStatementAction.Let); 
			m_htActions.Add("foreach", TempletStatementAction.Foreach); 
			m_htActions.Add("endforeach", TempletStatementAction.Endforeach); 
			m_htActions.Add("ifdef", TempletStatementAction.Ifdef); 
			m_htActions.Add("endifdef", TempletStatementAction.Endifdef); 

			m_htUseExistent.Add("true", true); 
			m_htUseExistent.Add("false", false); 
		}

		static public bool IsValidVariableType(string sValue)
		{
			// A null key makes Hashtable.ContainsKey throw ArgumentNullException.
			return m_htVartypes.ContainsKey(sValue); 
		}
		static public TempletVariableType Str2VariableType(string sValue)
		{
			// Callers must check IsValidVariableType first: an unknown key yields null, and
			// unboxing null to the enum throws.
			return (TempletVariableType)m_htVartypes[sValue]; 
		}
		static public string VariableType2Str(TempletVariableType enValue)
		{
			string sResult= ""; 
			// The reverse lookup is a linear scan, and a value with no key returns "", e.g. any
			// enum member other than TVT_ModelElement or TVT_String.
			IDictionaryEnumerator enu= m_htVartypes.GetEnumerator(); 
			while (enu.MoveNext())
			{
				TempletVariableType enVType= (TempletVariableType)enu.Value; 
				if (enVType==enValue)
				{
					sResult= enu.Key as string; 
					break; 
				}
			}
			return sResult; 
		}
		static public bool IsValidAction(string sValue)
		{
			return m_htActions.ContainsKey(sValue); 
		}
		static public TempletStatementAction Str2Action(string sValue)
		{
			// Like Str2VariableType, this needs IsValidAction to have passed first.
			return (TempletStatementAction)m_htActions[sValue]; 
		}
		static public string Action2Str(TempletStatementAction enValue)
		{
			string sResult= ""; 
			IDictionaryEnumerator enu= m_htActions.GetEnumerator(); 
			while (enu.MoveNext())
			{
				TempletStatementAction enActionT= (TempletStatementAction)enu.Value; 
				if (enActionT==enValue)
				{
					sResult= enu.Key as string; 
					break;
				}
			}
			return sResult; 
		}

		static public bool IsValidUseExistent(string sValue)
		{
			return m_htUseExistent.ContainsKey(sValue); 
		}
		/// <summary>
		/// Only "true" and "false" are keys, so this call must follow IsValidUseExistent.
		/// </summary>
		static public bool UseExistent2bool(string sValue)
		{
			return (bool)m_htUseExistent[sValue]; 
		}
	}
}
