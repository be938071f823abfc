/*
 * Keeps the process-wide model of loaded projects. Language plugins turn platform projects into
 * SciProjects, which live in one of two maps: projects holds those added through AddProject, and
 * projectsFromDependency holds those created only because an explicit project references them. A
 * single listener, attached in CreateProject, passes renames and reference additions and removals
 * back into the model. Additions, modifications and removals are queued in two delta lists.
 * FireChangeEvent delivers these, together with each project's own pending change, to the Changed
 * handlers; CommitChanges calls it, and Execute does so when its outermost batch ends. Init must
 * run first, since Instance reads the model back from SciModelAccess.
 */
namespace Elrevia.SCI.Impl
{
  using System;
  using System.Diagnostics;
  using System.Collections;

  using SCI = Elrevia.SCI;
  using VFS = global::VFS;
  using Ext = Elrevia.SCI.Ext;
  using Elrevia.SCI;

  public class SciModelImpl : Elrevia.SCI.SciModelAccess, Elrevia.SCI.SciModel,
                              Elrevia.SCI.Ext.SciModelExt
  {
    /// <summary>
    /// Registers a new model with SciModelAccess; the constructor is private, so this is how
    /// outside code obtains a model, and Instance depends on it having run.
    /// </summary>
    public static void Init()
    {
        SciModelImpl model = new SciModelImpl();
        SciModelAccess.SetModel(model);
    }

    public delegate void SomethingChange();
    /// <summary>
    /// Pending Added and Modified changes, created lazily on first use and set to null once
    /// FireChangeEvent has copied them into an event.
    /// </summary>
    private System.Collections.ArrayList addedProjectDelta;
    /// <summary>
    /// Pending Removed changes, with the same lazy creation and reset as addedProjectDelta.
    /// </summary>
    private System.Collections.ArrayList removedProjectDelta;
    private readonly Hashtable plugins = new Hashtable();
    /// <summary>
    /// Keyed by platform project. AddProject moves an entry out of projectsFromDependency, and the
    /// reference paths skip keys already in either map, so a key stays in one map.
    /// </summary>
    private readonly Hashtable projects = new Hashtable();
    /// <summary>
    /// Maps a main SciProject to a Hashtable of its internally added dependencies, keyed by
    /// dependency Name.
    /// </summary>
    private readonly Hashtable internalDependencies = new Hashtable();
    private readonly Hashtable projectsFromDependency = new Hashtable();
    private readonly System.Collections.ArrayList chanegeEventHandlers = new System.Collections.ArrayList();
    /// <summary>
    /// Cleared by FireSomethingChanged and when the last explicit project is removed.
    /// </summary>
    public Hashtable globalCache = new Hashtable();
    private int semaphore = 1; // singleThread
    /// <summary>
    /// Nesting depth of Execute calls; changes are committed when it falls back to zero.
    /// </summary>
    private int batchDepth;
    private MyVFSListener myListener;
    /// <summary>
    /// Backing delegate of SomethingChanged, replaced atomically by the accessors below.
    /// </summary>
    SomethingChange ar;
    public event SomethingChange SomethingChanged
    {
      add
      {
        SomethingChange refer = ar;
        SomethingChange prevVal;
        // Retries until CompareExchange finds ar unchanged since it was read, so a concurrent
        // subscription is not overwritten by this one.
        do
        {
          prevVal = refer;
          SomethingChange newVal = (SomethingChange)System.Delegate.Combine(prevVal, value);
          refer = System.Threading.Interlocked.CompareExchange<SomethingChange>(ref ar, newVal, prevVal);
        }
        while (refer != prevVal);
      }
      remove 
      {
        SomethingChange refer = ar;
        SomethingChange prevVal;
        do
        {
          prevVal = refer;
          SomethingChange newVal = (SomethingChange)System.Delegate.Remove(prevVal, value);
          refer = System.Threading.Interlocked.CompareExchange<SomethingChange>(ref ar, newVal, prevVal);
        }
        while (refer != prevVal);
      }
    }

    public void FireSomethingChanged()
    {
      globalCache.Clear(); // changes global cache so clear it
      if (ar != null)
        ar();
    }

    private SciModelImpl()
    {
      // One listener object serves every platform project, so each RemoveEntityListener call
      // detaches the same instance that CreateProject attached.
      myListener = new MyVFSListener(this);
    }

    public static SciModelImpl Instance
    {
      // The cast throws InvalidCastException if SciModelAccess holds some other model
      // implementation.
      get { return (SciModelImpl)SciModelAccess.Model; }
    }

    /// <summary>
    /// A fixed change record: kind and project are set once, and Delta is always null.
    /// </summary>
    class SciProjectChangeImpl : Elrevia.SCI.SciProjectChange
    {
      private readonly SciChangeKind kind;
      private readonly SciProject project;

      internal SciProjectChangeImpl(SciProject p, SciChangeKind k)
      {
        kind = k; project = p;
      }
      SciChangeKind Elrevia.SCI.SciProjectChange.Kind
      {
        get { return kind; }
      }
      SciDelta Elrevia.SCI.SciProjectChange.Delta
      {
        get { return null; }
      }
      SciProject Elrevia.SCI.SciProjectChange.Project
      {
        get { return project; }
      }
    }

    public bool Lock()
    {
      // The counter starts at 1, so the first Lock succeeds and drops it to 0; further calls
      // return false until Release adds one back.
      if (semaphore > 0)
      {
        semaphore--;
        return true;
      }
      return false;
    }

    public void Release()
    {
      this.semaphore++;
    }


    private SciProject CreateProject(VFS.PlatformProject pp)
    {
      // A null or unknown language yields no plugin and so no project, and in that case no
      // listener is attached.
      SciPlugin plugin = GetPlugin(pp.Language);
      if (plugin == null)
        return null;

      pp.AddEntityListener(this.myListener);

      SciProject project = plugin.CreateProject(pp);

      return project;
    }

    internal void ProjectRenamed(VFS.PlatformProject pp, String oldName)
    {
      // Explicit projects are looked up first, then dependency projects. A rename of either is
      // queued as a Modified change in the added list, which SyncDeltas drops if the same project
      // is also removed before the event.
      SciProject project = (SciProject)this.projects[pp];
      if (project == null)
        project = (SciProject)projectsFromDependency[pp];
      if (project != null)
      {
        if (addedProjectDelta == null)
          addedProjectDelta = new System.Collections.ArrayList();
        addedProjectDelta.Add(new SciProjectChangeImpl(project, SciChangeKind.Modified));
      }

    }

    internal void ReferenceAdded(VFS.PlatformReference r)
    {
      // Destinations already tracked in either map are left alone, so repeated reference events
      // create no second project.
      if (this.projects.Contains(r.Destination))
        return;
      if (this.projectsFromDependency.Contains(r.Destination))
        return;

      SciProject project = this.CreateProject(r.Destination);
      if (project != null)
      {
        this.projectsFromDependency.Add(r.Destination, project);
        if (addedProjectDelta == null)
          addedProjectDelta = new System.Collections.ArrayList();
        addedProjectDelta.Add(new SciProjectChangeImpl(project, SciChangeKind.Added));
      }
    }

    internal void ReferenceRemoved(VFS.PlatformReference reference)
    {
      VFS.PlatformProject ppTarget = reference.Destination;
      // Only dependency projects are dropped here; an explicitly added destination stays until
      // RemoveProject.
      if (this.projectsFromDependency.Contains(ppTarget))
      {
        // test if the reference is denitialli removed
        foreach (VFS.PlatformProject pp in this.projects.Keys)
        {
          // Any remaining explicit project that still references the target keeps it loaded;
          // references from other dependency projects are not checked.
          foreach (VFS.PlatformReference r in pp.References)
            if (r.Destination == ppTarget)
              return;
        }
        // remove reference
        SciProject project = (SciProject)this.projectsFromDependency[ppTarget];
        ppTarget.RemoveEntityListener(this.myListener);
        this.projectsFromDependency.Remove(ppTarget);

        if (removedProjectDelta == null)
          removedProjectDelta = new System.Collections.ArrayList();
        removedProjectDelta.Add(new SciProjectChangeImpl(project, SciChangeKind.Removed));
      }
    }

    private void CreateDependantProjects(VFS.PlatformProject pp, 
        System.Collections.ArrayList list)
    {
      // Only the direct references of pp are visited, so a dependency's own references get no
      // project here. Each new project is recorded as Added in the list the caller supplies.
      foreach(VFS.PlatformReference r in pp.References)
      {
        if (r.Destination == null)
          continue;
        if (this.projects.Contains(r.Destination))
          continue;
        if (this.projectsFromDependency.Contains(r.Destination))
          continue;
        SciProject p = this.CreateProject(r.Destination);
        if (p != null)
        {
          this.projectsFromDependency.Add(r.Destination, p);
          list.Add(new SciProjectChangeImpl(p, SciChangeKind.Added));
        }
      }
    }


    public SciProject AddProject(VFS.PlatformProject pp)
    {
      // A project already loaded as a dependency is promoted, keeping the same SciProject instance
      // instead of creating another.
      SciProject project = (SciProject)projectsFromDependency[pp];
      if (project != null) // remove from dependdencies
        projectsFromDependency.Remove(pp);
      else
        project = CreateProject(pp);

      if (project == null)
        return null;

      // Hashtable.Add throws ArgumentException if pp is already an explicit project, before any
      // change is queued.
      this.projects.Add(pp, project);

      if (addedProjectDelta == null)
        addedProjectDelta = new System.Collections.ArrayList();
      addedProjectDelta.Add(new SciProjectChangeImpl(project, SciChangeKind.Added));
      // Example: adding A, which references B and C while B is already a dependency, queues A
      // Added then C Added, since B is skipped as known.
      CreateDependantProjects(pp, addedProjectDelta);

      return project;
    }

    public void RemoveProject(VFS.PlatformProject project)
    {
      // The explicit project is looked up before its entry is removed, so OnDelete and the Removed
      // change can use it. If pp was never added, csP is null and only the dependency cleanup
      // runs.
      SciProjectExt csP = (SciProjectExt)this.projects[project];
      if (csP != null)
        csP.OnDelete();
      project.RemoveEntityListener(this.myListener);
      this.projects.Remove(project);

      // test if dependencies are still valid
      ArrayList unusedDependencies = new ArrayList(this.projectsFromDependency.Keys);
      // Starts from every dependency key and strikes out each destination directly referenced by a
      // remaining explicit project. Example: A and B are explicit, A references X and B references
      // nothing. Removing B leaves X in use; removing A leaves X unused.
      foreach (VFS.PlatformProject pp in this.projects.Keys)
      {
        foreach (VFS.PlatformReference r in pp.References)
          unusedDependencies.Remove(r.Destination);
      }

      if (removedProjectDelta == null)
        removedProjectDelta = new System.Collections.ArrayList();

      // remove unused dependencies
      foreach (VFS.PlatformProject pp in unusedDependencies)
      {
        SciProjectExt c = (SciProjectExt)projectsFromDependency[pp];
        this.projectsFromDependency.Remove(pp);
        // Each unused dependency leaves projectsFromDependency; only one not also held as an
        // explicit project is detached, deleted and reported.
        if (!this.projects.ContainsKey(pp))
        {
          pp.RemoveEntityListener(this.myListener);
          c.OnDelete();
          removedProjectDelta.Add(new SciProjectChangeImpl(c, SciChangeKind.Removed));
        }
      }

      if (csP != null && this.internalDependencies.Contains(csP))
        this.internalDependencies.Remove(csP);

      // The removed project's own change is queued after the removals of its dependencies.
      if (csP != null)
        removedProjectDelta.Add(new SciProjectChangeImpl(csP, SciChangeKind.Removed));

      // clear buffers, instancs are gone :)
      if (projects.Count == 0)
      {
        // When no explicit project remains, queued additions are discarded, but
        // removedProjectDelta is kept so the next event still reports the removals.
        if (addedProjectDelta != null)
          addedProjectDelta.Clear();
        if (projectsFromDependency != null)
          projectsFromDependency.Clear();
        if (internalDependencies != null)
          internalDependencies.Clear();
        globalCache.Clear(); // clear all cached info here. It needs better treatment, that global change
      }
    }

    public SciProject FindProject(VFS.PlatformProject project)
    {
      // Only explicit projects are found; a project loaded solely as a dependency yields null.
      return (SciProject)this.projects[project];
    }

    public void DependencyAddedInternally(SciProject mainProject, SciProject dependency)
    {
      Debug.Assert(mainProject is SciProject && dependency is SciProject);
      // Dependencies are keyed by Name, so a second one with the same name replaces the first
      // while still queuing another Added change.
      if (!internalDependencies.Contains(mainProject))
        internalDependencies[mainProject] = new Hashtable();
      ((Hashtable)internalDependencies[mainProject])[dependency.Name] = dependency;

      if (addedProjectDelta == null)
        addedProjectDelta = new System.Collections.ArrayList();
      addedProjectDelta.Add(new SciProjectChangeImpl(dependency, SciChangeKind.Added));
    }

    public void DependencyRemovedInternally(SciProject mainProject, SciProject dependency)
    {
      Debug.Assert(mainProject is SciProject && dependency is SciProject);

      // A Removed change is queued even if the dependency was never recorded for mainProject.
      if (internalDependencies.Contains(mainProject))
        ((Hashtable)internalDependencies[mainProject]).Remove(dependency.Name);

      if (removedProjectDelta == null)
        removedProjectDelta = new System.Collections.ArrayList();
      removedProjectDelta.Add(new SciProjectChangeImpl(dependency, SciChangeKind.Removed));
    }

    public void AddPlugin(SciPlugin plugin)
    {
      // Hashtable.Add throws ArgumentException for a language already registered and
      // ArgumentNullException for a null one.
      this.plugins.Add(plugin.Language, plugin);
    }

    private SciPlugin GetPlugin(String language)
    {
      if (language == null)
        return null;
      return (SciPlugin)plugins[language];
    }

    private void GetReferringProjects(Hashtable ppToSciProj, SciProject project,
        ArrayList result)
    {
      VFS.PlatformProject pPlatfTarget;
      // Each project in the given map is checked for platform references, resolved through
      // projects first and projectsFromDependency second, and for language-specific references,
      // all compared with ==. It is added once per matching reference, so a project that refers
      // through both kinds appears twice.
      foreach (SciProjectExt prj in ppToSciProj.Values)
      {
        foreach (VFS.PlatformReference r in prj.PlatformProject.References)
        {
          pPlatfTarget = r.Destination;
          if (pPlatfTarget == null)
            continue;
          if (this.projects[pPlatfTarget] == project)
            result.Add(prj);
          else
          {
            if (projectsFromDependency[pPlatfTarget] == project)
              result.Add(prj);
          }
        }
        foreach (SciProject pr in prj.GetLanguageSpecificReferences())
          if (pr == project)
            result.Add(prj);
      }
    }



    #region SciModel Members

    /// <summary>
    /// Factories belong to projects; the first open, then referenced, project of the language
    /// gives its own. Null when no plugin serves the language or no project of it is loaded.
    /// </summary>
    SciFactory SciModel.GetFactory(string language)
    {
      SciProject p = FindProjectOfLanguage(language);
      return p == null ? null : p.GetFactory();
    }

    private SciProject FindProjectOfLanguage(string language)
    {
      // A null or unregistered language returns null before language.Equals is reached. Explicit
      // projects are searched before dependency projects, each in Hashtable order.
      if (GetPlugin(language) == null)
        return null;
      foreach (SciProject p in this.projects.Values)
        if (language.Equals(p.Language))
          return p;
      foreach (SciProject p in this.projectsFromDependency.Values)
        if (language.Equals(p.Language))
          return p;
      return null;
    }

    void SciModel.FormatFile(SciFile sciFile)
    {
    }

    void SciModel.FireChangeEvent()
    {
      // Sources are synchronized and the two delta lists reconciled before any change is
      // collected.
      SynchronizeSource();
      
      SyncDeltas();

      // Changes are ordered as follows: queued additions and modifications first. Then, for each
      // explicit project, the released changes of its dependencies followed by its own. Queued
      // removals come last. Both delta fields are set to null once copied, so later changes start
      // new lists.
      ArrayList changes = new ArrayList();

      if (addedProjectDelta != null)
      {
        changes.AddRange(addedProjectDelta);
        addedProjectDelta = null;
      }
      

      foreach (SciProjectExt p in this.projects.Values)
      {
        SciProjectChange change = null;
        foreach(SciProjectExt sciPx in ((SciModel)this).GetDependencies(p))
        {
          // A dependency shared by several explicit projects is asked for its change once per
          // referring project.
          change = sciPx.RealeseProjectChange();
          if (change != null)
            changes.Add(change);
        }
        change = p.RealeseProjectChange();
        if (change != null)
          changes.Add(change);
      }

      if (removedProjectDelta != null)
      {
        changes.AddRange(removedProjectDelta);
        removedProjectDelta = null;
      }

      // An exception from one handler is swallowed, so the remaining handlers still receive the
      // same changes list.
      foreach (SciChangeHandler l in chanegeEventHandlers)
        try
        {
          l(changes);
        }
        catch
        { }
    }

    private void SyncDeltas()
    {
      // Runs only when both lists exist. Example: project P added and then removed before an event
      // leaves P Added in one list and P Removed in the other. The Added entry is dropped, so
      // handlers see only the removal; Modified entries for P are dropped the same way.
      if (addedProjectDelta == null || removedProjectDelta == null)
        return;
      SciProjectChange[] added = (SciProjectChange[])addedProjectDelta.ToArray(typeof(SciProjectChange));
      SciProjectChange[] afterRemoval = Array.FindAll(added, delegate(SciProjectChange c)
            {
              foreach (SciProjectChange d in removedProjectDelta)
                if (c.Project.Equals(d.Project))
                  return false;
              return true;
            });
      addedProjectDelta.Clear();
      addedProjectDelta.AddRange(afterRemoval);
    }

    IEnumerable SciModel.GetDependants(SciProject project)
    {
      ArrayList l = new ArrayList();
      // A null project yields an empty list; otherwise both explicit and dependency projects are
      // searched.
      if (project == null)
        return l;
      GetReferringProjects(this.projects, project, l);
      GetReferringProjects(this.projectsFromDependency, project, l);
      return l;
    }

    /// <summary>
    /// The batch's changes are committed once, when the outermost batch ends, also when it throws.
    /// </summary>
    void SciModel.Execute(SciBatch batch)
    {
      batchDepth++;
      try
      {
        batch();
      }
      finally
      {
        batchDepth--;
        // In nested batches the inner finally sees depth 1 and skips the commit; only the outer
        // one, reaching 0, commits.
        if (batchDepth == 0)
          ((SciModel)this).CommitChanges();
      }
    }

    bool SciModel.IsLanguageSupported(string language)
    {
      // A null language reaches the Hashtable indexer, which throws ArgumentNullException.
      return this.plugins[language] != null;
    }

    IEnumerable SciModel.Languages()
    {
      // The live key collection is returned, so registering a plugin while a caller enumerates it
      // makes the enumerator throw.
      return this.plugins.Keys;
    }

    bool SciModel.IsBatchInProgress()
    {
      return batchDepth > 0;
    }

    SciGenericFactory SciModel.GetGenericFactory(string language)
    {
      SciProject p = FindProjectOfLanguage(language);
      return p == null ? null : p.GetGenericFactory();
    }

    public void SynchronizeSource()
    {
      foreach (SciProjectExt p in this.projects.Values)
        p.SynchronizeSource();
      foreach (SciProjectExt p in this.projectsFromDependency.Values)
        p.SynchronizeSource();
    }

    IEnumerable SciModel.GetDependencies(SciProject project)
    {
      ArrayList result = new ArrayList();
      // projects from platform modeling project
      if (project is SciProjectExt)
      {
        // Only SciProjectExt instances yield dependencies. Each platform reference resolves to the
        // explicit project first, else to the dependency project, and destinations in neither map
        // are skipped. Internally added dependencies follow the platform ones.
        VFS.PlatformProject pp = ((SciProjectExt)project).PlatformProject;
        // platform Model dependencie
        if (pp != null)
        {
          foreach (VFS.PlatformReference r in pp.References)
          {
            VFS.PlatformProject ppDest = r.Destination;
            if (ppDest != null)
            {
              SciProject p = (SciProject)this.projects[ppDest];
              if (p != null)
                result.Add(p);
              else
              {
                SciProject pDep = (SciProject)this.projectsFromDependency[ppDest];
                if (pDep != null)
                  result.Add(pDep);
              }
            }
          }
        }
        // references inserted internaly
        if (internalDependencies.Contains(project))
          result.AddRange(((Hashtable)internalDependencies[project]).Values);
      }
      return result;
    }

    private SciModel AsSciModel
    {
      get { return this; }
    }

    SciLanguageHelper SciModel.GetLanguageHelper(string language)
    {
      SciPlugin pl = GetPlugin(language);
      if (pl == null)
        return null;
      return pl.SciLanguageHelper;
    }

    IEnumerable SciModel.Projects()
    {
      return this.projects.Values;
    }

    event Elrevia.SCI.SciChangeHandler SciModel.Changed
    {
      add
      {
        // Handlers are kept in an ArrayList: one added twice runs twice, and remove drops only its
        // first occurrence.
        this.chanegeEventHandlers.Add(value);
      }
      remove
      {
        this.chanegeEventHandlers.Remove(value);
      }
    }

    /// <summary>
    /// Publishes the changes gathered since the last event to the Changed handlers.
    /// </summary>
    void SciModel.CommitChanges()
    {
      ((SciModel)this).FireChangeEvent();
    }
    #endregion

    public SciProject GetMSCorLib()
    {
      // Only dependency projects are searched, matching the platform project name exactly and
      // case-sensitively.
      foreach (VFS.PlatformProject pp in this.projectsFromDependency.Keys)
      {
        if (pp.Name.Equals("mscorlib"))
          return (SciProject)this.projectsFromDependency[pp];
      }
      return null;
    }

    #region MyVFS

    /// <summary>
    /// Passes project renames, internal or external, and reference additions and removals to the
    /// model; every other entity event is ignored.
    /// </summary>
    private class MyVFSListener : VFS.EntityListener
    {
      private readonly SciModelImpl model;

      internal MyVFSListener(SciModelImpl model)
      {
        this.model = model;
      }

      #region EntityListener Members

      public void EntityRenamed(VFS.PlatformEntity entity, string oldName)
      {
        if(entity is VFS.PlatformProject)
        {
            model.ProjectRenamed((VFS.PlatformProject)entity, oldName);
        }
      }

      public void ReferenceAdded(VFS.PlatformReference reference)
      {
        model.ReferenceAdded(reference);
      }

      public void ReferenceRemoved(VFS.PlatformReference reference)
      {
        model.ReferenceRemoved(reference);
      }

      public void PropertyChanged(VFS.PlatformProjectProperty p)
      {
      }

      public void EntityRemoved(VFS.PlatformEntity entity)
      {
      }

      public void EntityChanged(VFS.PlatformEntity entity)
      {
      }

      public void EntityAdded(VFS.PlatformEntity entity)
      {
      }

      public void EntityRenamedExternaly(VFS.PlatformEntity entity, string oldName)
      {
        this.EntityRenamed(entity, oldName);
      }

      public void EntityRemovedExternaly(VFS.PlatformEntity entity)
      {
      }

      public void EntityChangedExternaly(VFS.PlatformEntity entity)
      {
      }

      public void EntityAddedExternaly(VFS.PlatformEntity entity)
      {
      }
      #endregion
    }

    #endregion
  }
}
