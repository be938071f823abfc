using System;
using System.Collections;
using System.Drawing;

using Elrevia.Together.DrawingSurface;
using Elrevia.Together.DrawingSurface.Handles;
using Elrevia.Together.DrawingSurface.Shapes;
using Elrevia.Together.DrawingSurface.Shapes.Node;
using Elrevia.Together.Diagram.Basics.Diagram.Shapes;
using Elrevia.Together.Diagram.Basics.Diagram.Util;
using Elrevia.Together.InternalAPI.Util.Undo;
using Elrevia.Together.OpenAPI3.Commands;
using Elrevia.Together.OpenAPI3.Inspector;
using Elrevia.Together.OpenAPI3.Model.Elements;
using Elrevia.Together.OpenAPI3.Undo;

namespace Elrevia.Together.Diagram.Basics.Diagram.Shapes
{
  /// <summary>
	/// <p>Title: CompartmentShape</p>
	/// <p>Description: The CompartmentShape is a special shape that displayes that
	/// 	is is a Compartment witch contains other shapes. This mean that is top
	/// 	right corner there is a visible button (resizeIcon) that expands and
	/// 	collapses this shape. This shape is used in ClassDiagrams, StateDiagrams,
	/// 	maybe others.</p>
	/// </summary>
	public class CompartmentShape : ExpandableShape
	{
		/// <summary>
		/// Undoable command that stores the expansion state of a compartment.
		/// </summary>
		private class CompartmentStateSaveCommand : IUndoableCommand
		{
      #region Private Fields
      private Reference myReference; // referenced Reference
      private string myPropName; // property propName
      private string myPropValue; // value of the property name 
      private string myDescription;

      /// <summary>
      /// Held per instance, so each command keeps the context of its own diagram.
      /// </summary>
      private IUndoContext[] myUndoContexts;
      #endregion

      /// <summary>
			/// Constructor.
			/// </summary>
			/// <param name="reference">referenced Reference.</param>
			/// <param name="propName">property propName.</param>
			/// <param name="propValue">value of the property name.</param>
			public CompartmentStateSaveCommand (Reference reference, string propName, string propValue)
			{
				myReference = reference;
				myPropName = propName;
				myPropValue = propValue;
				// Description is always empty, so the command carries no label of its own.
				myDescription = String.Empty;
        
				// undo context
				myUndoContexts = new IUndoContext[]{UndoContext.CreateContextForDiagram (myReference.getReferenceCollection ()) };
			}  
			/// <summary>
			/// For binding.
			/// </summary>
			public string Description
			{
				get { return myDescription; }
			}

			/// <summary>
			/// Return the undo context associated with this command.
			/// </summary>
			public IUndoContext [] GetUndoContexts ()
			{
				return myUndoContexts;
			}

			/// <summary>
			/// Change the value of a specific property.
			/// </summary>
			public void Execute ()
			{
				// The value is stored as the text of a bool ("True" or "False"), which ReloadState
				// reads back with Convert.ToBoolean.
				myReference.setPropertyValue (myPropName, myPropValue);
			}
		}
				
		/// <summary>
		/// Image button in the header of the compartment that applies an action.
		/// </summary>
		private class ActionHandle : AbstractHandle
		{
      #region Private Fields

      private CompartmentShape myCompartmentShape;
      private Image myImage;
      private string myActionID;

      #endregion

			/// <summary>
			/// Instantiates an ActionHandle and sets the cursor to hand.
			/// </summary>
			/// <param name="owner">The header.</param>
			/// <param name="compartmentShape">The parent.</param>
			/// <param name="actionID">The action id.</param>
			/// <param name="image">The image to show.</param>
			public ActionHandle (ExpandableHeader owner, CompartmentShape compartmentShape, string actionID, Image image)
				:base (owner)
			{
				myCompartmentShape = compartmentShape;
				myActionID = actionID;
				myImage = image;

        // The hand cursor marks the icon as clickable, unlike the plain header area around it.
        Cursor = System.Windows.Forms.Cursors.Hand;

				Visible = true;					
			}

			/// <summary>
			/// Overwrites it to make it visible in the top right corner.
			/// </summary>
			public override Rectangle DisplayBox
			{
				get
				{
                    // The 16 by 16 box is pinned to the owner's right edge and centred vertically.
                    // For a header at (100, 40) with size 200 by 20, the box is (284, 42, 16, 16).
                    Rectangle box = Owner.DisplayBox;
					Size size = new Size(16, 16);

                    Point pos = box.Location;

                    return new Rectangle(
                        pos.X + box.Width - size.Width,
                        box.Location.Y + (box.Height - size.Height) / 2,
							size.Width, size.Height);
				}
			}

			/// <summary>
			/// Paints the image.
			/// </summary>
			/// <param name="g">The draw tool.</param>
			public override void paint (IDrawingGraphics g)
			{				
				RectangleF r = DisplayBox;
                g.DrawImage(myImage, r.X, r.Y, r.Width, r.Height);
			}

			/// <summary>
			/// Invokes the action.
			/// </summary>
			/// <param name="evt">The event.</param>
			public override void MouseUp (System.Windows.Forms.MouseEventArgs evt)
			{
				// The base handler runs first, so the handle's own mouse-up handling finishes
				// before the action is applied to the parent element.
				base.MouseUp (evt);

                // The action targets the element that owns the compartment, not the compartment
                // itself.
                DEUtil.ApplyAction(myCompartmentShape.Parent.ElementReference, myActionID);
			}

			#region readonly&visible&enabled

			/// <summary>
			/// A "$ReadOnly" flag on either the element or its whole diagram makes the element
			/// count as read-only. Only the exact text "True" sets it, because bool.TrueString is
			/// compared case-sensitively.
			/// </summary>
			private static bool isReadonly (IDiagramElement diagel)
			{
				return
						bool.TrueString.Equals (diagel.ElementEntity.getPropertyValue ("$ReadOnly")) ||
						bool.TrueString.Equals (diagel.Diagram.DiagramReference.getPropertyValue ("$ReadOnly"));
			}

			/// <summary>
			/// Overwrite the Visible property to check the readonly property.
			/// </summary>
			public override bool Visible
			{
				get
				{
					// The read-only check runs on every read, so the button hides as soon as the
					// flag is set, with no explicit refresh.
					return base.Visible && !isReadonly (myCompartmentShape.Parent);
				}
				set
				{
					base.Visible = value;
				}
			}

			/// <summary>
			/// Overwrite the Enabled property to check the readonly property.
			/// </summary>
			public override bool Enabled
			{
				get
				{
					// The same read-only rule applies here, so a read-only element shows no usable
					// button even if its Enabled flag was set to true.
					return base.Enabled && !isReadonly (myCompartmentShape.Parent);
				}
				set
				{
					base.Enabled = value;
				}
			}
			#endregion
		}

		#region private
		private IDiagramElement myParent;
		private string myPropName;

		private string myName;
		/// <summary>
		/// This mirrors the persisted "hide" property. It is compared against the expansion state
		/// so that only real changes produce an undoable command.
		/// </summary>
		private bool myHidden = false;
		/// <summary>
		/// This stays false until ReloadState has run, which blocks expansion before the persisted
		/// state is known.
		/// </summary>
		private bool myInitialized = false;

		//container changed
		private bool myChildChanged;
		private bool myChildAdded;
		private bool myChildRemoved;
		#endregion

		#region constructors

		/// <summary>
		/// Initializes this instance of CompartmentShape. Use this method in CompartmentShape("""),
		/// this method will add the ReIconHandle to hide or show the shapes contained in
		/// mother shape diagel().
		/// </summary>
		/// <param name="diagel">The parent Shape.</param>
		/// <param name="name">The name of this CompartmentShape.</param>
		public CompartmentShape (IDiagramElement diagel, string name)
			:this (diagel, name, true, true, false)
		{
		}

		/// <summary>
		/// Initializes this instance of CompartmentShape.Use this method only if the 
		/// CompartmentContainer has clean behaviour now e.g. to select/move properly this shape 
		/// child is in, this method will add the ReIconHandle to hide or show the shapes contained in
		/// this CompartmentShape.
		/// Creates a new CompartmentShape instance.
		/// </summary>
		/// <param name="diagel">The parent Shape.</param>
		/// <param name="name">The name of this CompartmentShape.</param>
		/// <param name="mbAsLine">Specifies whether the textshape from this CompartmentShape
		/// is to be displayed on more then one line or on one line.</param>
		public CompartmentShape (IDiagramElement diagel, string name, bool mbAsLine)
			: this (diagel, name, true, mbAsLine, false)
		{
		}

		/// <summary>
		/// Creates a new CompartmentShape instance.
		/// </summary>
		/// <param name="diagel">The parent Shape.</param>
		/// <param name="name">The name of this CompartmentShape.</param>
		/// <param name="mbAsLine">Specifies whether the textshape from this CompartmentShape
		/// is to be displayed on more then one line or on one line.</param>
		/// <param name="emptyLine">True if there should be an additional empty line
		///	to the right of this CompartmentShape</param>
		public CompartmentShape (IDiagramElement diagel, string name, bool mbAsLine, bool emptyLine)
			: this (diagel, name, true, mbAsLine, emptyLine)
		{
		}

		/// <summary>
		/// Creates a new CompartmentShape instance.
		/// </summary>
		/// <param name="diagel">The parent Shape.</param>
		/// <param name="name">The name of this CompartmentShape.</param>
		/// <param name="pUseScroll">Specifies whether scrolling is to be used or not.</param>
		/// <param name="mbAsLine">Specifies whether the textshape from this CompartmentShape
		/// is to be displayed on more then one line or on one line.</param>
		/// <param name="emptyLine">True if there should be an additional empty line
		///	to the right of this CompartmentShape</param>		
		public CompartmentShape (IDiagramElement diagel, string name, bool pUseScroll, bool mbAsLine, bool emptyLine)
			:base (pUseScroll, mbAsLine, emptyLine)
		{
			myParent = diagel;
			myName = name;
			// The property key is "hide" followed by the compartment name, so each compartment of
			// an element keeps its own state. For example, a compartment named "Attributes" uses
			// "hideAttributes". Interning makes equal names share one string instance.
			myPropName = String.Intern ("hide" + Name);

			Header.Style = StyleFactory.Instance.createCompartmentStyle ();
			// The header's lines take the parent element's style, so the compartment border
			// matches its owner.
			Header.LineStyle = myParent.Style;

			// Only add and remove events are tracked here. Child view changes are caught
			// separately through the handler attached on add.
			ContentContainer.ContainerChanged += 
                new ContainerEventHandler(
						OnContainerChanged);
		}

		private void parentShapeDisposed (IShape shape)
		{
			Dispose ();
		}

		public override void Dispose ()
		{
			base.Dispose ();
			myParent = null;
		}

		#endregion

		#region hide/show

		public override void expand ()
		{
			base.expand ();

			// The state is saved after the base call, so that Expanded already reflects the new
			// state when saveState reads it.
			saveState ();
		}

		public override void collapse ()
		{
			base.collapse ();

			saveState ();
		}

		#endregion

		#region event

		/// <summary>
		/// Called when the container in this CompartmentShape has changed.
		/// </summary>
		/// <param name="type">Indicates the type of the change.</param>
		/// <param name="container">Represents the container where the change has
		/// occurred.</param>
		/// <param name="shape">The shape changed.</param>
		protected void OnContainerChanged (
			ContainerEventType type,
			IShapeContainer container,
			IShape shape)
		{
			switch (type)
			{
				case ContainerEventType.ADD :
					myChildAdded = true;

					// add event listener listening on all the child shapes
					if (shape is IDiagramElement) 
            ((IDiagramElement) shape).ViewChanged +=
							new ElementChanged (OnChildViewChanged);
                    
					break;

				case ContainerEventType.REMOVE :					
					myChildRemoved = true;
                    break;
			}
		}

		protected override bool canBeExpanded ()
		{	
            // double check to make sure it doensn't expand to early
            return myInitialized;
		}

		/// <summary>
		/// Called when any child changes.
		/// </summary>
		/// <param name="child">The child changed.</param>
		protected void OnChildViewChanged (IDiagramElement child)
		{
			myChildChanged = true;
		}

		#endregion

		#region hide/show

		private void saveState ()
		{
			// get the value
			bool propValue = !Expanded;

			// set the property; only if the state has changed
			if (propValue != myHidden)
			{
				// myHidden is updated before the command runs. If the command is vetoed, the
				// in-memory state still changes while the stored property does not.
				myHidden = propValue;

				try
				{
					// execute the command
					CommandProcessorAccess.CommandProcessor.ExecuteUndoableCommand (
						new CompartmentShape.CompartmentStateSaveCommand (
						myParent.ElementReference, myPropName, propValue.ToString ()));
				}
				catch (VetoException)
				{
				}
			}
		}

		/// <summary>
		/// Sets the visibility state to the specified shape.
		/// </summary>
		public void ReloadState ()
		{
			// get the value
			string v = myParent.ElementReference.getPropertyValue (myPropName);
			// set the property
			myHidden = (v != null && Convert.ToBoolean (v));

			// AutoExpand follows the persisted state, so a hidden compartment is not expanded
			// automatically later.
			AutoExpand = !myHidden;
            
            if (Expanded)
            {
                if (myHidden)
                {
					// if is expanded, but it has to be hidden (compartment
					// overriden expansion by label but the expansion property say it
					// has to be hidden) then collapse it
    				base.collapse ();
				}
            }
            else 
            {
                // if should be visible and it contains shapes
                if (AutoExpand && !(ContentContainer.IsEmpty))
                {
                    // then expand it
                    base.expand ();
                }
            }

			// allow expanding
            myInitialized = true;
		}
			
		#endregion

		/// <summary>
		/// This must be called from the edit part after (i) adding
		/// a child, eventually updating hf and (ii) after expand/collaps.
		/// </summary>
		public void clearContainerStates ()
		{
			myChildAdded = false;
			myChildRemoved = false;			
			myChildChanged = false;			
		}

		#region Changes state

		/// <summary>
		/// Check if a child has been added.
		/// </summary>
		public bool ChildAdded
		{
			get {	return myChildAdded; }
		}

		/// <summary>
		/// Check if a child has been removed.
		/// </summary>
		public bool ChildRemoved
		{
			get { return myChildRemoved; }
		}

		/// <summary>
		/// Check if a child has changed.
		/// </summary>
		public bool ChildChanged
		{
			get { return myChildChanged; }
		}

		#endregion

		#region accessors

		/// <summary>
		/// Specifies the name of this shape.
		/// </summary>
		public string Name
		{
			get
			{
				return myName;
			}
		}

		#endregion
					
		#region Actions Handle

		/// <summary>
		/// Sets the action handle: a image-button in the top right corner of this compartment shape. By clicking it,
		/// the action corresponding to the specified id and the image is to be displayed on this button.
		/// </summary>
		/// <param name="actionID">The id of the action that is to be performed when the button is clicked.</param>
		/// <param name="image">The image to be displayed on the button.</param>
		public void setActionHandle (string actionID, Image image)
		{
			Header.RightHandle = new CompartmentShape.ActionHandle (
				Header, this, actionID, image);

			// The 14-pixel text margin keeps the header text clear of the 16-pixel action icon on
			// the right.
			Header.RightTextMargin = 14;
		}		

		#endregion

		/// <summary>
		/// Returns the parent(diagram element) where this compartmentshape is displayed.
		/// </summary>
		protected internal IDiagramElement Parent
		{
			get
			{
				return myParent;
			}
		}

		/// <summary>
		/// Overwrite the Enabled property of the detail handles.
		/// </summary>
		/// <param name="value">The <code>Select</code> state.</param>
		protected override void setSelected (bool value)
		{
			// Only the Enabled state of the handles follows selection here. Their visibility is
			// left unchanged.
			ArrayList l = new ArrayList ();
			addHandles (l);

			//		iterate throw all handles, and update their enable status
			foreach (IHandle handle in l)
			{
				handle.Enabled = value;
			}
		}
	}
}
