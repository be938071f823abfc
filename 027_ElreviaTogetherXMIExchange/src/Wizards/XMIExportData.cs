using System;
using System.Windows.Forms;
using Elrevia.Studio.ToolsAPI;


using Elrevia.Together.XMIExchange.util;
using Elrevia.Together.OpenAPI3.Model.Elements;

using Elrevia.Together.OpenAPI3.IDECore.Project;
using Elrevia.Together.OpenAPI3.IDECore;

namespace Elrevia.Together.XMIExchange.Wizards
{
	/// <summary>
	/// This class provides storage for exported project,
	/// rose specific and export to TCC selections.
	/// </summary>
	public class XMIExportData
	{
		// The export flavours the dialog remembers: plain UML 1.3, Rose, TCC.
		public const int XMI_UML = 0;
		public const int XMI_ROSE = 1;
		public const int XMI_JSDT = 2;

		private string m_FileName = "";
		/// <summary>
		/// The default is UTF-8's display name, not a web name; getEncoding converts it when read.
		/// </summary>
		private string fEncoding = getDefaultEncoding();
		private bool isExtensions = true;
		private Elrevia.Together.OpenAPI3.Model.Elements.Entity m_Project;

		private bool isRoseSpecific;
		private bool isTCCSpecific;
		
		private static System.StringComparison IGNORE_CASE = System.StringComparison.InvariantCultureIgnoreCase;
		private static readonly string[] fEncodingsList = new string[] {
                "Big5",
                "Big5-HKSCS",
                "EUC-CN",
                "EUC-KR",
                "EUC-JP",
                "EUC-JP-LINUX",
                "EUC-TW",
                "GB18030",
                "GBK",
                "UTF-8",
                "UTF-16",
                "UTF-16BE",
                "UTF-16LE",
                "ISCII91",
                "ISO-2022-CN-CNS",
                "ISO-2022-CN-GB",
                "ISO-2022-KR",
                "ISO-2022-JP",
                "ISO-8859-1",
                "ISO-8859-2",
                "ISO-8859-3",
                "ISO-8859-4",
                "ISO-8859-5",
                "ISO-8859-6",
                "ISO-8859-7",
                "ISO-8859-8",
                "ISO-8859-9",
                "ISO-8859-13",
                "KOI8-R",
                "Shift_JIS",
                "TIS-620",
                "US-ASCII",
                "windows-1250",
                "windows-1251",
                "windows-1252",
                "windows-1253",
                "windows-1254",
                "windows-1255",
                "windows-1256",
                "windows-1257",
                "windows-1258",
                "windows-31j"
            };

		/// <summary>
		/// EncodingName is the localised display name, so its value depends on the .NET UI culture.
		/// </summary>
		private static readonly string defaulEncodingName = System.Text.Encoding.UTF8.EncodingName;

		/// <summary>
		/// Sets project, rose specific and export to TCC selections values.
		/// </summary>
		public virtual void  setSpecific(bool ext, bool rose, bool tcc)
		{
			isExtensions = ext;
			isRoseSpecific = rose;
			isTCCSpecific = tcc;
		}

		/// <summary>
		/// Tests whether extensions export is on.
		/// </summary>
		public virtual bool isext()
		{
			return isExtensions;
		}

		/// <summary>
		/// Tests whether rose specific export is on.
		/// </summary>
		public virtual bool isrose()
		{
			return isRoseSpecific;
		}

		/// <summary>
		/// Tests whether export to TCC is on.
		/// </summary>
		public virtual bool istcc()
		{
			return isTCCSpecific;
		}
		
		/// <returns> true, if the <tt>aPackage</tt> is exported
		/// Otherwise returns false.
		/// </returns>
		public virtual bool isExportedPackage(Elrevia.Together.OpenAPI3.Model.Elements.Entity aPackage)
		{
			// Only the metaclass of the unique name is checked, so every Package counts as
			// exported. A null aPackage throws.
			bool retValue = ("Package".Equals(aPackage.getUniqueName().getMetaclass()));
			
			
			return retValue;
		}
		
		public virtual Elrevia.Together.OpenAPI3.Model.Elements.Entity getProject()
		{
			return m_Project;
		}

		public virtual void  setProject(Elrevia.Together.OpenAPI3.Model.Elements.Entity project)
		{
			m_Project = project;
		}

		public virtual string  getProjectName()
		{
			// This throws if no project has been set.
			return m_Project.getUniqueName().getName();
		}

		public virtual string  getFileName()
		{
			// In a developer environment the default name is replaced by a fixed path; the
			// replacement is saved in the field, so it is kept on later calls.
			if (Diagnostic.isDeveloperEnvironment() && defaultFileName().Equals(m_FileName))
			{
				// for testing purposes only
				m_FileName = "c:\\test.xml";
			}

			return m_FileName;
		}

		public virtual void  setFileName(string value)
		{
			m_FileName = value;
		}

		public virtual void  setFileName()
		{
			m_FileName = defaultFileName();
		}

		/**
		 * Generates default export file name.
		 *
		 */
    private string defaultFileName() {
        // A batch session file name takes priority over the project folder.
        if (XMIModule.sessionExportFileName != null)
        {
            // we are in batch mode - take file name from connector
            return XMIModule.sessionExportFileName;
        }
        
				string prjName = getProjectName();
				IIdeProject pro = IdeCoreAccess.ProjectManager.SupportedGroup.GetProject(prjName);
				
				string target = null;
				
				if (pro != null) {
  				// This cast assumes every project found is a VFS.PlatformProject; any other type
  				// throws InvalidCastException.
  				target = pro.Folder;
				}
				else {
					target = System.Windows.Forms.Application.UserAppDataPath;
				}
				
				// Example: folder "C:\p" and project "Demo" give "C:\p\out\xmi\Demo.xml". The
				// out\xmi folders are not created here.
				string retval = target + @"\out\xmi\" + getProjectName() + ".xml";

        return retval;
    }

		public virtual Elrevia.Together.OpenAPI3.Model.Elements.Model getModel()
		{
			return m_Project.getModel();
		}

		public static string getDefaultEncoding()
		{
			return defaulEncodingName;
		}

		public virtual string getEncoding()
		{
			// The setting is stored as typed and normalised each time it is read.
			return getEncodingForJava(fEncoding);
		}
		
		public virtual void  setEncoding(string encoding)
		{
			fEncoding = encoding;
		}
		
		public static string[] getEncodings()
		{
			System.Text.EncodingInfo[] encs = System.Text.Encoding.GetEncodings();
			System.Collections.ArrayList list = new System.Collections.ArrayList(encs.Length);
			for (int i = 0; i < encs.Length; i++)
			{
				string encoding = encs[i].GetEncoding().EncodingName;
				list.Add(encoding);
			}
			
			// This has the same length as encs because exactly one name was added for each entry.
			string[] encodings = new string[encs.Length];
			list.CopyTo(encodings);
			
			return encodings;
		}
		
		/// <summary>
		/// Gets encoding name for correct java-specific form
		/// Java do not understand standard names of encodings
		/// for example - iso8859-1 must be String as ISO8859_1
		/// Otherwise it will be used default system encoding
		/// </summary>
		/// <returns></returns>
		public virtual string getEncodingForJava()
		{
			return getEncodingForJava(fEncoding);
		}
		
		
		public static string getEncodingForJava(string enc)
		{
			string retval = defaulEncodingName;
			System.Text.EncodingInfo[] encs = System.Text.Encoding.GetEncodings();
			
			// Underscores, hyphens and spaces are removed, and the comparison ignores case. For
			// example "iso_8859-1" and "ISO-8859-1" both become "ISO88591". A null enc throws.
			string targetEnc = enc.Replace("_", "").Replace("-", "").Replace(" ", "");
			
			for (int i = 0; i < encs.Length; i++)
			{
				System.Text.Encoding enco = encs[i].GetEncoding();
				string encFormatted = enco.EncodingName.Replace("_", "").Replace("-", "").Replace(" ", "");
				string webNameFormatted = enco.WebName.Replace("_", "").Replace("-", "").Replace(" ", "");
				
				if (encFormatted.Equals(targetEnc, IGNORE_CASE) || webNameFormatted.Equals(targetEnc, IGNORE_CASE))
				{
					// The first match wins. If nothing matches, retval stays the UTF-8 display
					// name from above.
					retval = enco.WebName;
					break;
				}
			}
			
			// This gives the spelling from fEncodingsList where there is one, for example "utf-8"
			// becomes "UTF-8". Other names pass through unchanged.
			retval = correctEncodingCase(retval);
			
			return retval;
		}
		
		
		private static string correctEncodingCase(string enc)
		{
			string target = enc.Replace("_", "").Replace("-", "").Replace(" ", "");
			for (int i = 0; i < fEncodingsList.Length; i++)
			{
				string encFormatted = fEncodingsList[i].Replace("_", "").Replace("-", "").Replace(" ", "");
				if (encFormatted.Equals(target, IGNORE_CASE))
				{
					return fEncodingsList[i];
				}
			}
			
			return enc;
		}
		/// <summary>
		/// Tests whether this encoding is standard
		/// </summary>
		/// <param name="enc">encoding to test</param>
		/// <returns>true if enc is standard otherwise false</returns>
		public static bool isStandardEncoding(string enc)
		{
			System.Text.EncodingInfo[] encs = System.Text.Encoding.GetEncodings();
			
			string targetEnc = enc.Replace("_", "").Replace("-", "").Replace(" ", "");
			
			for (int i = 0; i < encs.Length; i++)
			{
				System.Text.Encoding enco = encs[i].GetEncoding();
				string encFormatted = enco.EncodingName.Replace("_", "").Replace("-", "").Replace(" ", "");
				string webNameFormatted = enco.WebName.Replace("_", "").Replace("-", "").Replace(" ", "");
				
				// The same matching is used as in getEncodingForJava, so true here means that
				// method will not fall back to the default.
				if (encFormatted.Equals(targetEnc, IGNORE_CASE) || webNameFormatted.Equals(targetEnc, IGNORE_CASE))
				{
					return true;
				}
			}
			return false;
		}
		
		
		/// <summary>
		/// Tries to find standard encoding for enc parameter
		/// </summary>
		/// <param name="enc"></param>
		/// <returns>Standardized representation of encoding</returns>
		public static string findStandardEncoding(string enc)
		{
			// An unknown name does not give null; it gives the UTF-8 fallback.
			return getEncodingForJava(enc);
		}
	}
}
