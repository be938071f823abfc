/*
 * Draws a UML sequence-diagram lifeline as a head box above a dashed vertical line, and lets the
 * user edit the lifeline's name text. The head holds the stereotype, the name and a "ref"
 * decomposition label. The default container lays out the head first and the line second through
 * HeadAndLineLayout. A separate container, DEContainer, holds diagram elements attached to the
 * lifeline. LifelineInplaceHelper turns model properties into "name [selector]:Type" for display,
 * and parses edited text back into those three properties through one undoable command. On each
 * update, doSpecificUpdate refreshes the decomposition label and picks the head outline from a
 * diagram option.
 */
using System;

using System.Collections;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Text;


using Elrevia.Together.Diagram.Basics.Diagram;
using Elrevia.Together.Diagram.Basics.Diagram.Shapes;
using static Elrevia.Together.Diagram.Basics.Diagram.ShapeInplace.InplaceUtils;
using Elrevia.Together.Diagram.Basics.Diagram.Tools;

using Elrevia.Together.DrawingSurface;
using Elrevia.Together.DrawingSurface.Shapes;
using Elrevia.Together.DrawingSurface.Shapes.Figure;
using Elrevia.Together.DrawingSurface.Shapes.Node;

using Elrevia.Together.OpenAPI3.Model.Elements;
using Elrevia.Together.OpenAPI3.Commands;

namespace Elrevia.Together.UMLDiagrams20.DiagramInteraction.Shapes
{
	public class LifelineShape : NamedStereoTopShape
	{

    /// <summary>
    /// Node carrying the dashed LifelineFigure; its location and height also decide hit-testing in
    /// containsPointSelf.
    /// </summary>
    private NodeShape 
      lineNode;
    /// <summary>
    /// Third label in the head: "ref " plus the decomposing interaction name, or empty text.
    /// </summary>
    private TextShape
      decompLabel;


    /// <summary>
    /// Head box; it must stay the first child of the default container because HeadAndLineLayout
    /// reads children by index.
    /// </summary>
    private ContainerNodeShape
      myHead;
    /// <summary>
    /// Kept apart from the head-and-line container; holds the diagram elements passed to
    /// addDiagramElement, and its shapes are reported as child visible objects.
    /// </summary>
    private SimpleLayoutableShapeContainer 
      DEContainer;

    #region inner classes
    /// <summary>
    /// Bordered, shadowed rectangle container for the head, with its style state fixed to "head".
    /// </summary>
    private class HeadShape : ContainerNodeShape
    {
      private LifelineShape myOwner;

    
      public HeadShape ( LifelineShape sobjShape )
      {
        myOwner = sobjShape;
        GeomFigure = new RectangleFigure();
        DefaultContainer.Insets = new Insets(3, 5, 3, 5);
        Style = StyleFactory.Instance.createTopElementStyle();
        Style.NeedDrawBorder = true;
        Style.NeedDropShadow = true;
        Style.fixState("head");
      }

      /// <summary>
      /// When the owner's background area is caption only, or caption plus compartments, the box is
      /// cut to end LAYOUT_GAP below the name label. For example, DisplayBox Y 10 and label bottom
      /// 40 give height 30 plus the gap. Otherwise the full DisplayBox is used.
      /// </summary>
      public override Rectangle BackgroundBox
      {
        get
        {
          Rectangle bbox = DisplayBox;


          if ( myOwner.BackgroundAreaValue == TopShape.CAPTION_BACKGROUND_AREA ||
               myOwner.BackgroundAreaValue == TopShape.CAPTION_AND_COMPARTMENTS_BACKGROUND_AREA )
          {

           bbox = new Rectangle( bbox.X,
                                           bbox.Y,
                                           bbox.Width,
                                           myOwner.NameLabelShape.DisplayBox.Bottom 
                                          - bbox.Y + TopShape.LAYOUT_GAP
                                         );

          }
          return bbox;
        }
      }   

    }

    /// <summary>
    /// Style for the lifeline shape itself, with border and shadow turned off.
    /// </summary>
    private class LifeLineStyle : DynamicShapeStyle
    {
      /// <summary>
      /// Shared by every LifeLineStyle; getInitialState hands out this same Hashtable instance each
      /// time.
      /// </summary>
      private static Hashtable table;

      static LifeLineStyle()
      {
        table = new Hashtable(3, 1.0f);
        table[ShapeStyleProperties.DrawBorder] = false;
        table[ShapeStyleProperties.DrawShadow] = false;
      }
      protected override System.Collections.Hashtable getInitialState()
      {
        return table;
      }
    }

    /// <summary>
    /// Draws the line part as a vertical segment through the horizontal centre of its bounds;
    /// border and shadow painting draw nothing.
    /// </summary>
    private class LifelineFigure : AbstractFigure
    {
      public override void paintBorder(IDrawingGraphics g)
      {
      }

      public override void paintBackground(IDrawingGraphics g)
      {
        // Dashes of 15 units with gaps of 5, in the style's foreground colour.
        Pen pen = new Pen(Style.ForegroundColor);
        pen.DashStyle = DashStyle.Custom;
        pen.DashPattern = new float[] { 15f, 5f };
        Rectangle bounds = Bounds;
        // With the one-unit-wide bounds from HeadAndLineLayout, for example X 45 and width 1, the
        // line sits at 45.5.
        float centerX = bounds.X + bounds.Width / 2f;
        g.DrawLine(pen, centerX, (float)bounds.Top, centerX, (float)bounds.Bottom);
      }

      public override void paintShadow(IDrawingGraphics g)
      {
      }

      /// <summary>
      /// The outline path is only the two end points of the same centre segment that
      /// paintBackground draws.
      /// </summary>
      protected override void fillPath(PathContainer pathContainer, Rectangle bounds)
      {
        float centerX = bounds.X + bounds.Width / 2f;
        pathContainer.addPoint(centerX, (float)bounds.Top);
        pathContainer.addPoint(centerX, (float)bounds.Bottom);
      }

      /// <summary>
      /// Returns a fresh figure; the class holds no fields of its own to copy.
      /// </summary>
      protected override AbstractFigure cloneFigure()
      {
        return new LifelineFigure();
      }
    }

    /// <summary>
    /// Editor for the name label; the base gets null as its property name, and finished edits go
    /// through LifelineInplaceHelper.ParseInputString rather than a single property.
    /// </summary>
    internal class LifelineInplace : Elrevia.Together.Diagram.Basics.Diagram.ShapeInplace.PropertyShapeInplace
    {
      internal LifelineInplace(
          IDiagramElement diagel,
          TextShape shape
        )
        : base(diagel, shape, null)
      {
      }
      /// <summary>
      /// Parses only when the label text was empty or differs from the new value, so confirming
      /// unchanged text issues no command.
      /// </summary>
      public override void OnEditFinished(string newValue)
      {
        string oldValue = Text;
        if( oldValue == null || oldValue.Length == 0 || !oldValue.Equals(newValue))
        {
          LifelineInplaceHelper.ParseInputString(newValue, Element.ElementReference);
        }
      }

      public override string Text
      {
        get
        {
          return ((TextShape) Shape).Text;
        }
      }


    }

	/// <summary>
	/// Converts between one editable string and the lifeline's name (_represents or
	/// connectableElementName), SD20_selector and _connectableElementType properties.
	/// </summary>
	internal class LifelineInplaceHelper
	{
		#region helper class for parsing
		/// <summary>
		/// Undoable command that writes the three parsed values in a fixed order: name, selector,
		/// type.
		/// </summary>
		private class LLPropertyCommand : BaseCommand
		{
			private string myPartName;
			private string mySelector;
			private string myType;

			internal LLPropertyCommand(Reference reference, 
									   string partName, 
									   string selector, 
									   string type)
				: base(reference.getEntity(), reference.getReferenceCollection(),null, null)
			{
				myPartName = partName; mySelector = selector; myType = type;
			}

			public override void Execute()
			{			
				// A VetoException from any setter is caught and dropped, so properties after the
				// vetoed one are not written and the command ends quietly.
				try
				{
	              
					myElement.setPropertyValue("connectableElementName",myPartName);
					myElement.setPropertyValue("SD20_selector", mySelector);
					myElement.setPropertyValue("_connectableElementType",myType);
				}catch (VetoException){}
			}

		}
		#endregion

		/// <summary>
		/// The name comes from _represents, falling back to connectableElementName. Without FQN,
		/// name and type keep only the part after the last dot. For example, name "pkg.Part",
		/// selector " 1 " and type "pkg.Type" give "Part [1]:Type". The selector appears only
		/// together with a name. The type is trimmed of spaces and single quotes and left out if
		/// nothing remains. With no name and no type the result is empty.
		/// </summary>
		internal static string GetDisplayString(Entity lifeline, bool showRefClassNamesWithFQN)
		{
			string name = lifeline.getPropertyValue("_represents");
			if(name== null)
			{
				name = lifeline.getPropertyValue("connectableElementName");
			}

			string selector = lifeline.getPropertyValue("SD20_selector");
            string connType = lifeline.getPropertyValue("_connectableElementType");

			if(name != null && !showRefClassNamesWithFQN )
			{
				int iLastPos = name.LastIndexOf('.');
				if(iLastPos != -1)
				{
					name = name.Substring(iLastPos+1);
				}
			}
		
			if(connType != null && !showRefClassNamesWithFQN )
			{
				int iLastPos = connType.LastIndexOf('.');
				if(iLastPos != -1)
				{
					connType = connType.Substring(iLastPos+1);
				}
			}


			StringBuilder sb = new StringBuilder();

			if(name != null)
			{
				sb.Append(name.Trim());
				if(selector!= null && selector.Trim().Length > 0 )
				{
					sb.Append(" [").Append(selector.Trim()).Append(']');
				}
			}

			if(connType != null )
			{
				connType = connType.Trim(new char[]{' ', '\''} );
                if (connType.Length > 0)
                {
                    sb.Append(':').Append(connType);
                }
            }
            
			return sb.ToString();
		}

		/// <summary>
		/// Single pass over the text: before the first '[' is the name, up to ']' is the selector,
		/// and after the first ':' is the type; a later '[' or ':' is kept as text. Traces:
		/// "a[*]:T" gives a, *, T; "a:T" gives a, null, T; "a" gives a, null, null; "a:b:c" gives
		/// type "b:c"; "a[x:T" gives selector "x"; "" gives an empty name. Input must not be null
		/// because its Length is read.
		/// </summary>
		internal static void ParseInputString(string input, Reference lifeline)
		{
      
      StringBuilder buf = new StringBuilder();
		
			// parse string and build a 
			// finae string representing combination of connectableElementName		
			// SD20_selector, and _connectableElementType

			/*  grammar is
			 *
			 *	partName:type
			 *	partName[*]:type
			 *  partName[value]:type
			 *  
			 * */

			string connectableElementName = null;
			string SD20_selector = null;
			string _connectableElementType = null;

			bool bSelectorStart = false;
			bool bSelectorEnds = false;

			// we just accumulate everything 
			for (int idx = 0; idx < input.Length; idx ++ )
			{
        char c = input[idx];

				switch( c )
				{
					case '[' :
						if (! bSelectorStart ) // first time
						{
							connectableElementName = buf.ToString();
							buf.Remove(0, buf.Length);
							bSelectorStart = true;
						} else
						{
							buf.Append(c);
						}
						break;
					case ']' :
						if (bSelectorStart)
						{
							SD20_selector = buf.ToString();
							buf.Remove(0, buf.Length);
						} else
						{
							buf.Append(c);
						}
						break;
					case ':' :
						// Only the first ':' acts here: it closes an unterminated selector, or
						// supplies the name when no '[' came before.
						if (bSelectorEnds == false ) // last time
						{
							if(bSelectorStart && SD20_selector == null)
							{
								SD20_selector = buf.ToString();
							}
							else if (connectableElementName == null)
							{
								connectableElementName = buf.ToString();
							}
							buf.Remove(0, buf.Length );
							bSelectorEnds = true;
						} else
						{
							buf.Append(c);
						}
						break;
					default:
						buf.Append(c);
						break;
				}
			}

			// last piece can be only name
			if(bSelectorEnds)
			{
				// After a ':' the remaining text is the type. Otherwise it is the name, unless a
				// '[' already set one; then text left after ']' is dropped, as in "a[x]y".
				_connectableElementType = buf.ToString();
			}else if (connectableElementName == null)
			{
				connectableElementName = buf.ToString();
			}

         // All three values, nulls included, are written through the command processor, so the
         // edit is undone as a whole.
         CommandProcessorAccess.CommandProcessor.ExecuteUndoableCommand(new LLPropertyCommand(lifeline ,connectableElementName, SD20_selector, _connectableElementType));
    
		}

  }
    #endregion
    /// <summary>
    /// The head is added before the line because HeadAndLineLayout reads them by index. Insets are
    /// zeroed so the head and line fill the shape's bounds.
    /// </summary>
    public LifelineShape(Reference reference, IDiagramElement parent)
      : base(reference, parent)
		{
      // Registered as this lifeline's diagram element container, so attached elements land here
      // and not among the head and line.
      DEContainer = new SimpleLayoutableShapeContainer(this as ContainerNodeShape, null, LCFlags.SHOW_AS_COLLECTION|LCFlags.MOS_AS_COLLECTION|LCFlags.LAYOUT_USE_MIN_SIZE);
      addShapeContainer(DEContainer);
      registerDiagramElementContainer(this,DEContainer);

      myHead          = new HeadShape(this);
      lineNode        = new NodeShape();
      lineNode.Style  = StyleFactory.Instance.createInnerNodeStyle();
      lineNode.GeomFigure  = new LifelineFigure();
      

      decompLabel        = new TextShape();
      decompLabel.Style  = StyleFactory.Instance.createNameStyle();
      decompLabel.Alignment = StringAlignment.Center;


      myHead.DefaultContainer.add( StereotypeShape);
      myHead.DefaultContainer.add( NameLabelShape);
      myHead.DefaultContainer.add( decompLabel);

      DefaultContainer.add(myHead);
      DefaultContainer.add(lineNode);
      
      DefaultContainer.Insets = new Insets(0,0,0,0);

      MaximumSize = new Size(
																		9000,
                                    90000);
      PreferredSize = new Size( 70,
																		200
                                    );
      Transparent = true;


      // Name label edits route through LifelineInplace to the parser in LifelineInplaceHelper.
      NameInplace = new LifelineInplace(
                                                    this,
                                                    NameLabelShape as TextShape
                                                    );
    }

    protected override ShapeStyle createStyle()
    {
      return new LifeLineStyle();
    }

    /// <summary>
    /// Returns lifelines highest level
    /// </summary>
    public override int Level
		{
      get {return 4;}
		}

    /// <summary>
    /// Returns lifelines userSize flag
    /// </summary>
    public override bool UserSize
		{
      // Always reports true; assignments are ignored.
      get {return true;}
      set{}
    }

    #region overriden helper methods

    protected override ILayoutableShapeContainer createDefaultContainer()
    {
      // The default container arranges its children with HeadAndLineLayout.
      return new SimpleLayoutableShapeContainer(this as ContainerNodeShape, new HeadAndLineLayout(), LCFlags.LAYOUT_EMPTY);
    }

    /// <summary>
    /// Places the head (first shape) at the top, as tall as the sequence layout takes a head
    /// (GeometryConstants.LifeLine.HEIGHT), and the line (second shape, one unit wide) below it through
    /// the lifeline's centre, down to its bottom: the line is painted and hit at its X. Sizes come from
    /// the lifeline itself.
    /// </summary>
    private class HeadAndLineLayout : Elrevia.Together.DrawingSurface.ShapeLayout.IShapeLayout
    {
      /// <summary>
      /// All three size queries return Size.Empty whatever they are given.
      /// </summary>
      public Size getMinimumLayoutSize(IShapeCollection container, Size size) { return Size.Empty; }

      public Size getMaximumLayoutSize(IShapeCollection container, Size size) { return Size.Empty; }

      public Size getPreferredLayoutSize(IShapeCollection container, Size size) { return Size.Empty; }

      public void layout(IShapeCollection container)
      {
        ArrayList shapes = new ArrayList(container.Shapes);
        // With fewer than two children nothing is placed.
        if (shapes.Count < 2)
          return;
        Rectangle r = container.getBounds();
        // If the shape is shorter than HEIGHT, the head takes the whole height and the line gets
        // zero height.
        int headHeight = Math.Min(Elrevia.Together.UMLDiagrams20.DiagramInteraction.Layout.GeometryConstants.LifeLine.HEIGHT, r.Height);
        INodeShape head = (INodeShape)shapes[0];
        INodeShape line = (INodeShape)shapes[1];
        head.Location = r.Location;
        head.Size = new Size(r.Width, headHeight);
        // For example, bounds (10,20,70,200) with head height h put the line at X 45, Y 20+h, with
        // height 200−h.
        line.Location = new Point(r.X + r.Width / 2, r.Y + headHeight);
        line.Size = new Size(1, r.Height - headHeight);
      }
    }

    #endregion


    #region IContainerShape Members
		/// <summary>
		/// Always reports success; the element is added to DEContainer as an IShape.
		/// </summary>
		public bool addDiagramElement(IDiagramElement diagElem)
    {
      DEContainer.add(diagElem as IShape);
      return true;
    }

		public bool removeDiagramElement(IDiagramElement diagElem)
    {
      return DEContainer.remove(diagElem as IShape);
    }
    #endregion


    #region IDiagramNode Members
    /// <summary>
    /// Every child, whatever its reference, is offset by this lifeline's location.
    /// </summary>
    public override Point getChildOffset(Reference child)
    {
      return Location;
    }
    #endregion

    public INodeShape getHeadElement()
    {
      return myHead;
    }
    public INodeShape getLineElement()
    {
      return lineNode;
    }
		public  INodeShape getNameElement()
		{  
			return NameLabelShape;
		}

    /// <summary>
    /// Runs the base update first, then the decomposition label. On every update the head outline
    /// is then replaced by a rounded or plain rectangle, depending on the Diagram.RoundRectangles
    /// option.
    /// </summary>
    protected override void doSpecificUpdate()
    {
      // force to compute stereotype - otherwise is not painted
      base.doSpecificUpdate();

      setDecompLabelText();

      if(ViewmapUtil.getPropertyAsBool( Diagram.getOption("Diagram.RoundRectangles") ) )
        myHead.GeomFigure = new RoundRectFigure(ViewmapUtil.ROUND_RECTANGLE_RADIUS,ViewmapUtil.ROUND_RECTANGLE_RADIUS);
      else
        myHead.GeomFigure = new RectangleFigure();

    }

    protected override bool containsPointSelf(
      int x, int y,
      VisibleRequest visibleRequest)
    {
      // The hit band is 16 wide and centred on the line's X, for the line's full height: a line at
      // X 45 accepts x from 37 to 52. Other points in the box are not hits.
      Rectangle lineRect = new Rectangle(lineNode.Location.X - 8, lineNode.Location.Y,16,lineNode.Size.Height);
      if ( myHead.containsPoint(x, y, visibleRequest)
          || lineRect.Contains(x,y) )
        return true;
      return false;
    }

    /// <summary>
    /// The DEContainer shapes are added after the base list, and only when child shapes are
    /// scanned.
    /// </summary>
    protected override ICollection getChildVisibleObjects(VisibleRequest visibleRequest,
			bool scanChildShapes, bool onlyOutside)
    {
      ArrayList list = new ArrayList();
      list.AddRange(base.getChildVisibleObjects(visibleRequest,
                                            scanChildShapes, onlyOutside));

      if(scanChildShapes)
      {
        foreach ( IShape shape in (DEContainer as LayoutableShapeContainer).Shapes )
        {
          list.Add(shape);
        }
      }

      return list;

    }

    //must implement this method
    protected override string  resolveNameLabelText()
    {
      // Reads the diagram option on each call, so the FQN display follows the current setting.
      bool bShowFQN = ViewmapUtil.getPropertyAsBool(Diagram.getOption("UML.ShowReferencedClassesWithFQN"));
      return LifelineInplaceHelper.GetDisplayString(ElementEntity,bShowFQN);
    }

    /// <summary>
    /// For example, decomposingInteraction "Login" gives "ref Login", and null or blank gives empty
    /// text. Event category 3 is raised only when the text actually changes.
    /// </summary>
    private void setDecompLabelText()
    {
      string ssValue;

      ssValue = ElementEntity.getPropertyValue("decomposingInteraction");
      if ( ssValue != null && ssValue.Trim().Length > 0 )
        ssValue = "ref " + ssValue;
      else
        ssValue = "";
      if ( ! ssValue.Equals(decompLabel.Text) )
        updateEventCategory(3);

      decompLabel.Text = ssValue;
    }

    /// <summary>
    /// The gradient goes onto the head's style, so only the head box receives it.
    /// </summary>
    protected override void setGradientStyle()
    {
      base.setGradientStyle( myHead.Style );
    }
    /// <summary>
    /// One self-aligned link handle with 10 possible positions that moves dynamically.
    /// </summary>
    protected override void createLinkHandles(System.Collections.ArrayList selfHandles)
    {
      CreateLinkHandle h =  new CreateLinkHandle(this as IDiagramNode, 
                                                 true, 
                                                 CreateLinkHandle.PositionAlignment.SELF
                                                );
      h.PosiiblePositions =  10;
      h.DynamicPosition   = true;
      selfHandles.Add(h);
    }
	}
}
