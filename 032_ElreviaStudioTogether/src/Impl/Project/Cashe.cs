/*
 * Keeps process-wide lookup tables so that each IDE project, MSIL library path or external file
 * maps to one reused wrapper object. Every accessor is static and works on three Hashtables, and
 * the lazily created Instance carries no state of its own. A lookup that misses creates a wrapper
 * and stores it. Rename, remove and solution-close calls drop entries, so the next lookup builds a
 * fresh wrapper.
 */
using System;
using System.Collections;
using Elrevia.Studio.ToolsAPI;
namespace Elrevia.Studio.Together.Impl.Project {
	/// <summary>
	/// Cashe is used for storing PlatformProjects and Additional files.
	/// </summary>
	internal class Cashe : IDisposable
	{
		#region singeltone
		private static Cashe myInstance = null;
		private Cashe()
		{
		}

		#region IDisposable Members

		public void Dispose()
		{
		}
		#endregion

		internal static Cashe Instance
		{
			get
			{
				if( myInstance == null )
					myInstance = new Cashe();
				return myInstance;
			}
		}
		#endregion

		#region Stores projects by project FileName
		private static Hashtable projects = new Hashtable();
		#endregion

		#region Stores msil projects by project path.
		private static Hashtable projectsMSIL = new Hashtable();
		#endregion

		#region Stores external files by file FileName.
		private static Hashtable externalFiles = new Hashtable();
		#endregion

		#region Methods for msil projects

		/// <summary>
		/// Keyed by path only, so a later call with the same path but a different name returns the
		/// first project created, which keeps its first name.
		/// </summary>
		internal static PlatformProjectMSILImpl GetProject(string name, string path)
		{
			PlatformProjectMSILImpl project = projectsMSIL[path] as PlatformProjectMSILImpl;
			if( project == null )
			{
				project = new PlatformProjectMSILImpl(name, path);
				projectsMSIL[path] = project;
			}
			return project;
		}
		#endregion

		#region Methods for platform projects

		internal static bool HasProject(IOTAProject p)
		{
			return projects.Contains(p.FileName);
		}

		internal static int ProjectCount
		{
			get
			{
				return projects.Count;
			}
		}

		/// <summary>
		/// Returns null for a null project; otherwise returns one wrapper per FileName, created on
		/// the first request.
		/// </summary>
		internal static PlatformProjectImpl GetProject(IOTAProject p)
		{
			if( p == null )
				return null;
			String pFName = p.FileName;
			PlatformProjectImpl pimpl = null;
			if( projects.Contains(pFName) )
				pimpl = projects[pFName] as PlatformProjectImpl;
			else
			{
				pimpl = new PlatformProjectImpl(p);
				projects[pFName] = pimpl;
			}
			return pimpl;
		}

		/// <summary>
		/// Drops the oldFileName key and stores the wrapper again under its current FullName.
		/// </summary>
		internal static void UpdateCasheOnProjectRenamed(PlatformProjectImpl pimpl, string oldFileName)
		{
			projects.Remove(oldFileName);
			projects[pimpl.FullName] = pimpl;
		}

		internal static void ProjectRemoved(IOTAProject project)
		{
			projects.Remove(project.FileName);
		}

		/// <summary>
		/// Only drops the old key; the next GetProject call stores the project again under its new
		/// FileName.
		/// </summary>
		internal static void ProjectRenamed(IOTAProject project, string oldPath)
		{
			projects.Remove(oldPath);
		}

		/// <summary>
		/// Clears only the MSIL projects; platform projects and external files stay cached.
		/// </summary>
		internal static void SolutionClosing()
		{
			projectsMSIL.Clear();
		}

		internal static System.Collections.ICollection PlatformProjects
		{
			get
			{
				return projects.Values;
			}
		}
		#endregion

		#region Methods for files not included in any project

		internal static PlatformFileImpl GetExternalFile(string fileName)
		{
			PlatformFileImpl imp = GetCashedExternalFile(fileName);

			if( imp == null )
			{
				imp = new PlatformFileImpl(fileName);
				externalFiles[fileName] = imp;
			}

			return imp;
		}

		internal static PlatformFileImpl GetCashedExternalFile(string fileName)
		{
			return externalFiles[fileName] as PlatformFileImpl;
		}

		internal static void RemoveExternalFile(string fileName)
		{
			externalFiles.Remove(fileName);
		}
		#endregion
	}
}
