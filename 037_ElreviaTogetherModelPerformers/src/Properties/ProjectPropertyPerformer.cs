/*
 * Provides six project properties, taking their values from the SCI project for the element or
 * from the IDE project manager. Only "$name" reports that it can be set.
 */
using static Elrevia.Together.OpenAPI3.SCI.SciHelperAccess;
using Elrevia.SCI;
using Elrevia.Together.OpenAPI3.Model.Elements;
using Elrevia.Together.ModelPerformers.Basics;
using Elrevia.Together.DesignModel.DSModel;
using IdeProjects=Elrevia.Together.OpenAPI3.IDECore.Project;
using Elrevia.Together.OpenAPI3.IDECore.Project;
using Elrevia.Together.OpenAPI3.IDECore;

namespace Elrevia.Together.ModelPerformers.Properties {
  public class ProjectPropertyPerformer : SciPropertyPerformer {
    /// <summary>
    /// One shared list, filled once by the static constructor and returned as-is by PropertyNames
    /// for every element.
    /// </summary>
    private static System.Collections.ArrayList ourPropertyNames;
    static ProjectPropertyPerformer() {
      ourPropertyNames = new System.Collections.ArrayList();
      ourPropertyNames.Add("$libraryImport");
      ourPropertyNames.Add("$name");
      ourPropertyNames.Add("$Path");
      ourPropertyNames.Add("$language");
      ourPropertyNames.Add("$ReadOnly");
      ourPropertyNames.Add("$rootNamespace");
    }
    /// <summary>
    /// Gives null for unknown names and, for every name except "$Path", when no SCI project is
    /// found.
    /// </summary>
    protected override string GetValue(Elrevia.Together.OpenAPI3.Model.Elements.Element element, string propName) {
      string prop = null;
      SciProject project = SciHelper.FindSciProject(element);

      switch (propName) {
        case "$language": {
            if (project != null) {
              prop = project.Language;
            }
          }
          break;
        case "$name": {
            if (project != null) {
              prop = project.Name;
            }
          }
          break;
        case "$libraryImport": {
            if (project != null) {
              // A library project gives "", any other kind gives null, so a null check reads the
              // value as a flag.
              prop = (project.Kind == SciProjectKind.Library) ? "" : null;
            }
          }
          break;
        case "$Path": {
            // The lookup uses the element's unique name in IdeGroup rather than the SCI project. A
            // found project that is not a VFS.PlatformProject makes the cast throw
            // InvalidCastException.
            IIdeProject ip = IdeCoreAccess.ProjectManager.IdeGroup.GetProject(element.getUniqueName().getName());
            if (ip != null) {
              prop = ((VFS.PlatformProject)ip).Folder;
            }
          }
          break;
        case "$ReadOnly": {
            if (project != null) {
              // A library project reports "True" even when its ReadOnly flag is false.
              prop = ((project.Kind == SciProjectKind.Library) || project.ReadOnly) ? System.Boolean.TrueString : System.Boolean.FalseString;
            }
          }
          break;
        case "$rootNamespace": {
            if (project != null) {
              // Unlike "$Path", this looks in SupportedGroup, keyed by the SCI project's name.
              IIdeProject ip = IdeCoreAccess.ProjectManager.SupportedGroup.GetProject(project.Name);
              if (ip != null) {
                prop = ip.RootNamespace;
              }
            }
          }
          break;
      }
      return prop;
    }
    protected override bool CanSetValue(Elrevia.Together.OpenAPI3.Model.Elements.Element element, string propName, string propValue, Elrevia.Together.OpenAPI3.Model.Elements.Element template) {
      if(propName == "$name"){
        return true;
      }
      return false;
    }
    /// <summary>
    /// Changes nothing on the project itself; it returns an adapter holding the new name, and gives
    /// null for any other name.
    /// </summary>
    protected override Elrevia.Together.OpenAPI3.Model.Elements.Property SetValue(Elrevia.Together.OpenAPI3.Model.Elements.Element element, string propName, string propValue, Elrevia.Together.OpenAPI3.Model.Elements.Element template) {
      if (propName == "$name") {
        return new Elrevia.Together.OpenAPI3.Model.Utils.Properties.PropertyAdapter(propName, propValue, element);
      }
      return null;
    }
    protected override System.Collections.ICollection PropertyNames(Elrevia.Together.OpenAPI3.Model.Elements.Element element) {
      return ourPropertyNames;
    }

  }
}
