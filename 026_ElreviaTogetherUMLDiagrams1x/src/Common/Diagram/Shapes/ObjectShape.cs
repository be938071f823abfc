using System;
using System.Collections;
using System.Collections.Specialized;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Text;

using Elrevia.Together.DrawingSurface;
using Elrevia.Together.DrawingSurface.ShapeLayout;
using Elrevia.Together.DrawingSurface.Shapes;
using Elrevia.Together.DrawingSurface.Shapes.Figure;
using Elrevia.Together.DrawingSurface.Shapes.Node;
using Elrevia.Together.Diagram.Basics.Diagram;
using Elrevia.Together.Diagram.Basics.Diagram.Shapes;
using Elrevia.Together.Diagram.Basics.Diagram.ShapeInplace;
using Elrevia.Together.OpenAPI3.Model.Elements;
using Elrevia.Together.OpenAPI3.Inspector;
using Elrevia.Together.UMLDiagrams1x.Common.Diagram.Figure;

namespace Elrevia.Together.UMLDiagrams1x.Common.Diagram.Shapes
{
	/// <summary>Diagram shape for class ObjectEntity</summary>
	public class ObjectShape : NamedStereoTopShape
	{
		/// <summary>Figure for the object ring.</summary>
		private NodeShape myObjectFigure;

		/// <summary>
		/// Text shape for namespace in the lower part of the content area of the diagram element shape.
		/// </summary>
		private TextShape myNamespaceLabelShape;

		/// <summary>Text shape for state.</summary>
		private TextShape myState;

		/// <summary>Text shape for persistence.</summary>
		private TextShape myPersistence;

		/// <summary>
		/// Property value converter for the property with the name "$persistence".
		/// </summary>
		private IPropertyValueConverter myPersistanceConverter;

		/// <summary>Inplace editor for state.</summary>
		private IShapeInplace myStateInplace;

		/// <summary>Inplace editor for persistence.</summary>
		private IShapeInplace myPersInplace;

		/// <summary>
		/// Value was true or not of the multi object property at last time of <code>doSpecificUpdate()</code>.
		/// </summary>
		private bool myIsMulti = false;

		/// <summary>Constructor.</summary>
		/// <param name="reference">Reference to the diagram element.</param>
		/// <param name="parent">Parent.</param>
		public ObjectShape(Reference reference, IDiagramElement parent)
			: base(reference, parent, "$editor.object.stereotype", false)
		{
			// style of name label
			((Shape)NameLabelShape).Style = new ObjectNameStyle();

			// ring for the object
			myObjectFigure = new NodeShape();
			((Shape)myObjectFigure).Style = StyleFactory.Instance.createSimpleStyle();
			// The preferred size is 60 by 60 and the minimum 20 by 20; the ring starts hidden and
			// only setStereotypeLabelText changes its visibility.
			myObjectFigure.PreferredSize = new Size(60, 60);
			myObjectFigure.MinimumSize = new Size(20, 20);
			((Shape)myObjectFigure).Visible = false;

			// text for namespace
			myNamespaceLabelShape = new TextShape();
			// The namespace label is centred with 3 units of text margin on each side.
			myNamespaceLabelShape.Alignment = StringAlignment.Center;
			myNamespaceLabelShape.LeftTextMargin = 3;
			myNamespaceLabelShape.RightTextMargin = 3;
			((Shape)myNamespaceLabelShape).Style = new ObjectNamespaceStyle();

			// text for state
			myState = new TextShape();
			((Shape)myState).Style = new ObjectPartStyle();
			// The state label is centred, while persistence below it is aligned to the far edge.
			myState.Alignment = StringAlignment.Center;

			// text for persistence
			myPersistence = new TextShape();
			((Shape)myPersistence).Style = new ObjectPartStyle();
			myPersistence.Alignment = StringAlignment.Far;

			// add ring shape
			DefaultContainer.add(myObjectFigure,
								 new GridBagConstraints(0, 0, 1, 1, 1, 1, 18,
														1, new Insets(0, 0, 0, 0), 0, 0));
			// add stereotype
			DefaultContainer.add(((Shape)StereotypeShape),
								 new GridBagConstraints(0, 1, 1, 1, 1, 0, 11,
														2, new Insets(0, 0, 0, 0), 0, 0));

			// add name label
			DefaultContainer.add(((Shape)NameLabelShape),
								 new GridBagConstraints(0, 2, 1, 1, 1, 0, 18,
														2, new Insets(0, 0, 0, 0), 0, 0));

			// add namespace label
			DefaultContainer.add(((Shape)myNamespaceLabelShape),
								 new GridBagConstraints(0, 3, 1, 1, 1, 0, 18,
														2, new Insets(0, 0, 0, 0), 0, 0));

			// add state
			DefaultContainer.add(((Shape)myState),
								 new GridBagConstraints(0, 4, 1, 1, 1, 0, 18,
														2, new Insets(0, 0, 0, 0), 0, 0));

			// add persistence
			DefaultContainer.add(((Shape)myPersistence),
								 new GridBagConstraints(0, 5, 1, 1, 1, 0, 18,
														2, new Insets(0, 0, 0, 0), 0, 0));

			// inplace editors
			NameInplace = new ObjectShapeInplace(this, NameLabelShape, myNamespaceLabelShape);
			// Persistence and state get plain text field editors bound directly to their model
			// properties.
			myPersInplace = new PropertyShapeInplace(this, myPersistence, "TextField", "$persistence");
			myStateInplace = new PropertyShapeInplace(this, myState, "TextField", "$state");

			// The persistence converter is fetched once here and reused on every update to turn
			// the stored value into display text.
			myPersistanceConverter = PropertyManagerAccess.PropertyManager.GetEditor("$editor.object.persistence").
				Converter;

			// Runs once at construction so myIsMulti and GeomFigure agree from the start;
			// doSpecificUpdate swaps the figure only when the flag changes.
			updateGeomFigure(IsMultiInstance);
		}

		/// <summary>
		/// Returns <code>true</code> if round corners shall be used for this shape. Return <code>false</code>
		/// if the geometrical figure of this shape overwrites the getTopLineCenter method. Also <code>false</code>
		/// if the geometrical figure uses the slope corners internal, e.g. AlignedBezierCurvedFigure.
		/// </summary>
		/// <value>
		/// allow round corners
		/// </value>
		protected override bool AllowRoundCorners
		{
			// Always true, so this shape always asks for round corners.
			get { return true; }
		}

		/// <summary>
		/// Returns the inplace editor for the given point. If the base shape provides none,
		/// the persistence and state labels are tested.
		/// </summary>
		/// <param name="p">The specified point used for testing.</param>
		/// <returns>
		/// inplace editor, or <code>null</code>
		/// </returns>
		public override IShapeInplace getShapeInplace(Point p)
		{
			// The base shape gets first claim on the point; the persistence and state labels are
			// tested only when it returns null.
			IShapeInplace inplace = base.getShapeInplace(p);
			if (inplace == null)
			{
				// Persistence is tested before state, so if both labels contain the point the
				// persistence editor wins.
				if (myPersistence.containsPoint(p.X, p.Y, VisibleRequest.WILHELM_TELL))
				{
					inplace = myPersInplace;
				}
				else if (myState.containsPoint(p.X, p.Y, VisibleRequest.WILHELM_TELL))
				{
					inplace = myStateInplace;
				}
			}
			// Null when no label contains the point.
			return inplace;
		}

		/// <summary>
		/// Creates the default container.
		/// </summary>
		/// <returns>created container</returns>
		protected override ILayoutableShapeContainer createDefaultContainer()
		{
			// A grid bag layout is used because the constructor places every part by
			// GridBagConstraints in rows 0 to 5.
			return new SimpleLayoutableShapeContainer(this, new GridBagLayout(), 0);
		}

		/// <summary>
		/// Get text collection of this shape.
		/// </summary>
		/// <returns>
		/// collection
		/// </returns>
		public override StringCollection getLabelCollection()
		{
			// State and persistence are appended after the base labels, in that order.
			StringCollection sc = base.getLabelCollection();
			sc.Add(myState.Text);
			sc.Add(myPersistence.Text);
			return sc;
		}

		/// <summary>
		/// Updates the specific items to the current state of the element entity.
		/// </summary>
		protected override void doSpecificUpdate()
		{
			// update state
			string property = ElementEntity.getPropertyValue("$state");
			// A null or blank state gives an empty label; otherwise it is wrapped in brackets,
			// e.g. "idle" becomes "[idle]".
			myState.Text = (property == null) || property.Trim().Length == 0 ? "" : "[" + property + "]";

			// update persistence
			string persPropValue = ElementEntity.getPropertyValue("$persistence");
			// Persistence is shown in braces after conversion to display text; a null or blank
			// value leaves the label empty.
			myPersistence.Text = (persPropValue == null) || persPropValue.Trim().Length == 0
				? ""
				: "{" + myPersistanceConverter.ConvertToDisplayValue(persPropValue) + "}";

			// update geometry figure
			bool isMulti = IsMultiInstance;
			// The figure is rebuilt only when the multi instance flag changed since the last
			// update.
			if (myIsMulti != isMulti)
			{
				updateGeomFigure(isMulti);
			}

			// update active
			string activeValue = ElementEntity.getPropertyValue("$active");
			// Only the exact text of bool.TrueString counts as active; any other value, or null,
			// is inactive.
			bool active = bool.TrueString.Equals(activeValue);
			// With a transparent shape the active line goes on the ring figure, otherwise on the
			// shape's own style.
			if (Transparent)
			{
				if (active)
				{
					// The line width is set before the Active state is fixed; the inactive branch
					// does not reset the width.
					myObjectFigure.Style.LineWidth = 2.0F;
					myObjectFigure.Style.fixState("Active");
				}
				else
				{
					myObjectFigure.Style.cancelState("Active");
				}
			}
			else
			{
				if (active)
				{
					this.Style.LineWidth = 2.0F;
					this.Style.fixState("Active");
				}
				else
				{
					this.Style.cancelState("Active");
				}
			}

			// Signals a change once every label and style above has been updated.
			changed(3);
		}

		/// <summary>
		/// Update the geometry figure by <code>isMulti</code>.
		/// </summary>
		/// <param name="isMulti">multi instance</param>
		private void updateGeomFigure(bool isMulti)
		{
			// The flag is stored first so the next doSpecificUpdate compares against the figure
			// now in use.
			myIsMulti = isMulti;
			if (isMulti)
			{
				// Multi instance objects are drawn with two rectangles, single ones with one.
				GeomFigure = new TwoRectanglesFigure();
			}
			else
			{
				GeomFigure = new RectangleFigure();
			}
		}

		/// <summary>
		/// Sets the name label text.
		/// </summary>
		protected override void setNameLabelText()
		{
			StringBuilder name = new StringBuilder();

			// get name
			string alias = ElementEntity.getPropertyValue("Alias");
			// A null or blank alias falls back to $name.
			if ((alias == null) || (alias.Trim().Length == 0))
			{
				alias = ElementEntity.getPropertyValue("$name");
			}
			name.Append(alias);

			// get instantiates
			string instantiates = ElementEntity.getPropertyValue("$Instantiates");
			string nameSpace = "";
			if ((instantiates != null) && (instantiates.Trim().Length != 0))
			{
				int index = instantiates.LastIndexOf('.');
				// Only the part after the last dot is shown, e.g. "a.b.Foo" gives "Foo"; without a
				// dot the whole value is used.
				string instantiatesShort = index != -1 ? instantiates.Substring(index + 1) : instantiates;

				name.Append(":");
				name.Append(instantiatesShort);

				bool showFQN = ViewmapUtil.
					getPropertyAsBool(Diagram.getOption("UML.ShowReferencedClassesWithFQN"));
				// The namespace label is filled only when the option is on and the class name
				// contains a dot; for "a.b.Foo" it becomes "a.b".
				if (showFQN && (index != -1))
				{
					nameSpace = instantiates.Substring(0, index);
				}
			}

			// The name reads "alias:Class", or just the alias when no class is instantiated.
			NameLabelShape.Text = name.ToString();
			myNamespaceLabelShape.Text = nameSpace;
		}

		/// <summary>
		/// Sets the stereotype label text.
		/// </summary>
		/// <param name="propertyValue">property value of property stereotype</param>
		protected override void setStereotypeLabelText(string propertyValue)
		{
			// A null stereotype leaves the ring's visibility unchanged. A stereotype with an icon
			// figure shows the ring with that figure; any other value hides it.
			if (propertyValue != null)
			{
				bool visible = true;
				switch (propertyValue)
				{
					case ("actor"):
						myObjectFigure.GeomFigure = new ActorFigure();
						break;
					case ("boundary"):
						myObjectFigure.GeomFigure = new BoundaryFigure();
						break;
					case ("control"):
						myObjectFigure.GeomFigure = new ControlFigure();
						break;
					case ("entity"):
						myObjectFigure.GeomFigure = new EntityFigure();
						break;
					case ("work"):
						myObjectFigure.GeomFigure = new WorkerFigure();
						break;
					case ("case_worker"):
						myObjectFigure.GeomFigure = new CaseWorkerFigure();
						break;
					default:
						visible = false;
						break;
				}

				((Shape)myObjectFigure).Visible = visible;
			}

			base.setStereotypeLabelText(propertyValue);
		}

		/// <summary>
		/// Returns <code>true</code> if the object has multiplie instances otherwise <code>false</code>.
		/// </summary>
		/// <value>
		/// multiplie instance
		/// </value>
		protected virtual bool IsMultiInstance
		{
			// Read from the model on every access, so the value can differ between calls.
			get { return ViewmapUtil.getPropertyAsBool(ElementEntity.getPropertyValue("$multiple_instance")); }
		}

		#region helper class

		/// <summary>
		/// Style for sub text shapes of an instance.
		/// </summary>
		private class ObjectPartStyle : DynamicShapeStyle
		{
			/// <summary>
			/// Table of the style properties and their initial values.
			/// </summary>
			private static readonly Hashtable table;

			/// <summary>
			/// Static constructor.
			/// </summary>
			static ObjectPartStyle()
			{
				// Capacity 5 with load factor 1 holds the four entries without growing.
				table = new Hashtable(5, (float)1);
				table[ShapeStyleProperties.BackColor] = Color.Transparent;
				table[ShapeStyleProperties.FontSizeDiff] = -2.0F;
				table[ShapeStyleProperties.DrawShadow] = false;
				table[ShapeStyleProperties.DrawBorder] = false;
			}

			/// <summary>
			/// Gets the initial state of the parameters of the dynamic style.
			/// </summary>
			/// <returns>
			/// initial state the dynamic style should be initialized with
			/// </returns>
			protected override Hashtable getInitialState()
			{
				return table;
			}
		}

		#endregion
	}
}
