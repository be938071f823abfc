/*
 * Builds and caches a process-wide table of templates keyed by UPID. The first lookup through any
 * public accessor scans the templates folder of the application home, then the user home, then
 * each shared pattern home. Each folder is searched per language (CSHARP, VBNET, DELPHI, CPP) and
 * per kind (MEMBER, LINK, CLASS), recursively, and each matching file becomes a loaded
 * TemplateMember, TemplateLink or TemplateClass. Calling clear drops the cache, so the next lookup
 * rescans the disk.
 */
using System;
using System.Collections;
using System.IO;

using Elrevia.Together.DesignPatterns.Core.Pattern;
using Elrevia.Together.DesignPatterns.Gate;


namespace Elrevia.Together.DesignPatterns.Core.Template
{
	/// <summary>
	/// Holds all avaliable user templates. Files for all templates are located within
	/// "templates" <code>pattern.login.home</code> subfolder.
	/// </summary>
	public class TemplateAccess
	{
		/// <summary>
		/// Null until the first lookup and again after clear; it maps UPID strings to template
		/// objects.
		/// </summary>
		private static Hashtable m_htTemplates;
		
		private TemplateAccess() {}

		public static bool isTemplate (String sUPID)
		{
			initTemplates ();

			return m_htTemplates.ContainsKey (sUPID);
		}

		public static PatternBase getTemplate (String sUPID)
		{
			initTemplates ();

			return m_htTemplates[sUPID] as PatternBase;
		}

		public static Hashtable getTemplates ()
		{
			initTemplates ();
			return m_htTemplates;
		}

		public static void clear()
		{
			m_htTemplates = null;
		}

		private static void traceTime (String header, long time)
		{
			if (Tracer.Debug && Tracer.MIN_LEVEL >= Tracer.INFO) 
			{ 
				// Ticks are 100-nanosecond units, so dividing by 10,000,000 gives seconds; for
				// example, 25,000,000 ticks prints 2.5.
				Tracer.Trace (Tracer.INFO, header + " " + time / 10000000.0 + " seconds."); 
			}
		}

		private static void initTemplates ()
		{
			// Application templates are scanned before user and shared ones. Hashtable.Add throws
			// on a key that is already present, so the first template registered under a UPID is
			// kept, and the later one is dropped along with the remaining files of its directory.
			if (m_htTemplates == null)
			{
				m_htTemplates = new Hashtable();

				long time;

				// Starting from the negated tick count and later adding the current count yields
				// the elapsed ticks.
				time = -DateTime.Now.Ticks;

				// initialize application templates
				initTemplates (FolderGate.GetInstance().GetPatternApplicationHome() + Path.DirectorySeparatorChar + "templates");

				traceTime ("Application templates", time + DateTime.Now.Ticks);

				time = -DateTime.Now.Ticks;

				// initialize user templates
				initTemplates (FolderGate.GetInstance().GetPatternUserApplicationHome() + Path.DirectorySeparatorChar + "templates");

				traceTime ("User templates", time + DateTime.Now.Ticks);

				time = -DateTime.Now.Ticks;
				// initialize shared pattern templates
				foreach (string path in FolderGate.GetInstance().GetSharedPatternHome())
				{
					initTemplates (path + Path.DirectorySeparatorChar + "templates");
				}
				traceTime ("Shared templates", time + DateTime.Now.Ticks);
			}
		}

		private static void initTemplates (String path)
		{
			String root = path + Path.DirectorySeparatorChar + "CSHARP";
			scanDirectory (root + Path.DirectorySeparatorChar + "MEMBER", "member", "csharp-member", "csharp", "cs");
			scanDirectory (root + Path.DirectorySeparatorChar + "LINK", "link", "csharp-link", "csharp", "cs");
			scanDirectory (root + Path.DirectorySeparatorChar + "CLASS", "class", "csharp-class", "csharp", "cs");

			root = path + Path.DirectorySeparatorChar + "VBNET";
			scanDirectory (root + Path.DirectorySeparatorChar + "MEMBER", "member", "vbnet-member", "vbnet", "vb");
			scanDirectory (root + Path.DirectorySeparatorChar + "LINK", "link", "vbnet-link", "vbnet", "vb");
			scanDirectory (root + Path.DirectorySeparatorChar + "CLASS", "class", "vbnet-class", "vbnet", "vb");

			root = path + Path.DirectorySeparatorChar + "DELPHI";
			scanDirectory (root + Path.DirectorySeparatorChar + "MEMBER", "member", "delphi-member", "delphi", "pas");
			scanDirectory (root + Path.DirectorySeparatorChar + "LINK", "link", "delphi-link", "delphi", "pas");
			scanDirectory (root + Path.DirectorySeparatorChar + "CLASS", "class", "delphi-class", "delphi", "pas");

			root = path + Path.DirectorySeparatorChar + "CPP";
			scanDirectory (root + Path.DirectorySeparatorChar + "MEMBER", "member", "cpp-member", "cpp", "cpp");
			scanDirectory (root + Path.DirectorySeparatorChar + "LINK", "link", "cpp-link", "cpp", "cpp");
			scanDirectory (root + Path.DirectorySeparatorChar + "CLASS", "class", "cpp-class", "cpp", "cpp");
		}
		
		// perl: s/.*[\/\\](.*)/$1/
		private static String getLastName(String sFileName)
		{
			int index = sFileName.LastIndexOf ("\\");

			if (index < 0)
				index = sFileName.LastIndexOf ("/");

			return sFileName.Substring (index + 1);
		}

		/// <summary>
		/// Subdirectories are scanned first, and each one extends the template name with its folder
		/// name. So MEMBER/Util/x.member, scanned under csharp-member, becomes
		/// csharp-member/Util/x.
		/// </summary>
		private static void scanDirectory (string root, string type, string name, string language, string extension)
		{
			try
			{
				if (!Directory.Exists (root))
					return;

				// Load subdirectories
				string [] subDirs = Directory.GetDirectories (root);
				foreach (string subDir in subDirs)
				{
					scanDirectory (subDir, type, name +"/"+ getLastName(subDir), language, extension);
				}

				String sFileExtension = ".*";
				// Member and link templates use their own extensions, while class templates use
				// the language's source extension, such as .cs.
				switch (type)
				{
					case "member":
						sFileExtension = ".member";
						break;
					case "link":
						sFileExtension = ".link";
						break;
					case "class":
						sFileExtension = "." + extension;
						break;
				}

				// Load current directory files
				string [] files = Directory.GetFiles (root, "*" + sFileExtension);
				foreach (string file in files)
				{
					String keep = null;

					// For a class, the property base is the directory path followed by the
					// directory's own name, e.g. CLASS/Foo/Foo, and it is shared by every class
					// file in that folder. Otherwise it is the file path without its extension.
					// This value is passed as the template's property argument.
					if (type.Equals ("class"))
						keep = root + Path.DirectorySeparatorChar + getLastName (root);
					else
						keep = file.Substring (0, file.Length - sFileExtension.Length);

					// now read the type
					TemplatePattern template = null;

					String sName = getLastName (file);
					sName = sName.Substring (0, sName.Length - sFileExtension.Length);

					switch (type)
					{
						case "member":
							template = new TemplateMember (name+"/"+sName, file, keep, language);
							break;
						case "link":
							template = new TemplateLink (name+"/"+sName, file, keep, language);
							break;
						case "class":
							// Class templates take the directory-derived name without the file
							// name, unlike members and links.
							template = new TemplateClass (name, file, keep, language);
							break;
					}
					
					if (template != null)
					{
						// Reloads the header so that UPID is read from it before the template is
						// registered.
						template.LoadTemplate ();
						m_htTemplates.Add (template.UPID, template);
					}
				}
			}
			catch (Exception e)
			{
				// Any failure in this directory is only traced; the caller's loop over sibling
				// directories continues.
				if (Tracer.Debug && Tracer.MIN_LEVEL >= Tracer.ERROR) { Tracer.Trace (Tracer.ERROR, root, e); }
			}
		}
	}
}
