using Elrevia.SCI.Impl;

namespace Elrevia.SCI.Impl
{
  /// <summary>
  /// Object of this type are meant to create
  /// instances of derived classes from SciProject
  /// </summary>
  public interface SciPlugin
  {
    /// <summary>
    /// Language, which plug-in serves. For example C#
    /// </summary>
    string Language { get; }
    /// <summary>
    /// Creates SciProject based plug-in specific project
    /// </summary>
    SciProjectExt CreateProject(VFS.PlatformProject platformProject);

    /// <summary>
    /// Language specific helper class
    /// </summary>
    SciLanguageHelper SciLanguageHelper { get; }

    /// <summary>
    /// Counterpart of CreateProject, for projects this plug-in made.
    /// </summary>
    void DestroyProject(SciProject project);
  }
}
