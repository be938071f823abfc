/*
 * Writes analyzer parameter settings to an XML file and reads them back into a given set of
 * analyzer descriptors. Saving builds a memento root, then one analyzer element per descriptor
 * with a settings child that holds parameter elements. Loading walks the same shape with XMLParser
 * and pushes each stored value into the matching descriptor's parameter registry. List parameters
 * nest their own parameter elements directly inside their element, so saving and loading both
 * recurse over the same layout.
 */
namespace com.elrevia.sapient.core.misc
{
	using StaticAnalyzer = com.elrevia.sapient.internals.core.StaticAnalyzer;
	using XMLMemento = com.elrevia.sapient.util.XMLMemento;
	using XMLParser = com.elrevia.sapient.util.XMLParser;
	using System;
	using System.IO;

	//----------------------------------------------------------------------
	public class XMLConfigStorage
	{
		//----------------------------------------------------------------------
		const string ROOT_NODE = "analyzer-configuration";
		const string VERSION_ID = "version";
		const string VERSION_VALUE = "1.0";
		const string RULE_ID = "analyzer";
		const string INSPECTOR_ID = "inspector";
		const string ID_ID = "id";
		const string PARAMETERS_NODE_ID = "settings";
		const string PARAMETER_ID = "parameter";
		const string TYPE_ID = "type";
		const string VALUE_ID = "value";

		const int LOG_ERROR = 3;

		/// <summary>
		/// Type codes written to and parsed from the type attribute; the switch in
		/// createMementoParameters and the LIST_TYPE check in setParameters compare IParameter.Type
		/// against them.
		/// </summary>
		const int INTEGER_TYPE = 0;
		const int BOOLEAN_TYPE = 1;
		const int STRING_TYPE = 2;
		const int REAL_TYPE = 3;
		const int ENUMERATION_TYPE = 4;
		const int LIST_TYPE = 5;


		//----------------------------------------------------------------------
		public static bool saveSettings(System.IO.FileInfo configFile, IAnalyzerDescriptor[] descriptors)
		{
			XMLMemento memento = com.elrevia.sapient.util.XMLMemento.createWriteRoot(ROOT_NODE);
			memento.putString(VERSION_ID, VERSION_VALUE);
			createMemento(memento, descriptors);
			memento.save(configFile);
			return true;
		}


		//----------------------------------------------------------------------
		public static bool loadSettings(System.IO.FileInfo configFile, IAnalyzerDescriptor[] analyzers)
		{
			try
			{
				XMLParser progConfig = new XMLParser();
				if (progConfig.parse(configFile))
				{
					XMLParser.Element root = progConfig.getElement("/" + ROOT_NODE);
					if (root == null)
					{
						StaticAnalyzer.Instance.log(LOG_ERROR, "Loader.1", new object[] { configFile.Name });
						return false;
					}

					XMLParser.Element eleAnalyzer = root.getFirstElement(RULE_ID);
					for (; eleAnalyzer != null; eleAnalyzer = eleAnalyzer.getNextElement(RULE_ID))
					{
						string analyzerId = eleAnalyzer.getAttribute(ID_ID);
						string inspectorId = eleAnalyzer.getAttribute(INSPECTOR_ID);
						// Both id attributes are required. The first element missing either one
						// stops the load, but analyzers matched by earlier elements keep the
						// values already applied.
						if (inspectorId == null || analyzerId == null)
						{
							StaticAnalyzer.Instance.log(LOG_ERROR, "Loader.1", new object[] { configFile.Name });
							return false;
						}

						for (int i = 0; i < analyzers.Length; i++)
						{
							IAnalyzerDescriptor analyzer = analyzers[i];
							// Both the inspector id and the analyzer id must match. Elements with
							// no matching descriptor are skipped without a log entry, and the
							// break means only the first matching descriptor receives the
							// settings.
							if (analyzer.Inspector.Id.Equals(inspectorId) && analyzer.Id.Equals(analyzerId))
							{
								// Read parameters for this analyzer
								if (!setParameters(analyzer.ParameterRegistry, eleAnalyzer.getFirstElement(PARAMETERS_NODE_ID)))
								{
									// A failed settings block is only logged, and loading goes on
									// with the next analyzer element.
									StaticAnalyzer.Instance.log(LOG_ERROR, "Loader.2", new object[] { analyzerId });
								}
								break;
							}
						}
					}
				}
			}
			catch (Exception t)
			{
				StaticAnalyzer.Instance.log(LOG_ERROR, "Loader.3", new object[] { configFile.Name }, t);
				return false;
			}
			return true;
		}


		//----------------------------------------------------------------------
		private static bool setParameters(IParameterRegistry registry, XMLParser.Element root)
		{
			if (root == null)
			{
				return false;
			}

			for (XMLParser.Element eleParameter = root.getFirstElement(PARAMETER_ID); eleParameter != null; eleParameter = eleParameter.getNextElement(PARAMETER_ID))
			{
				string id = eleParameter.getAttribute(ID_ID);
				string strtype = eleParameter.getAttribute(TYPE_ID);
				string value = eleParameter.getAttribute(VALUE_ID);

				// All three attributes are required. The first parameter element lacking one stops
				// the block, and earlier parameters in it stay set.
				if (id == null || strtype == null || value == null)
				{
					return false;
				}

				int type;
				try
				{
					// The type attribute holds the integer code that saving wrote, for example "1"
					// for a boolean parameter. Non-numeric text fails the block.
					type = int.Parse(strtype);
				}
				catch (System.FormatException)
				{
					return false;
				}

				IParameter parameter = registry.getParameter(id, type);
				if (parameter != null)
				{
					if (parameter.Type == LIST_TYPE)
					{
						// For a list, this parameter element itself becomes the root, so its
						// nested parameter elements are read into the list parameter.
						setParameters((IListParameter)parameter, eleParameter);
					}
					else if (!parameter.setValue(value))
					{
						return false;
					}
				}
				else
				{
					// Unknown parameters are rebuilt from the stored type code. A parameter is
					// registered only if the factory produced one and it accepted the stored
					// value.
					parameter = com.elrevia.sapient.core.misc.ParameterFactory.createParameter(type, id, "");
					if (parameter == null || !parameter.setValue(value))
					{
						return false;
					}

					registry.addParameter(parameter);
				}
			}
			return true;
		}


		//----------------------------------------------------------------------
		private static void createMemento(XMLMemento parent, IAnalyzerDescriptor[] descriptors)
		{
			// Every descriptor gets an analyzer element and a settings child, even when it has no
			// parameters.
			for (int i = 0; i < descriptors.Length; i++)
			{
				IAnalyzerDescriptor desc = descriptors[i];
				XMLMemento analyzer = parent.createChild(RULE_ID);
				analyzer.putString(ID_ID, desc.Id);
				analyzer.putString(INSPECTOR_ID, desc.Inspector.Id);

				IParameter[] parameters = desc.ParameterRegistry.getParameters(true);
				XMLMemento par = analyzer.createChild(PARAMETERS_NODE_ID);
				createMementoParameters(par, parameters);
			}
		}


		//----------------------------------------------------------------------
		private static void createMementoParameters(XMLMemento pa, IParameter[] parameters)
		{
			for (int i = 0; i < parameters.Length; i++)
			{
				XMLMemento parameter = pa.createChild(PARAMETER_ID);
				parameter.putString(ID_ID, parameters[i].Id);
				parameter.putInteger(TYPE_ID, parameters[i].Type);

				switch (parameters[i].Type)
				{
					case STRING_TYPE:
						parameter.putString(VALUE_ID, ((IStringParameter)parameters[i]).getValue());
						break;
					case ENUMERATION_TYPE:
						// Enumerations are stored by ordinal, not by name.
						parameter.putInteger(VALUE_ID, ((IEnumParameter)parameters[i]).OrdinalValue);
						break;
					case BOOLEAN_TYPE:
						bool boolValue = ((IBooleanParameter)parameters[i]).getValue();
						// Booleans are written with bool.ToString, giving "True" or "False".
						parameter.putString(VALUE_ID, boolValue.ToString());
						break;
					case INTEGER_TYPE:
						long longValue = ((IIntegerParameter)parameters[i]).getValue();
						parameter.putInteger(VALUE_ID, (int)longValue);
						break;
					case REAL_TYPE:
						double doubleValue = (double)((IRealParameter)parameters[i]).getValue();
						// Real values are narrowed to float before writing.
						parameter.putFloat(VALUE_ID, (float)doubleValue);
						break;
					case LIST_TYPE:
						// Nested parameters go directly under this element, the layout
						// setParameters reads back.
						createMementoParameters(parameter, ((IListParameter)parameters[i]).getParameters(true));
						break;
				}
			}
		}
	}

}
