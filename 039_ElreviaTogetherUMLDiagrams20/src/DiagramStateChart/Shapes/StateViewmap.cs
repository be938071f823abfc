namespace Elrevia.Together.UMLDiagrams20.DiagramStateChart.Shapes {
	using System;
	using System.Collections;
	using System.Collections.Specialized;
	using System.Drawing;
	using System.Text;
	using Elrevia.Together.Diagram.Basics.Diagram;
	using Elrevia.Together.Diagram.Basics.Diagram.ShapeInplace;
	using Elrevia.Together.Diagram.Basics.Diagram.Shapes;
	using Elrevia.Together.Diagram.Basics.Diagram.Tools;
	using Elrevia.Together.Diagram.Basics.Diagram.Viewmap;
	using Elrevia.Together.DrawingSurface;
	using Elrevia.Together.DrawingSurface.Shapes;
	using Elrevia.Together.DrawingSurface.Shapes.Figure;
	using Elrevia.Together.DrawingSurface.Shapes.Node;
	using Elrevia.Together.DrawingSurface.ShapeLayout;
	using Elrevia.Together.DrawingSurface.Util;
	using Elrevia.Together.OpenAPI3.Model.Elements;
	using Elrevia.Together.OpenAPI3.Resources;
	using ShapeContainer = Elrevia.Together.DrawingSurface.Shapes.Node.ContainerNodeShape;

	/// <summary>
	/// Viewmap for StateShape20 shapes
	/// </summary>
	public class StateViewmap :MutableNodeViewmap {
		/// <summary>
		/// Default constructor.
		/// </summary>
		public StateViewmap() {
		}

		/// <summary>
		/// Returns shape view for given child model element.
		/// </summary>
		/// <param name="parent">Parent shape</param>
		/// <param name="reference">Model element reference</param>
		/// <returns>shape view name</returns>
		public override string getChildShapeView(IDiagramElement parent, Reference reference) {
			// Only a "Top" parent yields child views; any other parent view gives "Nothing", so
			// children under a non-top view are not drawn.
			if ("Top".Equals(parent.ShapeView)) {
				string shapeViewForChild = "Top";
				string metaclass = reference.getEntity().getUniqueName().getMetaclass();
				// Internal transitions are listed as text rows in the compartment, so they take
				// the "Inner" view; every other child keeps the full "Top" view.
				if ("InternalTransition20".Equals(metaclass)) {
					shapeViewForChild = "Inner";
				}
				return shapeViewForChild;
			}
			return "Nothing";
		}

		/// <inheritdoc />
		protected override IDiagramElement createTopShape(Reference reference, IDiagramElement parent) {
			return new StateShape20(reference, parent);
		}

		/// <inheritdoc />
		public override bool addChildElement(IDiagramElement parent, IDiagramElement child) {
			// The cast assumes the parent was made by createTopShape, which always builds a
			// StateShape20; another parent type throws InvalidCastException.
			return ((StateShape20)parent).addDiagramElement(child);
		}

		/// <inheritdoc />
		public override bool removeChildElement(IDiagramElement parent, IDiagramElement child) {
			return ((StateShape20)parent).removeDiagramElement(child);
		}
  }

	/// <summary>
	/// State node: stereotype, name, entry/exit/do labels, internal transition compartment and a
	/// region stack, stacked top to bottom in DefaultContainer.
	/// </summary>
	public class StateShape20 : CompartmentContainerTopShape {
		/// <summary>
		/// Label shape for state entry action.
		/// </summary>
		private TextShape myEntryShape;

		/// <summary>
		/// Label shape for state exit action.
		/// </summary>
		private TextShape myExitShape;

		/// <summary>
		/// Label shape for state do activity.
		/// </summary>
		private TextShape myDoActivityShape;

		private LineSeparatorShape separator;

		/// <summary>
		/// Compartment for elements in state.
		/// </summary>
		private CompartmentShape myIntTransBox;
		/// <summary>
		/// Container for the regions that are contained inside this state.
		/// </summary>
		private SliderStackContainerShape myRegionBox;
		private LayoutableShapeContainer myEntryExitPointContainer;
		private LayoutableShapeContainer myLinkContainer;

		/// <summary>
		/// Takes also parameter <link>IDiagramElement</link>, because<code>StateShape20</code> may be a substate.
		/// </summary>
		/// <param name="reference">the represented model element</param>
		/// <param name="parent">paren shape</param>
		public StateShape20(Reference reference, IDiagramElement parent) : base(reference, parent) {
			// Default size of 50 by 50 before layout or user resizing.
			PreferredSize = new Size(50,50);

			IResProvider res = ResourcesAccess.ResManager.CallerResourceProvider();

			separator = new LineSeparatorShape();

			// Entry
			myEntryShape = new TextShape();
			myEntryShape.Style = StyleFactory.Instance.createInnerElementStyle();

			// Exit
			myExitShape = new TextShape();
			myExitShape.Style = StyleFactory.Instance.createInnerElementStyle();

			// Do
			myDoActivityShape = new TextShape();
			myDoActivityShape.Style = StyleFactory.Instance.createInnerElementStyle();

			// Internal transition
			myIntTransBox = new CompartmentShape(this, "InternalTransition20", true);

			((TextShape)myIntTransBox.Header).Text = res.GetString("StateShape20.InternalTransitions");
			myIntTransBox.setActionHandle("$create_internal_transition_20", GetAddToCompImage());
			// Hidden at first; AutoVisible lets the compartment appear once it holds internal
			// transitions.
			myIntTransBox.Visible = false;
			myIntTransBox.AutoVisible = true;
			registerCompartment(myIntTransBox, "InternalTransition20"); 
			
			// Region box shape.
			myRegionBox = new SliderStackContainerShape(true, LCFlags.Selectable | LCFlags.Layoutable);
			// Handlers are attached before the region box holds any region, so the sliders between
			// regions are caught from the start.
			myRegionBox.SliderCreated += RegionBox_SliderCreated;
			myRegionBox.SplitedChanged += RegionBox_SplitedChanged;

			registerDiagramElementContainer(myRegionBox);

			// Container of entry and exit points.
			myEntryExitPointContainer = new SimpleLayoutableShapeContainer(this, null, LCFlags.HandleSCResize | LCFlags.Layoutable | LCFlags.Sizable | LCFlags.Selectable);
			// Entry/exit points and transition links get their own containers outside the stacked
			// layout; registering them lets model children be routed there.
			addShapeContainer(myEntryExitPointContainer);
			registerDiagramElementContainer(this, myEntryExitPointContainer);

			// transition links container
			myLinkContainer = new SimpleLayoutableShapeContainer(this, null, LCFlags.Selectable | LCFlags.Layoutable);
			addShapeContainer(myLinkContainer);
			registerDiagramElementContainer(this, myLinkContainer);

			// adding component shapes.
			DefaultContainer.add(StereotypeShape);
			DefaultContainer.add(NameLabelShape);
			DefaultContainer.add(myEntryShape);
			DefaultContainer.add(myExitShape);
			DefaultContainer.add(myDoActivityShape);
			DefaultContainer.add(myIntTransBox);
			DefaultContainer.add(separator);
			// The add order fixes the vertical order of the parts; only the region box takes extra
			// space, so regions grow while the labels keep their natural height.
			DefaultContainer.add(myRegionBox, new StackLayout.Constraints(StackLayout.Constraints.USEEXTRASPACE));

			NameInplace = new StateShape20Inplace(this, NameLabelShape);

		}

		protected override AbstractFigure createFigure() {
			return new RoundRectFigure(10,10);
		}

		/// <summary>
		/// Adds child on figure: regions go to the region box, entry and exit points
		/// and connection point references to the entry/exit point container,
		/// transition links to the link container.
		/// </summary>
		/// <param name="diagel">the shape to be added on figure.</param>

	public override bool addDiagramElement(IDiagramElement diagel) {
			// Only regions, entry/exit pseudostates, connection point references and links are
			// handled here. Other pseudostate kinds return false and do not reach the base class.
			bool added = false;
			string metaclass = diagel.getMetaclass();
			if ("Region20".Equals(metaclass)) {
				((ShapeContainer)myRegionBox).DefaultContainer.add(diagel, new StackLayout.Constraints(StackLayout.Constraints.USEEXTRASPACE));
				added = true;
			} else if ("PseudoState20".Equals(metaclass)) {
				string kind = ((PropertyMap)diagel.ElementEntity).getPropertyValue("@$kind");
				if ("entryPoint".Equals(kind) || "exitPoint".Equals(kind)) {
					myEntryExitPointContainer.add(diagel);
					added = true;
				}
			} else if ("ConnectionPointReference".Equals(metaclass)) {
				myEntryExitPointContainer.add(diagel);
				added = true;
			} else if ("TransitionLink20".Equals(metaclass)) {
				myLinkContainer.add(diagel);
				added = true;
			} else {
				added = base.addDiagramElement(diagel);
			}
			return added;
		}
		
		/// <summary>
		/// Removes child from figure: regions from the region box, pseudostates
		/// and connection point references from the entry/exit point container,
		/// transition links from the link container.
		/// </summary>
		/// <param name="diagel">the shape to be removed from figure.</param>

		public override bool removeDiagramElement(IDiagramElement diagel) {
			// A region or pseudostate that this shape's containers do not hold returns false from
			// remove, so the base class gets a second try.
			bool removed = false;
			string metaclass = diagel.getMetaclass();
			if ("Region20".Equals(metaclass)) {
				removed = ((ShapeContainer)myRegionBox).DefaultContainer.remove(diagel);
			} else if ("PseudoState20".Equals(metaclass)) {
				removed = myEntryExitPointContainer.remove(diagel);
			} else if ("ConnectionPointReference".Equals(metaclass)) {
				removed = myEntryExitPointContainer.remove(diagel);
			} else if ("TransitionLink20".Equals(metaclass)) {
				removed = myLinkContainer.remove(diagel);
			}
			if (!removed) {
				removed = base.removeDiagramElement(diagel);
			}
			return removed;
		}


		/**
		 * @return the Point where we should put our new Part
		 */
		public override Point getChildOffset(Reference child) {
			string metaclass = child.getUniqueName().getMetaclass();
			if ("Region20".Equals(metaclass)) {
				return myRegionBox.Location;
			}
			// Entry and exit points are placed relative to the state's own location, since they
			// sit on its border and not inside a region.
			if ("PseudoState20".Equals(metaclass)) {
				string kind = child.getEntity().getPropertyValue("@$kind");
				if ("entryPoint".Equals(kind) || "exitPoint".Equals(kind)) {
					return Location;
				}
			}
			if ("ConnectionPointReference".Equals(metaclass)) {
				// A connection point reference is checked through the kind of the pseudostate it
				// references, not through its own kind.
				string kind = child.getEntity().getPropertyValue("@referenced_pseudostate_kind");
				if ("entryPoint".Equals(kind) || "exitPoint".Equals(kind)) {
					return Location;
				}
			}
			return base.getChildOffset(child);
		}

		/// <summary>
		/// Does special updates for State.
		/// <li> updates the activity labels and sorts the regions
		/// </summary>
		/// <seealso><link>AbstractNodeShape#doSpecificUpdate()</link></seealso>

		protected override void doSpecificUpdate() {
			IResProvider res = ResourcesAccess.ResManager.CallerResourceProvider();
			// expression handling
			string entry = ((PropertyMap)ElementEntity).getPropertyValue("$entryActivity");
			string exit = ((PropertyMap)ElementEntity).getPropertyValue("$exitActivity");
			string doActivity = ((PropertyMap)ElementEntity).getPropertyValue("$doActivity");

			// An empty or null activity clears its label, so the line disappears. "entry" as a
			// resource "Entry" gives "Entry/entry".
			myEntryShape.Text = (entry != null && entry.Length > 0) ? res.GetString("StateShape20.EntryActivity") + "/" + entry : null;
			myExitShape.Text = (exit != null && exit.Length > 0) ? res.GetString("StateShape20.ExitActivity") + "/" + exit : null;
			myDoActivityShape.Text = (doActivity != null && doActivity.Length > 0) ? res.GetString("StateShape20.DoActivity") + "/" + doActivity : null;
			((ShapeContainer)myRegionBox).DefaultContainer.sort(ShapeYXPositionComparer.Instance);
		}

		protected override string resolveNameLabelText() {
			StringBuilder sb = new StringBuilder();
			string alias = ((PropertyMap)ElementEntity).getPropertyValue("Alias");
			String name;
			// A non-blank alias replaces the model name in the label; an alias made only of spaces
			// counts as absent.
			if (alias == null || alias.Trim().Length == 0) {
				name = ((PropertyMap)ElementEntity).getPropertyValue("$name");
			} else {
				name = alias;
			}
			
			sb.Append(name);
			
			string submachineName = ((PropertyMap)ElementEntity).getPropertyValue("$Submachine");
			if (submachineName != null && submachineName.Trim().Length != 0) {
				bool showFullyQualifiedName = ViewmapUtil.getPropertyAsBool(Diagram.getOption("UML.ShowReferencedClassesWithFQN"));
				// Unless the diagram option asks for full names, only the part after the last dot
				// is shown: "pkg.Sub.M" becomes "M". A name with no dot stays as it is.
				int index = submachineName.LastIndexOf('.');
				if (!showFullyQualifiedName && index != -1) {
					submachineName = submachineName.Substring(index + 1);
				}
				// The label has the form "name:submachine", which is the form OnEditFinished
				// parses when the name is edited.
				sb.Append(":");
				sb.Append(submachineName);
			}
			return sb.ToString();
		}

		// overridden to include the activity labels.
		public override StringCollection getLabelCollection() {
			StringCollection labelCollection = base.getLabelCollection();
			// Empty activity labels add null entries, so the collection always gains three items.
			labelCollection.Add(myEntryShape.Text);
			labelCollection.Add(myExitShape.Text);
			labelCollection.Add(myDoActivityShape.Text);
			return labelCollection;
		}

		private void RegionBox_SplitedChanged(INodeShape top, INodeShape bottom) {
			// After the user drags the split between two regions, both keep the sizes set by hand
			// and are not sized automatically.
			top.UserSize = true;
			bottom.UserSize = true;

		}

		private void RegionBox_SliderCreated(SliderHandle handle) {
			handle.Type = "Resize_Element";
		}
	}

	
	public class StateShape20Inplace: PropertyShapeInplace {

		public StateShape20Inplace(IDiagramElement diagel, TextShape shape) : base(diagel, shape, null){}

		#region DescriptorProvider

		/// <summary>
		/// called if user finished edit field to acquire the description of the edited value
		/// </summary>
		/// <param name="newValue"> new property value </param>
		public override void OnEditFinished(string newValue) {
			String oldValue = Text;
			// Nothing is written when the text is unchanged. An empty old value always writes,
			// even if the new text is the same.
			if (oldValue == null || oldValue.Length == 0 || !oldValue.Equals(newValue)) {
				// Split at ':' mirrors resolveNameLabelText. Only the first two parts are used, so
				// "a:b:c" sets the name to "a" and the submachine to "b".
				string[] parts = newValue.Split(':');
				string alias = Reference.getEntity().getPropertyValue("Alias");
				if (alias == null || alias.Trim().Length == 0) {
					// The edited name goes to whichever property the label showed: the alias if
					// one is set, otherwise the model name.
					InplaceUtils.setPropertyValue(Reference, "$name", parts[0]);
				} else {
					InplaceUtils.setPropertyValue(Reference, "Alias", parts[0]);
				}
				// With no colon the submachine is cleared to an empty string.
				string submachineName = (parts.Length > 1)?parts[1]:"";
				InplaceUtils.setPropertyValue(Reference, "$Submachine", submachineName);
			}
		}

		#endregion

		public override string Text {
			get {
				return ((TextShape)Shape).Text;
			}
		}
	}


	/// <summary>
	/// Viewmap for TerminateShape20 shapes
	/// </summary>
	public class TerminateViewmap :MutableNodeViewmap {
		public TerminateViewmap() {
		}

		protected override IDiagramElement createTopShape(Reference reference, IDiagramElement parent) {
			return new TerminateShape20(reference, parent);
		}
	}

	public class TerminateShape20 : TopShape {
		public TerminateShape20(Reference reference, IDiagramElement parent) : base(reference, parent) {
			// Equal minimum, maximum and current sizes, together with Resizable = false, keep the
			// terminate node fixed at 50 by 30.
			MaximumSize = new Size(50, 30);
			MinimumSize = new Size(50, 30);
			Size = new Size(50, 30);
			Resizable = false;
		}

		protected override AbstractFigure createFigure() {
			return new TerminateFigure();
		}

		private class TerminateFigure : AbstractFigure {
			private const float penWidth = 4f;

			protected override AbstractFigure cloneFigure() {
				return new TerminateFigure();
			}
			/// <summary>
			/// No border is painted; the cross is filled with the foreground colour, so the node
			/// shows only as an X.
			/// </summary>
			public override void paintBorder(IDrawingGraphics g) {
			}

			public override void paintBackground(IDrawingGraphics g) {
				paintBackground(g, new SolidBrush(Style.ForegroundColor));
			}

			protected override void fillPath(PathContainer pathContainer, Rectangle bounds) {
				// The path is the cross outline built inside the bounds, with arms as thick as the
				// pen width.
				pathContainer.addPoints(Geom.pointsOfCross(bounds, penWidth));
			}
		}

		protected override void createLinkHandles(ArrayList selfHandles) {
			// A single link handle on the right side.
			selfHandles.Add(new CreateLinkHandle(this, false, CreateLinkHandle.PositionAlignment.RIGHT));
		}
	}
}
