/*
 * Serves as the base for templates backed by a text file plus a header of properties. The
 * constructor loads the header. Prepare then builds input parameters from the macros present in
 * the file text (name, type for members, destination for links without a Supplier, and
 * user-defined macros) and shows them in a parameter grid. CanApply validates those values and
 * picks a free name, and GetElementText expands all macros into the code to insert. The file text
 * is read lazily and cached until LoadTemplate clears it.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Reflection;
using System.Text;

using Elrevia.Together.OpenAPI3.Model.Elements;
using Elrevia.Together.OpenAPI3.Model.Enums;
using Elrevia.Together.DesignPatterns.Core.Code;
using Elrevia.Together.DesignPatterns.Core.Pattern;
using Elrevia.Together.DesignPatterns.Core.Registry.IO;
using Elrevia.Together.DesignPatterns.InternalAPI.Registry;
using Elrevia.Together.DesignPatterns.InternalAPI.Templet;
using Elrevia.Together.DesignPatterns.Core.Templet;
using Elrevia.Together.DesignPatterns.Core.Templet.Compiler;
using Elrevia.Together.DesignPatterns.Core.Templet.UI;
using Elrevia.Together.DesignPatterns.InternalAPI.UI;
using Elrevia.Together.DesignPatterns.Model.Utils;

namespace Elrevia.Together.DesignPatterns.Core.Template
{
	public abstract class TemplatePattern : PatternBase, ITempletePropertyListener
	{
		/// <summary>
		/// Appended once to the end of each expanded element.
		/// </summary>
		public const string NewLine					= "\r\n";

		public const string NAME_MACRO				= "%Name%";
		public const string TYPE_MACRO				= "%Type%";
		public const string CLASS_NAME_MACRO		= "%Class_Name%";
		public const string LINK_DESTINATION_MACRO	= "%Dst%";
		public const string LINK_SHORT_DESTINATION_MACRO = "%Short_Dst%";
		public const string DATE_MACRO				= "%DATE_CREATED%";
		public const string TIME_MACRO				= "%TIME_CREATED%";
		public const string USER_MACRO				= "%USER_NAME%";

		public const string DO_NOT_KEEP_TAG = "doNotKeepTag";
		public const string LINK_PREFIX = "lnk";

		/// <summary>
		/// The grid built by the latest Prepare; its change callback is detached before a new grid
		/// replaces it.
		/// </summary>
		private TempletParametersGrid _lastgrid = null;
		private TemplateHeader _header;
		private String _sName;
		private String _sLanguage;
		private String _sTemplate;
		private String _sProperty;
		private String _sText;

		/// <summary>
		/// template is the file path whose text is expanded; property is the base passed to
		/// TemplateHeader.Load.
		/// </summary>
		public TemplatePattern(String name, String template, String property, String language)
		{
			_sName		= name;
			_sLanguage	= language;
			_sTemplate	= template;
			_sProperty	= property;

			LoadTemplate();
		}

		public override string UPID
		{
			get
			{
				// Read from the header's upid property, so it depends on LoadTemplate having
				// loaded the header.
				return _header.GetProperty ("upid");
			}
		}

		internal override IPatternHeader Header
		{
			get
			{
				return _header;
			}
		}

		public override bool Prepare()
		{
			// Detaches the callback from the previous grid so that only the new grid reports
			// changes.
			if (_lastgrid != null)
				_lastgrid.setGridPropertyChanged(null);

			if (base.Prepare()) 
			{
				// Every parameter must be added before the grid below is built from
				// InputParameters.
				SetupNameUI();

				switch (Header.GetProperty("category")) 
				{
					case "Class":
						break;

					case "Member":
						SetupTypeUI();
						break;

					case "Link":
						// A link with a Supplier already has its destination, so the user is asked
						// for one only when it is missing.
						if (Supplier == null)
							SetupDestinationUI();
						break;
				}
				
				SetupUserUI();

				_lastgrid = new TempletParametersGrid(InputParameters, SafeContainerID);

				// Publishes the grid's UI under $ui in the pattern properties.
				GetProperties()["$ui"] = _lastgrid.UI;

				return true;
			}

			return false;
		}

		/// <summary>
		/// Checks only the macros the template text actually contains. Each failed check adds its
		/// own error, so all problems are reported together and the result is false.
		/// </summary>
		public override bool CanApply()
		{			
			if (!base.CanApply())
				return false;

			ITempletInputParameter parameter;

			bool result = true;

			// obtain pattern type
			if (Text.IndexOf(TYPE_MACRO) >= 0)
			{
				string val = InputParameters.TryGetValue(TYPE_MACRO, out parameter) ? parameter.Value as string : null;

				if (val == null || val.Length == 0)
				{
					AddError(TempletErrorType.Validator, DPResources.GetString ("$error_pattern_type_is_null"), "");
					result = false;
				}
				else
				{
					// A null result from a SciNames check is treated as an invalid identifier.
					if (SciNames.CheckFieldType (Container, val) == null)
					{
						AddError(TempletErrorType.Validator, DPResources.GetString ("$error_pattern_type_bad_id", val), "");
						result = false;
					}
				}
			}

			// obtain pattern name
			if (Text.IndexOf(NAME_MACRO) >= 0)
			{
				string val = InputParameters.TryGetValue(NAME_MACRO, out parameter) ? parameter.Value as string : null;

				if (val == null || val.Length == 0)
				{
					AddError(TempletErrorType.Validator, DPResources.GetString ("$error_pattern_name_is_null"), "");
					result = false;
				}
				else
				{
					// The header's category string is converted to the PatternCategory enum,
					// because class names and field names are checked by different rules.
					PatternCategory category = (PatternCategory) TypeDescriptor.GetConverter(typeof(PatternCategory)).ConvertFromString (Header.GetProperty ("category"));

					switch (category)
					{
						case PatternCategory.Class :
						{
							if (SciNames.CheckClassName(Container, val) == null)
							{
								AddError(TempletErrorType.Validator, DPResources.GetString ("$error_pattern_name_bad_id", val), "");
								result = false;
							}
							break;
						}
						case PatternCategory.Member :
						case PatternCategory.Link :
						{
							if (SciNames.CheckFieldName(Container, val) == null)
							{
								AddError(TempletErrorType.Validator, DPResources.GetString ("$error_pattern_name_bad_id", val), "");
								result = false;
							}
							break;
						}
					}
				}
			}

			// obtain link destination
			if (Text.IndexOf(LINK_DESTINATION_MACRO) >= 0 ||
				Text.IndexOf(LINK_SHORT_DESTINATION_MACRO) >= 0)
			{
				// With a Supplier, the destination comes from the model, so no input is validated.
				if (Supplier == null)
				{
					string val = InputParameters.TryGetValue(LINK_DESTINATION_MACRO, out parameter) ? parameter.Value as string : null;

					if (val == null || val.Length == 0)
					{
						AddError(TempletErrorType.Validator, DPResources.GetString ("$error_pattern_destination_is_null"), "");
						result = false;
					}
					else
					{
						if (SciNames.CheckFieldType(Container, val) == null)
						{
							AddError(TempletErrorType.Validator, DPResources.GetString ("$error_pattern_destination_bad_id", val), "");
							result = false;
						}
					}
				}
			}

			// Runs only after all checks have passed. If the name is taken, one trailing 1 is
			// stripped and a counter is appended until a free name is found: Item taken tries
			// Item1, then Item2. The chosen name is written back into the input parameter, so
			// CanApply can change the value the user entered.
			if (result && Text.IndexOf(NAME_MACRO) >= 0) // Check if the element we are trying to create already exists
			{
				string entityName = InputParameters.TryGetValue (NAME_MACRO, out parameter) ? parameter.Value as string : null;
				if (!IsUniqueName (entityName)) // If we can't use the same name we are going to add a suffix
				{
					string newName = entityName;
					if (entityName.EndsWith ("1"))
						newName = entityName.Substring (0, entityName.Length - 1);
					
					int i = 1;
					while (true) // Get an unused name for the element we want to create
					{
						string candidate = newName+i;
						if (IsUniqueName (candidate))
						{
							InputParameters[NAME_MACRO].Value = candidate;
							break;
						}
						i++;
					}
				}
			}
			return result;
		}

		/// <summary>
		/// Forwards to the grid of the last Prepare and does nothing before the first one.
		/// </summary>
		public void setGridPropertyChanged(GridPropertyChanged callback)
		{
			if (_lastgrid != null)
				_lastgrid.setGridPropertyChanged(callback);
		}

		/// <summary>
		/// Clearing the cached text makes the next Text read re-read the file; header load errors
		/// are only traced.
		/// </summary>
		internal void LoadTemplate ()
		{
			_sText = null;
			try
			{
				_header = new TemplateHeader (_sName, _sTemplate, _sLanguage);				
				_header.Load(_sProperty);
			}
			catch (Exception e)
			{
				if (Tracer.Debug && Tracer.MIN_LEVEL >= Tracer.ERROR) 
				{ 
					Tracer.Trace (Tracer.ERROR, e); 
				}
			}
		}

		/// <summary>
		/// Reads the file once and caches the text; while reading fails the value stays null, and
		/// each access tries again.
		/// </summary>
		protected string Text
		{
			get
			{
				if (_sText == null)
				{
					try
					{
						Encoding encoding = Encoding.UTF8;
						// The header's encoding property may name an encoding or give a numeric
						// code page; with neither, or when both lookups fail, UTF-8 is used. For
						// example, "1252" fails as a name, parses to 1252, and is then looked up
						// as a code page.
						string encodingTemp = _header.GetOriginalProperty("encoding");
						
						if (!string.IsNullOrEmpty(encodingTemp))
						{
							try
							{
								encoding = Encoding.GetEncoding(encodingTemp);
							}
							catch(Exception e1)
							{              
								int codePage = 0;
								try
								{
									codePage = int.Parse(encodingTemp);
								}
								catch(Exception)
								{
									if (Tracer.Debug && Tracer.MIN_LEVEL >= Tracer.WARNING)
									{ 
										Tracer.Trace (Tracer.WARNING, e1); 
									}
								}
								if (codePage > 0)
								{
									try
									{
										encoding = Encoding.GetEncoding(codePage);
									}
									catch(Exception e)
									{
										if (Tracer.Debug && Tracer.MIN_LEVEL >= Tracer.WARNING)
										{ 
											Tracer.Trace (Tracer.WARNING, e); 
										}
									}
								}
							}
						}

						// Byte order marks are not used to detect the encoding, so the chosen
						// encoding alone decides how the bytes are read.
						StreamReader src = new StreamReader (_sTemplate, encoding, false);
						_sText = src.ReadToEnd ();
						src.Close ();
					}
					catch (Exception e)
					{
						if (Tracer.Debug && Tracer.MIN_LEVEL >= Tracer.ERROR) 
						{ 
							Tracer.Trace (Tracer.ERROR, e); 
						}
					}
				}

				return _sText;
			}
		}

		internal string FileName
		{
			get
			{
				return _sTemplate;
			}
		}

		protected string GetElementText()
		{
			string out_text = Text;

			// Replace user defined macros
			ITempletInputParameter parameter;
			// User macros and %Name% are replaced with input values first, then the fixed macros,
			// then the category-specific ones.
			List<string> params_macros = StringUtil.GetAllUserDefinedMacros(out_text);
			params_macros.AddRange(new string[] {NAME_MACRO});
			
			foreach (String param_macro in params_macros)
			{
				out_text = ReplaceMacroWithInputParameter(out_text, param_macro);
			}

			// The container's name gets its generic parameters; for example, List becomes List<T>
			// in C#.
			out_text = StringUtil.ReplaceMacro(out_text, CLASS_NAME_MACRO, AddGenericParameters (((PropertyMap)Container).getPropertyValue("$name"), Container));
			out_text = StringUtil.ReplaceMacro(out_text, DATE_MACRO, DateTime.Now.ToLongDateString());
			out_text = StringUtil.ReplaceMacro(out_text, TIME_MACRO, DateTime.Now.ToLongTimeString());
			out_text = StringUtil.ReplaceMacro(out_text, USER_MACRO, Environment.UserName);

			PatternCategory category = (PatternCategory) TypeDescriptor.GetConverter(typeof(PatternCategory)).ConvertFromString (Header.GetProperty ("category"));
			switch (category)
			{
				case PatternCategory.Class :
				{
					break;
				}
				case PatternCategory.Member :
				{
					out_text = ReplaceMacroWithInputParameter(out_text, TYPE_MACRO);
					break;
				}
				case PatternCategory.Link :
				{
					// The full destination is the Supplier's qualified name (or plain name) plus
					// generic parameters, or the user's input when there is no Supplier. The short
					// form keeps only the text after the last dot, so System.Collections.ArrayList
					// gives ArrayList.
					if (out_text.IndexOf(LINK_DESTINATION_MACRO) >= 0 ||
						out_text.IndexOf(LINK_SHORT_DESTINATION_MACRO) >= 0)
					{
						string dst = null;

						if (Supplier != null) 
						{
							dst = SourceMetaclasses.getFQN (Supplier);

							if (dst == null)
								dst = ((PropertyMap)Supplier).getPropertyValue("$name");

							dst = AddGenericParameters (dst, Supplier);
						} 
						else
						{
							if (InputParameters.TryGetValue (LINK_DESTINATION_MACRO, out parameter))
								dst = parameter.Value as string;
						}

						out_text = StringUtil.ReplaceMacro(out_text, LINK_DESTINATION_MACRO, dst);

						int index = dst.LastIndexOf ('.');

						if (index >= 0)
							dst = dst.Substring (index + 1);

						out_text = StringUtil.ReplaceMacro(out_text, LINK_SHORT_DESTINATION_MACRO, dst);
					}
					break;
				}
			}
			return out_text + NewLine;
		}

		/// <summary>
		/// Appends generic parameter text in the entity's own language syntax: T turns List into
		/// List(Of T) in VB.NET and List&lt;T&gt; in C#. Other languages, or an entity with no
		/// parameters, leave the value unchanged.
		/// </summary>
		private string AddGenericParameters (string val, Entity entity)
		{
			var genParams = ((PropertyMap)entity).getPropertyValue("$generic_parameters_text");

			if (!string.IsNullOrEmpty(genParams))
			{
				var language = ((PropertyMap)entity).getPropertyValue("$language");
				if ("vbnet".Equals(language))
					val += "(Of " + genParams + ")";
				else if ("csharp".Equals(language))
					val += "<" + genParams + ">";
			}
			return val;
		}

		/// <summary>
		/// Builds one string input per user-defined macro, reading the optional header properties
		/// default., display., description. and valid. followed by the macro. Without them, the
		/// display name is the macro minus its first and last characters with underscores turned
		/// into spaces, so %Max_Size% shows as Max Size. The description then repeats the display
		/// name, and there is no filter.
		/// </summary>
		private void SetupUserUI()
		{
			List<string> param_macros = StringUtil.GetAllUserDefinedMacros(Text);

			for (int i = 0; i < param_macros.Count; ++i)
			{
				string param_macro = param_macros[i];

				String prop;

				// default value
				prop = "default." + param_macro;
				String defValue = "";

				if (_header.GetOriginalProperty (prop) != null)
					defValue = _header.GetOriginalProperty (prop);

				// display name
				prop = "display." + param_macro;
				String dispName = param_macro.Substring (1, param_macro.Length - 2).Replace('_', ' ');
				
				if (_header.GetOriginalProperty (prop) != null)
					dispName = _header.GetOriginalProperty (prop);

				// description
				prop = "description." + param_macro;
				String dispDescription = dispName;

				if (_header.GetOriginalProperty (prop) != null)
					dispDescription = _header.GetOriginalProperty (prop);

				// filter
				prop = "valid." + param_macro;
				String dispFilter = null;

				if (_header.GetOriginalProperty (prop) != null)
					dispFilter = _header.GetOriginalProperty (prop);

				TempletInputParameter param;
				param = new TempletInputParameter(param_macro, TempletVariableType.TVT_String, dispName, dispDescription, defValue, dispFilter);

				AddInputParameter(param);
			}
		}

		private void SetupNameUI()
		{
			if (Text.IndexOf(NAME_MACRO) >= 0)
			{
				String key = NAME_MACRO;
				String defValue = "";

				String prop = "defaultName";
				if (_header.GetOriginalProperty (prop) != null)
					defValue = _header.GetOriginalProperty (prop);

				// A value already stored under %Name% in the pattern properties overrides the
				// header's defaultName.
				if (GetProperties().ContainsKey(key)) 
					defValue = GetProperties()[key] as string;

				string dispName		  = DPResources.GetString("$template_ui_name");
				string dispDescription = DPResources.GetString("$template_ui_name_description");

				AddInputParameter(new TempletInputParameter(key, TempletVariableType.TVT_String, dispName, dispDescription, defValue, null));
			}
		}

		private void SetupTypeUI()
		{
			if (Text.IndexOf(TYPE_MACRO) >= 0)
			{
				String key = TYPE_MACRO;
				String defValue = "";

				String prop = "defaultType";
				if (_header.GetOriginalProperty (prop) != null)
					defValue = _header.GetOriginalProperty (prop);

				string dispName		  = DPResources.GetString("$template_ui_type");
				string dispDescription = DPResources.GetString("$template_ui_type_description");
				string dispFilter	  = "ClassifierName";

				TempletInputParameter param = new TempletInputParameter(key, TempletVariableType.TVT_String, dispName, dispDescription, defValue, dispFilter);

				AddInputParameter(param);
			}
		}

		private void SetupDestinationUI()
		{
			if (Supplier == null)
			{
				if (Text.IndexOf(LINK_DESTINATION_MACRO) >= 0 ||
					Text.IndexOf(LINK_SHORT_DESTINATION_MACRO) >= 0)
				{
					String key = LINK_DESTINATION_MACRO;
					String defValue = "";

					String prop = "defaultDst";
					if (_header.GetOriginalProperty (prop) != null)
						defValue = _header.GetOriginalProperty (prop);

					string dispName		  = DPResources.GetString("$template_ui_supplier");
					string dispDescription = DPResources.GetString("$template_ui_supplier_description");
					string dispFilter	  = "ClassifierName";

					TempletInputParameter param = new TempletInputParameter(key, TempletVariableType.TVT_String, dispName, dispDescription, defValue, dispFilter);

					AddInputParameter(param);
				}
			}
		}
		
		/// <summary>
		/// Returns false if a child of the container, whose $registrationClass occurs as a
		/// substring of the header's createdMetaclasses list, already has this name. VB.NET
		/// compares names ignoring case; other languages compare them exactly. With no container,
		/// or no createdMetaclasses, every name counts as unique.
		/// </summary>
		private bool IsUniqueName(string name)
		{
			if (Container == null)
				return true;

			string metadata = Header.GetProperty("createdMetaclasses");
			if(metadata == null || metadata.Length == 0)
				return true;
			EntityEnumeration elementsIt = ((OpenAPI3.Model.Elements.Container)Container).childEntities();

			while (elementsIt.hasMoreElements())
			{
				Entity element = elementsIt.next();
				string entityRegistrationClass = ((PropertyMap)element).getPropertyValue("$registrationClass");
				if (metadata.IndexOf(entityRegistrationClass) >= 0)
				{
					string elementName = ((PropertyMap)element).getPropertyValue("$name");
					if (_sLanguage.Equals ("vbnet")) // VB.Net is not case sensitive
					{
						if (name != null && elementName != null)
						{
							if (name.ToLower().Equals(elementName.ToLower()))
								return false; // Element with this name already exists
						}
						else
						{
							if (name == null && elementName == null)
								return false; // Element with this name already exists
						}
					}
					else if (name.Equals (elementName))
						return false; // Element with this name already exists
				}
			}
			return true;
		}

		/// <summary>
		/// A macro with no input parameter is replaced using a null value.
		/// </summary>
		private string ReplaceMacroWithInputParameter(string text, string macro)
		{
			ITempletInputParameter parameter;
			InputParameters.TryGetValue(macro, out parameter);
			return StringUtil.ReplaceMacro(text, macro, parameter != 
				null ? parameter.Value as string : null);
		}
	}
}
