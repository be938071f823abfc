/*
 * Describes a project as an entity that owns files and references. It exposes build settings
 * (Defines, Includes, CmdLine, DefaultNamespace), creates and looks up files, reads and writes
 * option values, and hands out streams and services. Listeners added here receive the
 * EntityListener callbacks, and a PropertyChanged callback names the changed setting by a
 * PlatformProjectProperty value.
 */
using System;
using System.IO;
using System.Collections;
using System.Collections.Generic;


namespace VFS
{
    public interface PlatformProject : PlatformEntity
    {
        string Folder { get; }
        string[] Defines { get; }
        string[] Includes { get; }
        string CmdLine { get; }
        PlatformFile CreateFile(string fullPathWithoutExtension);
        PlatformFile CreateFile(string fullPath, string content);
	    PlatformFile CreateFile(string fullPath, string content, bool createAsUnit);
        ICollection<PlatformReference> References { get; }
        string DefaultNamespace { get; }

	    void AddEntityListener(EntityListener listener);
		void RemoveEntityListener(EntityListener listener);


    
        string Language { get; }
        string[] DefaultImports { get; }
        string GetIDEOption(string name);
        object GetService(Type serviceType);
        Stream GetReadStream();
        Stream GetWriteStream();
 
        IEnumerable AllFileNames { get; }
        IEnumerable AllPlatformFiles { get; }
        IEnumerable Files { get; }
        
        PlatformFile GetPlatformFile(string path);
        bool Contains(string path);
        PlatformFile GetExternalFile(string path);
        string GetProjectOptionValue(string optionName);
        /// <summary>
        /// Each inner array carries one option, as the parameter name states.
        /// </summary>
        void SetProjectOptions(string[][] nameValuePairs);

	    bool NotifyRename(string filename, 
	                      string namespaceName, 
	                      string oldName, 
	                      string newName, 
                          string symbolKind,
	                      string typeName, 
	                      string parentClass, 
	                      string paramSig, 
	                      string returnSig);
    }

    /// <summary>
    /// Names the project settings whose change is reported through EntityListener.PropertyChanged.
    /// </summary>
    public enum PlatformProjectProperty
    {
        Defines,
        Includes,
        DefaultNamespace,
        CmdLine,
        /// <summary>
        /// Aliases share values with the first four members, so a switch cannot list both Defines
        /// and DEFINES as separate cases.
        /// </summary>
        PROJECT_DEFINES = Defines, PROJECT_DEFAULT_NAMESPACE = DefaultNamespace,
        DEFINES = Defines, INCLUDE_PATH = Includes, COMMAND_LINE = CmdLine
    }


}
