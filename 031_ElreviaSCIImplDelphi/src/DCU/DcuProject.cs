using System;
using System.Collections;
using System.Collections.Generic;
using Elrevia.SCI;
using Elrevia.SCI.Impl.Delphi.ParserImpl;
using Elrevia.SCI.Impl.Common.Source;
using VFS;
using Elrevia.Studio.Delphi.STAPI;

namespace Elrevia.SCI.Impl.Delphi.DCU
{
  [SourceDerivedData(src="precompiled", lang="dcu")]
  unsafe public class DcuProject : SciProjectExt, SciProject
  {
    /// <summary>
    /// All unit and file keys compare case-insensitively, because unit names are matched that way.
    /// </summary>
    private Dictionary<string, SciFile> myUnitToFile=new Dictionary<string, SciFile>(StringComparer.OrdinalIgnoreCase);
    private Dictionary<string, string> myFileToUnit=new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
    private Dictionary<string, System.Collections.Generic.List<DelphiProject>> myUnitToProjects=new Dictionary<string, System.Collections.Generic.List<DelphiProject>>(StringComparer.OrdinalIgnoreCase);
    /// <summary>
    /// Used as a set to guard against re-entering LoadUnits for the same project.
    /// </summary>
    private Dictionary<DelphiProject, DelphiProject> myLoadingProjects=new Dictionary<DelphiProject, DelphiProject>();
    private bool unitsLoaded;
    private DcuNamespace myRootNamespace;


    private List<DelphiProject> myProjects = new List<DelphiProject>();

    // Singleton

    // Because there never are multiple DCU references (the real DCUs are taken
    // from the main project, we'll make sure there's only one).
    private static DcuProject ourDcuProject;

    /// <summary>
    /// Lazy creation is not thread-safe, so this must be reached from one thread.
    /// </summary>
    internal static DcuProject Instance
    {
      get
      {
        if (ourDcuProject == null)
          ourDcuProject = new DcuProject();
        return ourDcuProject;
      }
    }

    private DcuProject() {
      myRootNamespace=new DcuNamespace(this, null, string.Empty);
    }

    // This has very similar logic as SciSuiteProject.AddReferencedProject. But
    // DCU projects are entirely different in how they build their namespaces and
    // files, so it wouldn't apply really.
    //
    internal void AddDependantProject(DelphiProject project) {
      myProjects.Add(project);
      // the precompiled units (System first) are a dependency of the project, where its lookups find them
      ((Elrevia.SCI.Ext.SciModelExt)SciModelAccess.Model).DependencyAddedInternally(project, this);
      // If units were already loaded, this project's units are merged in now. Otherwise they are
      // loaded later on first demand.
      if (unitsLoaded)
        LoadUnits(project);
    }

    internal bool RemoveDependantProject(DelphiProject project) {
      myProjects.Remove(project);
      // the precompiled units leave the model with their last dependant only: the other projects still list them
      if (myProjects.Count==0)
        ((Elrevia.SCI.Ext.SciModelExt)SciModelAccess.Model).DependencyRemovedInternally(project, this);
      UnloadUnits(project);
      bool noDependants=myProjects.Count==0;
      // Once the last dependant is gone, all state is reset to a fresh, empty root.
      if (noDependants) {
        myUnitToFile.Clear();
        myFileToUnit.Clear();
        myUnitToProjects.Clear();
        unitsLoaded=false;
        myRootNamespace=new DcuNamespace(this, null, string.Empty);
      }
      return noDependants;
    }

    internal System.Collections.ICollection UnitFiles
    {
      get { return myUnitToFile.Values; }
    }

    internal System.Collections.ICollection UnitNames
    {
      get { return myUnitToFile.Keys; }
    }

    internal SciFile GetUnitFile(string unitName)
    {
      // This throws KeyNotFoundException for an unknown name; use ContainsUnit first.
      return myUnitToFile[unitName];
    }

    internal bool ContainsUnit(string unitName) {
      return myUnitToFile.ContainsKey(unitName);
    }

    /// <summary>
    /// Asks the parse manager of the file's Delphi project to parse the file
    /// </summary>
    public void EnsureParsed(SciFile file)
    {
      DelphiProject project = file.Project as DelphiProject;
      if (project == null)
        return ;
      IProjectParseManager parseManager = project.DeepNodeGate.ParseManager;
      if (parseManager != null) {
        parseManager.GetDeepNode(file.QualifiedName, -1);
      }
    }

    private void RemoveUnit(string unitName, DelphiProject project) {
      if (!myUnitToFile.ContainsKey(unitName))
        return ;

      SciFile file=myUnitToFile[unitName];
      // asked while the unit is still listed: after a GetDCU miss the lookup reads the unit list again and would list it anew
      SciNamespace namesp=(file is DcuFile) ? ((SciNamespaceDeclaration)((DcuFile)file).declaration).Namespace : null;
      myUnitToFile.Remove(unitName);
      myFileToUnit.Remove(file.QualifiedName);
      myUnitToProjects.Remove(unitName);
      // A DcuFile is only marked deleted and its namespace is detached. A source file is deleted
      // outright.
      if (file is DcuFile) {
        ((DcuFile)file).isDeleted=true;
        if (namesp!=null) {
          CurrentProjectChange.FixDeleted(namesp);
          myRootNamespace.RemoveChild(namesp);
        }
      } else if (file is SourceFile)
        ((SourceFile)file).Delete();
    }

    private void LoadUnits() {
      if (unitsLoaded)
        return;
      foreach (DelphiProject project in myProjects) {
        foreach (string is_filename in project.platformProject.AllFileNames) {
          if (is_filename.EndsWith(".dpr")) {
            IProjectParseManager parseManager = project.DeepNodeGate.ParseManager;
            // The first .dpr found is parsed, which is assumed to fill the unit list used below.
            if (parseManager == null) break;
            parseManager.GetDeepNode(is_filename, -1);
            break;
          }
        }
        LoadUnits(project);
      }
      unitsLoaded=true;
    }

    internal void LoadUnits(DelphiProject project)
    {
      if (myLoadingProjects.ContainsKey(project))
        return;
      // The mark is removed in finally, so an exception does not leave the project blocked.
      myLoadingProjects[project]=null;
      try {
        INodeHelper nodeHelper=project.DeepNodeHelper;
        if (nodeHelper==null) return;
        System.Collections.Hashtable projectUnits=nodeHelper.GetUnitList();
        foreach (string fqn in projectUnits.Keys) {
          Elrevia.Delphi.Unit unit=(Elrevia.Delphi.Unit)projectUnits[fqn];
          if (myUnitToFile.ContainsKey(fqn)) {
            SciFile file=myUnitToFile[fqn];
            // If a unit changed between source and precompiled, the stale entry is removed so that
            // it can be re-added as the right kind.
            if ((unit is Elrevia.Delphi.SourceUnitType && (object)((SciObject)file).Project==this) ||
                (!(unit is Elrevia.Delphi.SourceUnitType) && (object)((SciObject)file).Project!=this)) {
              RemoveUnit(fqn, project); // Remove source file reference if dcu exists, or vice versa
            }
          }
          // Only precompiled units get a DcuFile. Source units are only tracked in
          // myUnitToProjects.
          if (!myUnitToFile.ContainsKey(fqn) && !(unit is Elrevia.Delphi.SourceUnitType)) {
            DcuNamespace namesp=BuildNamespaces(fqn);
            SciFile file=new DcuFile(unit, fqn, this, nodeHelper);
            myUnitToFile[fqn]=file;
            myFileToUnit[file.QualifiedName]=fqn;
            CurrentProjectChange.FixAdded(namesp);
          }
          if (myUnitToProjects.ContainsKey(fqn)) {
            System.Collections.Generic.List<DelphiProject> dependencies=myUnitToProjects[fqn];
            if (!dependencies.Contains(project))
              dependencies.Add(project);
          } else {
            System.Collections.Generic.List<DelphiProject> dependencies=new System.Collections.Generic.List<DelphiProject>();
            myUnitToProjects[fqn]=dependencies;
            dependencies.Add(project);
          }
        }

        // Now remove the units that are not in the project anymore
        //
        foreach (string unit_name in new System.Collections.ArrayList(myUnitToProjects.Keys)) {
          if (!projectUnits.ContainsKey(unit_name) && myUnitToProjects.ContainsKey(unit_name)) {
            System.Collections.Generic.List<DelphiProject> dependencies=myUnitToProjects[unit_name];
            dependencies.Remove(project);
            if (dependencies.Count==0)
              RemoveUnit(unit_name, project);
          }
        }
      } finally {
        myLoadingProjects.Remove(project);
      }
    }

    private void UnloadUnits(DelphiProject project) {
      System.Collections.Hashtable affectedProjects=new System.Collections.Hashtable();
      foreach (string fqn in new System.Collections.ArrayList(myUnitToProjects.Keys)) {
        List<DelphiProject> dependencies=myUnitToProjects[fqn];
        if (dependencies.Count==0) continue;
        // The first project in the list owns the unit. When the owner leaves, the unit is dropped
        // and the next project reloads it.
        bool main=(object)dependencies[0]==(object)project;
        dependencies.Remove(project);
        if (main) {
          if (dependencies.Count>0 && !affectedProjects.Contains(dependencies[0]))
            affectedProjects.Add(dependencies[0], null);
          RemoveUnit(fqn, project);
        }
      }
      foreach (DelphiProject affectedProject in affectedProjects.Keys)
        LoadUnits(affectedProject);
    }

    public SciFile GetDCU(SciFile file, string unitName) {
      EnsureParsed(file);
      if (!myUnitToFile.ContainsKey(unitName)) {
        // On a miss the loaded flag is cleared, so a later full LoadUnits() runs again.
        unitsLoaded=false;
        DelphiProject project=file.Project as DelphiProject;
        if (project!=null)
          LoadUnits(project);
        else
          LoadUnits();
      }
      SciFile result=null;
      myUnitToFile.TryGetValue(unitName, out result);
      return result;
    }

    /// <summary>
    /// Returns the first namespace created along the path, or null if every segment already
    /// existed.
    /// </summary>
    private DcuNamespace BuildNamespaces(string fqn) {
      DcuNamespace result=null;
      DcuNamespace currentNamespace=myRootNamespace;
      foreach (string token in fqn.Split('.')) {
        DcuNamespace childNamespace=null;
        foreach (SciNamespace ns in currentNamespace.Childs) {
          if (ns is DcuNamespace) {
            DcuNamespace dcuNs=(DcuNamespace)ns;
            // Segments are matched without regard to case, in line with the dictionaries.
            if (string.Compare(dcuNs.name, token, true)==0) {
              childNamespace=dcuNs;
              break;
            }
          }
        }
        if (childNamespace==null) {
          childNamespace=new DcuNamespace(this, currentNamespace, token);
          currentNamespace.AddChild(childNamespace);
          if (result==null)
            result=childNamespace;
        }
        currentNamespace=childNamespace;
      }
      return result;
    }

    internal SciElement Find(string qualifiedName)
    {
      if (qualifiedName==null)
        return null;
      if (qualifiedName.Length==0)
        return myRootNamespace;

      string left=qualifiedName;
      string right=null;
      int index=0;
      // Anything from "(" onward is ignored when splitting, unless "(" is the first character.
      int converterOpeningIndex=left.IndexOf("(");
      if (converterOpeningIndex>0) {
        left=left.Substring(0, converterOpeningIndex);
      }

      // An FQN can contain either . (delimiter in regular cases) or < > (delimiters for generics) (for instance:  System.Collections.Generic.IList<SourceFile>.Item)
      // If we want to find it properly we need to see when it is appropriate to use generic delimiter and otherwise treat them as 
      // regular characters in a FQN

      int lastDotIndex = left.LastIndexOf('.');
      int greaterThanIndex = left.LastIndexOf('>');
      int smallerThanIndex = left.LastIndexOf('<');

      // With no generics, or with the last dot before both brackets, the split is at the last dot.
      // For example, "A.B.C" gives left "A.B" and right "C".
      if (greaterThanIndex < 0 || (lastDotIndex < greaterThanIndex && lastDotIndex < smallerThanIndex))
      // this is a simple case where there are no generic syntax or the last dot is before the last "<" (for instance: System.Collections.Generic.IList<SourceFile>)
      {
        index = lastDotIndex;    
      }
      else 
      {
        // in this case we need to estimate if the '<' is a part of the FQN or a generic '<' 
        // If there is '<' and '>' on the same level ("SomeName<IList<MyClass>>"), we need to find matching '<'
        char[] delimArr = left.ToCharArray(0, greaterThanIndex);
        smallerThanIndex = greaterThanIndex - 1;
        // The loop scans back to the '<' that matches the last '>', counting nesting depth. For
        // example, "N.G<X<Y>>.M" splits into "N" and "G<X<Y>>.M".
        for (int count = 1;count > 0 && smallerThanIndex > 0;smallerThanIndex--)
        {
          if (delimArr[smallerThanIndex] == '<')
            count--;
          else if (delimArr[smallerThanIndex] == '>')
            count++;
        }
        // the name is split at the last dot before the matching '<'
        left = left.Substring(0, smallerThanIndex + 1);
        index = left.LastIndexOf('.');
      }
     
      // Index 0 or no dot means there is no split, and the whole text is treated as the left path.
      if (index > 0) 
      {
        // The split is taken from the full qualified name, so any "(" suffix stays in the right
        // part.
        left = qualifiedName.Substring(0, index);
        right = qualifiedName.Substring(index + 1);
      }

      SciElement result=null;
      SciLightContainer container=myRootNamespace;
      string[] nameParts=left.Split('.');

      // The program/unit name implicitly refers to the DCU which will not be in myUnitToFile yet
      // until all namespaces in that program/unit have been loaded. So we call LoadUnits until
      // the first namespace is in myUnitToFile as DCUs don't support incremental loading.
      if(!unitsLoaded)
      {
          LoadUnits();
      }
      else
      {
        // If the first segment is unknown, units are reloaded in full, because DCUs cannot be
        // loaded incrementally.
        SciElement element = container.Find(nameParts[0]);
        if(element == null)
        {
            unitsLoaded = false;
            LoadUnits();
        }
      }

      for (int i=0; i<nameParts.Length && container!=null; i++) {
        SciElement element=container.Find(nameParts[i]);
        if (element==null) {
          container=null;
          break;
        }
        if (i==nameParts.Length-1)
          result=element;
        container=element as SciLightContainer;
      }
      // The right part is looked up in the container reached at the end of the path, if any.
      if (right!=null) {
        if (container!=null)
          result=container.Find(right);
        else
          result=null;
      }
      return result;
    }

    #region SciProject Members

    public void StartLoading(Action<SciProject> loaded)
    {
      LoadUnits();
      loaded(this);
    }

    public SciNamespace RootNamespace {
      get {
        LoadUnits();
        return myRootNamespace;
      }
    }

    public SciProjectKind Kind {
      get { return SciProjectKind.Binary; }
    }

    public SciNamespace FindNamespace(string qualifiedName) {
      return Find(qualifiedName) as SciNamespace;
    }

    public SciClass FindClass(string qualifiedName) {
      return Find(qualifiedName) as SciClass;
    }

    public SciClass FindClass( string qualifiedName, bool findInDependencies ) {
      return FindClass( qualifiedName );
    }

    public SciClass FindKnownClass( string qualifiedName ) {
      return FindClass( qualifiedName );
    }

    public SciMember FindMember(string qualifiedName) {
      return Find(qualifiedName) as SciMember;
    }

    public SciElement FindElement( string qualifiedName ) {
      return Find( qualifiedName );
    }

    public SciElement FindKnownElement( string qualifiedName ) {
      return Find( qualifiedName );
    }

    public SciFile FindFile( string qualifiedName ) {
      if ( myUnitToFile.ContainsKey( qualifiedName ) ) {
        // The cast assumes that only DcuFiles are stored, which LoadUnits ensures.
        return (DcuFile)myUnitToFile[ qualifiedName ];
      }
      return null;
    }

    public SciFile GetFile( string qualifiedName ) {
      if ( myUnitToFile.ContainsKey( qualifiedName ) ) {
        DcuFile dcuFile = (DcuFile)myUnitToFile[ qualifiedName ];
        // The lookup ignores case, but this exact comparison means only the exactly cased name
        // returns the file.
        if ( dcuFile.name.Equals( qualifiedName ) ) {
          return dcuFile;
        }
      }
      return null;
    }

    public void SetSciPolicy(SciPolicy policy) {}
    public SciBlueprint MatchBlueprints(SciMember member) { return null; }

    public string Name
    {
      get { return "DelphiWin32"; }
    }

    public SciLanguageHelper GetLanguageHelper() { return DcuLanguageHelper.Instance; }
    public SciGenericFactory GetGenericFactory() { return null; }
    public SciFactory GetFactory() { return null; }

    public string Language
    {
      get { return "delphi"; }
    }

    public bool ReadOnly
    {
      get { return true; }
    }

    // System and System.Types should be qualified when referred to from
    // C# code because both have external presentation of reference in Delphi.
    public static string SYSTEM_NAME="elrevia.delphi.system";
    public static string SHORT_SYSTEM_NAME="system";

    public IEnumerable<SciProject> GetNeighbourProjects() {
      // A dictionary is used as a set, so each project appears once.
      Dictionary<SciProject, SciProject> result=new Dictionary<SciProject, SciProject>();
      foreach (SciFile file in myUnitToFile.Values) {
        result[file.Project]=file.Project;
      }
      return result.Values;
    }
    #endregion

    // BEGIN: All that stuff used by SciSuiteDocument to support its static methods
    //

    private SourceProject.ProjectChange projectChange;
    internal SourceProject.ProjectChange CurrentProjectChange
    {
      get
      {
        if (projectChange == null)
          projectChange = new SourceProject.ProjectChange(this);
        return projectChange;
      }
    }

    SciProjectChange SciProjectExt.RealeseProjectChange()
    {
      // Handing the change over clears it, so the next access starts a new ProjectChange.
      SourceProject.ProjectChange result=projectChange;
      projectChange=null;
      return result;
    }

    void SciProjectExt.OnDelete()
    {
    }

    void SciProjectExt.PrepareForReload()
    {
    }

    bool SciProjectExt.ParsingEnabled
    {
      get
      {
        return true;
      }
      set
      {
      }
    }

    VFS.PlatformProject SciProjectExt.PlatformProject
    {
      get
      {
        return null;
      }
    }

    void SciProjectExt.SynchronizeSource()
    {
    }

    System.Collections.Generic.IEnumerable<SciProject> SciProjectExt.GetLanguageSpecificReferences()
    {
      return null;
    }

    // END: All that stuff used by SciSuiteDocument to support its static methods
  }
}
