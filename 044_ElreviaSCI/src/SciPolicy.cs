/*
 * Contract giving a namespace's folder name and two flags that switch renaming off.
 */
namespace Elrevia.SCI {
    public interface SciPolicy {
        string GetFolderName(SciNamespace sciNamespace);

        bool ReferenceRenameDisabled { get; }

        bool FileRenameDisabled { get; }
    }
}
