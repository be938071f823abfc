using System.Collections;
using Elrevia.Together.Diagram.Basics.Diagram;

namespace Elrevia.Together.UMLDiagrams20.DiagramInteraction.Layout.Model
{
  /// <summary>
  /// Holds frames (combined fragments, operands, interaction uses) and found invocations, in the
  /// order they were added. The interaction itself is the root container.
  /// </summary>
  public class LMFrameContainer
  {
    readonly IList myChildFrames = new ArrayList();
    readonly IList myFoundInvocations = new ArrayList();

    public IList getChildList()
    {
      return myChildFrames;
    }

    internal IList getFoundInvocationsList()
    {
      return myFoundInvocations;
    }

    internal void addChildFrame(LMFrame frame)
    {
      myChildFrames.Add(frame);
      frame.setContainer(this);
    }

    internal void removeChildFrame(LMFrame frame)
    {
      myChildFrames.Remove(frame);
      frame.setContainer(null);
    }

    internal void addChildFoundInvocation(LMFoundInvocationOccurence invocation)
    {
      myFoundInvocations.Add(invocation);
      invocation.setContainer(this);
    }

    internal void removeChildFoundInvocation(LMFoundInvocationOccurence invocation)
    {
      myFoundInvocations.Remove(invocation);
      invocation.setContainer(null);
    }

    /// <summary>
    /// Frames tied to no lifeline are not placed by the vertical layout. Each level is stacked
    /// here, deepest first: an untied frame that starts above the bottom of the frame before it
    /// (plus gap) is moved down, keeping its height.
    /// </summary>
    internal void layoutVerticallyUtiedFrames(int gap)
    {
      int minY = int.MinValue;
      foreach (LMFrame frame in myChildFrames)
      {
        frame.layoutVerticallyUtiedFrames(gap);
        IDiagramNode node = frame.getDiagramNode();
        if (!frame.hasAnyMountingLinks() && minY != int.MinValue && node.Y < minY)
        {
          node.Y = minY;
        }
        minY = node.Y + node.Height + gap;
      }
    }
  }
}
