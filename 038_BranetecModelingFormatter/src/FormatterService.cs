/*
 * Picks and caches a source formatter for the IDE. The language is read from the environment's
 * source option ID and mapped to delphi, cpp or default. getFormatter builds a DelphiFormatter,
 * CppFormatter or DummyFormatter once per lower-cased language name and keeps it in a static cache
 * shared by all instances. It calls init on every request. Form files (.dfm, .xfm, .nfm) are sent
 * to the default formatter and reported as unsupported.
 */
using System.Collections;
using System.IO;
using Elrevia.Studio.ToolsAPI;
using Elrevia.Together.InternalAPI.IDEInterop;
using Branetec.Modeling.Formatter.Cpp;
using Branetec.Modeling.Formatter.Delphi;
using Branetec.Modeling.Formatter.Dummy;

namespace Branetec.Modeling.Formatter
{

	public class FormatterService : IFormatterService
	{
		/// <summary>
		/// Keyed by lower-cased language name, so "Delphi" and "delphi" share one formatter.
		/// </summary>
		static Hashtable formatterCache = new Hashtable();
		public static string[] SEPARATOR = {	@"\;\n\t;\" };

		#region IFormatterService members
		
		IFormatter IFormatterService.getFormatter()
		{
			string formatterLanguage = getLanguage();
			
			return ((IFormatterService)this).getFormatter(formatterLanguage);
		}
		
		IFormatter IFormatterService.getFormatter(string language)
		{
			if (language == null) return null;

			IFormatter formatter = formatterCache[language.ToLower()] as IFormatter;
			
			if (formatter == null)
			{
				switch (language.ToLower())
				{
				  case "delphi":
					formatter = new DelphiFormatter();
					break;
				  case "cpp":
					formatter = new CppFormatter();
                    break;
                  default:
					formatter = new DummyFormatter();
					break;
				}

				formatterCache[language.ToLower()] = formatter;
			}
			
			// Also runs on cache hits, so a reused formatter is reinitialised on each request.
			formatter.init();
			return formatter;
		}

		IFormatter IFormatterService.getFormatterByFilename(string filename)
		{
			if (filename == null) return null;

			string language;
			language = extension(filename);
			
			string formatterLanguage = getLanguage();
			// The extension only matters for form files; every other file gets the IDE-wide
			// language.
			if (language.Equals(".dfm") || language.Equals(".xfm") || 
				language.Equals(".nfm"))
				formatterLanguage = "default";			
			
			return ((IFormatterService)this).getFormatter(formatterLanguage);
		}
		
		bool IFormatterService.isFileExtensionSupported(string filename)
		{			
			if (filename == null) return false;

			string language;
			language = extension(filename);

			if (language.Equals(".dfm") || language.Equals(".xfm") || 
				language.Equals(".nfm"))
				return false;
			
			string formatterLanguage = getLanguage();
			
			if ("delphi".Equals(formatterLanguage) ||	"cpp".Equals(formatterLanguage))
				return true;
			
			return false;
		}
		#endregion IFormatterService members

		private string extension(string filename)
		{
			// For a name without an extension this gives an empty string, which matches no form
			// extension.
			return Path.GetExtension(filename).ToLower();
		}

		private string getLanguage()
		{
			string formatterLanguage = "default";

			// If reading the option fails, the result stays "default", which leads to the
			// DummyFormatter.
			try
			{
				string optionsTemp = ((IOTAOptions)ElreviaIDE.OTAService.EnvironmentOptions).GetOptionValue("SourceOptionIDString").ToString();
				if (optionsTemp == "Elrevia.EditOptions.Pascal") formatterLanguage = "delphi";
				else if (optionsTemp == "Elrevia.EditOptions.C") formatterLanguage = "cpp";
			}
			catch
			{
			}

			return formatterLanguage;
		}
	}
}
