/*
 * Describes a file-based template to the pattern registry through IPatternHeader by answering
 * named property queries. The constructor keeps the name and language and takes the file
 * extension, which later picks the category and the metaclass defaults. Load reads the file's
 * properties into a table. GetProperty answers the general keys directly, then hands other keys to
 * the member, link or class helper chosen by the extension. Load must run before any key that
 * reads the table, such as name, description or the metaclass keys.
 */
using System;
using System.Collections;
using Elrevia.Together.DesignPatterns.Core.Registry.IO;

namespace Elrevia.Together.DesignPatterns.Core.Template {
	internal class TemplateHeader : IPatternHeader {
		private Hashtable m_htProperties;
		private string m_sName;
		private string m_sLanguage;
		private string m_sExtension = "";

		public TemplateHeader(string name, string sFileName, string language) {
			m_sName = name;
			m_sLanguage = language;

			// The extension is the text after the last dot, e.g. "Foo.cs" gives "cs". A name
			// without a dot, or whose only dot is its first character, keeps the empty extension,
			// so only the general keys get answers.
			int dot = sFileName.LastIndexOf(".");
			if (dot > 0) {
				m_sExtension = sFileName.Substring(dot + 1);
			}
		}

		public long GetVersion() {
			return 0;
		}

		public bool Load(string sFileName) {
			m_htProperties = new ExtendedProperties(sFileName);
			return true;
		}

		internal string GetOriginalProperty(string sName) {
			return m_htProperties[sName] as string;
		}

		public string GetProperty(string sName) {
			switch (sName) {
				case "upid":
					return m_sName;
				// Without an explicit display name, the part after the last '/' of the pattern
				// name is used with underscores turned to spaces, e.g. "Templates/Singleton_Class"
				// gives "Singleton Class". With no '/', LastIndexOf is -1 and the whole name is
				// used.
				case "name":
					if (m_htProperties.ContainsKey("patternDisplayName")) {
						return m_htProperties["patternDisplayName"] as string;
					}
					else {
						int dot = m_sName.LastIndexOf("/");
						return m_sName.Substring(dot + 1).Replace("_", " ");
					}
				case "description":
					if (m_htProperties.ContainsKey("patternDescription")) {
						return m_htProperties["patternDescription"] as string;
					}
					else {
						int dot = m_sName.LastIndexOf("/");
						return m_sName.Substring(dot + 1).Replace("_", " ");
					}
				case "language":
					return m_sLanguage;
				case "goal":
					return "SourceCode";
				case "diagrams":
					return Elrevia.Together.DesignPatterns.Core.Registry.DataConverter.ModelMetaList2Template("Class Diagram,Package Diagram");
			}

			// Keys not answered above depend on the extension: member templates, link templates
			// and the cs, vb and pas source kinds each have their own defaults. Any other
			// extension or key yields an empty string.
			switch(m_sExtension) {
				case "member":
					return GetMemberProperty(sName);

				case "link":
					return GetLinkProperty(sName);

				case "cs":
				case "vb":
				case "pas":
					return GetClassProperty(sName);
			}
			return "";
		}

		private string GetMemberProperty(string sName) {
			switch (sName) {
				case "category":
					return "Member";

				case "containerMetaclasses":
					// A containerMetaclasses entry in the file overrides the built-in default
					// list; createdMetaclasses below follows the same rule.
					if (m_htProperties.Contains("containerMetaclasses")) {
						return m_htProperties["containerMetaclasses"] as string;
					}
					return Elrevia.Together.DesignPatterns.Core.Registry.DataConverter.ModelMetaList2Template("rc:Class,rc:AssociationClass,rc:Interface");

				case "createdMetaclasses":
					if (m_htProperties.Contains("createdMetaclasses")) {
						return m_htProperties["createdMetaclasses"] as string;
					}
					return Elrevia.Together.DesignPatterns.Core.Registry.DataConverter.ModelMetaList2Template("rc:Attribute,rc:Operation,rc:Property");
			}
			return "";
		}

		private string GetLinkProperty(string sName) {
			switch (sName) {
				case "category":
					return "Link";

				case "containerMetaclasses":
					if (m_htProperties.Contains("containerMetaclasses")) {
						return m_htProperties["containerMetaclasses"] as string;
					}
					return Elrevia.Together.DesignPatterns.Core.Registry.DataConverter.ModelMetaList2Template("rc:Class,rc:AssociationClass");

				case "createdMetaclasses":
					if (m_htProperties.Contains("createdMetaclasses")) {
						return m_htProperties["createdMetaclasses"] as string;
					}
					return Elrevia.Together.DesignPatterns.Core.Registry.DataConverter.ModelMetaList2Template("rc:sc:AssociationLink,rc:Attribute");
			}
			return "";
		}

		private string GetClassProperty(string sName) {
			switch (sName) {
				case "category":
					return "Class";

				case "containerMetaclasses":
					if (m_htProperties.Contains("containerMetaclasses")) {
						return m_htProperties["containerMetaclasses"] as string;
					}
					return Elrevia.Together.DesignPatterns.Core.Registry.DataConverter.ModelMetaList2Template("Project,rc:Namespace,rc:Class,rc:AssociationClass");

				case "createdMetaclasses":
					if (m_htProperties.Contains("createdMetaclasses")) {
						return m_htProperties["createdMetaclasses"] as string;
					}
					return Elrevia.Together.DesignPatterns.Core.Registry.DataConverter.ModelMetaList2Template("rc:Class,rc:Interface");
			}
			return "";
		}
	}
}
