/*
 * Project registry operations keyed by PlatformProject and notices of dependency changes between
 * SciProjects. Also change kinds for files, and a listener delegate that receives a SciFile with
 * its kind.
 */
using Elrevia.SCI.Impl;
using VFS;

namespace Elrevia.SCI.Ext
{
  public interface SciModelExt
  {
    SciProject    AddProject(PlatformProject project);
    void          RemoveProject(PlatformProject project);
    SciProject    FindProject(PlatformProject project);
    void          DependencyAddedInternally(SciProject mainProject, SciProject dependency);
    void          DependencyRemovedInternally(SciProject mainProject, SciProject dependency);
  }

  public enum SciFileChangeKind
  {
    FILE_ADDED,
    FILE_CHANGED,
    FILE_REMOVED,

    FILE_ADDED_EXTERNALY,
    FILE_CHANGED_EXTERNALY,
    FILE_REMOVED_EXTERNALY,
  }

  public delegate void SciFileListener(SciFile file, SciFileChangeKind changeKind);
}
