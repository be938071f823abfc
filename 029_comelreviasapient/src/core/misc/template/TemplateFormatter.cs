/*
 * Formats APT declarations for message templates. Keys f, v, d, c, p and m print a declaration's
 * simple name, or its qualified name when qualified, and t prints a type name for the formatter's
 * language. Keys n and N wrap the name in a noun template taken from a resource bundle. Keys not
 * handled here fall back to SimpleTemplateFormatter.
 */
namespace com.elrevia.sapient.core.misc.template
{
	using System;
	using AptClass=com.elrevia.sapient.apt.AptClass;
	using AptDeclaration=com.elrevia.sapient.apt.AptDeclaration;
	using AptMethod=com.elrevia.sapient.apt.AptMethod;
	using AptPackage=com.elrevia.sapient.apt.AptPackage;
	using AptType=com.elrevia.sapient.apt.AptType;
	using AptVariable=com.elrevia.sapient.apt.AptVariable;
	using AptObject_Fields=com.elrevia.sapient.apt.AptObject_Fields;
	using IAnalyzerDescriptor=com.elrevia.sapient.core.IAnalyzerDescriptor;
	using IExtensionDescriptor=com.elrevia.sapient.core.IExtensionDescriptor;
    using PropertyLoader = com.elrevia.sapient.util.PropertyLoader;

	
	/// 
	/// <summary> A subclass of SimpleTemplateFormatter is creates a simple textural
	/// representation of AptObject roles within sequenced message templates.
	/// See SimpleTemplateFormatter for more details.
	/// </summary>
	public class TemplateFormatter:SimpleTemplateFormatter
	{
		private const String BUNDLE_NAME = "Sapient.core.core.misc.template.TemplateFormatter";
		
        /// <summary>
        /// Shared bundle loaded once with a language-0 formatter instance; format reads the noun
        /// templates from it.
        /// </summary>
        private static readonly PropertyLoader resourceBundle = new PropertyLoader(new TemplateFormatter(0), BUNDLE_NAME);
		
		private int language;
		
		public TemplateFormatter(int language)
		{
			this.language = language;
		}
		
		public override System.String format(bool isQualified, char key, System.Object printObject)
		{
			// n and N choose a noun and a subkey from the object's type, checking method, class,
			// package, variable and then any declaration, in that order. A variable inside a class
			// is a field, a PARAMETER kind is a parameter, and any other variable is a variable. A
			// package is called "package" only for Java and "namespace" otherwise.
			if (key == 'n' || key == 'N')
			{
				// generic descriptions
				String des = null;
				char newkey = key;
				if (printObject is AptMethod)
				{
					newkey = 'm';
					des = "method";
				}
				else if (printObject is AptClass)
				{
					newkey = 'c';
					des = "class";
				}
				else if (printObject is AptPackage)
				{
					newkey = 'p';
					if (language == AptObject_Fields.LANGUAGE_JAVA)
						des = "package";
					else
						des = "namespace";
				}
				else if (printObject is AptVariable)
				{
					AptVariable avar = (AptVariable) printObject;
					if (avar.getParent() is AptClass)
					{
						newkey = 'f';
						des = "field";
					}
					else if (avar.Kind == com.elrevia.sapient.apt.AptObject_Fields.PARAMETER)
					{
						newkey = 'v';
						des = "parameter";
					}
					else
					{
						newkey = 'v';
						des = "variable";
					}
				}
				else if (printObject is AptDeclaration)
				{
					newkey = 'd';
					des = "declaration";
				}
				// N capitalizes the noun, so "class" becomes "Class", and the noun serves as the
				// bundle key. The template receives the name formatted under the subkey as {0}. An
				// object matching none of the types is passed on with its n or N key unchanged.
				if (des != null)
				{
					if (key == 'N')
					{
						des = Char.ToUpper(des[0]) + des.Substring(1);
					}
					String desTemplate = (String) resourceBundle.getString(des);
                    String qual_type = auxFormat(isQualified, newkey, printObject);
                    return String.Format(desTemplate, qual_type);
				}
			}
			return auxFormat(isQualified, key, printObject);
		}
		
		/// <summary>
		/// The casts here throw InvalidCastException for an object of the wrong type, and
		/// substValues catches it. The key 'u' and any unknown key go to SimpleTemplateFormatter,
		/// which returns null for keys it does not handle.
		/// </summary>
		private System.String auxFormat(bool isQualified, char key, System.Object printObject)
		{
			switch (key)
			{
				
				case 'f' : 
				case 'v' :
					if (isQualified)
						return ((AptDeclaration) printObject).QualifiedName;
					else
						return ((AptDeclaration) printObject).Name;
				
				
				case 't' :
					return ((AptType) printObject).getTypeName(language);
				
				
				case 'c' : 
					if (isQualified)
						return ((AptClass) printObject).QualifiedName;
					else
						return ((AptClass) printObject).Name;
				
				
				case 'd' :
					if (isQualified)
						return ((AptDeclaration) printObject).QualifiedName;
					else
						return ((AptDeclaration) printObject).Name;
				
				
				case 'p' : 
					if (isQualified)
						return ((AptPackage) printObject).QualifiedName;
					else
						return ((AptPackage) printObject).Name;
				
				
				case 'm' : 
					if (isQualified)
						return ((AptMethod) printObject).QualifiedName;
					else
						return ((AptMethod) printObject).Name;
				
				
				case 'u' : 
					return base.format(isQualified, key, printObject);
				
			}
			return base.format(isQualified, key, printObject);
		}
	}
}
