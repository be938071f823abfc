/*
 * Extends PlatformProject with the native project object, an SciProject requested with a
 * createIfNotExists flag, the TGProject, the model support folder name and path, the root
 * namespace, and save state. Files and folders are included, excluded, renamed and deleted by
 * path; among these, only ExcludeFolder returns a bool. Save takes changeName and forceSave flags.
 */
using Elrevia.SCI;
using VFS;

namespace Elrevia.Together.OpenAPI3.IDECore.Project
{
	///<exclude/>
	public interface IIdeProject : PlatformProject
	{
		object NativeProject { get; }

		SciProject GetSciProject (bool createIfNotExists);

		ITGProject TGProject{ get; }

		string ModelSupportFolderName{ get; }
		string ModelSupportPath{ get; }
		
		string RootNamespace{ get; }
	
		void IncludeFile (string file);
		void IncludeFile (string parent, string file);
		void ExcludeFile (string file);
		void RenameFile (string oldPath, string newName);
		void RenameFolder (string oldPath, string newName);
		void DeleteFolder (string path);
		void DeleteFile (string file);
		void IncludeFolder (string folder);
		bool ExcludeFolder (string sFolder);
		
		bool IsSaved{ get; }
		void Save (bool changeName, bool forceSave);
	}
}
