/*
 * Extends SciProject with lifecycle calls, a parsing switch, the backing PlatformProject, source
 * synchronization and language specific references.
 */
using Elrevia.SCI.Impl;
using Elrevia.SCI.Impl.Common;
using VFS;
using System.Collections;
using Elrevia.SCI.Impl.Common.Instantiations;
using System.Collections.Generic;

namespace Elrevia.SCI.Impl
{
  public interface SciProjectExt : SciProject
  {
    SciProjectChange  RealeseProjectChange();

    void OnDelete();
    void PrepareForReload();
    bool ParsingEnabled { get; set; }
    PlatformProject PlatformProject { get; }
    void SynchronizeSource();
    IEnumerable<SciProject> GetLanguageSpecificReferences();
  }
}
