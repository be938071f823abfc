/*
 * Builds, once in the static constructor, a fixed graph of bracket meta-objects that decides what
 * kind of lifeline bracket a diagram element becomes. Each Ruled meta-object is given
 * child-selection rules. A rule reads an entity's metaclass string and returns a child
 * meta-object, or null when it does not match, and the chosen meta-object's createChildBracket
 * builds the concrete bracket. Mounting-region rules also fetch the frame that the region refers
 * to and choose by that frame's metaclass. The lifeline meta-object is the root of the graph.
 */
using System;
using System.Collections;
using Elrevia.Together.Diagram.Basics.Diagram;
using Elrevia.Together.OpenAPI3.Model.Elements;
using Elrevia.Together.UMLDiagrams20.DiagramInteraction.Utils;

namespace Elrevia.Together.UMLDiagrams20.DiagramInteraction.Layout.Model
{
  internal class LmBracketsMetamodel
  {
    /// <summary>
    /// Root of the graph: the lifeline meta-object, assigned as the last step of the static
    /// constructor once every rule is attached.
    /// </summary>
    public static readonly BracketMetaObject LIFE_LINE_META_OBJECT;

    /// <summary>
    /// Leaf meta-object: both overrides return null, so it picks no children and builds no bracket.
    /// It is the fallback for mounting regions inside a combined fragment that do not resolve to an
    /// operand.
    /// </summary>
    private class BMO_Stub : BracketMetaObject_Adapter
    {
      internal BMO_Stub()
        :
        base(5, 5, 5, false)
      {
      }

      public override BracketMetaObject getChildBracketMetaObject(Entity entity)
      {
        return null;
      }

      public override LMLifeLineBracket createChildBracket(IDiagramNode diagramNode, LmOwner lmOwner)
      {
        return null;
      }
    }

    /// <summary>
    /// Root meta-object. createChildBracket always throws, so it only selects child meta-objects
    /// and is never turned into a bracket through this path.
    /// </summary>
    private class BMO_Lifeline : BracketMetaObject_Ruled
    {
      internal BMO_Lifeline()
        :
        base(0, 0, 0, false)
      {
      }

      public override LMLifeLineBracket createChildBracket(IDiagramNode diagramNode, LmOwner lmOwner)
      {
        throw new System.Exception("UnsupportedOperation: LmBracketsMetamodel: Lifeline");
      }
    }

    /// <summary>
    /// Chosen for SD20_ExecutionSpecification entities and builds an LMExecutionOccurence.
    /// </summary>
    private class BMO_Execution : BracketMetaObject_Ruled
    {
      internal BMO_Execution()
        :
        base(12, 16, 6, true)
      {
      }

      public override LMLifeLineBracket createChildBracket(IDiagramNode diagramNode, LmOwner lmOwner)
      {
        return new LMExecutionOccurence(diagramNode, this, lmOwner);
      }
    }

    /// <summary>
    /// Chosen for SD20_Int_InvocationSpecification entities through a GetChildBracketLogicImpl
    /// rule. It builds an LMInvocationOccurence.
    /// </summary>
    private class BMO_Invocation : BracketMetaObject_Ruled
    {
      internal BMO_Invocation()
        :
        base(8, 14, 4, false)
      {
      }

      public override LMLifeLineBracket createChildBracket(IDiagramNode diagramNode, LmOwner lmOwner)
      {
        return new LMInvocationOccurence(diagramNode, this, lmOwner);
      }
    }

    /// <summary>
    /// Chosen when a mounting region's frame is an SD20_CombinedFragment. Unlike the common
    /// meta-objects, it gets the combined-fragment mounting rule.
    /// </summary>
    private class BMO_CombinedFragmentMountingRegion : BracketMetaObject_Ruled
    {
      internal BMO_CombinedFragmentMountingRegion()
        :
        base(0, 6, false)
      {
      }

      public override LMLifeLineBracket createChildBracket(IDiagramNode diagramNode, LmOwner lmOwner)
      {
        return new LmTileFloorMountingRegion(diagramNode, this, lmOwner);
      }
    }

    /// <summary>
    /// Chosen by the combined-fragment mounting rule when the region's frame is an
    /// SD20_InteractionOperand.
    /// </summary>
    private class BMO_InteractionOperandMountingRegion : BracketMetaObject_Ruled
    {
      internal BMO_InteractionOperandMountingRegion()
        :
        base(0, 0, false)
      {
      }

      public override LMLifeLineBracket createChildBracket(IDiagramNode diagramNode, LmOwner lmOwner)
      {
        return new LmTileMountingRegion(diagramNode, this, lmOwner);
      }
    }

    /// <summary>
    /// Chosen when a mounting region's frame is an SD20_InteractionUse. It builds an
    /// LmSimpleMountingRegion.
    /// </summary>
    private class BMO_InteractionOccurenceMountingRegion : BracketMetaObject_Ruled
    {
      internal BMO_InteractionOccurenceMountingRegion()
        :
        base(20, 6, false)
      {
      }

      public override LMLifeLineBracket createChildBracket(IDiagramNode diagramNode, LmOwner lmOwner)
      {
        return new LmSimpleMountingRegion(diagramNode, this, lmOwner);
      }
    }

    /// <summary>
    /// Target of the simple-bracket rule. The static constructor attaches no rules to it.
    /// </summary>
    private class BMO_SimpleBracket : BracketMetaObject_Ruled
    {
      internal BMO_SimpleBracket()
        :
        base(0, 2, false)
      {
      }

      public override LMLifeLineBracket createChildBracket(IDiagramNode diagramNode, LmOwner lmOwner)
      {
        return new LMSimpleLifeLineBracket(diagramNode, this, lmOwner);
      }
    }

    /// <summary>
    /// Has the same constructor arguments as BMO_Execution, but its only child mapping is
    /// SD20_Int_InvocationSpecification to notimeInvocation, added in the static constructor.
    /// </summary>
    private class BMO_NotimeExecution : BracketMetaObject_Ruled
    {
      internal BMO_NotimeExecution()
        :
        base(12, 16, 6, true)
      {
      }

      public override LMLifeLineBracket createChildBracket(IDiagramNode diagramNode, LmOwner lmOwner)
      {
        return new LMNotimeExecutionOccurence(diagramNode, this, lmOwner);
      }
    }

    /// <summary>
    /// Leaf reached only from notimeExecution. No rules are attached to it.
    /// </summary>
    private class BMO_NotimeInvocation : BracketMetaObject_Ruled
    {
      internal BMO_NotimeInvocation()
        :
        base(0, 0, true)
      {
      }

      public override LMLifeLineBracket createChildBracket(IDiagramNode diagramNode, LmOwner lmOwner)
      {
        return new LMNoTimeInvocationOccurence(diagramNode, this, lmOwner);
      }
    }

    ///<summary>
    ///  This method uses Metaclass strings for discrimination.
    ///  This means that this being something different than Invocation or Execution gets no special
    ///  meta-object.
    ///  In such cases the client sees a Lifeline meta-object.
    ///</summary>
    private class GetChildBracketLogicExecution : BracketMetaObject_Ruled.GetChildBracketLogic
    {
      private readonly BracketMetaObject myNotimeExecution;
      private readonly BracketMetaObject myExecution;


      internal GetChildBracketLogicExecution(BracketMetaObject execution, BracketMetaObject notimeExecution)
      {
        myExecution = execution;
        myNotimeExecution = notimeExecution;
      }

      /// <summary>
      /// Matches only the exact metaclass SD20_ExecutionSpecification and returns myExecution.
      /// Every other entity gets null.
      /// </summary>
      public BracketMetaObject getChildBracketMetaObject(Entity entity)
      {
        if (!"SD20_ExecutionSpecification".Equals(entity.getUniqueName().getMetaclass()))
        {
          return null;
        }
        return this.myExecution;
      }
    }

    private class GetChildBracketLogicSimpleBracket : BracketMetaObject_Ruled.GetChildBracketLogic
    {
      private readonly BracketMetaObject mySimpleBracket;

      internal GetChildBracketLogicSimpleBracket(BracketMetaObject simpleBracket)
      {
        mySimpleBracket = simpleBracket;
      }

      /// <summary>
      /// Matches any of six metaclasses and returns the shared simple-bracket meta-object. Three of
      /// them (execution, invocation, mounting region) are also answered by other rules in the same
      /// rule set.
      /// </summary>
      public BracketMetaObject getChildBracketMetaObject(Entity entity)
      {
        string metaClass = entity.getUniqueName().getMetaclass();
        if (!(
          "SD20_ExecutionSpecification".Equals(metaClass) ||
          "SD20_Int_InvocationSpecification".Equals(metaClass) ||
          "SD20_Int_MountingRegion".Equals(metaClass) ||
          "SD20_InteractionConstraint".Equals(metaClass) ||
          "SD20_ActionExecutionSpecification".Equals(metaClass) ||
          "SD20_StateInvariant".Equals(metaClass)
        )
        )
        {
          return null;
        }
        return mySimpleBracket;
      }
    }

    /// <summary>
    /// Template for the mounting rules. The base method keeps only SD20_Int_MountingRegion entities
    /// and resolves their frame. A missing frame gives null; otherwise the subclass picks a
    /// meta-object from the frame's metaclass.
    /// </summary>
    private abstract class GetChildBracketLogicMounting : BracketMetaObject_Ruled.GetChildBracketLogic
    {
      internal abstract BracketMetaObject getChildBracketImpl(Entity referencedFrame);

      public virtual BracketMetaObject getChildBracketMetaObject(Entity entity)
      {
        if (!"SD20_Int_MountingRegion".Equals(entity.getUniqueName().getMetaclass()))
        {
          return null;
        }
        Entity referencedFrame = InteractionModelHelper.GetFrameForMountingRegion(entity);
        if (referencedFrame == null)
        {
          return null;
        }
        return getChildBracketImpl(referencedFrame);
      }
    }

    private class GetChildBracketLogicMountingInCombinedFragment : GetChildBracketLogicMounting
    {
      private readonly BracketMetaObject myStub;
      private readonly BracketMetaObject myInteractionOperandMountingRegion;


      internal GetChildBracketLogicMountingInCombinedFragment(
        BracketMetaObject stub, BracketMetaObject interactionOperandMountingRegion)
      {
        myStub = stub;
        myInteractionOperandMountingRegion = interactionOperandMountingRegion;
      }

      /// <summary>
      /// Falls back to the stub when the entity is a mounting region but the base returned null,
      /// which happens when the frame is missing or is not an operand. For example, a region whose
      /// frame is an SD20_CombinedFragment gets null from getChildBracketImpl and therefore the
      /// stub. Entities that are not mounting regions still get null.
      /// </summary>
      public override BracketMetaObject getChildBracketMetaObject(Entity entity)
      {
        var result = base.getChildBracketMetaObject(entity);
        if (result == null && "SD20_Int_MountingRegion".Equals(entity.getUniqueName().getMetaclass()))
        {
          return myStub;
        }
        return result;
      }

      /// <summary>
      /// Only an SD20_InteractionOperand frame maps to a meta-object here; any other frame
      /// metaclass yields null.
      /// </summary>
      internal override BracketMetaObject getChildBracketImpl(Entity referencedFrame)
      {
        string metaclass = referencedFrame.getUniqueName().getMetaclass();
        return "SD20_InteractionOperand".Equals(metaclass)
          ? myInteractionOperandMountingRegion
          : null;
      }
    }

    private class GetChildBracketLogicMountingInCommon : GetChildBracketLogicMounting
    {
      private readonly BracketMetaObject myCombinedFragmentMountingRegion;
      private readonly BracketMetaObject myInteractionOccurenceMountingRegion;


      internal GetChildBracketLogicMountingInCommon(
        BracketMetaObject combinedFragmentMountingRegion, BracketMetaObject interactionOccurenceMountingRegion)
      {
        myCombinedFragmentMountingRegion = combinedFragmentMountingRegion;
        myInteractionOccurenceMountingRegion = interactionOccurenceMountingRegion;
      }

      /// <summary>
      /// Maps an SD20_CombinedFragment frame to the combined-fragment region and an
      /// SD20_InteractionUse frame to the interaction-occurrence region. Operand frames and any
      /// other metaclass give null.
      /// </summary>
      internal override BracketMetaObject getChildBracketImpl(Entity referencedFrame)
      {
        string metaclass = referencedFrame.getUniqueName().getMetaclass();
        if ("SD20_CombinedFragment".Equals(metaclass))
        {
          return myCombinedFragmentMountingRegion;
        }
        if ("SD20_InteractionOperand".Equals(metaclass))
        {
          return null; // means stub
        }
        return "SD20_InteractionUse".Equals(metaclass)
          ? myInteractionOccurenceMountingRegion
          : null;
      }
    }

    /// <summary>
    /// Single shared instances for the whole graph. They are wired together only in the static
    /// constructor.
    /// </summary>
    private static readonly BracketMetaObject stub;
    private static readonly BracketMetaObject_Ruled lifeline;
    private static readonly BracketMetaObject_Ruled execution;
        
    private static readonly BracketMetaObject_Ruled invocation;

    private static readonly BracketMetaObject_Ruled combinedFragmentMountingRegion;
    private static readonly BracketMetaObject_Ruled interactionOperandMountingRegion;
    private static readonly BracketMetaObject_Ruled interactionOccurenceMountingRegion;

    private static readonly BracketMetaObject_Ruled simpleBracket;
    private static readonly BracketMetaObject_Ruled notimeExecution;
    private static readonly BracketMetaObject_Ruled notimeInvocation;

    /// <summary>
    /// Mounting rule used only by combinedFragmentMountingRegion. It falls back to the stub for
    /// unmatched regions.
    /// </summary>
    private static readonly BracketMetaObject_Ruled.GetChildBracketLogic
      mountingChildBracketInCombinedFragment;

    /// <summary>
    /// Mounting rule at the head of the common rule list.
    /// </summary>
    private static readonly BracketMetaObject_Ruled.GetChildBracketLogic
      mountingChildBracketInCommon;

    /// <summary>
    /// Creates all meta-objects first, because the rules and the rule lists below take references
    /// to them.
    /// </summary>
    static LmBracketsMetamodel()
    {
      stub = new BMO_Stub();
      lifeline = new BMO_Lifeline();
      execution = new BMO_Execution();
      invocation = new BMO_Invocation();

      combinedFragmentMountingRegion = new BMO_CombinedFragmentMountingRegion();
      interactionOperandMountingRegion = new BMO_InteractionOperandMountingRegion();
      interactionOccurenceMountingRegion = new BMO_InteractionOccurenceMountingRegion();

      simpleBracket = new BMO_SimpleBracket();
      notimeExecution = new BMO_NotimeExecution();
      notimeInvocation = new BMO_NotimeInvocation();

      // Three rules shared by several meta-objects: execution specification, invocation
      // specification by exact metaclass, and the simple bracket.
      BracketMetaObject_Ruled.GetChildBracketLogic[] someLogics =
      {
        new GetChildBracketLogicExecution(execution, notimeExecution),
        new BracketMetaObject_Ruled.GetChildBracketLogicImpl("SD20_Int_InvocationSpecification",
          invocation),
        new GetChildBracketLogicSimpleBracket(simpleBracket)
      };

      mountingChildBracketInCombinedFragment =
        new GetChildBracketLogicMountingInCombinedFragment(stub, interactionOperandMountingRegion);
      mountingChildBracketInCommon =
        new GetChildBracketLogicMountingInCommon(combinedFragmentMountingRegion,
          interactionOccurenceMountingRegion);

      // The common list holds the in-common mounting rule followed by the three shared rules. The
      // same ArrayList instance is then handed to five meta-objects.
      var common = new ArrayList();
      common.Add(mountingChildBracketInCommon);
      for (var i = 0; i < someLogics.Length; i++)
      {
        common.Add(someLogics[i]);
      }

      lifeline.addGetChildBracketLogics(common);
      execution.addGetChildBracketLogics(common);
      invocation.addGetChildBracketLogics(common);

      // The combined-fragment region gets the combined-fragment mounting rule instead of the
      // common one, followed by the same three shared rules. Mounting regions directly inside it
      // therefore resolve through an operand frame or fall back to the stub.
      combinedFragmentMountingRegion.addGetChildBracketLogic(mountingChildBracketInCombinedFragment);
      for (var i = 0; i < someLogics.Length; i++)
      {
        combinedFragmentMountingRegion.addGetChildBracketLogic(someLogics[i]);
      }

      interactionOperandMountingRegion.addGetChildBracketLogics(common);
      interactionOccurenceMountingRegion.addGetChildBracketLogics(common);

      // notimeExecution gets only this one metaclass mapping. stub, simpleBracket and
      // notimeInvocation get no rules at all.
      notimeExecution.addMetaclass("SD20_Int_InvocationSpecification", notimeInvocation);

      LIFE_LINE_META_OBJECT = lifeline;
    }
  }
}
