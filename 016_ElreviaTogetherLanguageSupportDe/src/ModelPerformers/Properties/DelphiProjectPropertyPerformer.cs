/*
 * Delphi project property handling that adds a single "$native_project" property and reads every
 * other name through ProjectPropertyPerformer. The marker is computed from the IDE: it is present,
 * as an empty string, only when the matching IDE project's native project has the Delphi
 * personality.
 */
using System;
using System.Collections;

using Elrevia.Together.InternalAPI;
using Elrevia.Together.InternalAPI.Util;
using Elrevia.Together.InternalAPI.Diagnostics;

using Elrevia.Together.ModelBasics;
using Elrevia.Together.ModelBasics.BasicPerformers;

using Elrevia.Together.ModelPerformers.Basics;
using Elrevia.Together.ModelPerformers.Properties;

using Elrevia.Together.OpenAPI3.IDECore.Project;
using Elrevia.Together.OpenAPI3.Model.Elements;

using Elrevia.Together.OpenAPI3.Properties;


using Elrevia.Studio.ToolsAPI;

namespace Elrevia.Together.LanguageSupport.Delphi.ModelPerformers.Properties {
  internal class DelphiProjectPropertyPerformer: ProjectPropertyPerformer {
    private static Hashset ourPropertySet;

    static DelphiProjectPropertyPerformer() {
      ourPropertySet = new Hashset();
      ourPropertySet.Add("$native_project");
    }

    protected override string GetValue(Element element, string propName)
    {
      string anObject = null;
      try
      {
        if (propName == "$native_project")
        {
          // The project is looked up in the IDE group by the element's "$name" value. An unknown
          // name, or a native project that is not an IOTAProject, leaves the result null.
          IIdeProject ideProject = ProjectManagerAccess.Instance.IdeGroup.GetProject(((PropertyMap)element).getPropertyValue("$name"));
          if (ideProject != null)
          {
            IOTAProject nativeProject = ideProject.NativeProject as IOTAProject;
            if (nativeProject != null)
            {
              string personality = nativeProject.Personality;
              // Any other personality also gives null, so a non-null empty string is what marks a
              // native Delphi project.
              if (personality == OTAIDEPersonalities.sDelphiPersonality) 
                anObject = "";
            }
          }
        }
        else
        {
          anObject = base.GetValue(element, propName);
        }
      }
      catch (Exception exception)
      {
        DebugMonitor.TraceException(this, exception);
      }
      return anObject;
    }

    /// <summary>
    /// Only "$native_project" is listed, for every element.
    /// </summary>
    protected override ICollection PropertyNames(Element element) {
      return ourPropertySet;
    }
  }
}
