/*
 * Adds two analyzer keys to the text formatter. A prints "Name (Id)", wrapped in a link to the
 * analyzer's HTML doc page when the output is qualified and a doc path is found. U prints the URI
 * of the extension's docs directory. All other keys go to TemplateFormatter.
 */
namespace com.elrevia.sapient.core.misc.template
{
	using System;
	using System.IO;
	using AptDeclaration=com.elrevia.sapient.apt.AptDeclaration;
	using AptObject_Fields=com.elrevia.sapient.apt.AptObject_Fields;
	using IAnalyzerDescriptor=com.elrevia.sapient.core.IAnalyzerDescriptor;
	using IExtensionDescriptor=com.elrevia.sapient.core.IExtensionDescriptor;
	
	
	public class HTMLTemplateFormatter:TemplateFormatter
	{
		
		private const String DOC_PATH = "docs/";
		private const String DOC_EXT = ".html";
		
		public HTMLTemplateFormatter(int language):base(language)
		{
		}
		
		/// <summary> Return a path to the documenation, given a rule descriptor.</summary>
		protected internal System.String getDocPath(IAnalyzerDescriptor analyzer)
		{
			
			IExtensionDescriptor ext = analyzer.Inspector;
			if (ext != null)
			{
				System.Uri d = ext.find(DOC_PATH + analyzer.Id + DOC_EXT);
				return d.PathAndQuery;
			}
			else
			{
				return null;
			}
		}
		
		public override System.String format(bool isQualified, char key, System.Object printObject)
		{
			switch (key)
			{
				
				case 'A' :
					IAnalyzerDescriptor a = (IAnalyzerDescriptor) printObject;
					String desig = a.Name + " (" + a.Id + ")";
					if (isQualified && getDocPath(a) != null)
					{
						return "<A HREF=\"" + getDocPath(a) + "\"> " + desig + "</a>";
					}
					else
					{
						return desig;
					}
				
				case 'U' : 
					a = (IAnalyzerDescriptor) printObject;
					IExtensionDescriptor ext = a.Inspector;
					if (ext != null)
					{
						// The localized location is used only when its local "docs/" path exists
						// as a file or a directory; otherwise Location is used. "docs/" is
						// appended in either case.
						System.Uri dir2 = ext.LocalizedLocation;
						bool existsFile = dir2 != null && (File.Exists(new System.IO.FileInfo(dir2.LocalPath + DOC_PATH).FullName) || Directory.Exists(new System.IO.FileInfo(dir2.LocalPath + DOC_PATH).FullName));
						if ((System.Object) dir2 == null || !existsFile)
						{
							dir2 = ext.Location;
						}
						
						return dir2.ToString() + DOC_PATH;
					}
					else
					{
						return null;
					}
				
			}
			return base.format(isQualified, key, printObject);
		}
		
		
	}
}
