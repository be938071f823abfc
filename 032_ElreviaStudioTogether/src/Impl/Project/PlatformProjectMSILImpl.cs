/*
 * Represents a referenced compiled library as a read-only project that holds exactly one
 * pseudo-file standing for the whole library. Almost every project query answers null, false or
 * empty, or does nothing, and every CreateFile overload throws NotSupportedException. The only
 * real I/O is a file named sciCache in the library support folder for the project name.
 * GetReadStream opens that file when it exists, and GetWriteStream creates it along with its
 * folder. Cashe creates these instances and reuses them, keyed on path.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;

using Elrevia.Studio.Together.Impl.Project;

namespace Elrevia.Studio.Together.Impl.Project 
{
	internal class PlatformProjectMSILImpl : VFS.PlatformProject
	{
		private readonly string name;
		private readonly string path;

		#region PlatformFile
		/// <summary>
		/// A nested file whose FullName and Name both return the owning project's path, and whose
		/// Parent and Project are that project. Its text is always null, its setters do nothing,
		/// and Move always answers false.
		/// </summary>
		private class PlatformFileMSILImpl : VFS.PlatformFile
		{
			#region PrivateMembers

			private readonly PlatformProjectMSILImpl project;
			#endregion
			#region Construction and Destruction
			internal PlatformFileMSILImpl(PlatformProjectMSILImpl f)
			{
				project=f;
			}
			#endregion

			#region PlatformFile Members

			public void Remove()
			{
			}

			public bool Move(string newPath)
			{
				return false; // not movable
			}

			public string Text
			{
				get
				{
					return null;
				}
				set
				{
				}
			}

			long VFS.PlatformFile.TimeStamp
			{
				get
				{
					return -1;
				}
			}

			bool VFS.PlatformFile.SingleByteEncoding
			{
				get
				{
					return false;
				}
			}		
			#endregion

			#region PlatformEntity Members

			public VFS.PlatformProject Project
			{
				get
				{
					return this.project;
				}
			}

			public VFS.EntityKind Kind
			{
				get
				{
					return VFS.EntityKind.EK_FILE;
				}
			}

			public string FullName
			{
				get
				{
					return project.path;
				}
			}

			public string Name
			{
				get
				{
					return project.path;
				}
				set
				{
				}
			}

			public VFS.PlatformEntity Parent
			{
				get
				{
					return project;
				}
			}

			bool VFS.PlatformFile.IsSource
			{
				get
				{
					return true;
				}
			}

			public string OldContent
			{
				get
				{
					return null;
				}
			}

			#endregion
		}

		#endregion

		/// <summary>
		/// Created once in the constructor and shared by every enumeration of Files.
		/// </summary>
		private readonly PlatformFileMSILImpl file;

		#region Construction
		internal PlatformProjectMSILImpl(String n, String p)
		{
			name=n;
			path=p;
			file=new PlatformFileMSILImpl(this);
		}
		#endregion
		#region IObjectsCollection for two quavabex files and one file.
		public string Folder
		{
			get
			{
				// not implemented.
				return null;
			}
		}
		public System.Collections.IEnumerable Files
		{
			get
			{
				// Builds a new one-element array on each call, so changing a returned array has no
				// effect on later calls.
				return new VFS.PlatformFile[] {this.file};
			}
		}

		public VFS.PlatformFile GetPlatformFile(string path)
		{
			return null;
		}

		public object GetService(System.Type serviceType)
		{
			return null;
		}
		#endregion

		#region PlatformProject Members

		#region IDEProjectEntity Members

		public object NativeProject
		{
			get
			{
				return null;
			}
		}

		#endregion
		public VFS.PlatformFile CreateFile(string fullPath)
		{
			throw new NotSupportedException();
		}

		public VFS.PlatformFile CreateFile(string fullPath, string content)
		{
			throw new NotSupportedException();
		}

		public VFS.PlatformFile CreateFile(string fullPath, string content, bool createAsUnit)
		{
			throw new NotSupportedException();
		}

		/// <summary>
		/// Always false, and GetPlatformFile always returns null, so a caller that checks Contains
		/// before looking up a file finds nothing here.
		/// </summary>
		public bool Contains(string fullPath)
		{
			return false;
		}

		public VFS.PlatformFile GetExternalFile(string path)
		{
			return null;
		}

		public string[] Defines
		{
			get
			{
				return null;
			}
		}

		public string[] Includes
		{
			get
			{
				return null;
			}
		}

		public string CmdLine
		{
			get
			{
				return null;
			}
		}

		public string DefaultNamespace
		{
			get
			{
				return null;
			}
		}

		public void RemoveEntityListener(VFS.EntityListener listener)
		{
		}

		/// <summary>
		/// Shared by all instances; References hands out this same zero-capacity list.
		/// </summary>
		private static ICollection<VFS.PlatformReference> EmptyReferenceList = new List<VFS.PlatformReference>(0);

		public ICollection<VFS.PlatformReference> References
		{
			get
			{
				return EmptyReferenceList;
			}
		}

		public void AddEntityListener(VFS.EntityListener listener)
		{
		}

		public string Language
		{
			get
			{
				return "msil";
			}
		}

		string[] VFS.PlatformProject.DefaultImports
		{
			get
			{
				// not implemented
				return new String[0];
			}
		}

		public string GetIDEOption(String name)
		{
			return null;
		}

		public System.IO.Stream GetReadStream()
		{
			// The folder is resolved by the project name, not by the path, so projects with the
			// same name share one sciCache file.
			String libSupportDir = Elrevia.Together.OpenAPI3.IDECore.IdeCoreAccess.ProjectManager.GetLibrarySupportFolderPath(name);
			String cacheFile = Path.Combine(libSupportDir,"sciCache");
			if (File.Exists(cacheFile))
				return File.OpenRead(cacheFile);
			else
				return null;
		}

		public System.IO.Stream GetWriteStream()
		{
			String libSupportDir = Elrevia.Together.OpenAPI3.IDECore.IdeCoreAccess.ProjectManager.GetLibrarySupportFolderPath(name);
			// Creates the support folder first, because File.OpenWrite throws when the directory
			// is missing.
			if (!Directory.Exists(libSupportDir))
				Directory.CreateDirectory(libSupportDir);
			String cacheFile = Path.Combine(libSupportDir,"sciCache");
			// File.OpenWrite creates sciCache if it is absent; otherwise it opens the existing
			// file for writing from its first byte without truncating it.
			return File.OpenWrite(cacheFile);
		}

		bool VFS.PlatformProject.NotifyRename(string filename, string namespaceName,
			string oldName, string newName, string symbolKind, string typeName,
			string parentClass, string paramSig, string returnSig)
		{
			// Always reports a rename as accepted and does nothing with it.
			return true;
		}
		
        #endregion
        #region PlatformEntity Members

		/// <summary>
		/// Returns null for the project itself, while the nested file's Project is this instance.
		/// </summary>
		public VFS.PlatformProject Project
		{
			get
			{
				// not implemented
				return null;
			}
		}

		public VFS.EntityKind Kind
		{
			get
			{
				return VFS.EntityKind.EK_PROJECT;
			}
		}

		/// <summary>
		/// FullName and Name both give the name passed at construction; the path is exposed only
		/// through the nested file.
		/// </summary>
		public string FullName
		{
			get
			{
				return name;
			}
		}

		public string Name
		{
			get
			{
				return name;
			}
			set
			{
			}
		}

		public VFS.PlatformEntity Parent
		{
			get
			{
				return null;
			}
		}

		public string OldContent
		{
			get
			{
				return null;
			}
		}

		#endregion

		System.Collections.IEnumerable VFS.PlatformProject.AllFileNames
		{
			get
			{
				// not implemented.
				return null;
			}
		}

		System.Collections.IEnumerable VFS.PlatformProject.AllPlatformFiles
		{
			get
			{
				// not implemented.
				return null;
			}
		}

		#region PlatformProject Members


		public string GetProjectOptionValue(string optionName)
		{
			return null;
		}

		#endregion

		#region PlatformProject Members


		public void SetProjectOptions(string[][] nameValuePairs)
		{
		}

		#endregion
	}
}
