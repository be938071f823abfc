/*
 * Adapts the sequence-diagram layout model into the input read by the vertical layout. lifeLines
 * snapshots each supply's vertical-layout lifeline. LifeLineIteratorImpl flattens a tree of
 * null-terminated iterators into a stream of lifeline elements, each preceded by a clue value
 * gathered from the integers met on the way. Position adapters map an element's top or bottom onto
 * a diagram node's Y and Height. The element classes carry offset, size, lifeline, position and at
 * most one horizontal constraint.
 */
using System;
using System.Collections;
using Elrevia.Together.UMLDiagrams20.DiagramInteraction.Layout.Vertical.Input;

namespace Elrevia.Together.UMLDiagrams20.DiagramInteraction.Layout.Model
{

  public class SDVerticalLayoutInputImpl : SDVerticalLayoutInput
  {
    private readonly SDLayoutModel mySDLayoutModel;

    internal SDVerticalLayoutInputImpl(
      SDLayoutModel sdLayoutModel)
    {
      mySDLayoutModel = sdLayoutModel;
    }

    /// <summary>
    /// Builds a fresh list of each supply's vertical-layout lifeline, so the returned enumerator
    /// does not depend on later changes to the model's list.
    /// </summary>
    public IEnumerator lifeLines()
    {
      IList mutList = mySDLayoutModel.getLifeLinesList();
      IList immList = new ArrayList(mutList.Count);
      foreach (LifeLineSupply lifeLineSupply in mutList)
      {
        immList.Add(lifeLineSupply.getVerticalLayoutLifeLine());
      }
      return immList.GetEnumerator();
    }

    /// <summary>
    /// Callers must alternate nextClueValue and nextElement for each element, and calling them out
    /// of turn throws. The stack holds the nested iterators currently being walked, with the
    /// innermost on top.
    /// </summary>
    public class LifeLineIteratorImpl : LifeLineIterator
    {
      private readonly Stack myNFIteratorStack = new Stack();
      /// <summary>
      /// True between nextClueValue and the matching nextElement; it enforces the alternation.
      /// </summary>
      private bool myClueAsked = false;
      /// <summary>
      /// Int32.MinValue marks that no integer clue has been seen since the last element.
      /// </summary>
      private int myNextClueValue;

      private LifeLineElement myNextElement;

      /// <summary>
      /// Advances at once, so hasNext and nextClueValue are valid immediately after construction.
      /// </summary>
      public LifeLineIteratorImpl(NullFreeIterator nfIterator)
      {
        myNFIteratorStack.Push(nfIterator);
        advance();
      }

      public int nextClueValue()
      {
        if (myNextElement == null)
          throw new Exception();
        if (myClueAsked)
          throw new Exception("Element should be asked now");
        myClueAsked = true;
        // With no clue gathered before the element, the value defaults to 1. An actual clue equal
        // to Int32.MinValue is also reported as 1.
        if (myNextClueValue == Int32.MinValue)
        {
          return 1;
        }
        return myNextClueValue;
      }

      public LifeLineElement nextElement()
      {
        if (myNextElement == null)
          throw new Exception();
        if (!myClueAsked)
          throw new Exception("Clue should be asked now");
        // The return value is captured before the finally block runs, so the caller gets the
        // current element while the iterator has already moved on to the next one.
        try
        {
          return myNextElement;
        }
        finally
        {
          advance();
          myClueAsked = false;
        }
      }

      public bool hasNext()
      {
        return myNextElement != null;
      }

      /// <summary>
      /// Resets the clue, then walks the stack. A null result pops an exhausted iterator, a nested
      /// iterator is pushed, and an int raises the clue to the maximum seen. The first other object
      /// becomes the next element. For example, if the root yields 3, then an iterator that yields
      /// 7 and then E, the result is E with clue 7. Integers seen after the last element are
      /// dropped when the stack empties.
      /// </summary>
      private void advance()
      {
        myNextClueValue = Int32.MinValue;
        while (myNFIteratorStack.Count != 0)
        {
          NullFreeIterator nfIterator = (NullFreeIterator)myNFIteratorStack.Peek();
          Object object1 = nfIterator.next();
          if (object1 == null)
          {
            myNFIteratorStack.Pop();
          }
          else if (object1 is NullFreeIterator)
          {
            myNFIteratorStack.Push(object1);
          }
          else if (object1 is int)
          {
            int clueValue = (int)object1;
            if ((myNextClueValue == Int32.MinValue) || (myNextClueValue < clueValue))
            {
              myNextClueValue = clueValue;
            }
          }
          else
          {
            // Any object that is not null, an iterator or an int must be a LifeLineElement, or
            // this cast throws.
            myNextElement = (LifeLineElement)object1;
            return;
          }
        }
        myNextElement = null;
      }
    }

    /// <summary>
    /// next returns null to signal the end, so no producer can yield null as a real value.
    /// </summary>
    public interface NullFreeIterator
    {
      Object next();
    }

    /// <summary>
    /// A null Current from the wrapped enumerator reads as the end of the sequence.
    /// </summary>
    public class NullFreeIteratorWrapper : NullFreeIterator
    {
      private readonly IEnumerator myEnumerator;

      protected NullFreeIteratorWrapper(IEnumerator enumerator)
      {
        myEnumerator = enumerator;
      }

      public virtual object next()
      {
        if (myEnumerator.MoveNext())
        {
          return myEnumerator.Current;
        }
        return null;
      }
    }

    /// <summary>
    /// The subclass supplies the indexer. With the default size of -1, the end comes only from the
    /// indexer returning null. A null result does not advance the position, so later calls ask the
    /// indexer for the same slot again.
    /// </summary>
    public abstract class NullFreeIteratorForArray : NullFreeIterator
    {
      private readonly int myArraySize;
      private int myPos = 0;

      protected abstract Object this[int pos]
      {
        get;
      }

      protected NullFreeIteratorForArray()
        :
        this(-1)
      {
      }

      protected NullFreeIteratorForArray(int arraySize)
      {
        myArraySize = arraySize;
      }

      public virtual Object next()
      {
        if (myPos == myArraySize)
        {
          return null;
        }
        Object object1 = this[myPos];
        if (object1 != null)
        {
          myPos = myPos + 1;
        }
        return object1;
      }
    }

    /// <summary>
    /// Standalone position holding its own value, starting at 0. It is never virtual or
    /// prioritized.
    /// </summary>
    private class ContainerPosition : LifeLineElement_Position
    {
      private int myValue = 0;

      public int getPositionValue()
      {
        return myValue;
      }

      public void setPositionValue(int pos)
      {
        myValue = pos;
      }

      public bool isVirtual()
      {
        return false;
      }

      public bool isFirstPrioritedPosition()
      {
        return false;
      }

      public bool isLastPrioritedPosition()
      {
        return false;
      }
    }

    /// <summary>
    /// Reads and writes the node's Y directly. Setting it moves the node without changing its
    /// Height, so the bottom moves too.
    /// </summary>
    private abstract class ElementTopPosition : LifeLineElement_Position
    {
      private readonly Elrevia.Together.Diagram.Basics.Diagram.IDiagramNode myDiagramNode;

      public ElementTopPosition(Elrevia.Together.Diagram.Basics.Diagram.IDiagramNode diagramNode)
      {
        myDiagramNode = diagramNode;
      }

      public int getPositionValue()
      {
        return myDiagramNode.Y;
      }

      public void setPositionValue(int pos)
      {
        myDiagramNode.Y = pos;
      }

      public abstract bool isVirtual();

      public abstract bool isFirstPrioritedPosition();

      public abstract bool isLastPrioritedPosition();
    }

    /// <summary>
    /// The bottom is Y plus Height. Setting it changes only Height, for example Y=40 set to 100
    /// gives Height 60. When both ends of a node change, set the top first.
    /// </summary>
    private abstract class ElementBottomPosition : LifeLineElement_Position
    {
      private readonly Elrevia.Together.Diagram.Basics.Diagram.IDiagramNode myDiagramNode;

      public ElementBottomPosition(Elrevia.Together.Diagram.Basics.Diagram.IDiagramNode diagramNode)
      {
        myDiagramNode = diagramNode;
      }

      public int getPositionValue()
      {
        return myDiagramNode.Y + myDiagramNode.Height;
      }

      public void setPositionValue(int pos)
      {
        myDiagramNode.Height = pos - myDiagramNode.Y;
      }

      public abstract bool isVirtual();

      public abstract bool isFirstPrioritedPosition();

      public abstract bool isLastPrioritedPosition();
    }

    /// <summary>
    /// Fixed offset and size, with empty before- and after-constraint enumerations unless
    /// overridden.
    /// </summary>
    internal abstract class LifeLineElementSizeAdapter : LifeLineElement
    {
      private readonly int myPointOffset;
      private readonly int mySize;

      public LifeLineElementSizeAdapter(int pointOffset, int size)
      {
        myPointOffset = pointOffset;
        mySize = size;
      }

      public virtual int getPointOffset()
      {
        return myPointOffset;
      }

      public virtual int getSize()
      {
        return mySize;
      }

      public virtual IEnumerator beforeConstraints()
      {
        return new ArrayList().GetEnumerator();
      }

      public virtual IEnumerator afterConstraints()
      {
        return new ArrayList().GetEnumerator();
      }

      public abstract HorizontalConstraint getHorizontalConstraint();

      public abstract LifeLine getLifeLine();

      public abstract LifeLineElement_Position getPosition();
    }

    internal abstract class LifeLineElementGen : LifeLineElementSizeAdapter
    {
      private HorizontalConstraint myHorizontalConstraint = null;

      public LifeLineElementGen(int pointOffset, int size)
        :
        base(pointOffset, size)
      {
      }

      public override HorizontalConstraint getHorizontalConstraint()
      {
        return myHorizontalConstraint;
      }

      /// <summary>
      /// At most one constraint may be set at a time. Passing null clears it, and setting a
      /// non-null constraint over an existing one throws.
      /// </summary>
      public void setHorizontalConstraint(HorizontalConstraint constraint)
      {
        if (myHorizontalConstraint != null && constraint != null)
        {
          throw new System.Exception("Cannot set horizontal constraint, already has one");
        }
        myHorizontalConstraint = constraint;
      }
    }

    /// <summary>
    /// The lifeline is fetched through the supply on each call, not stored. The bracket constructor
    /// resolves it through the bracket's lifeline at call time.
    /// </summary>
    internal class LifeLineElementGenAdapter : LifeLineElementGen
    {
      private readonly LifeLineElement_Position myPosition;
      private readonly LifeLineSupply myLifeLineSupply;


      internal LifeLineElementGenAdapter(
        int pointOffset, int size, LifeLineElement_Position position, LMLifeLineBracket lifeLineBracket)
        : this(pointOffset, size, position, new LifeLineElementGenAdapterLifeLineSupply(lifeLineBracket))
      {
      }

      internal LifeLineElementGenAdapter(int pointOffset, int size,
        LifeLineElement_Position position, LifeLineSupply lifeLineSupply)
        :
        base(pointOffset, size)
      {
        myPosition = position;
        myLifeLineSupply = lifeLineSupply;
      }

      public override LifeLine getLifeLine()
      {
        return myLifeLineSupply.getVerticalLayoutLifeLine();
      }

      public override LifeLineElement_Position getPosition()
      {
        return myPosition;
      }

      private class LifeLineElementGenAdapterLifeLineSupply : LifeLineSupply
      {
        private readonly LMLifeLineBracket myBracket;


        internal LifeLineElementGenAdapterLifeLineSupply(LMLifeLineBracket bracket)
        {
          myBracket = bracket;
        }

        public LifeLine getVerticalLayoutLifeLine()
        {
          return myBracket.getLifeLine().getVerticalLayoutLifeLine();
        }
      }
    }

    /// <summary>
    /// The read-only view wraps the same list, so elements added through the mutable list are
    /// visible through it. Violation and resolution callbacks do nothing.
    /// </summary>
    private class HorizontalConstraintImpl : HorizontalConstraint
    {
      private readonly IList myImmutableList;
      private readonly IList myElementsList = new ArrayList();


      internal HorizontalConstraintImpl()
      {
        myImmutableList = ArrayList.ReadOnly(myElementsList);
      }

      public IList getLifeLineElementsList()
      {
        return myImmutableList;
      }

      public IList getLifeLineElementsMutableList()
      {
        return myElementsList;
      }

      public void elementIsViolated(LifeLineElement lifeLineElement)
      {
        //NOP
      }

      public void elementIsResolved(LifeLineElement lifeLineElement)
      {
        //NOP
      }
    }

    /// <summary>
    /// Each list is created on the first add, with capacity 2. Enumerating a list never created
    /// yields an empty enumerator.
    /// </summary>
    internal class OrderingConstraintHolder
    {
      private IList myBeforeConstraints;
      private IList myAfterConstraints;

      public IEnumerator afterConstraints()
      {
        return myAfterConstraints == null ? new ArrayList().GetEnumerator() : myAfterConstraints.GetEnumerator();
      }

      public IEnumerator beforeConstraints()
      {
        return myBeforeConstraints == null ? new ArrayList().GetEnumerator() : myBeforeConstraints.GetEnumerator();
      }

      public void addAfterConstraint(OrderingConstraint orderingConstraint)
      {
        if (myAfterConstraints == null)
          myAfterConstraints = new ArrayList(2);

        myAfterConstraints.Add(orderingConstraint);
      }

      public void addBeforeConstraint(OrderingConstraint orderingConstraint)
      {
        if (myBeforeConstraints == null)
          myBeforeConstraints = new ArrayList(2);

        myBeforeConstraints.Add(orderingConstraint);
      }

      /// <summary>
      /// Throws if nothing was ever added. Otherwise it removes one occurrence, and throws if
      /// another copy remains, for example after the same constraint was added twice. Removing a
      /// constraint that is absent does not throw.
      /// </summary>
      public void removeAfterConstraint(OrderingConstraint orderingConstraint)
      {
        if (myAfterConstraints == null)
        {
          throw new System.Exception("Cannot remove constraint");
        }
        myAfterConstraints.Remove(orderingConstraint);
        if (myAfterConstraints.Contains(orderingConstraint))
        {
          throw new System.Exception("Cannot remove constraint");
        }
      }

      public void removeBeforeConstraint(OrderingConstraint orderingConstraint)
      {
        if (myBeforeConstraints == null)
        {
          throw new System.Exception("Cannot remove constraint");
        }
        myBeforeConstraints.Remove(orderingConstraint);
        if (myBeforeConstraints.Contains(orderingConstraint))
        {
          throw new System.Exception("Cannot remove constraint");
        }
      }
    }

    internal interface LifeLineSupply
    {
      LifeLine getVerticalLayoutLifeLine();
    }


    private const int our1ClueValue = 1;
  }
}
