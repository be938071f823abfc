/*
 * Shows a referenced model element as a text row inside a parent diagram element, with its style
 * chained to the parent's style. updateView runs a fixed sequence of overridable style hooks and
 * then raises ViewChanged, so subclasses change behaviour by overriding single steps. Visibility
 * and hiding combine the row's own flag with the parent's state. A layout adapter is built lazily
 * on first use and discarded whenever the geometry figure is replaced.
 */
using System.Collections;
using System.Collections.Specialized;
using System.Drawing;
namespace Elrevia.Together.Diagram.Basics.Diagram.Shapes
{
	using global::Elrevia.Together.DrawingSurface;
	using global::Elrevia.Together.DrawingSurface.Shapes;
	using global::Elrevia.Together.DrawingSurface.Shapes.Figure;
	using global::Elrevia.Together.DrawingSurface.Shapes.Node;
	using global::Elrevia.Together.Diagram.Layout.stub;
	using global::Elrevia.Together.Diagram.Basics.Diagram.ShapeInplace;
	using global::Elrevia.Together.OpenAPI3.Model.Elements;
	using static global::Elrevia.Together.OpenAPI3.Resources.ResourcesAccess;
	
	public class InnerMemberShape : TextShape, IDiagramNode, ILayoutFigureHolder
	{
		private IShapeInplace myNameInplace;
		private Reference myReference;
		private IDiagramElement myParent;
		private bool mySelected;
		private LayoutItemAdapter myLayoutItem;
		private bool myHidden;
		/// <summary>
		/// The parent must also be an IShape, because its style becomes the owner of this row's
		/// style. When addDefaultInplace is false, NameInplace stays null, so BaseShapeInplace and
		/// getShapeInplace return null.
		/// </summary>
		public InnerMemberShape(Reference reference, IDiagramElement parent, bool addDefaultInplace)
		{
			myReference = reference;
			myParent = parent;
			this.Style = createStyle();
			this.Style.setOwnerStyle(((IShape)parent).Style, true);
			base.Connectable = false;
			this.UserSize = false;
			if (addDefaultInplace)
			{
				NameInplace = new Elrevia.Together.Diagram.Basics.Diagram.ShapeInplace.NameShapeInplace(this, this);
			}
		}
		public virtual IShapeInplace BaseShapeInplace
		{
			get
			{
				return NameInplace;
			}
		}
		public virtual IShapeInplace getShapeInplace(Point p)
		{
			return NameInplace;
		}
		public virtual Modifiers PossibleModifiers
		{
			get
			{
				return Modifiers.None;
			}
		}
		public virtual void modify(Modifiers modifiers)
		{
		}
		public virtual bool ContainsMoveOverHandles
		{
			get
			{
				return false;
			}
		}
		protected virtual ShapeStyle createStyle()
		{
			return StyleFactory.Instance.createInnerElementStyle();
		}
		public override void Dispose()
		{
			base.Dispose();
			myParent = null;
			myReference = null;
		}
		public virtual IDiagramElement getPaintPredecessor()
		{
			return null;
		}
		/// <summary>
		/// The layer is derived from the parent's paint layer through the base overload, so rows
		/// are painted relative to their container.
		/// </summary>
		public virtual int getPaintLayer()
		{
			return getPaintLayer(Parent.getPaintLayer());
		}
		public string ShapeView
		{
			get
			{
				return "Inner";
			}
		}
		public virtual string ShapePosition
		{
			get
			{
				return "RelativeToContainer";
			}
		}
		/// <summary>
		/// Only the widest active decorator is added, not the sum of all of them: with active
		/// widths 10 and 16 and an inactive width of 30, the base width grows by 16.
		/// </summary>
		protected override Size getOptimizedPreferredSize(Size size)
		{
			Size result = base.getOptimizedPreferredSize(size);
			int widestDecorator = 0;
			if (base.Decorators != null)
			{
				// Decorators is walked as a dictionary keyed by decorator, whose boolean value
				// marks whether the decorator counts.
				IDictionaryEnumerator enumerator = (base.Decorators.GetEnumerator() as IDictionaryEnumerator);
				while (enumerator.MoveNext())
				{
					if ((bool)enumerator.Value)
					{
						widestDecorator = System.Math.Max(widestDecorator, (enumerator.Key as IShapeDecorator).getBounds(this).Width);
					}
				}
			}
			result.Width += widestDecorator;
			return result;
		}
		public INodeShape NodeShape
		{
			get
			{
				return this;
			}
		}
		public Reference ElementReference
		{
			get
			{
				return myReference;
			}
		}
		public Entity ElementEntity
		{
			get
			{
				return myReference.getEntity();
			}
		}
		public string getMetaclass()
		{
			// Unlike getRegistrationClass, this assumes the reference has an entity.
			return ((Element)myReference.getEntity()).getUniqueName().getMetaclass();
		}
		public string getRegistrationClass()
		{
			// Stays null when the reference resolves to no entity.
			string result = null;
			Entity elementEntity = myReference.getEntity();
			if (elementEntity != null)
			{
				result = ((PropertyMap)elementEntity).getPropertyValue("$registrationClass");
			}
			return result;
		}
		public int Id
		{
			get
			{
				// The reference itself is cast to Element here; the entity is not used.
				return ((Element)myReference).getUniqueName().getID();
			}
		}
		public IDiagramElement Parent
		{
			get
			{
				return myParent;
			}
		}
		public virtual IDiagramElement ParentReferenceElement
		{
			get
			{
				// The container row is found in the diagram by the parent reference's unique ID,
				// and the result is null when there is no parent reference.
				Reference parentReference = ElementReference.getParentReference();
				if (parentReference != null)
				{
					return this.Diagram.getDiagramElement(((Element)parentReference).getUniqueName().getID());
				}
				return null;
			}
		}
		public IDiagramDrawing Diagram
		{
			get
			{
				return myParent.Diagram;
			}
		}
		public virtual IDiagramElementContainerSet ElementContainer
		{
			get
			{
				return null;
			}
		}
		public virtual void setContainerOrdered(IDiagramElement oneOfContainedElements, bool value)
		{
		}
		public override bool IsHandleContainer
		{
			get
			{
				return true;
			}
		}
		public virtual Point getChildOffset(Reference child)
		{
			return Point.Empty;
		}
		public override bool IsTraversable
		{
			get
			{
				return false;
			}
		}
		public virtual bool Backward
		{
			get
			{
				return true;
			}
			set
			{
			}
		}
		public event ElementChanged ViewChanged;
		public event ElementChanged SelectionChanged;
		public virtual StringCollection getLabelCollection()
		{
			return new StringCollection {
				Text
			};
		}
		public virtual void updateView()
		{
			// The order matters: requirement styling runs after hyperlink styling, so an element
			// with both a URL and a requirement ends up with a green foreground. doSpecificUpdate
			// runs before the event, so listeners see the finished style.
			setBackgroundColor();
			setForegroundColor();
			setNameLabelText();
			setHyperlinkStyle();
			setRequirementStyle();
			setCutView();
			doSpecificUpdate();
			fireViewChanged();
		}
		protected virtual void doSpecificUpdate()
		{
		}
		protected void fireViewChanged()
		{
			if (ViewChanged != null)
			{
				ViewChanged(this);
			}
		}
		protected virtual void setBackgroundColor()
		{
		}
		protected virtual void setForegroundColor()
		{
		}
		protected virtual string getNameLabelText()
		{
			return ((PropertyMap)ElementEntity).getPropertyValue("$name");
		}
		protected virtual void setNameLabelText()
		{
			Text = getNameLabelText();
		}
		protected virtual void setHyperlinkStyle()
		{
			// Any value for this diagram option skips the whole step, including cancelState, so a
			// HYPERLINK state fixed earlier is kept.
			if (this.Diagram.getOption("NoHyperlinksToShow") != null)
			{
				return;
			}
			string propertyValue = ((PropertyMap)ElementEntity).getPropertyValue("@url");
			// A URL made only of whitespace counts as none.
			if ((propertyValue != null) && (propertyValue.Trim().Length > 0))
			{
				this.Style.ForegroundColor = Color.Blue;
				this.Style.fixState(StyleStates.HYPERLINK, new string[] { StyleStates.INNERMEMBER_SELECTION });
			}
			else
			{
				this.Style.cancelState(StyleStates.HYPERLINK);
			}
		}
		protected virtual void setRequirementStyle()
		{
			string propertyValue = ((PropertyMap)ElementEntity).getPropertyValue("@__req");
			if ((propertyValue != null) && (propertyValue.Trim().Length > 0))
			{
				this.Style.ForegroundColor = Color.Green;
				this.Style.fixState(StyleStates.REQUIREMENT, new string[] { StyleStates.INNERMEMBER_SELECTION });
			}
			else
			{
				this.Style.cancelState(StyleStates.REQUIREMENT);
			}
		}
		protected virtual void setCutView()
		{
			if (((Element)ElementReference).IsCut())
			{
				// Cut elements are drawn at 40% opacity for both background and foreground.
				this.Style.BackOpacity = 0.4f;
				this.Style.ForeOpacity = 0.4f;
				this.Style.fixState(StyleStates.CUT);
			}
			else
			{
				this.Style.cancelState(StyleStates.CUT);
			}
		}
		public virtual bool Shortcut
		{
			get
			{
				return false;
			}
			set
			{
			}
		}
		public virtual bool Locked
		{
			get
			{
				return false;
			}
			set
			{
			}
		}
		public virtual void pointTouched(Point p, bool ctrl)
		{
		}
		public virtual bool Selected
		{
			get
			{
				return mySelected;
			}
			set
			{
				// Work is done only on a real change, so SelectionChanged fires once per
				// transition. Deselecting only cancels the state and does not reassign the colors
				// set here.
				if (mySelected != value)
				{
					mySelected = value;
					if (mySelected)
					{
						this.Style.BackgroundColor = Color.CornflowerBlue;
						this.Style.BackOpacity = 1f;
						this.Style.ForegroundColor = Color.White;
						this.Style.fixState(StyleStates.INNERMEMBER_SELECTION);
					}
					else
					{
						this.Style.cancelState(StyleStates.INNERMEMBER_SELECTION);
					}
					if (SelectionChanged != null)
					{
						SelectionChanged(this);
					}
				}
			}
		}
		public virtual bool Selectable
		{
			get
			{
				return true;
			}
		}
		public override bool Visible
		{
			get
			{
				// A row with no parent is never visible.
				return base.Visible && Parent != null && ((IShape)Parent).Visible && !Hidden;
			}
		}
		public virtual bool Hidden
		{
			get
			{
				// The row counts as hidden when either its own flag or its parent's is set; the
				// setter changes only the own flag.
				return myHidden || Parent.Hidden;
			}
			set
			{
				if (value != myHidden)
				{
					myHidden = value;
					if (myHidden)
					{
						// Posts both the basic and the extended event category, and changed() runs
						// only when the flag actually flips.
						this.updateEventCategory(EventCategory.INVISIBLE | ExtendedEventCategory.HIDDEN);
					}
					else
					{
						this.updateEventCategory(EventCategory.VISIBLE | ExtendedEventCategory.SHOWN);
					}
					this.changed();
				}
			}
		}
		/// <summary>
		/// Does nothing when this row's own hidden flag is set, since the parent's change does not
		/// alter what the row shows.
		/// </summary>
		public virtual void parentHiddenChanged(bool hidden)
		{
			if (myHidden)
			{
				return;
			}
			if (hidden)
			{
				// Only the extended category is posted here, whereas the Hidden setter also posts
				// the basic visibility category.
				this.updateEventCategory(ExtendedEventCategory.HIDDEN);
			}
			else
			{
				this.updateEventCategory(ExtendedEventCategory.SHOWN);
			}
			this.changed();
		}
		public override AbstractFigure GeomFigure
		{
			get
			{
				return base.GeomFigure;
			}
			set
			{
				base.GeomFigure = value;
				// The cached adapter is dropped so that the next LayoutItem read wraps the new
				// figure.
				myLayoutItem = null;
			}
		}
		public virtual bool IsBoundsPersistent
		{
			get
			{
				return false;
			}
		}
		protected IShapeInplace NameInplace
		{
			get
			{
				return myNameInplace;
			}
			set
			{
				myNameInplace = value;
			}
		}
		public ILayoutItem LayoutItem
		{
			get
			{
				if (myLayoutItem == null)
				{
					// Created on first access and reused until GeomFigure is replaced.
					myLayoutItem = new LayoutItemAdapter(this);
				}
				return myLayoutItem;
			}
		}
		public void setBounds(Rectangle bounds)
		{
			// Layout bounds map straight onto DisplayBox, so the layout and the display share one
			// rectangle.
			this.DisplayBox = bounds;
		}
		public Rectangle getBounds()
		{
			return this.DisplayBox;
		}
		AbstractFigure ILayoutFigureHolder.LayoutFigure
		{
			get
			{
				return base.LayoutFigure;
			}
		}
	}
}
