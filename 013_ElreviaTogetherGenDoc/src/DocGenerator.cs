using System;
using System.Diagnostics;
using System.IO;
using System.Text;
using System.Windows.Forms;
using System.Xml;
using System.Xml.Xsl;
using System.Xml.XPath;
using System.Collections;
using System.Collections.Generic;
using System.Resources;
using System.Globalization;
using Elrevia.Together.OpenAPI3.Model.Utils;
using Elrevia.Together.OpenAPI3.Model.Elements;
using Elrevia.Together.OpenAPI3.ServiceProvider;
using Elrevia.Together.OpenAPI3.IDECore.Progress;
using static Elrevia.Together.OpenAPI3.Resources.ResourcesAccess;
using Elrevia.Together.XMLExport;
using Elrevia.Together.OpenAPI3.Config;
using Elrevia.Together.InternalAPI.Diagnostics;
using Elrevia.Together.GenDoc.Util;
using Elrevia.Together.GenDoc.DiagramDrawing;
using Elrevia.Together.InternalAPI.IDEInterop;
using Elrevia.Together.GenDoc.Xml;
using Elrevia.Together.GenDoc.Navigation;

namespace Elrevia.Together.GenDoc
{
	/// <summary>
	/// Class DocGenerator, which owns the appropriate methods to realize the
	/// GenDoc plugin.
	/// </summary>
	public class DocGenerator : ExportListener
	{
		/// <summary>
		/// The root object.
		/// </summary>
		private Entity rootObject;

		/// <summary>
		/// True, if the subpackages shall be recursed.
		/// </summary>
		private Boolean recurseSubpackages;

		/// <summary>
		/// The diagram entity.
		/// </summary> 
		private Entity diagramEntity;

		/// <summary>
		/// String containing the path of the output directory.
		/// </summary>
		private String outputDir;

		/// <summary>
		/// Path of the generated xml file.
		/// </summary>
		private String modelXMLFile;

		/// <summary>
		/// Enables the detection of an error during the documentation creation.
		/// </summary>
		private Boolean error = false;

		/// <summary>
		/// Progress indicator if available.
		/// </summary> 
		protected  IIdeProgress progress;

		/// <summary>
		/// Parameter handler.
		/// </summary>
		private GenDocOptioner myOptioner;

		/// <summary>
		/// Maximum number of progress steps.
		/// </summary>
		public int PROGRESS_TOTAL = 100;

		/// <summary>
		/// A static variable holding the output text.
		/// </summary>
		private static String myExportText;

		/// <summary>
		/// The tracing object.
		/// </summary>
		private GenDocTracer myTracer;

		/// <summary>
		/// The time.
		/// </summary>
		private long oldtime = DateTime.Now.TimeOfDay.Ticks;

		/// <summary>
		/// Gen Doc constructor.
		/// </summary>
		/// <param name="optioner">GenDoc settings object.</param>
		/// <param name="tracer">Tracing object.</param>
		public DocGenerator(GenDocOptioner optioner, GenDocTracer tracer)
		{
			//Sets the object fiels. 
			myOptioner = optioner;
			myTracer = tracer;
		}

		/// <summary>
		/// Launchs the viewer: default or the internal viewer. 
		/// </summary>
		public void LaunchViewer()
		{
			try
			{
				//Decides which way to launch the viewer: default or the internal viewer. 
				if (myOptioner.InternalBrowser == true)
				{
					IIdeService viewer = ServiceProvider.Instance.GetService(typeof(IIdeService)) as IIdeService;
					// The viewer is resolved from the service provider and used without a null
					// check.
					viewer.OpenURLInInternalBrowser(Path.Combine(outputDir, "index.html"));
				}
				else
				{
					Process p = new Process();
					p.StartInfo.FileName = Path.Combine(outputDir, "index.html");
					p.StartInfo.WindowStyle = ProcessWindowStyle.Maximized;
					p.Start();
				}
			}
			catch (Exception e)
			{
				// A viewer failure still sets error, so interrupted() reports true after this
				// step.
				error = true;
				myTracer.traceError (e.Message);
				DebugMonitor.Trace(e, DebugMonitor.TraceCategory.Exception, "Exception", e.TargetSite.ToString());
				DebugMonitor.TraceException(this, e);
			}
		}

		/// <summary>
		/// Gerate image of all diagrams. 
		/// </summary>
		public void GenerateImages()
		{
			try
			{
				myTracer.traceKey("saving_diagram_images");

				//Gets the texts used during the output.
				myExportText = ResManager.CallerResourceProvider().GetString("saving_image");

				//Shows the progress dialog with a reasonable maximum.
				createProgress(myOptioner.getDiagramCount());

				//Diagram saver object.
				DiagramSaver diaSaver = new DiagramSaver(rootObject, myOptioner.OutputFolder, myOptioner, myTracer, this);

				//Saves the diagram images.
				diaSaver.SaveDiagramImages(recurseSubpackages, null);
				myTracer.traceTabbedKey("done");
			}
			catch (CancelException ce)
			{
				error = true;
				// The message may be null when the key lookup yields nothing; it is traced only
				// when present.
				if (ce.Message != null)
				{
					myTracer.traceString(ce.Message);
				}
			}
			catch (Exception e)
			{
				error = true;
				String strExc = null;
				// Nested inner exception messages are collected into one string. For example,
				// outer "A" with inner "B", which in turn has inner "C", is traced as "A:B:C".
				for (Exception thrExc = e.InnerException; thrExc != null; thrExc = thrExc.InnerException)
				{
					if (strExc == null)
					{
						strExc = ":" + thrExc.Message;
					}
					else
					{
						strExc = strExc + ":" + thrExc.Message;
					}
				}
				myTracer.traceError (e.Message + strExc);
				DebugMonitor.Trace(e, DebugMonitor.TraceCategory.Exception, "Exception", e.TargetSite.ToString());
				DebugMonitor.TraceException(this, e);
			}
			finally
			{
				// The progress bar is stopped on every path, including cancel and failure.
				stopProgress();
			}
		}
		
		/// <summary>
		/// Method Finish, which sends a finished info to the IDE. 
		/// </summary>				
		public void Finish()
		{
			try
			{
				myTracer.traceKey("finish_documentation");
				stopProgress();
			}
			catch (Exception e)
			{
				myTracer.traceError(e.Message);
				DebugMonitor.Trace(e, DebugMonitor.TraceCategory.Exception, "Exception", e.TargetSite.ToString());
				DebugMonitor.TraceException(this, e);
			}
		}

		/// <summary>
		/// Does the xsl transformation with the intermediate model's xml representation
		/// and with the specified xsl transformation.
		/// </summary>
		public void doXslTransformation()
		{
			// The working directory is captured before the transform switches into the output
			// folder, so the finally block can restore it even when the transformation fails or is
			// cancelled.
			String originalPath = Directory.GetCurrentDirectory();
			// Creates a new file writer.
			StreamWriter sw = null;
			// Creates a new multi output writer.
			MultiOutputWriter multiOutXmlWriter = null;
			try
			{
				// Copies the stylesheet.css file from the template folder to the output folder.
				copyStyleSheet(myTracer);

				//Shows the progress dialog.
				createProgress(22);

				//Writes some progress information.
				updateProgress(myTracer.traceKeyAndReturn("starting_xsl_transformations") );

				// Loads the intermediate xml document for the current model containing 
				// the model's xml representation.
				XPathDocument docModel = new XPathDocument(modelXMLFile);
				myTracer.traceTabbedKey("export_model");

				myTracer.traceTabbedKey("time_consuming");
				myTracer.traceTabbedKey("done");

				//Intermediate transformation.
				XslCompiledTransform xslTransform = new XslCompiledTransform(false);

				//Uri to the xsl transformation.
				Uri xslUri = new Uri(myOptioner.XSLTransformation);
				CustomXmlResolver xslResolver = new CustomXmlResolver(xslUri);
				String xslFileURI = myOptioner.XSLTransformation;
				XmlTextReader reader = new XmlTextReader(xslFileURI);
				XmlValidatingReader xslReader = new XmlValidatingReader(reader);
				xslReader.ValidationType = ValidationType.None;
				// XsltSettings(true, true) turns on the document() function and embedded scripts.
				// The custom resolver, built from the stylesheet's URI, resolves imports and
				// includes relative to the stylesheet.
				xslTransform.Load(xslReader,new XsltSettings(true, true),xslResolver);

				// Switches to the output folder.
				Directory.SetCurrentDirectory(myOptioner.OutputFolder);
				// Create the xml file containing the  processing instructions splitting the resulting output.
				sw = new StreamWriter(Path.Combine(myOptioner.OutputFolder, "gendoc.gdc"), false, Encoding.Default);
				myExportText = myTracer.getByKey("starting_xsl_transformations");

				// The writer gets this object as its listener, so progress updates and cancel
				// checks happen while the transform writes its output files.
				multiOutXmlWriter = new MultiOutputWriter(sw, Encoding.UTF8, this);
				multiOutXmlWriter.Formatting = Formatting.Indented;

				// The output directory.
				outputDir = myOptioner.OutputFolder;
				outputDir = StringUtility.processBackSlashes(outputDir);

				//Print progress message .
				updateProgress(myTracer.traceKeyAndReturn ("setting_params"));

				// Stylesheet arguments.
				XsltArgumentList xslArgs = new XsltArgumentList();
				// The output path is passed after backslash processing, because the stylesheet
				// receives it as a plain string parameter.
				xslArgs.AddParam("outdir", "", outputDir);
				updateProgress();
				
				// Literals Params.
				String initialStr;
				if (myOptioner.GenerateIndex == true)
				{
					// The index letters are added only when an index is generated; otherwise the
					// stylesheet gets no "literals" parameter at all.
					initialStr = getInitialCharactes();
					xslArgs.AddParam("literals", "", initialStr);
					updateProgress();
				}

				// Sets the language agument.
				String langsuffix = CultureInfo.CurrentUICulture.TwoLetterISOLanguageName;	
				// Gets the gendoc plugin configuration object.
				IPluginConfig gendocCfgObj = PluginConfigAccess.getInstance();
				// Calculates the file path.
				String msgpath = Path.Combine(gendocCfgObj.getDirectory(PluginConfigDirectory.PluginConfigData), "messages." + langsuffix + ".xml");
				// Proofs whether the language specific file exists. Sets the language to 'en', if not.
				if (File.Exists(msgpath) == false) 
				{ 
					//Sets the 'en' language.
					langsuffix = "en";
					// If the language file for the current UI culture is missing, the code falls
					// back to "en". The "lang" parameter is passed only when some messages file
					// actually exists.
					msgpath = Path.Combine(gendocCfgObj.getDirectory(PluginConfigDirectory.PluginConfigData), "messages." + langsuffix + ".xml");
				}
				// Proofs another time whether we got a language file.
				if (File.Exists(msgpath) == true)
				{ 
					//Adds the language parameter.
					xslArgs.AddParam("lang", "", langsuffix);
					updateProgress();
				}

				// root element
				xslArgs.AddParam("root_element_name_param", "", myOptioner.GetRootObject().getPropertyValue("$name"));
						
				// scope parameter
				switch (myOptioner.GenerationScope)
				{
					// Scopes 1 and 2 both map to "package"; they differ only in subpackage
					// recursion, which is decided in GenerateDocumnetation. Any value other than
					// 1, 2 or 3 maps to "all".
					default:
					{
						xslArgs.AddParam("scope_param", "", "all");
						break;
					}
					case Scope.CURRENT_PACKAGE:
					{
						xslArgs.AddParam("scope_param", "", "package");	
						break;
					}
					case Scope.CURRENT_PACKAGE_WITH_SUBPACKAGES:
					{
						xslArgs.AddParam("scope_param", "", "package");	
						break;
					}
					case Scope.CURRENT_DIAGRAM:
					{
						xslArgs.AddParam("scope_param", "", "diagram");	
						break;
					}
				}
				updateProgress();

				// navigation generation parameter
				xslArgs.AddParam("navigation", "", myOptioner.Navigation);
				updateProgress();

				// image generation paramter
				xslArgs.AddParam("images", "", myOptioner.GenerateImages);
				updateProgress();

				// helper parameter
				xslArgs.AddParam("help_param", "", myOptioner.GenerateHelp);
				updateProgress();

				// index parameter
				xslArgs.AddParam("index_param", "", myOptioner.GenerateIndex);
				updateProgress();

				// navbar parameter
				xslArgs.AddParam("navbar_param", "", myOptioner.GenerateNavbar);
				updateProgress();

				// tree paramater
				xslArgs.AddParam("tree_param", "", myOptioner.GenerateTree);
				updateProgress();

				// type paramter
				xslArgs.AddParam("use_param", "", myOptioner.GenerateUse);
				updateProgress();

				// split parameter
				xslArgs.AddParam("split_param", "", myOptioner.SplitIndex);
				updateProgress();

				// bottom paramater
				xslArgs.AddParam("bottom_param", "", myOptioner.Bottom);
				updateProgress();

				// Doc title paramater
				xslArgs.AddParam("doctitle_param", "", myOptioner.DocTitle);
				updateProgress();

				// Footer paramater
				xslArgs.AddParam("footer_param", "", myOptioner.Footer);
				updateProgress();

				// Header paramater
				xslArgs.AddParam("header_param", "", myOptioner.Header);
				updateProgress();

				// Window title paramater
				xslArgs.AddParam("title_param", "", myOptioner.WindowTitle);
				updateProgress();

				//View Type
				NavigationViewType vt = myOptioner.NavViewType;
				if (vt == NavigationViewType.ViewEntityType)
				{
					xslArgs.AddParam("viewType", "", "model");
				}
				else
				{
					xslArgs.AddParam("viewType", "", "diagram");
				}
				updateProgress();
				
				// project language paramater
				Entity prjEntity = rootObject;
				// When the root is not itself a project, the code walks up to the enclosing
				// Project. If none is found, the language stays "design".
				if (!MetaInfoResolver.isProject(rootObject))
				{
					prjEntity= ModelSearchHelper.FindParentByMetaclass(rootObject, new String[] {"Project"});
				}

				//The default project language. 
				String prjLangStr = "design";
				if (prjEntity != null)
				{
					prjLangStr = prjEntity.getPropertyValue("$language");
				}
				xslArgs.AddParam("prj_lang", "", prjLangStr);
							
				// Does the transformation.
				myTracer.traceTabbedKey("transform");
				myTracer.traceTabbedKey("time_consuming");
			
				//Sets the info field. 
				myExportText = myTracer.getByKey("exporting_file");
				// The bar is rebuilt for the transform phase, with one step per expected output
				// file.
				createProgress(myOptioner.getFilesTotalCount());
				xslTransform.Transform(docModel, xslArgs, multiOutXmlWriter);
				//Deletes all temporary files created for the stylesheet element import from the XSLT processor.
				xslTransform.TemporaryFiles.KeepFiles = false;
				xslTransform.TemporaryFiles.Delete();
				myTracer.traceTabbedKey("done");


			}
			catch (XsltException xe)
			{
				// The output writers are closed on every failure path, so partially written files
				// are released before the method returns.
				if ( multiOutXmlWriter != null)
				{
					multiOutXmlWriter.CloseWriters();
				}
				error = true;
				myTracer.traceError(xe.ToString() );
				GlobalLog.Instance.TraceException("Gendoc", this, xe);
			}
			catch (CancelException ce)
			{
				error = true;
				if ( multiOutXmlWriter != null)
				{
					multiOutXmlWriter.CloseWriters();
				}
				if (ce.Message != null)
				{
					myTracer.traceString (ce.Message);
				}
			}
			catch (Exception e)
			{
				if ( multiOutXmlWriter != null)
				{
					multiOutXmlWriter.CloseWriters();
				}
				error = true;
				myTracer.traceError(e.ToString() );
				GlobalLog.Instance.TraceException("Gendoc", this, e);
			}
			finally
			{
				stopProgress();

				// Reset to current directory (before calling transform ()):
				Directory.SetCurrentDirectory(originalPath);

				//Closes a possibly opened stream writer. 
				if ( sw != null)
				{
					// The .gdc stream is closed last, after the current directory has been
					// restored.
					sw.Close();
				}
			}
		}

		/// <summary>
		/// Method GenerateDocumnetation. Generates the docummentation for the current model.
		/// </summary>
		public void GenerateDocumnetation()
		{
			//Gets the root object.
			rootObject = myOptioner.GetRootObject();

			//Prints the information into the IDE.
			updateProgress (myTracer.traceKeyAndReturn("start_documentation"));

			myExportText = myTracer.getByKey("export");

			recurseSubpackages = false;
			// Subpackages are recursed for scope 0 (all) and scope 2; scopes 1 and 3 stay in the
			// selected package.
			if (myOptioner.GenerationScope == Scope.ALL || myOptioner.GenerationScope == Scope.CURRENT_PACKAGE_WITH_SUBPACKAGES)
			{
				recurseSubpackages = true;
			}

			diagramEntity = null;
			// If only the selected diagram is to be exported, the diagram is stored additionally 
			// the diagram's parent is stored to guarantee that only this diagram is documented.
			if (myOptioner.GenerationScope == Scope.CURRENT_DIAGRAM)
			{
				// For diagram scope the selected entity is the diagram. It is kept in
				// diagramEntity, and its parent package becomes the root, so only that diagram's
				// package is walked.
				diagramEntity = rootObject;

				//The packag will be the next root object. 
				rootObject = rootObject.getParent();
			}
			try 
			{
				modelXMLFile = myOptioner.GetModelXmlFile(this);
				// Cancelling is checked right after the model XML export, before the counters are
				// computed and the navigation is built.
				checkCanceled();

				//Calculates the diagrams and the model tree nodes.
				myOptioner.calculateCounters();

				if ( myOptioner.Navigation == true ) 
				{
					//Creates the progress.
					createProgress(myOptioner.getModelTreeNodesCount());
					myExportText = myTracer.traceKeyAndReturn("creating_navigation_applet");
					createNavigationApplet(myTracer, recurseSubpackages, diagramEntity);
				}
			}
			catch (CancelException ce)
			{
				error = true;
				if ( ce.Message != null)
				{
					myTracer.traceString (ce.Message);
				}
			}
			catch (Exception e)
			{
				error = true;
				myTracer.traceError(e.ToString() );
				GlobalLog.Instance.TraceException("Gendoc", this, e);
			}
			finally
			{
				stopProgress();
			}

		}

		/// <summary>
		/// Method interrupted().
		/// </summary>
		/// <returns>True if the processing was interrupted. </returns>
		public Boolean interrupted()
		{
			//The abbort flag is returned.
			return (error);
		}

		
		/// <summary>
		/// Method getInitialCharactes.
		/// </summary>
		/// <returns>A string with the asigned first characters.</returns>
		public String getInitialCharactes()
		{
			if (myOptioner == null)
			{
				// Without options there are no exported elements, so the result is an empty
				// string.
				return "";
			}
			//Gets the filtered elements.
			IEnumerable elems = myOptioner.getExportedElements();

			//Reference to the collected characters.
			List<char> charList = new List<char>();

			IEnumerator elemsEnum = elems.GetEnumerator(); 
			while (elemsEnum.MoveNext())
			{
				Element expElem = (Element)elemsEnum.Current;
				if (expElem != null)
				{
					//Gets the name of the current element.
					String expName = expElem.getPropertyValue("$name");
					if (expName != null && expName.Length > 0)
					{
						//Gets the first character.
						char firstChar = expName[0];

						//Converts letters to lower case.
						if (Char.IsLetter(firstChar))
			            {
							firstChar = Char.ToLower(firstChar);
						}

						//Proofs wether the character is already contained in the list.
						if (charList.Contains(firstChar) == false)
						{
							//Adds the first character to the list.
							charList.Add(firstChar);
						}
					}
				}
			}
			// Sorting is done on the lowercase forms, so letters that differ only in case appear
			// once.
			charList.Sort();

			//Creates the characters in lower and upper case in the properly order.
			StringBuilder resultBuilder = new StringBuilder(2 * charList.Count);
			foreach (char current in charList)
			{
				// Each entry is written as two characters: lowercase then uppercase for letters,
				// and the same character twice otherwise. For example, the sorted list
				// ['1','a','b'] gives "11aAbB".
				resultBuilder.Append(current);
				if (Char.IsLetter(current))
				{
					resultBuilder.Append(Char.ToUpper(current));
				}
				else
				{
					resultBuilder.Append(current);
				}
			}
			return resultBuilder.ToString();
		}

		/// <summary>
		/// Method copyStyleSheet. Copies the stylesheet.css file to the output folder.
		/// </summary>
		private void copyStyleSheet(GenDocTracer tracer)
		{
			// The path of the source stylesheet.css
			String strSource = myOptioner.CSSPath;
			// The outputh folder.
			String bufStrDesDir = myOptioner.OutputFolder;
			
			myTracer.traceTabbedKey("save_css_file");
			myTracer.traceString("\t" + Path.Combine(bufStrDesDir, "stylesheet.css") + "\n");

			//The path of the destination stylesheet.css
			String strDestination = Path.Combine(bufStrDesDir, "stylesheet.css");
			
			try
			{
				//Copies the css files to the output directory.
				File.Copy(strSource, strDestination);
			}
		    catch (Exception e)
		    {
				myTracer.traceWarning(e.Message);
		    }
			
		}

		/// <summary>
		/// Method createNavigationApplet.
		/// </summary>
		/// <param name="tracer">Tracing object.</param>
		/// <param name="recurseSubpackages">Recursing objects.</param>
		/// <param name="diagramEntity">Diagram entities.</param>
		private void createNavigationApplet(GenDocTracer tracer, bool recurseSubpackages, Entity diagramEntity)
		{
			//Constructor.
			NavigationBuilder builder = new NavigationBuilder(myOptioner.GetRootObject(), tracer, this);

			//Creates the navigation applet.
			builder.createNavigationApplet (myOptioner, recurseSubpackages, diagramEntity);
		}
	
		/// <summary> 
		/// Creates a new progress indicator, stopping any current one.
		/// </summary> 
		private void createProgress()
		{
			// Any previous indicator is stopped first, so only one progress bar is ever active and
			// the phases do not leave stale bars behind.
			stopProgress();
			progress = Elrevia.Together.OpenAPI3.IDECore.IdeCoreAccess.IdeProgressIndicator.Start(true, PROGRESS_TOTAL, "{2} ...");
		}

		/// <summary> 
		/// Creates a new progress indicator, stopping any current one.
		/// </summary> 
		/// <param name="max">Maximum number of progress steps.</param>
		private void createProgress(int max)
		{
			// The step count must be set before createProgress() runs, because Start reads
			// PROGRESS_TOTAL when the bar is created.
			PROGRESS_TOTAL = max;
			createProgress();
		}

		/// <summary> 
		/// Resets the progress indicator and shows the cancel text.
		/// </summary> 
		private void cancelProgress()
		{
			String canceltext = myTracer.getByKey("export_canceled");
			progress.SetProgress(0, canceltext);
		}

		/// <summary> 
		/// Changes the text of the progress indicator. If the progress is completed 
		/// it will jump to the beginning. If no valid progress is set a new will be
		/// created.
		/// </summary> 
		/// <param name="msg">Text displayed after the progress bar.</param>
		private void updateProgress(String msg)
		{
			if (progress == null)
			{
				// With no indicator yet, one is created on demand with the current PROGRESS_TOTAL,
				// so progress messages sent before an explicit createProgress still show up.
				createProgress();
				progress.SetProgress(1, msg);
			}
			else
			{
				// Advances the bar by one step and wraps back to 1 once PROGRESS_TOTAL is reached,
				// so a step count larger than the maximum keeps cycling instead of stopping at the
				// end. For example, with PROGRESS_TOTAL 22 and Count 22, the next step is 1.
				progress.SetProgress((progress.Count < PROGRESS_TOTAL) ? progress.Count+1 : 1, msg);
			}
			checkCanceled();
		}    

		/// <summary>
		/// Checks whether the user has canceled the export.
		/// </summary>
		public void checkCanceled ()
		{
			if (progress != null)
			{
				long now = DateTime.Now.TimeOfDay.Ticks;
				// Ticks are 100 ns units, so 10000000 ticks is one second; message pumping runs at
				// most about once a second, which keeps the Cancel button responsive without
				// pumping on every call. Because TimeOfDay restarts at midnight, oldtime can be
				// ahead of now for a while after it.
				if (oldtime < (now - 10000000))
				{
					oldtime = now;
					// Pumping Windows messages here lets the progress dialog handle a Cancel click
					// while the export runs on the UI thread. Without it, CancelRequested would
					// never become true during long loops.
					Application.DoEvents();
				}
				// Cancelling is reported by throwing; each public step catches CancelException,
				// sets error and stops the progress in its finally block.
				if (progress.CancelRequested)
				{
					cancelProgress();
					throw new CancelException("export_canceled");
				}
			}
		}
		
		/// <summary> 
		/// Changes the text of the progress indicator. If the progress is completed 
		/// it will jump to the beginning.
		/// </summary> 
		private void updateProgress()
		{
			String label = "";
			if (progress != null)
			{
				// The current label is reused, so this overload advances the bar without changing
				// its text.
				label = progress.Label;
			}
			updateProgress(label);
		}

		/// <summary>
		/// Method stopProgress. Stops the IDE's progress indicator.
		/// </summary>
		public void stopProgress ()
		{
			if (progress != null)
			{
				progress.Stop();
			}
			progress = null;
		}

		/// <summary>
		/// Part of ExportListener interface.
		/// </summary>
		public void startExport ()
		{
		}


		/// <summary>
		/// Part of ExportListener interface.
		/// </summary>
		public void stopExport()
		{
		}

		/// <summary>
		/// Part of ExportListener interface.
		/// </summary>
		/// <param name="entity">The entity to be exported.</param>
		public void exportEntity(Entity entity)
		{
			// Every exported entity advances the bar and is a cancel point, because updateProgress
			// calls checkCanceled.
			updateProgress(myExportText + " " + entity.getPropertyValue("$name") );
		}
	
		/// <summary>
		/// Part of ExportListener interface.
		/// </summary>
		/// <param name="message">The message to be shown.</param>
		public void exportMessage(String message)
		{
			updateProgress(myExportText + " " + message);
		}
	}
}
