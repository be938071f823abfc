/*
 * Formats every source file of the project chosen in the action context, once the user confirms in
 * a message box. PostApply runs listAllFiles twice. The first pass only counts files, and that
 * count sizes the progress bar; the second pass formats them. listAllFiles walks the project's
 * module editors, then each module and its additional files. For each file it picks a formatter by
 * extension and skips names already handled in the pass. C++Builder projects are rewritten through
 * IOTA editor readers and writers, other projects through the platform file's Text. The project,
 * editor, progress indicator and tracer are shared fields, and progress checks let the user cancel
 * through CancelException.
 */
namespace Elrevia.Studio.Together.Impl.Project
{
	using System;
	using Elrevia.Studio.Together.Impl;
	
	internal class FormatProjectSourcesDialogAction : Elrevia.Together.OpenAPI3.Actions.Utils.AbstractAction
	{
	    private Elrevia.Together.InternalAPI.IDEInterop.IFormatterService formatterService;
		/// <summary>
		/// Time of day, in ticks, when checkCanceled last pumped the message loop; it pumps at most
		/// once per 10,000,000 ticks, which is one second.
		/// </summary>
		private long oldtime = System.DateTime.Now.TimeOfDay.Ticks;
		/// <summary>
		/// Set in PostApply; selects the editor-based write path and extension-based source
		/// detection instead of the IDE project's platform files.
		/// </summary>
		private bool isCppProject = false;
	    private Elrevia.Studio.ToolsAPI.IOTAProject iotaProject ;
		private Elrevia.Studio.ToolsAPI.IOTAModule iotaModule;
		private Elrevia.Studio.ToolsAPI.IOTAEditor iotaEditor;
	    protected Elrevia.Together.OpenAPI3.IDECore.Progress.IIdeProgress progress;
		private FormatterTracer myTracer;
		public bool DEBUG = false;
		/// <summary>
		/// Count from the counting pass; the formatting pass returns at once when it is zero.
		/// </summary>
		public int m_numFiles = 0;
		/// <summary>
		/// Maximum of the progress bar; createProgress(int) overwrites it with the file count.
		/// </summary>
		public int PROGRESS_TOTAL = 100;
		/// <summary>
		/// File names already handled in the current pass; recreated at the start of listAllFiles
		/// and cleared in its finally block.
		/// </summary>
		private System.Collections.ArrayList m_list = new System.Collections.ArrayList();
		private Elrevia.Together.OpenAPI3.IDECore.Project.IIdeProject m_ideProject = null;
		private System.Diagnostics.Process myProcess = null;
		private System.IO.FileInfo m_projectFileInfo = null;
		private System.IO.DirectoryInfo m_projectDirInfo = null;
		
		/// <summary>
		/// Thrown by checkCanceled when the user cancels the progress indicator and caught in
		/// listAllFiles; the key constructor resolves its message through MenuHelper.getString.
		/// </summary>
		public class CancelException : System.Exception
		{
			public CancelException() : base(null)
			{
			}
			public CancelException(string key) : base(Elrevia.Studio.Together.Menu.MenuHelper.getString(key))
			{
			}
		}
		
		public FormatProjectSourcesDialogAction(Elrevia.Together.OpenAPI3.Actions.Utils.AbstractAction.ActionInitializer initializer):base(initializer)
		{
		}
		
		/// <summary>
		/// Does no work; the dialog and formatting happen in PostApply.
		/// </summary>
		public override bool Apply(Elrevia.Together.OpenAPI3.Actions.IActionContext context)
		{
			return true;
		}
		
		public override bool IsApplicable(Elrevia.Together.OpenAPI3.Actions.IActionContext context)
		{
			// Caches the project in iotaProject as a side effect; the action is enabled only when
			// the context yields a project.
			iotaProject = (Elrevia.Studio.ToolsAPI.IOTAProject)(Elrevia.Studio.Together.Menu.MenuHelper.getProjectFromContext(context));
			
			if (iotaProject != null)
			{
				return true;
			}
			
			return false;
		}

		public override void PostApply(Elrevia.Together.OpenAPI3.Actions.IActionContext context)
		{
			try
			{
				// Read again because the field is cleared at the end of each PostApply.
				iotaProject = (Elrevia.Studio.ToolsAPI.IOTAProject)(Elrevia.Studio.Together.Menu.MenuHelper.getProjectFromContext(context));
				//create question dialog
				{
					string titleCaption = Elrevia.Studio.Together.Menu.MenuHelper.getString("caption_project_sources_formatting");
					string projectpath = ((Elrevia.Studio.ToolsAPI.IOTAModule)iotaProject).FileName;
					string message = Elrevia.Studio.Together.Menu.MenuHelper.getFormatString("do_you_want_to_format", projectpath);
					System.Windows.Forms.DialogResult dr = System.Windows.Forms.MessageBox.Show(message, titleCaption, System.Windows.Forms.MessageBoxButtons.OKCancel);          
					// Cancel or closing the box returns before anything is counted or changed.
					if (dr != System.Windows.Forms.DialogResult.OK) return; //user say no
				}

                isCppProject = iotaProject.Personality.Equals(Elrevia.Studio.ToolsAPI.OTAIDEPersonalities.sCBuilderPersonality);

				bool doFormat = false;
				// Counting pass: nothing is written, and the result becomes the progress maximum
				// for the second pass.
				m_numFiles = listAllFiles(doFormat);

				//do real formatting
				doFormat = true;
				listAllFiles(doFormat);
			}
			catch
			{
			}
	        //clear resources
			formatterService = null;
			// Reached after both passes or after any swallowed exception; these shared fields are
			// reset so the next run starts from a fresh project lookup.
			iotaProject = null;
			iotaModule = null;
			iotaEditor = null;
			m_ideProject = null;
		}

		/// <summary>
		/// Returns the number of formattable files and, when format is true, also formats them. It
		/// returns 0 when the project or formatter service is missing, or when no IDE project
		/// matches a non-C++ project. Exceptions are traced rather than thrown. The finally block
		/// stops progress and empties m_list in both passes.
		/// </summary>
		private int listAllFiles(bool format)
		{
		    int formattableCount = 0; // number of formattable files found
			m_list = new System.Collections.ArrayList();
	
			try
			{
	            formatterService = Elrevia.Together.OpenAPI3.ServiceProvider.ServiceProvider.Instance.GetService(typeof(Elrevia.Together.InternalAPI.IDEInterop.IFormatterService)) as Elrevia.Together.InternalAPI.IDEInterop.IFormatterService;
	            
				if (iotaProject == null || formatterService == null) return 0;

				// search for the project
				Elrevia.Together.OpenAPI3.IDECore.Project.IIdeProjectGroup projectGroup = Elrevia.Together.OpenAPI3.IDECore.Project.ProjectManagerAccess.Instance.IdeGroup;
				System.Collections.ICollection projectList = projectGroup.Projects;
				m_ideProject = null;
				foreach (Elrevia.Together.OpenAPI3.IDECore.Project.IIdeProject oneProject in projectList)
				{
					// The IDE project is matched by comparing its native project with the IOTA
					// project.
					if (oneProject.NativeProject.Equals(iotaProject))
					{
						m_ideProject = oneProject;
						break;
					}
				}
				      
				// A C++ project may go on without an IDE project; its files are then recognised by
				// IsCppSourceFile.
				if (m_ideProject == null && !isCppProject) return 0; // project not found
	            
				m_projectFileInfo = new System.IO.FileInfo(iotaProject.FileName);
				// Used by possibleRelativeName to shorten progress messages.
				m_projectDirInfo = m_projectFileInfo.Directory;
	   
	            
				if (format)
				{
					// Nothing was counted, so nothing is formatted; finally still stops progress.
					if (m_numFiles == 0) return 0;

					// create progress indicator
					createProgress(m_numFiles);

					// prepare events tracer
					myTracer = new FormatterTracer();
					string startStr = Elrevia.Studio.Together.Menu.MenuHelper.getFormatString("starting_format_project_source", iotaProject.FileName);
					myTracer.traceString(startStr);
				}
	                 
	                
				// search editors
				int i = 0;
				while(true)
				{
					// Editors are read by index until the first null, which ends the loop.
					iotaEditor = iotaProject.ModuleFileEditors(i);
					if(iotaEditor == null)
						break;
					i++;
					string fileName = iotaEditor.FileName;
					if( fileName != null)
					{
						bool isSourceFile = false;
						if (m_ideProject != null)
						{
	                    	VFS.PlatformFile platformFile = ((VFS.PlatformProject)m_ideProject).GetPlatformFile(fileName);
	                    	isSourceFile = platformFile != null && platformFile.IsSource;
	                    }
	                    else if (isCppProject)
	                    {
	                        isSourceFile = ((fileName != null) && IsCppSourceFile(fileName));
	                    }
                    
	                    if(isSourceFile)
	                    {
							Elrevia.Together.InternalAPI.IDEInterop.IFormatter formatter = getFormatterByFilename(fileName);
							if(formatter != null)
							{
								// A formatter named "dummy" means this file type is not formatted,
								// so such files are neither counted nor recorded.
								if( !formatter.getFormatterName().Equals("dummy"))
								{
	                              	// Here the count is taken before the m_list check; the two
	                              	// loops below count only names not yet recorded.
	                              	formattableCount++;
									if (!m_list.Contains(fileName))
									{
		    							if(format)
		    							{
		            						if (isCppProject)
		            						{
		    									// In a C++ project the editor from this loop is
		    									// passed straight to the editor-based path.
		    									formatEditorSource(formatter, fileName, true, iotaEditor as Elrevia.Studio.ToolsAPI.IOTASourceEditor);
		    								} else formatSource(formatter, fileName, true);
		    							}
		    							m_list.Add(fileName);
									}
								}
							}
						}
					}
				}

				// Second source: the project's module list, read by index up to ModuleCount.
				for(int i1=0; i1<iotaProject.ModuleCount; i1++)
				{                   

					Elrevia.Studio.ToolsAPI.IOTAModuleInfo moduleInfo =  iotaProject.GetModuleInfo(i1);
				
					string moduleFileName = moduleInfo.FileName;
					if( moduleFileName != null)
					{
	                    bool isSourceFile = false;
	                    if (m_ideProject != null)
	                    {
	                        VFS.PlatformFile platformFile = ((VFS.PlatformProject)m_ideProject).GetPlatformFile(moduleFileName);
	                        isSourceFile = platformFile != null && platformFile.IsSource;
	                    }
	                    else if (isCppProject)
	                    {
	                        isSourceFile = ((moduleFileName != null) && IsCppSourceFile(moduleFileName));
	                    }

						if (isSourceFile)
						{
							if(formatterService != null)
							{
								Elrevia.Together.InternalAPI.IDEInterop.IFormatter formatter =
										getFormatterByFilename(moduleFileName);
								if(formatter != null)
								{
									if( !formatter.getFormatterName().Equals("dummy"))
									{
										if(!m_list.Contains(moduleFileName))
										{
											formattableCount++;
											if(format)
											{
												if (isCppProject)
												{
	                                                // The C++ path needs an editor; getEditorByFilename
	                                                // finds the module, or opens it, and returns null if
	                                                // no editor matches.
	                                                iotaEditor = getEditorByFilename(moduleFileName);
													formatEditorSource(formatter, moduleFileName, true, iotaEditor as Elrevia.Studio.ToolsAPI.IOTASourceEditor);
												} else formatSource(formatter, moduleFileName, true);
											}
											m_list.Add(moduleFileName);
										}
								    }
								}
							}
						}
					}

					//Search for additional files
					for(int j=0; j < moduleInfo.AdditionalFilesCount; j++)
					{
						string additionalFile = moduleInfo.AdditionalFiles(j);
						if( additionalFile != null)
						{
		                    bool isSourceFile = false;
		                    if (m_ideProject != null)
		                    {
		                            VFS.PlatformFile platformFile = ((VFS.PlatformProject)m_ideProject).GetPlatformFile(additionalFile);
		                        isSourceFile = platformFile != null && platformFile.IsSource;
		                    }
		                    else if (isCppProject)
		                    {
		                        isSourceFile = ((additionalFile != null) && IsCppSourceFile(additionalFile));
		                    }

		                    if(isSourceFile)
							{
								// Non-C++ files also need an extension the formatter service
								// supports.
								if(formatterService.isFileExtensionSupported(additionalFile) || isCppProject)
								{
									Elrevia.Together.InternalAPI.IDEInterop.IFormatter formatter =
										getFormatterByFilename(additionalFile);
									if(formatter != null)
									{
										if( !formatter.getFormatterName().Equals("dummy"))
										{
											if(!m_list.Contains(additionalFile))
											{
												formattableCount++;
												if(format)
												{
		                                            if (isCppProject)
		                                            {
		                                            	iotaEditor = getEditorByFilename(additionalFile);
	                                                	formatEditorSource(formatter, additionalFile, true, iotaEditor as Elrevia.Studio.ToolsAPI.IOTASourceEditor);
	                                            	} else formatSource(formatter, additionalFile, true);
													// Here the name is recorded only in the formatting
													// pass, so in the counting pass an additional file
													// listed more than once is counted each time.
													m_list.Add(additionalFile);
												}
											}
										}
									}
								}
							}
						}
					}
				}
			if (format)
			{
					string finishStr = Elrevia.Studio.Together.Menu.MenuHelper.getString("format_project_source_finished");
					myTracer.traceString(finishStr);
			}
			}
			catch(CancelException)
			{
				// The progress label was already set to the cancel text by cancelProgress; this
				// also writes it to the output pane.
				string cancelStr = Elrevia.Studio.Together.Menu.MenuHelper.getString("format_project_source_canceled");
				myTracer.traceString(cancelStr);

				// cancel by user
			}
			catch(System.Exception e)
			{
				string message=e.Message;
				myTracer.traceError(message);
			}
			finally
			{
				stopProgress(); // just stop progress
				m_list.Clear();
			}
	        
			// The formatting pass ignores this value; only the counting pass uses it.
			return formattableCount;
		}

		/// <summary>
		/// Non-C++ path: reads the file's text through the IDE project's platform file, formats it
		/// and assigns the result back through the same property. Cancellation is checked before
		/// and after.
		/// </summary>
		private void formatSource(
									Elrevia.Together.InternalAPI.IDEInterop.IFormatter formatter,
									string fileName,
									bool withBookMarks)
		{
			// Without an IDE project there is no platform file to read, so the file is skipped.
			if (m_ideProject == null) return;
			checkCanceled();
			// The formatter keeps the open editor's bookmarks: only that file's edits move them.
			withBookMarks = withBookMarks && isOpenFile(fileName);
			if(withBookMarks)
				formatter.saveBookMarks(false);
	        
			string prefixStr = Elrevia.Studio.Together.Menu.MenuHelper.getFormatString("format_source_file", fileName);
			myTracer.traceString("  " + prefixStr);

			// The output pane gets the full path, while the progress bar gets the shorter relative
			// name.
			string relativeName = possibleRelativeName(fileName, m_projectDirInfo.FullName);
			string message = Elrevia.Studio.Together.Menu.MenuHelper.getFormatString("format_source_file", relativeName);

			updateProgress(message);
	        
			string src = ((VFS.PlatformProject)m_ideProject).GetPlatformFile(fileName).Text;
			// Empty text is traced as an error and the file is left unchanged.
			if (src == null || src.Length == 0)
			{
				myTracer.traceError(Elrevia.Studio.Together.Menu.MenuHelper.getString("source_is_empty"));
			}
			else ((VFS.PlatformProject)m_ideProject).GetPlatformFile(fileName).Text = formatter.formatSource(src);
			if(withBookMarks)
				formatter.restoreBookMarks(false);
			checkCanceled();
		}

		/// <summary>
		/// C++ path: reads the editor buffer through an IOTA reader, formats it, then replaces the
		/// buffer through a writer. A null editor skips the file without tracing anything.
		/// </summary>
		private void formatEditorSource(
									Elrevia.Together.InternalAPI.IDEInterop.IFormatter formatter,
									string fileName,
		                            bool withBookMarks,
	                                Elrevia.Studio.ToolsAPI.IOTASourceEditor editor)
		{
			if (editor == null )
			{
	        	return;
			}
			checkCanceled();
			// The formatter keeps the open editor's bookmarks: only that file's edits move them.
			withBookMarks = withBookMarks && isOpenFile(fileName);
			if(withBookMarks)
				formatter.saveBookMarks(false);
	        
			string prefixStr = Elrevia.Studio.Together.Menu.MenuHelper.getFormatString("format_source_file", fileName);
			myTracer.traceString("  " + prefixStr);

			string relativeName = possibleRelativeName(fileName, m_projectDirInfo.FullName);
			string message = Elrevia.Studio.Together.Menu.MenuHelper.getFormatString("format_source_file", relativeName);

			updateProgress(message);

			Elrevia.Studio.ToolsAPI.IOTAFileReader sr = editor.CreateReader();
			// Reads in blocks of 0xFFFF (65,535) bytes until a read returns nothing. A
			// 150,000-byte buffer takes reads of 65,535, 65,535 and 18,930 bytes, then an empty
			// one. Each block is appended by copying into a new array.
			int READ_BLOCK_SIZE = 0xFFFF;
			byte[] bytes = new byte[0];
			while (true)
			{
				byte[] read = sr.Read(READ_BLOCK_SIZE, 0 );
				if (read.Length <= 0) break;
				byte[] newBytes = new byte[bytes.Length + read.Length];
				System.Array.Copy(bytes, newBytes, bytes.Length );
				System.Array.Copy(read, 0, newBytes, bytes.Length, read.Length );
				bytes = newBytes;
			}
			sr.Close();
			System.Text.Encoding UTF8Encoding = System.Text.Encoding.UTF8;
			// The bytes are decoded as UTF-8, and the result is encoded back as UTF-8 below.
			string src = UTF8Encoding.GetString(bytes);
			if (src == null || src.Length == 0)
			{
				myTracer.traceError(Elrevia.Studio.Together.Menu.MenuHelper.getString("source_is_empty"));
			}
			else 
			{
				string newSrc = formatter.formatSource(src);
				// Trailing CR and LF characters are removed before the text is written back.
				newSrc = newSrc.TrimEnd('\n','\r');
				byte[] newbytes = UTF8Encoding.GetBytes(newSrc);
	
				Elrevia.Studio.ToolsAPI.IOTAFileWriter sw = editor.CreateWriter();
				// Deletes up to the original byte length, which is the whole buffer that was read,
				// then inserts the formatted bytes.
				sw.DeleteTo(bytes.Length);
				sw.Insert(newbytes, 0, newbytes.Length);
				sw.Close();
			}
			if(withBookMarks)
				formatter.restoreBookMarks(false);
			checkCanceled();
		}

		/// <summary>
		/// Shortens fileName relative to dirName, trying dirName first and then its parent with a
		/// "..\" prefix. With dir "C:\Proj\App" and file "C:\Proj\Lib\a.cpp", the first try fails.
		/// The prefix then becomes "C:\Proj\", because the last backslash is at index 7, and the
		/// result is "..\Lib\a.cpp". At most two levels are tried.
		/// </summary>
		private string possibleRelativeName(string fileName, string dirName)
		{
			string relativeName = fileName;
			string dirPrefix = dirName;
			if (!dirPrefix.EndsWith("\\")) dirPrefix = dirPrefix + "\\";
			string prefix = "";
			for (int i = 0; i<2; i++)
			{
				if (fileName.StartsWith(dirPrefix, System.StringComparison.CurrentCultureIgnoreCase))
				{
					relativeName = prefix + fileName.Substring(dirPrefix.Length);
					break;
				}
				prefix += "..\\";
				dirPrefix = dirPrefix.Substring(0, dirPrefix.Length - 1);
				int pos = dirPrefix.LastIndexOf("\\");
				// Stops once no backslash is left past the drive letter, so the prefix never
				// shrinks below a root such as "C:\".
				if (pos < 2)
					break;
				dirPrefix = dirPrefix.Substring(0, pos + 1);
			}
			// The relative form is returned only when it is shorter; otherwise the full name is
			// kept.
			if (relativeName.Length < fileName.Length) return relativeName;
			return fileName;
		}
	    
		private void createProgress()
		{
			stopProgress();
			// Any earlier indicator is stopped first, so only one is active; the new one is
			// cancellable and has PROGRESS_TOTAL steps.
			progress = Elrevia.Together.OpenAPI3.IDECore.IdeCoreAccess.IdeProgressIndicator.Start(true, PROGRESS_TOTAL, "{2}");
		}
		
		private void createProgress(int max)
		{
			PROGRESS_TOTAL = max;
			createProgress();
		}
		
		private void cancelProgress()
		{
	        string message = Elrevia.Studio.Together.Menu.MenuHelper.getString("format_project_source_canceled");
			progress.SetProgress(0, message);
		}
	    
		private void updateProgress(string msg)
		{
			string shortMsg = msg;
			// Messages over 65 characters keep their last 65, prefixed with "...", so the end of
			// the path stays visible.
			if(msg.Length > 65)
				shortMsg = "..." + msg.Substring(msg.Length - 65);
			if(progress == null)
			{
				createProgress();
				progress.SetProgress(1, shortMsg);
			}
			else
				progress.SetProgress(progress.Count < PROGRESS_TOTAL ? progress.Count + 1 : 1, shortMsg);
			checkCanceled();
		}

	    /// <summary>
	    /// Pumps Windows messages at most once a second so a cancel click can be processed during
	    /// formatting. It throws CancelException once cancellation is requested, and does nothing
	    /// when no progress indicator exists.
	    /// </summary>
	    public void checkCanceled()
	    {
	        if (progress != null)
	        {
	            long newtime = System.DateTime.Now.TimeOfDay.Ticks;
	            if (oldtime < (newtime - 10000000))
				{
	            	oldtime = newtime;
	    			System.Windows.Forms.Application.DoEvents();
				}
			
	            if (progress.CancelRequested)
	            {
	                cancelProgress();
	                throw new CancelException("format_project_source_canceled");
	            }
	        }
	    }
		
	    /// <summary>
	    /// Re-sends the current label, which advances the step and checks for cancellation.
	    /// </summary>
	    private void updateProgress()
		{
			string msg = "";
			if(progress != null)
				msg = progress.Label;
			updateProgress(msg);
		}
	    
		public void stopProgress()
		{
			if(progress != null)
				progress.Stop();
			progress = null;
		}
	    
	    private bool IsCppSourceFile(string name)
	    {
	        // The extension is compared case-insensitively; the list matches the "cpp" case in
	        // getFormatterByFilename.
	        switch (System.IO.Path.GetExtension(name).ToLower())
	        {
	            case ".cpp": case ".cxx": case ".c++":case ".cc": case ".c":
	            case ".hpp": case ".hxx": case ".h++":case ".hh": case ".h":
	                return true;
	            default:
	                return false;
	        }
	    }
	    
	    /// <summary>
	    /// Chooses by lower-cased extension: C/C++ extensions get "cpp", the .pas, .dpr, .dpk,
	    /// .dpkw and .inc extensions get "delphi", and anything else gets "default". A null name
	    /// returns null.
	    /// </summary>
	    private Elrevia.Together.InternalAPI.IDEInterop.IFormatter getFormatterByFilename(string filename)
		{
			if (filename == null) return null;
			
	        switch (System.IO.Path.GetExtension(filename).ToLower())
	        {
				case ".cpp": case ".cxx": case ".c++":case ".cc": case ".c":
				case ".hpp": case ".hxx": case ".h++":case ".hh": case ".h":
					return formatterService.getFormatter("cpp");
				case ".pas": case ".dpr": case ".dpk":case ".dpkw": case ".inc" :
					return formatterService.getFormatter("delphi");
	            default:
	                return formatterService.getFormatter( "default");
	        }
	    }
	    
		/// <summary>
		/// True for the file of the editor the user has open, whose bookmarks the formatter saves and
		/// restores (ModuleServices.CurrentModule).
		/// </summary>
		private bool isOpenFile(string fileName)
		{
			Elrevia.Studio.ToolsAPI.IOTAModule module = Elrevia.Studio.ToolsAPI.ElreviaIDE.ModuleServices.CurrentModule;
			return module != null && module.CurrentEditor != null && string.Equals(module.CurrentEditor.FileName, fileName, System.StringComparison.OrdinalIgnoreCase);
		}
	    
		/// <summary>
		/// Finds the module for fileName, opening it if it is not found. It scans the module's
		/// editors until a null one and returns the first editor whose file name equals fileName
		/// exactly, which is a case-sensitive match. On an exception or a miss it traces a line and
		/// returns null.
		/// </summary>
		private Elrevia.Studio.ToolsAPI.IOTAEditor getEditorByFilename(string fileName)
		{
			// search editors
			try
			{
	            Elrevia.Studio.ToolsAPI.IOTAEditor editor=null;
	            if (Elrevia.Studio.ToolsAPI.ElreviaIDE.ModuleServices == null) return null;
	            // The module is kept in the iotaModule field, which PostApply clears at the end.
	            iotaModule = Elrevia.Studio.ToolsAPI.ElreviaIDE.ModuleServices.FindModule(fileName);
	            if (iotaModule == null) // module not found, e.g. file not in project
	                iotaModule = Elrevia.Studio.ToolsAPI.ElreviaIDE.ModuleServices.OpenModule(fileName);
	            
				if(iotaModule != null)
				{
					int editorIndex = 0;
					while(true)
					{
						editor = iotaModule.ModuleFileEditors(editorIndex);
						editorIndex++;
						if(editor != null)
						{
	                        if (editor != null && editor.FileName != null && editor.FileName.Equals(fileName))
	                            return editor;
						
						} else break;
					}
				}
			}
			catch
			{
				myTracer.traceString(" Exception by search editor for "+fileName);
			}
			myTracer.traceString(" Cannot find editor for "+fileName);
			return null;
		}
	}
}
