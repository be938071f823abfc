/*
 * Loads a template file into a TempletImpl and reports problems to the shared TempletContext
 * instead of throwing. Load takes the file path from the templet's registry item and opens a
 * properties table named after that path without its extension. It then parses the file and picks
 * the first 'templet' element under the root. Four section loaders fill the templet in a fixed
 * order: input parameters, output parameters, local variables, then statements. Each loader gets
 * the same context and templet.
 */
namespace Elrevia.Together.DesignPatterns.Core.Templet.IO {
	internal class TempletLoader {
		/// <summary>
		/// Receives every loader error, and the same instance is handed to each section loader.
		/// </summary>
		private Engine.TempletContext			m_objContext	= null;
		/// <summary>
		/// Target that the section loaders fill; its RegistryItem also supplies the template file
		/// path.
		/// </summary>
		private TempletImpl						m_objTemplet	= null;

		/// <summary>
		/// Stores the references only; nothing is read until Load is called.
		/// </summary>
		public TempletLoader(Engine.TempletContext objContext, TempletImpl objTemplet) {
			m_objContext	= objContext;
			m_objTemplet	= objTemplet;
		}

		/// <summary>
		/// Returns true only when the file exists, has a 'templet' element, and all four section
		/// loaders succeed. A missing file or a missing 'templet' element adds a Loader error to
		/// the context and returns false.
		/// </summary>
		public bool Load() {
			bool rslt = false;

			// 
			// check if template file is exist
			// 
			string sFileName = m_objTemplet.RegistryItem.Path;

			if (!System.IO.File.Exists(sFileName)) {
				m_objContext.AddError(	InternalAPI.Templet.TempletErrorType.Loader,
										DPResources.GetString("$error_bad_file", sFileName),
										"",
										sFileName);
			}
			else {
				// 
				// create property-storage
				// 
				string localPropertiesFileName = sFileName.Substring(0, sFileName.LastIndexOf("."));
				// The properties name is the template path with its last extension cut off, so
				// 'dir/Observer.tpl' gives 'dir/Observer'. The path must contain a '.', because
				// LastIndexOf returns -1 otherwise and Substring(0, -1) throws. The table goes
				// only to the input-parameter loader.
				System.Collections.Hashtable htLocalProperties = new Registry.IO.ExtendedProperties(localPropertiesFileName);

				// 
				// load template file and find first 'templet'-document
				//
				Together.InternalAPI.Util.XmlUtil.XDocument _templetDocument = new BodyConverter(sFileName).PostLoad();
				// Only direct children of the root named 'templet' are collected, and when there
				// are several, only the first is loaded.
				Together.InternalAPI.Util.XmlUtil.XDocNodes _templetList =	_templetDocument.Root.GetChilds("templet");

				if (_templetList.Count == 0) {
					m_objContext.AddError(	InternalAPI.Templet.TempletErrorType.Loader,
											DPResources.GetString("$error_bad_file_format", sFileName),
											DPResources.GetString("$error_bad_file_format_root_tag"),
											sFileName);
				}
				else {
					Together.InternalAPI.Util.XmlUtil.XDocNode _templetNode = _templetList[0];
					// 
					// load parameters
					// 
					InputParametersLoader objILoader = new InputParametersLoader(m_objContext, m_objTemplet, htLocalProperties);
					// Each stage runs only if the one before it returned true. A failed stage
					// therefore leaves the later sections unloaded and the templet partly filled.
					if (objILoader.Load(_templetNode)) {
						OutputParametersLoader objOLoader = new OutputParametersLoader(m_objContext, m_objTemplet);
						if (objOLoader.Load(_templetNode)) {
							LocalVariablesLoader objVLoader = new LocalVariablesLoader(m_objContext, m_objTemplet);
							if (objVLoader.Load(_templetNode)) {
								StatementsLoader objSLoader = new StatementsLoader(m_objContext, m_objTemplet);
								if (objSLoader.Load(_templetNode)) {
									rslt = true;
								}
							}
						}
					}
				}
			}

			return rslt;
		}

		private void LocalSave(Together.InternalAPI.Util.XmlUtil.XDocument objDocument, System.Collections.Hashtable htLocalProperties, string propertiesFileName) {
			if (htLocalProperties.ContainsKey("test")==true) {
				return;
			}
			if (htLocalProperties.Count!=0) {
				return;
			}

			try {
				System.IO.StreamWriter objPropertiesStream = new System.IO.StreamWriter(propertiesFileName+".properties");

				Together.InternalAPI.Util.XmlUtil.XDocNodes _templetHeaders = objDocument.Root.GetChilds("patternheader");
				_templetHeaders = _templetHeaders[0].GetChilds();
				foreach (Together.InternalAPI.Util.XmlUtil.XDocNode _headerNode in _templetHeaders) {
					string _headerName = _headerNode.Name;
					if ("name".Equals(_headerName)) {
						string sValue = _headerNode.GetAttribute("value");
						_headerNode.SetAttribute("value", "$name");
						// CR, LF and NUL are written as XML character references so each value
						// stays on one properties line. For example "a\r\nb" becomes
						// "a&#xD;&#xA;b".
						if (sValue.IndexOf((char)13)>=0) {
							sValue = sValue.Replace(new string((char)13, 1), "&#xD;");
						}
						if (sValue.IndexOf((char)10)>=0) {
							sValue = sValue.Replace(new string((char)10, 1), "&#xA;");
						}
						if (sValue.IndexOf((char)0) >= 0) {
							sValue = sValue.Replace(new string((char)0, 1), "&#x0;");
						}
						objPropertiesStream.WriteLine("$name = " + sValue);
					}
					if ("description".Equals(_headerName)) {
						string sValue = _headerNode.GetAttribute("value");
						_headerNode.SetAttribute("value", "$description");
						if (sValue.IndexOf('\r')>=0) {
							sValue = sValue.Replace(new string('\r', 1), "&#xD;");
						}
						if (sValue.IndexOf('\n') >= 0) {
							sValue = sValue.Replace(new string('\n', 1), "&#xA;");
						}
						if (sValue.IndexOf('\0') >= 0) {
							sValue = sValue.Replace(new string('\0', 1), "&#x0;");
						}
						objPropertiesStream.WriteLine("$description = " + sValue);
					}
				}

				_templetHeaders = objDocument.Root.GetChilds("templet");
				_templetHeaders=_templetHeaders[0].GetChilds("input");
				_templetHeaders=_templetHeaders[0].GetChilds();
				foreach(Together.InternalAPI.Util.XmlUtil.XDocNode _inputNode in _templetHeaders) {
					string sName = _inputNode.GetAttribute("name");
					string sDisplayName = _inputNode.GetAttribute("displayname");
					_inputNode.SetAttribute("displayname", "$" + sName + ".displayname");
					objPropertiesStream.WriteLine("$" + sName + ".displayname = " + sDisplayName);
					string sDescription = _inputNode.GetAttribute("description");
					_inputNode.SetAttribute("description", "$" + sName + ".description");
					objPropertiesStream.WriteLine("$" + sName + ".description = " + sDescription);
				}

				objPropertiesStream.Close();
				objDocument.Save();
			}
			catch (System.Exception ex) {
				if (Tracer.Debug&&Tracer.MIN_LEVEL>=Tracer.ERROR) {Tracer.Trace(Tracer.ERROR,ex);}
			}
		}
	}
}
