/*
 * Dynamic action that expands into one "go to declaration" entry for each part of a class declared
 * across several source files. Actions finds the code class behind the subject. When that class
 * has more than one part, it builds a child action per part, labelled with the part's file name
 * and registered for the diagram and popup areas with this action's subject metaclasses. Each
 * child opens its own part through IIdeService when run. The parent's own PostApply opens the
 * subject's source file.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Resources;
using Elrevia.SCI;
using Elrevia.Together.Diagram.Basics.Actions;
using Elrevia.Together.InternalAPI.IDEInterop;
using Elrevia.Together.InternalAPI.Util;
using Elrevia.Together.OpenAPI3.Actions;
using Elrevia.Together.OpenAPI3.Actions.Utils;
using Elrevia.Together.OpenAPI3.Model.Elements;
using Elrevia.Together.OpenAPI3.Model.Utils;
using Elrevia.Together.OpenAPI3.ModelView;
using Elrevia.Together.OpenAPI3.Resources;
using static Elrevia.Together.OpenAPI3.SCI.SciHelperAccess;
using Elrevia.Together.OpenAPI3.ServiceProvider;

namespace Elrevia.Together.DiagramClass.Actions
{
  class GotoDeclarationActionMulti : BaseDiagramAction, IDynamicAction
  {
    /// <summary>
    /// Shared by all instances and only incremented, so each generated child gets its own
    /// initializer id, such as $goto_declaration1, then $goto_declaration2.
    /// </summary>
    private static int myGrobalCounter = 1;

    public GotoDeclarationActionMulti(Elrevia.Together.OpenAPI3.Actions.Utils.AbstractAction.ActionInitializer initializer)
      : base(initializer)
    {
    }

    public override bool CanApply(IActionContext context)
    {
      return !LibraryUtils.IsLibraryElement(context.Subject);
    }

    public override void PostApply(IActionContext context)
    {
      Element subject = context.Subject;
      if (subject != null)
      {
        IIdeService service = ServiceProvider.Instance.GetService(typeof(IIdeService)) as IIdeService;
        service.OpenSourceFileFor(subject);
      }
    }

    public IAction[] Actions(IActionContext context)
    {
      ArrayList actions = new ArrayList();
      Element subject = context.Subject;
      // A Reference subject is resolved to its entity first, so a diagram reference and its model
      // entity lead to the same class.
      SciClass sciClass = SciHelper.FindSciElement(subject is Reference ? ((Reference)subject).getEntity() : subject) as SciClass;
      // A non-class subject, a single-parted class or a class with one part yields an empty array.
      // Those classes are the ones GotoDeclarationActionSingle's CanApply accepts.
      if (sciClass != null && !sciClass.IsSingleParted)
      {
        IList<SciClassPart> parts = sciClass.Parts;
        if (parts.Count > 1)
        {
          foreach (SciClassPart part in sciClass.Parts)
          {
            actions.Add(CreateGotoDeclarationAction(part));
          }
        }
      }
      return (IAction[])actions.ToArray(typeof(IAction));
    }

    private IAction CreateGotoDeclarationAction(SciClassPart part)
    {
      // Each child gets its own descriptor named after the part's file, so the menu shows one
      // entry per file.
      ActionUIDescriptor uiDescriptor = new ActionUIDescriptor("$go_to_declaration", 1);
      uiDescriptor.SetUIResourceText(ActionUIResource.Name, part.ContainingFile.Name, null);
      String initializerId = "$goto_declaration" + (myGrobalCounter++);
      ActionInitializer initializer =
        new AbstractAction.ActionInitializer(initializerId, uiDescriptor);
      initializer.UseAreas.Add(ActionUseArea.Diagram);
      initializer.UseAreas.Add(ActionUseArea.Popup);
      // Copying this action's subject metaclasses makes each child apply to the same element
      // kinds.
      StringEnumerator subjects = GetSubjectMetaclasses();
      while (subjects.MoveNext())
      {
        initializer.Subjects.Add(subjects.Current);
      }
      return new GotoDeclarationDynamicAction(initializer, part);
    }

    /// <summary>
    /// Dynamic action for goto source
    /// </summary>
    internal class GotoDeclarationDynamicAction : BaseDiagramAction
    {
      /// <summary>
      /// The class part this entry opens; fixed when the entry is built.
      /// </summary>
      private readonly SciScope sourcePart;

      internal GotoDeclarationDynamicAction(AbstractAction.ActionInitializer initializer, SciScope sourcePart)
        : base(initializer)
      {
        this.sourcePart = sourcePart;
      }

      /// <summary>
      /// The child always applies and its Apply does nothing, so the real work happens only in
      /// PostApply.
      /// </summary>
      public override bool CanApply(IActionContext objContext)
      {
        return true;
      }

      public override bool Apply(IActionContext context)
      {
        return true;
      }

      public override void PostApply(IActionContext objContext)
      {
        IIdeService service = ServiceProvider.Instance.GetService(typeof(IIdeService)) as IIdeService;
        service.OpenSourceFile(sourcePart);
      }
    }
  }
}
