/*
 * Declares what each state chart element may contain and which links it may start and to which
 * targets, and provides performers that validate and apply edits. Transition text is kept in five
 * separate properties. TransitionInplacePropertyPerformer joins them into one editable label and
 * splits an edited label back into them, while RestrictedPropertyPerformer stops the individual
 * fields from holding the label's delimiter characters. StateCreateHistoryPerformer limits History
 * creation inside a parent.
 */
using System.Drawing;
using System.Text;
using Elrevia.Together.OpenAPI3.Model.Elements;
using Elrevia.Together.OpenAPI3.Model.Utils;
using Elrevia.Together.OpenAPI3.Model.Enums;
using Elrevia.Together.Diagram.Basics.Diagram.ShapeInplace;
using Elrevia.Together.ModelBasics.BasicPerformers;
using Elrevia.Together.ModelBasics.DesignPerformers;
using Elrevia.Together.OpenAPI3.ModuleManager.Basics;
using System;

namespace Elrevia.Together.UMLDiagrams1x.DiagramStateChart.ModelPerformers
{
  #region metaData

  /// <summary>
  /// History is missing here and from both package lists; of the metadata shown, only StateData
  /// allows it as a child.
  /// </summary>
  class ProjectData : MetaData
  {
    public ProjectData() : base(
        "Category_Project",
        "mf:Project",
        "mt:Project",
        "Project",
        "Project")
    {
      addChild("State");
      addChild("Start State");
      addChild("End State");
      addChild("Synchronization Bar");
      addChild("Object");
      addChild("Note");
    }
  }

  class PackageData : NodeMetaData
  {
    public PackageData() : base(
        "mf:Namespace",
        "mt:Namespace",
        "Package",
        "rc:Namespace")
    {
      addChild("State");
      addChild("Start State");
      addChild("End State");
      addChild("Synchronization Bar");
      addChild("Object");
      addChild("Note");
    }
  }

  /// <summary>
  /// Gives design namespaces the same children as PackageData.
  /// </summary>
  class DesignPackageData : NodeMetaData
  {
    public DesignPackageData() : base(
        "mf:design:Namespace",
        "mt:design:Namespace",
        "Package",
        "rc:design:Namespace")
    {
      addChild("State");
      addChild("Start State");
      addChild("End State");
      addChild("Synchronization Bar");
      addChild("Object");
      addChild("Note");
    }
  }

  /// <summary>
  /// States can nest further states and hold internal transitions and deferred events. Their
  /// transitions may target State, History, End State or Synchronization Bar but never Start State,
  /// and a state may have a transition back to itself.
  /// </summary>
  public class StateData : NodeMetaData
  {
    public StateData() : base(
        "State",
        "State")
    {
      addChild("State");
      addChild("Start State");
      addChild("End State");
      addChild("History");
      addChild("Synchronization Bar");
      addChild("Object");
      addChild("Note");
      addChild("Internal Transition");
      addChild("Deferred Event");
      addOutgoing(
          "Transition",
          new string[] {
	          "State",
            "History",
	          "End State",
            "Synchronization Bar"});
      addOutgoing(
          "Note Link",
          new string[] {
            "Note"});
      addOutgoing(
          "Image Link",
          new string[] {
            "Image Point",
            "Image Node"});
      addSelfLink("Transition");
    }
  }

  public class InternalTransitionData : NodeMetaData
  {
    public InternalTransitionData() : base(
        "Internal Transition",
        "Internal Transition")
    {
    }
  }

  public class DeferredEventData : NodeMetaData
  {
    public DeferredEventData() : base(
        "Deferred Event",
        "Deferred Event")
    {
    }
  }

  /// <summary>
  /// A start state contains nothing and only starts transitions, and it has no self-transition.
  /// </summary>
  public class StartData : NodeMetaData
  {
    public StartData() : base(
        "Start State",
        "Start State")
    {
      addOutgoing(
          "Transition",
          new string[] {
	          "State",
            "History",
	          "End State",
            "Synchronization Bar"});
    }
  }

  /// <summary>
  /// With no outgoing links, an end state can only be the target of a transition.
  /// </summary>
  public class EndData : NodeMetaData
  {
    public EndData() : base(
        "End State",
        "End State")
    {
    }
  }

  public class HistoryData : NodeMetaData
  {
    public HistoryData() : base(
        "History",
        "History")
    {
      addOutgoing(
          "Transition",
          new string[] {
	          "State",
            "History",
	          "End State",
            "Synchronization Bar"});
      addSelfLink("Transition");
    }
  }

  /// <summary>
  /// Besides transitions, a bar may start Object Flow links to Object elements.
  /// </summary>
  public class ForkJoinData : NodeMetaData
  {
    public ForkJoinData() : base(
        "Synchronization Bar",
        "Synchronization Bar")
    {
      addOutgoing(
          "Transition",
          new string[] {
	          "State",
            "History",
	          "End State",
            "Synchronization Bar"});
      addSelfLink("Transition");
      addOutgoing(
          "Object Flow",
          new string[] {
            "Object"});
    }
  }

  public class DiagramStateChartData : DiagramMetaData
  {
    public DiagramStateChartData() : base(
        "State Diagram",
        "State Diagram")
    {
    }
  }

  public class TransitionLinkData : LinkMetaData
  {
    public TransitionLinkData() : base(
        "Transition",
        "Transition")
    {
    }
  }
  #endregion

  public class RestrictedPropertyPerformer : PropertiesPerformer
  {
    /// <summary>
    /// Only when the base allows the value is it checked for delimiters. A delimiter throws
    /// VetoException with a localized message instead of returning false; for example "go(x)"
    /// throws while "go" returns true. A null value passes the check.
    /// </summary>
    protected override bool CanSetValue(Element element, string propName, string propValue, Element template)
    {
      bool result = false;
      if (base.CanSetValue(element, propName, propValue, template))
      {
        if (propValue != null && propValue.IndexOfAny(@"()^[]/".ToCharArray()) > -1)
          throw new VetoException(Elrevia.Together.OpenAPI3.Resources.ResourcesAccess.ResManager.CallerResourceProvider().GetString("transition_property.illegal_character"));
        result = true;
      }
      return result;
    }

  }

  public class StateCreateHistoryPerformer : DMCreateNodePerformer
  {
    protected override bool CanCreate(Entity parent, string childMetaclass, Entity template)
    {
      // The base refusal wins. The History scan below applies only when there is no template or
      // the template has no DSElement value.
      bool retValue = base.CanCreate(parent, childMetaclass, template);
      if (!retValue)
        return false;
      object dsOwner = template == null ? null : template.getObjectPropertyValue("DSElement");
      if (dsOwner == null)
      {
        EntityEnumeration children = parent.childEntities();
        // A null enumeration is treated as no children, so creation is allowed.
        if (children != null)
        {
          while (children.hasMoreElements())
          {
            Entity ent = children.next();
            // The first History child found blocks creation; for example, a State that holds one
            // History cannot get a second.
            if ("History" == ent.getUniqueName().getMetaclass())
            {
              retValue = false;
              break;
            }
          }
        }
      }

      return retValue;
    }
  }

  public class CreateStartEndPerformer : DMCreateNodePerformer
  {
   
  }

  public class TransitionInplacePropertyPerformer : BasicInplacePropertyPerformer
  {
    /// <summary>
    /// Builds the label as event name, then arguments, guard, action and send clause, using the
    /// same (, [, / and ^ markers that parseTransitionValue splits on.
    /// </summary>
    protected override string GetValue(Element element, string propName)
    {
      Entity entity = ModelSearchHelper.GetEntity(element);
      StringBuilder builder = new StringBuilder();
      builder.Append(entity.getPropertyValue("$event_name"));
      builder.Append(
        InplaceUtils.addBrackets(
          entity.getPropertyValue("$event_arguments"),
          "()"));
      builder.Append(
        InplaceUtils.addBrackets(
          entity.getPropertyValue("$guard_condition"),
          "[]"));
      builder.Append(
        InplaceUtils.addPrefix(
          entity.getPropertyValue("$action_expression"),
          "/"));
      builder.Append(
        InplaceUtils.addPrefix(
          entity.getPropertyValue("$send_clause"),
          "^"));
      return builder.ToString();
    }

    /// <summary>
    /// All five parts are checked before any value is set, and the first refused part makes the
    /// whole edit fail.
    /// </summary>
    protected override bool CanSetValue(Element element, string propName, string propValue, Element aTemplate)
    {
      Entity entity = ModelSearchHelper.GetEntity(element);

      string[] parts = parseTransitionValue(propValue);

      if (!entity.canSetPropertyValue("$event_name", parts[0]))
        return false;
      if (!entity.canSetPropertyValue("$event_arguments", parts[1]))
        return false;
      if (!entity.canSetPropertyValue("$guard_condition", parts[2]))
        return false;
      if (!entity.canSetPropertyValue("$action_expression", parts[3]))
        return false;
      if (!entity.canSetPropertyValue("$send_clause", parts[4]))
        return false;

      return true;
    }

    /// <summary>
    /// Sets the parts in order. A veto from one part is swallowed and skips the parts after it,
    /// while the parts already set stay changed. The $event_name property is returned either way.
    /// </summary>
    protected override Property SetValue(Element element, string propName, string propValue, Element template)
    {
      Entity entity = ModelSearchHelper.GetEntity(element);
      
      string[] parts = parseTransitionValue(propValue);
      try
      {
        entity.setPropertyValue("$event_name", parts[0]);
        entity.setPropertyValue("$event_arguments", parts[1]);
        entity.setPropertyValue("$guard_condition", parts[2]);
        entity.setPropertyValue("$action_expression", parts[3]);
        entity.setPropertyValue("$send_clause", parts[4]);
      }
      catch (VetoException)
      {
        // do nothing.
      }

      return element.getProperty("$event_name");
    }

    /// <summary>
    /// The index order (event, arguments, guard, action, send) is what CanSetValue and SetValue
    /// depend on. '\0' is the key used for the leading event name.
    /// </summary>
    private string[] parseTransitionValue(string display)
    {
      return new string[] { 
        InplaceUtils.findEntry(display, '\0'),
        InplaceUtils.findEntry(display, '('),
        InplaceUtils.findEntry(display, '['),
        InplaceUtils.findEntry(display, '/'),
        InplaceUtils.findEntry(display, '^')
      };
    }
  }
}
