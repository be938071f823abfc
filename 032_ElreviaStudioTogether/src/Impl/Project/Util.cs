/*
 * Static helpers that connect IDE project and module objects to this layer. They find projects,
 * modules and module entries by file name, list a project's module files, classify paths by
 * extension and normalise line endings. They also close diagram documents once a library reference
 * is used by at most one cached project. Project lookups go through the IDE module services or
 * through the wrappers held in Cashe.
 */
using System;
using Elrevia.Studio.ToolsAPI;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using System.Runtime.InteropServices;
using VFS;

namespace Elrevia.Studio.Together.Impl.Project {

	public class Util {
		/// <summary>
		/// Includes "." and "", so a file with no extension or a trailing dot counts as C++;
		/// IsCppHeaderFile treats those two the same way.
		/// </summary>
		internal static String[] CPP_EXTENSIONS={".cpp",".h",".hpp",".c",".cc",".cxx",".","",".hxx",".h++"};
		internal static IOTAProject GetProjectByFilePath(String path) {
			return ElreviaIDE.ModuleServices.FindProjectFromFileNameEntry(path);
		}
		internal static IOTAModule GetModuleByFilePath(String filePath) {
			return ElreviaIDE.ModuleServices.FindModule(filePath);
		}

		internal static ICollection<IOTAModuleInfo> GetNewProjectModuleInfos(PlatformProjectImpl ppi) {
			return GetProjectModuleInfos(ppi,true);
		}

		/// <summary>
		/// Walks the modules from the last index down, so the result is reversed: with ModuleCount
		/// 3 it reads indices 2, 1, 0. When onlyNew is set, modules whose file the wrapper already
		/// contains are skipped.
		/// </summary>
		internal static ICollection<IOTAModuleInfo> GetProjectModuleInfos(PlatformProjectImpl ppi, bool onlyNew) {
			List<IOTAModuleInfo> infos=new List<IOTAModuleInfo>();
			IOTAProject prj=ppi.IOTAProject;
			int mcount=prj.ModuleCount;
			while(--mcount>=0) {
				IOTAModuleInfo info=prj.GetModuleInfo(mcount);
				String fileName=info.FileName;
				if(fileName!=null) { // there are modules like default DataModule etc.
					if(!onlyNew || !ppi.Contains(fileName) ) {
						infos.Add(info);
					}
				}
			}
			return infos;
		}

		internal static IOTAProject GetProjectByModule(IOTAModule m) {
			IOTAProject owner=null;
			// Stops at the first owner module that is a project, and otherwise falls back to the
			// project whose file entry names the module.
			for(int i=0;owner==null && i<m.OwnerModuleCount;i++)
				owner=m.GetOwnerModule(i) as IOTAProject;
			if(owner==null) {
				IOTAModuleServices ms=ElreviaIDE.ModuleServices;
				if(ms!=null)
					owner=ms.FindProjectFromFileNameEntry(m.FileName);
			}
			return owner;
		}

		internal static IOTAModuleInfo FindModuleInfo(IOTAProject iotaProject, string moduleFileName) {
			IOTAModuleInfo result=null;
			int mcount=iotaProject.ModuleCount;
			while(--mcount>=0) {
				IOTAModuleInfo info=iotaProject.GetModuleInfo(mcount);			
				// The match ignores case, and because the scan starts from the end, the
				// highest-index entry wins when several match.
				if(String.Compare(moduleFileName,info.FileName,true)==0) {
					result=info;
					break;
				}
			}
			return result;			
		}

		/// <summary>
		/// Puts the signature file first, then its additional files, so two additional files give
		/// three entries. A file with no module entry yields just itself.
		/// </summary>
		internal static String[] getAllFiles(IOTAProject iotaProject,String moduleSignatureFileName) {
			String[] result;
			IOTAModuleInfo info=FindModuleInfo(iotaProject,moduleSignatureFileName);
			if(info!=null) {
				int additionalCount=info.AdditionalFilesCount;
				result=new String[1+additionalCount];
				result[0]=moduleSignatureFileName;
				for(int i=0;i<additionalCount;i++)
					result[i+1]=info.AdditionalFiles(i);
			}
			else {
				result=new String[] {moduleSignatureFileName}; 
			}
			return result;
		}
		internal static String GetSourceFromModule(IOTAModule p) {
			for(int i=0; i<p.ModuleFileCount;i++) {
				IOTAEditor editor=p.ModuleFileEditors(i);
				if(editor!=null) {
					String name=editor.FileName;
					// Each COM editor is released as soon as its file name is read, before the
					// extension test.
					System.Runtime.InteropServices.Marshal.ReleaseComObject(editor);
					editor=null;
					if(IsSourceFile(name))
						return name;
				}
			}
			return null;
		}

		public static String ConvertText(String text) {
			// Trailing line breaks are removed first, then every \n not preceded by \r becomes
			// \r\n: "a\nb\r\n\n" becomes "a\r\nb".
			text=text.TrimEnd(new char[] {'\n','\r'});
			Regex re=new Regex("(?<!\r)\n");
			text=re.Replace(text,"\r\n");
			return text;
		}

		public static string GetLanguage(IOTAProject p) {
			string personality=p.Personality;
			return GetLanguage(personality);
		}

		public static string GetLanguage(string personality) {
			// A prefix match on the personality string; any other personality yields null, and
			// Extension maps only "delphi".
			if(personality.StartsWith("Delphi"))
				return "delphi";
			if(personality.StartsWith("Design"))
				return "design";
			return null;
		}

		internal static String Extension(String lang) {
			switch(lang) {
				case "delphi":
					return ".pas";
			}
			return null;
		}

		internal static bool CheckIfLastReference(String referenceName)
		{
			int usingCount = 0;
			
			foreach (PlatformProjectImpl project in Cashe.PlatformProjects)
				usingCount += (project.hasReference(referenceName) ? 1 : 0);
				
			// True when zero or one cached project reports the reference, so a reference used
			// nowhere also counts as the last one.
			return usingCount<=1;
		}

		internal static void CloseDocumentsIfLastReference(String referenceName)
		{
			if (CheckIfLastReference(referenceName))
			{		
				Elrevia.Together.InternalAPI.Diagram.IDiagramDocumentManager documentManager = Elrevia.Together.OpenAPI3.ServiceProvider.ServiceProvider.Instance.GetService(typeof( Elrevia.Together.InternalAPI.Diagram.IDiagramDocumentManager )) as Elrevia.Together.InternalAPI.Diagram.IDiagramDocumentManager;		
				String lsf = Elrevia.Together.OpenAPI3.IDECore.Project.ProjectManagerAccess.Instance.GetLibrarySupportFolderPath(referenceName);					
				documentManager.closeDocuments(lsf);
			}
		}		

		internal static bool IsInFolder(String folder, String fileName) {
			char separatorChar=System.IO.Path.DirectorySeparatorChar;
			// Appending a separator before GetDirectoryName keeps the folder itself, and both
			// sides end with a separator. For example, folder "C:\a" gives "C:\a\" and file
			// "C:\a\b\x.pas" gives "C:\a\b\", which starts with it, while "C:\ab\x.pas" does not.
			// The prefix test is case-sensitive.
			String normalizedFolder=System.IO.Path.GetDirectoryName(folder+separatorChar)+separatorChar;
			String normalizedFileName=System.IO.Path.GetDirectoryName(fileName)+separatorChar;
			return normalizedFileName.StartsWith(normalizedFolder);
		}

		internal static PlatformFile GetPlatformFileByName(String fileQualifiedName) {
			try {
				IOTAModule module=GetModuleByFilePath(fileQualifiedName);
				IOTAProject pr=GetProjectByModule(module);
				PlatformProject proj=Cashe.GetProject(pr);
				if(proj!=null)
					return proj.GetPlatformFile(fileQualifiedName);
				else
					return null;
			}
			catch(System.NullReferenceException ) {
				return null;
			}
		}
		internal static bool IsSourceFile(String name) {
			switch(System.IO.Path.GetExtension(name).ToLower()) {
				case ".pas":
				case ".dpr":
					return true;
			}

			return false;
		}
		internal static bool IsSourceFile(string name, string lang) {
			name=name.ToLower();
			if("delphi".Equals(lang)) {
				if(name.EndsWith(".pas")||name.EndsWith(".dpr"))
					return true;
			}
			return false;
		}
		internal static bool IsCppFile(String path) {
			return Array.IndexOf(CPP_EXTENSIONS,System.IO.Path.GetExtension(path).ToLower())>=0;
		}
		internal static bool IsCppHeaderFile(String path) {
			switch(System.IO.Path.GetExtension(path).ToLower()) {
				case ".hpp":
				case ".hxx":
				case ".h++":
				case ".h":
				case ".":
				case "":
					return true;
			}

			return false;
		}

		internal static bool IsCppCppFile(String path) {
			switch(System.IO.Path.GetExtension(path).ToLower()) {
				case ".cpp":
				case ".cxx":
				case ".c++":
					return true;
			}

			return false;			
		}

		internal static String GetCppFileByHeaderFile(String p) {
			return System.IO.Path.ChangeExtension(p,".cpp");
		}

		internal static String GetHeaderFileByCppFile(String p) {
			return System.IO.Path.ChangeExtension(p,".h");
		}
	}
}
