/*
 * Two implementations of the undo file interface: one acts on a platform project's files by name,
 * the other on a file in the SCI model. Undo code can read, write, create and delete a file
 * through either one. The platform proxy clears its provider's ListenExternalChanges flag around
 * each change and restores it in finally, even when the call throws. Both swallow
 * VFSFileAlreadyExistsException when creating a file.
 */
using System;
using Elrevia.SCI;
using Elrevia.SCI.Impl;
using Elrevia.SCI.Impl.Common.Source;
using Elrevia.Studio.Together.Impl.Project;
using VFS;
using Elrevia.Together.InternalAPI.Undo;
using VFS;

namespace Elrevia.Studio.Together.Impl.Undo
{
	internal class PlatformFileProxy : IFileProxy
	{
		private VFS.PlatformProject myProject;
		private string myFullFileName; //as the project names it

		private SciUndoProvider myProvider;

		public PlatformFileProxy(SciUndoProvider provider, string fileName, VFS.PlatformProject project)
		{
			this.myProject = project;
			this.myFullFileName = fileName;
			myProvider = provider;
		}

		public string GetContent()
		{
			string content = null;

			VFS.PlatformFile sourceFile = GetPlatformFile();
			if( sourceFile != null )
			{
				content = sourceFile.Text;
			}
			return content;
		}

		public string FilePath
		{
			get
			{
				// Lower-cased here, while calls to the project pass the name as given.
				return this.myFullFileName.ToLower();
			}
		}

		public void Create()
		{
			myProvider.ListenExternalChanges = false;
			try
			{
				// Convert .h+.cpp pair to .cpp file when the file is renamed.
				if( Project.Util.IsCppCppFile(FilePath) )
				{
					String hFile = Project.Util.GetHeaderFileByCppFile(FilePath);
					// Casts to PlatformProjectImpl, so this branch needs the proxy's project to be
					// of that type.
					Project.PlatformFileImpl platformFile = ((Project.PlatformProjectImpl)myProject).GetCashedFile(hFile);
					if( platformFile != null && platformFile.IOTAModule != null)
					{
						// When the file is removed in SCI VFS, we need to remove it from platform VFS cache. So save it, don't call <c>VFS.PlatformProject.RemoveFile()</c> - this will let us know the file is removed and we will not listen to receive an event.
						platformFile.IOTAModule.Save(false, true);
						((Project.PlatformProjectImpl)myProject).silentRemoveFile(hFile);						
					}
				}
				// The third argument is true only for C++ source paths.
				myProject.CreateFile(myFullFileName, null, Project.Util.IsCppCppFile(FilePath));
			}
			catch(VFS.VFSFileAlreadyExistsException){}
			finally
			{
				myProvider.ListenExternalChanges = true;
			}
		}

		public void SetContent(string content)
		{
			myProvider.ListenExternalChanges = false;
			try
			{
				VFS.PlatformFile sourceFile = GetPlatformFile();
				if( sourceFile == null )
				{
					// A missing file is created with the content directly and with the unit flag
					// set.
					sourceFile = myProject.CreateFile(myFullFileName, content, true);					
				}
				else
				{
					sourceFile.Text = content;
				}
			}
			catch(VFS.VFSFileAlreadyExistsException){}
			finally{
				myProvider.ListenExternalChanges = true;
			}
		}

		public bool IsDirectory
		{
			get
			{
				return false;
			}
		}

		public void Delete()
		{
			myProvider.ListenExternalChanges = false;
			try
			{
				VFS.PlatformFile pf = GetPlatformFile();
				if( pf != null )
				{
					pf.Remove();
				}
			}
			finally
			{
				myProvider.ListenExternalChanges = true;
			}
		}

		public void PrepareForUndo()
		{
		}

		private VFS.PlatformFile GetPlatformFile()
		{
			VFS.PlatformFile file = null;
			
			// GetPlatformFile is consulted only after Contains confirms the name.
			if( myProject.Contains(myFullFileName) )
				file = myProject.GetPlatformFile(myFullFileName);
				
			return file;
		}
	}

	internal class SciFileProxy : IFileProxy
	{
		private SciProject myProject;
		private string myFullFileName;

		public SciFileProxy(SciFile sciFile)
		{
			this.myFullFileName = sciFile.QualifiedName;
			this.myProject = sciFile.Project;
		}

		public SciFileProxy(string fileName, SciProject project)
		{
			this.myProject = project;
			this.myFullFileName = fileName;
		}

		public string GetContent()
		{
			SciFile file = GetSciFile();
			// Requires the file to exist in the SCI project, whereas SetContent and Delete handle
			// a missing file.
			return file.GetText();
		}

		public string FilePath
		{
			get
			{
				return this.myFullFileName;
			}
		}

		public void Create()
		{
			try {	
				// Treats the SCI project as a SourceProject and asks its platformProject to create
				// the file.
				SourceProject prj = myProject as SourceProject;
				prj.platformProject.CreateFile(myFullFileName, null);
			} catch (VFS.VFSFileAlreadyExistsException) {}
		}

		public void SetContent(string content)
		{
			SciFile file = GetSciFile();
			if( file != null )
			{
				SourceFile src = file as SourceFile;
				src.platformFile.Text = content;
			}
			else
			{
				try {	
					SourceProject prj = myProject as SourceProject;
					// Creates the file empty, then sets its text.
					VFS.PlatformFile platformfile = prj.platformProject.CreateFile(myFullFileName, null);
					platformfile.Text = content;
				} catch (VFS.VFSFileAlreadyExistsException) {}
			}
		}

		public bool IsDirectory
		{
			get
			{
				return false;
			}
		}

		public void Delete()
		{
			SciFile file = GetSciFile();
			if( file != null )
			{
				file.Delete();
			}
		}

		public void PrepareForUndo()
		{
		}

		private SciFile GetSciFile()
		{
			return this.myProject.FindFile(myFullFileName);
		}
	}
}
