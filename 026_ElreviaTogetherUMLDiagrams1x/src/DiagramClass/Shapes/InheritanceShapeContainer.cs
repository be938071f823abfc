/*
 * Keeps a list of clickable text labels naming the parents a node extends or implements, one label
 * per entry in the listed properties. update rebuilds the list in place: it reuses labels by
 * position, skips any parent already drawn directly on the diagram and removes leftovers. Each
 * label carries its parent's model id. Releasing the mouse over a label opens a context menu whose
 * action context names the diagram, the node's element and that id as "Destination".
 */
using System;
using System.Collections;
using System.Collections.Specialized;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

using Elrevia.Together.Diagram.Basics.Diagram;
using Elrevia.Together.Diagram.Basics.Diagram.ShapeInplace;
using Elrevia.Together.DrawingSurface;
using Elrevia.Together.DrawingSurface.Handles;
using Elrevia.Together.DrawingSurface.Shapes;
using Elrevia.Together.DrawingSurface.Shapes.Node;
using Elrevia.Together.OpenAPI3.Actions;
using Elrevia.Together.OpenAPI3.Model.Elements;
using Elrevia.Together.OpenAPI3.Model.Enums;
using Elrevia.Together.OpenAPI3.Resources;

using Elrevia.Together.UMLDiagrams1x.DiagramClass.Utils;

namespace Elrevia.Together.UMLDiagrams1x.DiagramClass.Shapes
{
  public class InheritanceShapeContainer : ContainerNodeShape
  {
    private delegate void MouseUp(MouseEventArgs e, InheritanceShape shape, IDiagramView diagView);
    public InheritanceShapeContainer(IDiagramNode diagel, params string[] propNames)
    {
      myDiagramNode = diagel;
      myPropNames = propNames;
    }

    /// <summary>
    /// Example: "$Extends" holds A and "$Implements" holds B and C, and B already has a reference
    /// directly under the diagram. Labels 0 and 1 get A and C, and if four labels existed before,
    /// labels 2 and 3 are removed.
    /// </summary>
    public void update()
    {
      int index = 0;
      ReferenceCollection references = myDiagramNode.Diagram.DiagramReference;
      for (int j = 0; j < myPropNames.Length; j++) {
        PropertyEnumeration prop = ((PropertyMap)myDiagramNode.ElementEntity).properties(myPropNames[j]);
        while (prop.hasMoreElements()) {
          PropertyMap mapExtends = prop.next().getSubproperties();
          // Entries without subproperties produce no label.
          if (mapExtends != null) {
            String extendsName = mapExtends.getPropertyValue("$ExtendsText");
            extendsName = ShapeUtils.getExtendsText(extendsName, myDiagramNode);
            int id = ShapeUtils.getExtendsId(mapExtends.getPropertyValue("$Extends"));
            Entity elem = ModelAccess.getInstance().findElement(id) as Entity;
            ReferenceEnumeration origins = references.FindReferencesForOrigin(elem, references.AcceptEntityReferences);
            while (origins.hasMoreElements()) {
              Reference reference = origins.next();
              // Only a reference whose parent is the diagram reference itself counts. A reference
              // nested inside another shape leaves the label in place.
              if (reference.getParentReference() == references) {
                extendsName = String.Empty;
                break;
              }
            }
            // A name that was cleared above, or that getExtendsText returned empty, produces no
            // label and leaves the index unchanged.
            if (extendsName != String.Empty) {
              InheritanceShape shape = getShape(index);
              shape.Text = extendsName;
              shape.Id = id;
              index++;
            }
          }
        }
      }
      
      // Always removes the shape at index, so each pass lowers the count by one until it equals
      // the number of labels filled.
      while (index < DefaultContainer.ShapeCount) {
        DefaultContainer.remove(getShape(index));
      }
    }

    private InheritanceShape getShape(int index)
    {
      // Reuses the label at this position if there is one, otherwise appends a new one. This works
      // because update asks for indices in order, with no gaps.
      if (index < DefaultContainer.ShapeCount) {
        return (InheritanceShape) DefaultContainer.getShapeAt(index);
      }
      else {
          // Every label gets the same callback into this container, so the menu is always built
          // for this node.
          InheritanceShape shape = new InheritanceShape(new MouseUp(OnMouseUp));
          DefaultContainer.add(shape);
          return shape;
      }
    }

    public void addLabels(StringCollection labels)
    {
      foreach (InheritanceShape shape in DefaultContainer.Shapes) {
      	labels.Add(shape.Text);
      }
    }

    private void OnMouseUp(MouseEventArgs e, InheritanceShape shape, IDiagramView diagView)
    {
      // The context is created for the report view area. "$subject" is the node's own element, and
      // "Destination" is the id of the clicked parent.
      IActionContext context = ActionsAccess.ContextCreator.CreateContext(ActionUseArea.REPORT_VIEW, false);
      Hashtable contextParameters = new Hashtable();
      contextParameters["$diagram"] = myDiagramNode.Diagram.DiagramReference;
      contextParameters["$diagramRegistrationClass"] = myDiagramNode.Diagram.DiagramReference.getMetaInfo().TheRegistrationClass;
      contextParameters["Destination"] = shape.Id;
      contextParameters["$subject"] = myDiagramNode.ElementReference;
      ActionsAccess.ContextCreator.AddContextParameters(context, contextParameters);
      diagView.ShowContextMenu(e.Location, context);
    }

    private IDiagramNode myDiagramNode;
    private String[] myPropNames;

    private class InheritanceShape : TextShape
    {
      internal InheritanceShape(MouseUp onMouseUp)
      {
        UsePreferredHeightAsMinimum = true;
        Alignment = StringAlignment.Far;
        LeftTextMargin = 3;
        RightTextMargin = 3;
        myHandle = new InheritanceHandle(this);
        myMouseUp = onMouseUp;
      }

      /// <summary>
      /// Model id of the parent this label names; it stays -1 until update assigns one.
      /// </summary>
      public int Id
      {
        get { return myId;  }
        set { myId = value; }
      }
      /// <summary>
      /// Adds this label's single handle, through which clicks and hovers over the text reach the
      /// label.
      /// </summary>
      public override void addHandles(ArrayList handles)
      {
        handles.Add(myHandle);
      }

      private void MouseUp(MouseEventArgs e, IDiagramView diagView)
      {
        myMouseUp(e, this, diagView);
      }

      private class InheritanceHandle : AbstractHandle
      {
        public InheritanceHandle(InheritanceShape owner)
          : base(owner)
        {
          Cursor = Cursors.Hand;
          Enabled = true;
          Visible = true;
        }

        /// <summary>
        /// The handle's hit area is the label's text bounds, not the whole shape.
        /// </summary>
        public override Rectangle DisplayBox
        {
          get { return ((InheritanceShape)Owner).getTextBounds();  }
        }

        public override void MouseUp(MouseEventArgs e)
        {
          base.MouseUp(e);
          ((InheritanceShape)Owner).MouseUp(e, (IDiagramView)DrawingView);
        }
        /// <summary>
        /// Left empty so the handle draws nothing over the text.
        /// </summary>
        public override void paint(IDrawingGraphics g)
        {
        }

        public override void MouseEnterHandle(MouseEventArgs evt)
        {
          base.MouseEnter(evt);
          // Hovering turns the text blue and fixes the "TextHighlight" state; leaving cancels that
          // state.
          Owner.Style.ForegroundColor = Color.Blue;
          Owner.Style.fixState("TextHighlight");
        }

        public override void MouseLeaveHandle(MouseEventArgs evt)
        {
          base.MouseLeave(evt);
          Owner.Style.cancelState("TextHighlight");
        }
      }

      private MouseUp myMouseUp;
      private InheritanceHandle myHandle;
      private int myId = -1;
    }
  }
}
