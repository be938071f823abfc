/*
 * Rebuilds the pattern registry from what is installed: it gathers pattern headers from XML
 * templet folders, from the tool smith's code patterns and from code templates into m_htHeaders,
 * then reconciles the registry items against that table and saves the registry. Load reads the
 * saved registry file first and falls back to this full rebuild only when no file exists or
 * reading it fails. The gathering order matters because duplicate keys are resolved as each source
 * is added: XML headers come first, then code patterns that overwrite them, then templates that
 * replace an entry only when their version is higher.
 */
#region

using System;
using System.Collections;
using System.IO;
using Elrevia.Together.DesignPatterns.Core.Pattern;
using Elrevia.Together.DesignPatterns.Core.Template;
using Elrevia.Together.DesignPatterns.Gate;
using Elrevia.Together.DesignPatterns.InternalAPI.Registry;

#endregion

namespace Elrevia.Together.DesignPatterns.Core.Registry.IO
{
	internal class PatternRegistrySynchronizer
	{
		#region constructors

		public PatternRegistrySynchronizer(PatternRegistry objRegistry)
		{
			m_objRegistry = objRegistry;
		}

		#endregion constructors


		#region public methods

		/// <summary>
		/// m_htHeaders must be completely filled before Update runs, since Update flags as Removed
		/// every registry item whose UPID has no header; saving comes last so the file holds the
		/// new statuses and properties.
		/// </summary>
		public void Process()
		{
			LoadTemplets();
			LoadPatterns();
			LoadTemplates();
			Update();

			PatternRegistrySaver objSaver = new PatternRegistrySaver(m_objRegistry);
			objSaver.Save();
		}

		public void Load()
		{
			// no registy file
			if (!PatternRegistryLoader.isRegestryExist())
			{
				// Without a registry file the full rebuild runs and the method returns early, so
				// no load time is traced.
				Process();	
				return;
			}
	        
			// load registry file
			long time;
			PatternRegistryLoader objLoader;
			
			// start
			time = - DateTime.Now.Ticks;
			objLoader =	new PatternRegistryLoader(m_objRegistry);

			// A false result means the saved file could not be used, so the registry is rebuilt
			// from the sources instead.
			if (!objLoader.Load())
			{
				Process();
			}
			
			// stop	
			traceTime("Load pattern registry", time + DateTime.Now.Ticks);
		}

		public void clear()
		{
			// Clears both the template store that LoadTemplates reads and the registry itself.
			TemplateAccess.clear();
			m_objRegistry.clear();
		}

		#endregion


		#region private methods

		/// <summary>
		/// Times are in 100-nanosecond ticks, so dividing by 10,000,000 gives seconds: 25,000,000
		/// ticks is traced as 2.5 seconds. Nothing is traced unless Tracer.Debug is set and
		/// MIN_LEVEL is at least INFO.
		/// </summary>
		private void traceTime(string header, long time)
		{
			if (Tracer.Debug && Tracer.MIN_LEVEL >= Tracer.INFO)
			{
				Tracer.Trace(
					Tracer.INFO,
					header + " " + time/10000000.0 + " seconds.");
			}
		}

		/// <summary>
		/// Scans the built-in language folders under the application home, the test folder only
		/// when Tracer.Debug is set, then the user folder and every shared pattern home, each timed
		/// separately. A duplicate upid is replaced only by a strictly higher version, so on equal
		/// versions the folder scanned earlier wins: a built-in version 3 stays over a user version
		/// 3, while a user version 4 replaces it.
		/// </summary>
		private void LoadTemplets()
		{
			long time;

			time = - DateTime.Now.Ticks;
			scanDirectory(FolderGate.GetInstance().GetPatternApplicationHome() + "\\templets\\Design");
			traceTime("Design xml", time + DateTime.Now.Ticks);
			
			time = - DateTime.Now.Ticks;
			scanDirectory(FolderGate.GetInstance().GetPatternApplicationHome() + "\\templets\\CSHARP");
			traceTime("C# xml", time + DateTime.Now.Ticks);
			
			time = - DateTime.Now.Ticks;
			scanDirectory(FolderGate.GetInstance().GetPatternApplicationHome() + "\\templets\\VBNET");
			traceTime("VB xml", time + DateTime.Now.Ticks);
			
			time = - DateTime.Now.Ticks;
			scanDirectory(FolderGate.GetInstance().GetPatternApplicationHome() + "\\templets\\DELPHI");
			traceTime("Delphi xml", time + DateTime.Now.Ticks);
			
			time = - DateTime.Now.Ticks;
			scanDirectory(FolderGate.GetInstance().GetPatternApplicationHome() + "\\templets\\CPP");
			traceTime("CPP xml", time + DateTime.Now.Ticks);
			
			if (Tracer.Debug)
			{
				time = - DateTime.Now.Ticks;
				scanDirectory(FolderGate.GetInstance().GetPatternApplicationHome()
							  + "\\templets\\test");
				traceTime("Test xml", time + DateTime.Now.Ticks);
			}
			
			time = - DateTime.Now.Ticks;
			scanDirectory(FolderGate.GetInstance().GetPatternUserApplicationHome() + "\\templets");
			traceTime("User xml", time + DateTime.Now.Ticks);
			
			time = - DateTime.Now.Ticks;
			string [] patterns_directories
				= FolderGate.GetInstance().GetSharedPatternHome();
				
			for (int i = 0; i < patterns_directories.Length; i++)
			{
				scanDirectory(patterns_directories[i] + "\\templets");
			}
			traceTime("Shared xml", time + DateTime.Now.Ticks);
		}

		/// <summary>
		/// A value type stored boxed in m_htHeaders; a cast back yields a copy, so an entry changes
		/// only when a whole new value is assigned to its key. m_sFileName holds a file path for
		/// XML headers and templates but a class's full type name for code patterns.
		/// </summary>
		internal struct PatternFileInfo
		{
			public String m_sFileName;
			public PatternType m_enType;
			public IPatternHeader m_objHeader;
		}

		/// <summary>
		/// Depth-first: subfolders are loaded before the folder's own files, so with equal versions
		/// a file in a subfolder is kept over one in its parent. A missing folder is skipped
		/// silently, and each recursive call has its own catch, so an exception is traced and stops
		/// only the folder where it occurred.
		/// </summary>
		private void scanDirectory(string root)
		{
            try
			{
				if (!Directory.Exists(root))
				{
					return;
				}	

				string [] dirs = Directory.GetDirectories(root);

				foreach (string dir in dirs)
				{
					scanDirectory(dir);
				}

				LoadTemplets(root);
			}
			catch(Exception ex)
			{
				if (Tracer.Debug && Tracer.MIN_LEVEL >= Tracer.ERROR)
				{
					Tracer.Trace(Tracer.ERROR, ex);
				}
			}
		}

		/// <summary>
		/// Only an xml file with a non-empty "upid" is kept, and for a duplicate upid the highest
		/// version is kept; a bad file is traced and skipped, and the loop goes on with the next file.
		/// </summary>
		private void LoadTemplets(String sTempletFolderPath)
		{
			try
			{
				String sMask = "*.xml";
				string[] aFilePaths
					= Directory.GetFiles(sTempletFolderPath, sMask);
                                                                     
                foreach (String sFilePath in aFilePaths)
				{
					try
					{
					// create and load header
					HeaderLoader objLoader = new HeaderLoader();
					objLoader.Load(sFilePath);

					// create header object
					PatternFileInfo objInfo = new PatternFileInfo();
					objInfo.m_enType = PatternType.DesignTemplate;
					objInfo.m_objHeader = objLoader;
					objInfo.m_sFileName = sFilePath;
					// The header's upid becomes the table key; a null upid throws on Length and is
					// traced and skipped by the per-file catch.
					String sID = objLoader.GetProperty("upid");

                    // add to hashtable
					if (sID.Length > 0)
					{
						if (m_htHeaders.ContainsKey(sID))
						{
							long lVersion
								= ((PatternFileInfo)
									m_htHeaders[sID]).m_objHeader.GetVersion();

							if (objInfo.m_objHeader.GetVersion() > lVersion)
							{
								m_htHeaders[sID] = objInfo;
							}
						}
						else
						{
							m_htHeaders[sID] = objInfo;
						}
					}
					}
					catch(Exception exFile)
					{
						if (Tracer.Debug && Tracer.MIN_LEVEL >= Tracer.ERROR)
						{
							Tracer.Trace(Tracer.ERROR, exFile);
						}
					}
				}
			}
			catch(Exception ex)
			{
				if (Tracer.Debug && Tracer.MIN_LEVEL >= Tracer.ERROR)
				{
					Tracer.Trace(Tracer.ERROR, ex);
				}
			}
		}


		/// <summary>
		/// Runs after LoadPatterns, so a template replaces a code pattern under the same key only
		/// when its version is higher. Unlike the XML scan, the only catch sits outside the loop,
		/// so an exception on one entry, such as a value that is not a TemplatePattern, stops all
		/// remaining entries.
		/// </summary>
		private void LoadTemplates()
		{
			try
			{
				// get templates
				Hashtable htTemplates = TemplateAccess.getTemplates();

				IDictionaryEnumerator enumerator
					= htTemplates.GetEnumerator();

				while (enumerator.MoveNext())
				{
					// prepare file info
					String sKey = enumerator.Key as String;
					TemplatePattern objTemplatePattern
						= enumerator.Value as TemplatePattern;

					PatternFileInfo objInfo;
					objInfo.m_enType = PatternType.CodeTemplate;
					objInfo.m_objHeader = objTemplatePattern.Header;
					objInfo.m_sFileName = objTemplatePattern.FileName;

                    // add to hashtable
					if (m_htHeaders.ContainsKey(sKey))
					{
						long lVersion
							= ((PatternFileInfo)
								m_htHeaders[sKey]).m_objHeader.GetVersion();

						if (objInfo.m_objHeader.GetVersion() > lVersion)
						{
							m_htHeaders[sKey] = objInfo;
						}
					}
					else
					{
						m_htHeaders[sKey] = objInfo;
					}
				}
			}
			catch(Exception ex)
			{
				if (Tracer.Debug && Tracer.MIN_LEVEL >= Tracer.ERROR)
				{
					Tracer.Trace(Tracer.ERROR, ex);
				}
			}
		}

		/// <summary>
		/// Entries are written without a version check, so a code pattern replaces any XML header
		/// under the same key. The stored path is the pattern class's full type name, not a file.
		/// </summary>
		private void LoadPatterns()
		{
			try
			{
				// get tool smith
			    Hashtable htTool = PatternToolSmithAccess.getToolSmith();
                IDictionaryEnumerator enumerator
					= htTool.GetEnumerator();

				while (enumerator.MoveNext())
				{
					// prepare file info
					String sKey = enumerator.Key as String;
					PatternBase objPatternBase = enumerator.Value as PatternBase;

					PatternFileInfo objInfo;
					objInfo.m_enType = PatternType.CodePattern;
					objInfo.m_objHeader = objPatternBase.Header;
					objInfo.m_sFileName = objPatternBase.GetType().FullName;

                    // add to hashtable
					m_htHeaders[sKey] = objInfo;
				}
			}
			catch(Exception ex)
			{
				if (Tracer.Debug && Tracer.MIN_LEVEL >= Tracer.ERROR)
				{
					Tracer.Trace(Tracer.ERROR, ex);
				}
			}
		}

		/// <summary>
		/// Two passes: first every registry item without a matching header is flagged Removed, then
		/// each header either creates a new item or refreshes the existing one. An item flagged in
		/// the first pass has no header, so the second pass never touches it.
		/// </summary>
		private void Update()
		{
			// foreach registry item
			foreach (PatternRegistryItem objItem in m_objRegistry.Items)
			{
				// item removed?
				if (!m_htHeaders.ContainsKey(objItem.UPID))
				{
					objItem.StatusOn(PatternStatus.Removed);
				}

			}

			// foreach loaded template
			IDictionaryEnumerator objHeaders = m_htHeaders.GetEnumerator();

			while(objHeaders.MoveNext())
			{
				String sID = objHeaders.Key as String;
				PatternFileInfo objFileInfo
					= (PatternFileInfo) objHeaders.Value;
			
				// Lookup is by table key, which is the upid for XML headers but the source's own
				// key for code patterns and templates.
				PatternRegistryItem objRegItem
					= m_objRegistry.FindItem(sID)
						as PatternRegistryItem;

				// loaded template found in registry?
				if (null == objRegItem)
				{
					AddNewRegistryItem(objFileInfo);				
				}
				else
				{
					UpdateRegistryItem(objRegItem, objFileInfo);
				}
			}
		}

		/// <summary>
		/// New items carry both New and Registered, and get their properties before they are added
		/// to the registry.
		/// </summary>
		private void AddNewRegistryItem(PatternFileInfo objFileInfo)
		{
			// create new registry item
			PatternRegistryItem objRegItem
				= new PatternRegistryItem(m_objRegistry);

			// set status
			objRegItem.StatusOn(PatternStatus.New);
			objRegItem.StatusOn(PatternStatus.Registered);
			     
			// set properties
			Hashtable objProperties = new Hashtable();
			PreparePatternProperties(objFileInfo, objProperties);
			objRegItem.SetProperties(objProperties);

            HeaderLoader objLoader = objFileInfo.m_objHeader as HeaderLoader;

			// add to registry
			m_objRegistry.AddItem(objRegItem);
		}

		/// <summary>
		/// An existing item is marked Registered and its properties are replaced with a fresh table
		/// built from the current header.
		/// </summary>
		private void UpdateRegistryItem(
				PatternRegistryItem objRegItem,
				PatternFileInfo objFileInfo)
		{
			// mark loaded template found
			objRegItem.StatusOn(PatternStatus.Registered);
           	// update properties
			Hashtable objProperties = new Hashtable();
			PreparePatternProperties(objFileInfo, objProperties);
			objRegItem.SetProperties(objProperties);

            HeaderLoader objLoader = objFileInfo.m_objHeader as HeaderLoader;
		}

		/// <summary>
		/// Fills fourteen properties from a header. The keys are distinct, so Add meets no
		/// duplicate as long as htOut starts empty, which both callers ensure. Hashtable accepts
		/// null values, so a null from the header is stored as it is. path and type come from the
		/// file info rather than the header, and the three list properties are converted through
		/// DataConverter.
		/// </summary>
		private void PreparePatternProperties(
			PatternFileInfo objFileInfo,
			Hashtable htOut)
		{
			htOut.Add("upid", objFileInfo.m_objHeader.GetProperty("upid"));
			htOut.Add("parent-upid", objFileInfo.m_objHeader.GetProperty("parent-upid"));
			htOut.Add("name", objFileInfo.m_objHeader.GetProperty("name"));
			htOut.Add("description", objFileInfo.m_objHeader.GetProperty("description"));
			htOut.Add("path", objFileInfo.m_sFileName);
			htOut.Add("goal", objFileInfo.m_objHeader.GetProperty("goal"));
			htOut.Add("type", DataConverter.PatternType2Str(objFileInfo.m_enType));
			htOut.Add("category", objFileInfo.m_objHeader.GetProperty("category"));
			htOut.Add("language", objFileInfo.m_objHeader.GetProperty("language"));
			htOut.Add("default", objFileInfo.m_objHeader.GetProperty("default"));
			htOut.Add("enabled", objFileInfo.m_objHeader.GetProperty("enabled"));
			htOut.Add("diagrams", DataConverter.TemplateMetaList2Model(objFileInfo.m_objHeader.GetProperty("diagrams")));
			htOut.Add("containerMetaclasses", DataConverter.TemplateMetaList2Model(objFileInfo.m_objHeader.GetProperty("containerMetaclasses")));
			htOut.Add("createdMetaclasses", DataConverter.TemplateMetaList2Model(objFileInfo.m_objHeader.GetProperty("createdMetaclasses")));
		}

		#endregion

		#region fields

		private PatternRegistry m_objRegistry;

		/// <summary>
		/// Headers gathered by the Load methods and read by Update, keyed by upid or by the
		/// source's key; each value is a boxed PatternFileInfo.
		/// </summary>
		private Hashtable m_htHeaders = new Hashtable();
        		
		#endregion
	}
}
