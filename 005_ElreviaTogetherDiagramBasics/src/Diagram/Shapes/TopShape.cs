/*
 * Provides the abstract base for top-level diagram node shapes that present a model reference
 * inside a parent diagram element. The constructor hooks the shape to its parent's change events
 * and builds a stacking default container, a style chained to the diagram's style and a square or
 * rounded figure. updateView reapplies figure corners, colors, gradient, cut, hyperlink and
 * requirement styling from model properties and diagram options, runs a subclass hook, then raises
 * ViewChanged. Selection, hiding and backward ordering flip private flags and report change
 * categories to the shape framework. Handles are built lazily, cached, painted and reported as
 * visible objects, and nested element containers are kept in a lazily created set.
 */
using System;
using System.Collections;
using System.Collections.Specialized;
using System.Drawing;

using Elrevia.Together.DrawingSurface;
using Elrevia.Together.DrawingSurface.Shapes.Node;
using Elrevia.Together.DrawingSurface.Shapes.Figure;
using static Elrevia.Together.DrawingSurface.Shapes.Shape;
using Elrevia.Together.DrawingSurface.Handles;
using Elrevia.Together.DrawingSurface.ShapeLayout;
using Elrevia.Together.OpenAPI3.Config;
using Elrevia.Together.OpenAPI3.Model;
using Elrevia.Together.OpenAPI3.Model.Elements;
using Elrevia.Together.OpenAPI3.Utils;
using Elrevia.Together.InternalAPI.Diagnostics;
using Elrevia.Together.InternalAPI.Util;
using Elrevia.Together.Diagram.Layout.stub;
using Elrevia.Together.Diagram.Basics.Diagram.Tools;

namespace Elrevia.Together.Diagram.Basics.Diagram.Shapes {
    /// <summary>
    /// Subclasses customize it mainly through the virtual factory methods (createStyle,
    /// createFigure, createDefaultContainer, createSelfHandles) and doSpecificUpdate.
    /// </summary>
    public abstract class TopShape : ContainerNodeShape, IDiagramNode, IDiagramElementContainerSet, ILayoutFigureHolder {

        /// <summary>
        /// Gap handed to the StackLayout of the default container; it is static and not readonly,
        /// so assigning it changes the gap for every later shape.
        /// </summary>
        protected static int LAYOUT_GAP = 2;

        /// <summary>
        /// Backing delegate for ViewChanged, invoked only by fireViewChanged.
        /// </summary>
        private ElementChanged viewChanged;
        /// <summary>
        /// Backing delegate for SelectionChanged, invoked by the Selected setter after a real
        /// change.
        /// </summary>
        private ElementChanged selectionChanged;
        /// <summary>
        /// Created on first access through DiagramElementContainers with capacity 3, so shapes
        /// without nested containers never allocate it.
        /// </summary>
        private Hashset myDiagramElementContainers;
        private Reference myReference;
        private IDiagramElement myParent;
        private bool mySelected;
        private bool myHidden;
        private bool myBackward;
        /// <summary>
        /// Cache of handles built by createSelfHandles on the first addSelfHandles call;
        /// cleanSelfHandles deactivates them and resets this to null so the next call rebuilds
        /// them.
        /// </summary>
        private IList mySelfHandles;
        /// <summary>
        /// Filled only when CacheParentReferenceElement is true; otherwise the parent element is
        /// looked up again on every access.
        /// </summary>
        private IDiagramElement myParentReferenceElement;
        /// <summary>
        /// Built lazily by LayoutItem and dropped whenever GeomFigure is replaced, so the next
        /// access builds a new adapter.
        /// </summary>
        private LayoutItemAdapter myLayoutItem;
        private bool myContainsMoveOverHandles = true;
        /// <summary>
        /// Starts as the whole-shape area; setBackgroundColor may replace it from diagram options
        /// or the model's grd_area property.
        /// </summary>
        private string myBackgroundArea = "WholeShape";
        
        public event ElementChanged ViewChanged {
            add {
                viewChanged += value;
            }
            remove {
                viewChanged -= value;
            }
        }

        public event ElementChanged SelectionChanged {
            add {
                selectionChanged += value;
            }
            remove {
                selectionChanged -= value;
            }
        }

        /// <summary>
        /// Creates a new instance of the <code>TopShape</code> class.
        /// </summary>
        /// <param name="reference">the reference model element of this presentation element</param>
        /// <param name="parent">the presentation parent of this presentation element</param>
        public TopShape(Reference reference, IDiagramElement parent) : base(false) {
            // myParent must be set before anything reads Diagram, because Diagram is read through
            // the parent; a null parent makes the subscription below throw.
            myReference = reference;
            myParent = parent;
            // Parent change events drive OnParentChanged; Dispose removes this handler again.
            myParent.ShapeChanged += new ShapeChangeHandler(OnParentChanged);
            // This virtual call runs before any subclass constructor body, so an override must not
            // depend on fields the subclass initializes in its own constructor; returning null
            // leaves the shape without a default container.
            ILayoutableShapeContainer defaultContainer = createDefaultContainer();
            if (defaultContainer != null) {
                this.DefaultContainer = defaultContainer;
                // Shapes later added to the default container get this shape's style pushed onto
                // them by OnContainerChanged.
                this.DefaultContainer.ContainerChanged += new ContainerEventHandler(OnContainerChanged);
                this.DefaultContainer.Insets = new Insets(3, 0, 3, 0);
            }
            // The new style is chained to the diagram's style, so values it does not fix come from
            // the diagram.
            this.Style = createStyle();
            this.Style.setOwnerStyle(parent.Diagram.Style, true);

            // Also a virtual call from the constructor; it reads the RoundRectangles option
            // through Diagram, which works only because myParent was assigned above.
            this.GeomFigure = createFigure();


            this.Movable = true;
            this.Resizable = true;
            this.LayoutRoot = true;
            this.Connectable = true;
            // Smallest size accepted for the shape, in drawing units.
            this.MinimumSize = new Size(40, 20);
        }

        /// <summary>
        /// No in-place editor by default; subclasses that support editing return one.
        /// </summary>
        public virtual IShapeInplace BaseShapeInplace { 
            get {
                return null;
            }
        }

        /// <summary>
        /// Default has no in-place editor at any point; overrides can pick one by the absolute
        /// point.
        /// </summary>
        public virtual IShapeInplace getShapeInplace(Point p) {
            return null;
        }

        /// <summary>
        /// No modifiers are offered by default, so modify has nothing to act on unless both are
        /// overridden.
        /// </summary>
        public virtual Modifiers PossibleModifiers { 
            get {
                return Modifiers.None;
            }
        }

        public virtual void modify(Modifiers modifiers) {
        }

        /// <summary>
        /// Parent must be read before myParent is cleared, since after that point Parent returns
        /// null and the unsubscribe would throw.
        /// </summary>
        public override void Dispose() {
            base.Dispose();
            Parent.ShapeChanged -= new ShapeChangeHandler(OnParentChanged);
            myParent = null;
            myReference = null;
            if (myLayoutItem != null) {
                myLayoutItem.Dispose();
                myLayoutItem = null;
            }
        }

        /// <summary>
        /// Read by createSelfHandles; because handles are cached, changing it after they exist only
        /// takes effect once cleanSelfHandles forces a rebuild.
        /// </summary>
        public virtual bool ContainsMoveOverHandles {
            get {
                return myContainsMoveOverHandles;
            }
            set {
                myContainsMoveOverHandles = value;
            }
        }

        /// <summary>
        /// Name of the model property edited in place; the default is the element's name property.
        /// </summary>
        protected virtual string InplacePropertyName {
            get {
                return "$name";
            }
        }

        //Z-order - 1 [PaintLayers]
        /**
        *    null if this element on base layer
        */
        public virtual IDiagramElement getPaintPredecessor() {
            // Subclasses that paint above another element return that element here.
            return null;
        }

        public virtual int getPaintLayer() {
            // Derives this shape's layer by passing the parent's layer to the int overload, so
            // nested shapes stack above their parents.
            return getPaintLayer(Parent.getPaintLayer());
        }

        /**
        *	@return the name of view map which is used to transform this element
        *           String.
        */
        public string ShapeView {
            get {
                // Fixed name of the view map used for every top shape.
                return "Top";
            }
        }

        /**
        *	@return the position type, String.
        */
        public virtual string ShapePosition {
            get {
                // Shapes placed directly on the diagram's root node use absolute coordinates;
                // shapes inside any other parent are positioned relative to that container.
                return (Parent != Diagram.RootDiagramNode) ? ("RelativeToContainer") : ("Absolute");
            }
        }

        protected virtual ShapeStyle createStyle() {
            // Default style comes from the shared style factory; override to give a subclass its
            // own defaults.
            return Elrevia.Together.DrawingSurface.Shapes.StyleFactory.Instance.createTopElementStyle();
        }

        /**
        *    Method checked before applying Round Corners Figure to the shape
        *    From Classes and usecases and Components this method returns true if 
        *    "Diagram.RoundRectangles" was enabled
        */
        protected virtual bool AllowRoundCorners {
            get {
                // False by default, so createFigure and updateFigure never produce rounded corners
                // unless a subclass opts in.
                return false;
            }
        }

        protected virtual AbstractFigure createFigure() {
            // Rounded corners need both the subclass opt-in and the diagram option; for example
            // AllowRoundCorners true with RoundRectangles off still yields a RectangleFigure.
            bool useRoundCorners = AllowRoundCorners && ViewmapUtil.getPropertyAsBool(this.Diagram.getOption("Diagram.RoundRectangles"));

            if (!useRoundCorners) {
                return createSquareCornerFigure();
            }

            // Both arc sizes use the same radius constant, giving symmetric corners.
            return createRoundCornerFigure(ViewmapUtil.ROUND_RECTANGLE_RADIUS, ViewmapUtil.ROUND_RECTANGLE_RADIUS);
        }

        /**
        *    Other parameters which define geometry is changed from algorithm should call this method
        */
        protected virtual void updateFigure() {
            // Shapes that never allow rounded corners keep the figure from construction and skip
            // the option lookup.
            if (!AllowRoundCorners) {
                return;
            }

            updateFigureCorners();            
        }

        protected virtual void updateFigureCorners() {
            // Unlike createFigure, this does not check AllowRoundCorners, so callers other than
            // updateFigure must check it themselves.
            bool useRoundCorners = ViewmapUtil.getPropertyAsBool(this.Diagram.getOption("Diagram.RoundRectangles"));

            AbstractFigure abstractFigure = this.GeomFigure;
            
            if (abstractFigure != null) {
                // Leaves the figure alone when its corner kind already matches the option;
                // replacing it would make the GeomFigure setter drop the layout item for nothing.
                if (useRoundCorners && abstractFigure.hasRoundCorners() || !useRoundCorners && !abstractFigure.hasRoundCorners()) {
                    return;
                }
            }

            // Reached when there is no figure or the corner kind differs, e.g. option on with a
            // RectangleFigure in place gives a new RoundRectFigure.
            this.GeomFigure = (useRoundCorners) ? createRoundCornerFigure(ViewmapUtil.ROUND_RECTANGLE_RADIUS, ViewmapUtil.ROUND_RECTANGLE_RADIUS) : createSquareCornerFigure();
        }

        /// <summary>
        /// Simple extension point for setting RoundRectangle Arcs Width and Height when CreatingRoundCornerFigure
        /// </summary>
        /// <param name="x">corners arc width</param>
        /// <param name="y">corners arc height</param>
        /// <returns>A RoundCornered Figure</returns>
        protected virtual AbstractFigure createRoundCornerFigure(int x, int y) {
            // Override to change the figure class or ignore the given radii.
            return new RoundRectFigure(x, y);
        }

        protected virtual AbstractFigure createSquareCornerFigure() {
            // Default figure when rounded corners are off or not allowed.
            return new RectangleFigure();
        }

        protected virtual ILayoutableShapeContainer createDefaultContainer() {
            // Stacks child shapes with LAYOUT_GAP between them and no extra container flags.
            return new SimpleLayoutableShapeContainer(this, new StackLayout(LAYOUT_GAP), LCFlags.NONE);
        }

        /// <summary>
        /// Passing traverseStyle as true makes later additions to this container inherit this
        /// shape's style, as the default container does.
        /// </summary>
        protected void addShapeContainer(ILayoutableShapeContainer container, bool traverseStyle) {
            if (traverseStyle) {
                container.ContainerChanged += new ContainerEventHandler(OnContainerChanged);
            }
            base.addShapeContainer(container);
        }

        /// <summary>
        /// Only additions matter; removals and other events are ignored.
        /// </summary>
        private void OnContainerChanged(ContainerEventType type, IShapeContainer container, IShape shape) {
            if (type != ContainerEventType.ADD) {
                return;
            }
            // Applies this shape's style to the added shape and, through the traversal, its
            // children.
            shape.traverse(StyleSetter.Instance, this, true);
        }

        /// <summary>
        /// The shape is its own node shape and, below, its own element container set.
        /// </summary>
        public INodeShape NodeShape {
            get {
                return this;
            }
        }

        public virtual IDiagramElementContainerSet ElementContainer {
            get {
                return this;
            }
        }

        public IDiagramElement Parent {
            get {
                return myParent;
            }
        }

        /// <summary>
        /// Returns the cached element when present; otherwise resolves the model parent reference
        /// to a diagram element by its unique ID, giving null if there is no reference, no parent
        /// reference or no matching element.
        /// </summary>
        public IDiagramElement ParentReferenceElement {
            get {
                IDiagramElement parentElement = myParentReferenceElement;
                if (myParentReferenceElement == null && ElementReference != null) {   
                    Reference reference = ElementReference.getParentReference();
                    if (reference != null) {
                        parentElement = Diagram.getDiagramElement(reference.getUniqueName().getID());
                        // A null lookup result is also stored, but since a null cache is retried,
                        // only found elements stay cached.
                        if (CacheParentReferenceElement) {
                            myParentReferenceElement = parentElement;
                        }
                    }
                }
                return parentElement;
            }
        }
                        
        /// <summary>
        /// False by default, so the parent element is resolved again on every call and reflects
        /// diagram changes; subclasses may trade that for caching.
        /// </summary>
        protected virtual bool CacheParentReferenceElement { 
            get {
                return false;
            }
        }

        /// <summary>
        /// Read through the parent, so it is unavailable after Dispose clears myParent.
        /// </summary>
        public IDiagramDrawing Diagram {
            get {
                return myParent.Diagram;
            }
        }

        public virtual void updateView() {
            updateFigure();
            setBackgroundColor();
            setForegroundColor();
            setGradientStyle();
            setCutView();
            setHyperlinkStyle();
            setRequirementStyle();
            // A failure in the subclass hook is only traced, so ViewChanged is still raised and
            // the shape stays usable.
            try {
                doSpecificUpdate();
            }
            catch (Exception e) {
                DebugMonitor.Trace(this, DebugMonitor.TraceCategory.ERROR, "TopShape updateView -> doSpecificUpdate()", e.ToString());
            }
            fireViewChanged();
        }

        protected virtual void setHyperlinkStyle() {
            // Any non-null value of the option turns hyperlink styling off; in that case an
            // existing HYPERLINK state is also left as it is.
            if (Diagram.getOption("NoHyperlinksToShow") != null) {
                return;
            }

            string urlString = ElementEntity.getPropertyValue("@url");
            // A URL of only whitespace counts as absent and cancels the hyperlink state.
            if (urlString != null && urlString.Trim().Length > 0) {
                this.Style.ForegroundColor = Color.Blue;
                // Fixing HYPERLINK also passes the requirement state, the same way
                // setForegroundColor passes both states along with FOREGROUND.
                this.Style.fixState(StyleStates.HYPERLINK, new string[] {StyleStates.REQUIREMENT});
            }
            else {
                this.Style.cancelState(StyleStates.HYPERLINK);
            }
        }

        protected virtual void setRequirementStyle() {
            // Any non-blank value of the requirement flag marks the element, whatever the value.
            string reqFlag = ElementEntity.getPropertyValue("@__req");
            if (reqFlag != null && reqFlag.Trim().Length > 0) {
                this.Style.ForegroundColor = Color.Green;
                this.Style.fixState(StyleStates.REQUIREMENT);
            }
            else {
                this.Style.cancelState(StyleStates.REQUIREMENT);
            }
        }

        /// <summary>
        /// No labels by default; a fresh empty collection is returned on each call.
        /// </summary>
        public virtual StringCollection getLabelCollection() {
            return new StringCollection();
        }

        protected virtual void doSpecificUpdate() {
            // for inheritence
        }

        /// <summary>
        /// Raises ViewChanged with this shape as the sender, and does nothing when there are no
        /// subscribers.
        /// </summary>
        protected void fireViewChanged() {
            if (viewChanged != null) {
                viewChanged(this);
            }
        }

        protected virtual void setBackgroundColor() {
            // A model color, when present, is fixed into the style before the gradient test below,
            // so it also decides whether that test still sees the initial back color.
            string colorString = ElementReference.getPropertyValue("background_color");
            if (colorString != null && colorString.Length != 0) {
                this.Style.BackgroundColor = ColorUtils.getColorFromString(colorString);
                this.Style.fixState(StyleStates.BACKGROUND);
            }

            //set gradient area from model
            bool gradientSet = this.ElementReference.hasProperty("grd_on");

            bool iniGradientValuesFromDiagram = ViewmapUtil.getPropertyAsBool(this.Diagram.getOption("Diagram.Element.GradientOn"));
            bool diagramHasPriority = ViewmapUtil.getPropertyAsBool(this.Diagram.getOption("Diagram.Element.GradientOptionPriority"));
            // Gradient comes from the diagram when its GradientOn option is set and either the
            // diagram takes priority or the element has no grd_on property and still shows its
            // initial back color; e.g. GradientOn true, priority false, no grd_on and an unchanged
            // background gives true.
            bool setGradient = ((iniGradientValuesFromDiagram && (diagramHasPriority || !gradientSet && this.Style.BackgroundColor.ToArgb() == ((Color)this.Style.getInitialStyleProperty(ShapeStyleProperties.BackColor)).ToArgb())));
            if (setGradient) {
                // Without a GradientArea option, or with an area value none of the cases match,
                // the current area value is kept.
                if (this.Diagram.containsOption("Diagram.Element.GradientArea")) {
                    // The option value must be a GradientArea, or the cast throws.
                    GradientArea area = (GradientArea) this.Diagram.getOption("Diagram.Element.GradientArea");
                    switch (area) {
                        case GradientArea.WHOLE_SHAPE:
                            this.BackgroundAreaValue = "WholeShape";
                            break;
                        case GradientArea.CAPTION:
                            this.BackgroundAreaValue = "Caption";
                            break;
                        case GradientArea.EVERYTHING_BUT_BACKGROUND:
                            this.BackgroundAreaValue = "CaptionAndCompartments";
                            break;
                    }
                }

                // Diagram-driven gradients never read the model's grd_area, so model values apply
                // only when the diagram does not decide.
                return;
            }

            // if nothing has been set by diagram options will be used options from model
            colorString = ElementReference.getPropertyValue("grd_area");
            // The model string is stored as given; the two constants below name the non-default
            // values it can take.
            if (colorString != null && colorString.Length != 0) {
                BackgroundAreaValue = colorString;               
            }
        }

        protected virtual void setForegroundColor() {
            // A blank or missing model color leaves the inherited foreground untouched.
            string colorString = ElementReference.getPropertyValue("foreground_color");
            if (colorString != null && colorString.Length != 0) {
                this.Style.ForegroundColor = ColorUtils.getColorFromString(colorString);
                // Fixes FOREGROUND and passes the hyperlink and requirement states along with it.
                this.Style.fixState(StyleStates.FOREGROUND, new string[] {StyleStates.HYPERLINK, StyleStates.REQUIREMENT});
            }
        }

        /// <summary>
        /// uses default Element.getStyle to setGradient
        /// </summary>
        protected virtual void setGradientStyle() {
            // Applies gradient settings to the main style; subclasses with other styles can call
            // the overload with them.
            setGradientStyle(this.Style);
        }

        protected void setGradientStyle(ShapeStyle gStyle) {
            bool iniGradientValuesFromDiagram = ViewmapUtil.getPropertyAsBool(this.Diagram.getOption("Diagram.Element.GradientOn"));
            // Only the presence of grd_on is tested, not its value, so any grd_on property turns
            // the gradient on below.
            bool gradientSet = ElementReference.hasProperty("grd_on");
            bool diagramHasPriority = ViewmapUtil.getPropertyAsBool(this.Diagram.getOption("Diagram.Element.GradientOptionPriority"));

            // Colors are compared as ARGB integers so a color built from a string matches the
            // initial color with the same value.
            int paintedColor = ((Color)gStyle.getInitialStyleProperty(ShapeStyleProperties.BackColor)).ToArgb();
            // Same test as in setBackgroundColor; when it holds, the diagram options win over
            // model gradient colors.
            bool setGradient = iniGradientValuesFromDiagram && (diagramHasPriority || (!gradientSet && gStyle.BackgroundColor.ToArgb() == paintedColor));
            // If grd_on is present the gradient is on and the model branch below is used only when
            // the diagram test fails.
            gStyle.GradientOn = gradientSet ? true : setGradient;
            if (gradientSet || setGradient) {
                bool useColorsFromMetamodel = ViewmapUtil.getPropertyAsBool(this.Diagram.getOption("Diagram.Element.UseMetaclassColors"));

                string colorString = null;
                if (setGradient) {
                    // Metaclass colors are tried first when enabled; if none are configured, or
                    // the option is off, the diagram's two gradient colors apply.
                    if (!(useColorsFromMetamodel && setMetaclassColors(gStyle))) {
                        if (this.Diagram.containsOption("Diagram.Element.GradientColorOne")) {
                            gStyle.GradientColor1 = (Color) this.Diagram.getOption("Diagram.Element.GradientColorOne");
                        }

                        if (this.Diagram.containsOption("Diagram.Element.GradientColorTwo")) {
                            gStyle.GradientColor2 = (Color) this.Diagram.getOption("Diagram.Element.GradientColorTwo");
                        }
                    }
                    // Without a GradientMode option, or with a mode none of the cases match, the
                    // style keeps its current direction.
                    if (this.Diagram.containsOption("Diagram.Element.GradientMode")) {
                        GradientMode mode = (GradientMode) this.Diagram.getOption("Diagram.Element.GradientMode");
                        switch (mode) {
                            case GradientMode.HORIZONTAL:
                                gStyle.GradientMode = System.Drawing.Drawing2D.LinearGradientMode.Horizontal;
                                break;
                            case GradientMode.VERTICAL:
                                gStyle.GradientMode = System.Drawing.Drawing2D.LinearGradientMode.Vertical;
                                break;
                        }
                    }
                } else {
                    // Model-driven gradient: colors and direction come from grd_color_one,
                    // grd_color_two and grd_mode.
                    gStyle.GradientForward = true;

                    //Check to see if grd_color_one is defined.
                    Color colorOne = System.Drawing.Color.Empty;
                    colorString = ElementReference.getPropertyValue("grd_color_one");
                    if (colorString != null && colorString.Length != 0) {
                        gStyle.GradientColor1 = colorOne = ColorUtils.getColorFromString(colorString);
                    }

                    //Check to see if grd_color_two is defined.
                    Color colorTwo = System.Drawing.Color.Empty;
                    colorString = ElementReference.getPropertyValue("grd_color_two");
                    if (colorString != null && colorString.Length != 0) {
                        colorTwo = ColorUtils.getColorFromString(colorString);
                    }

                    // When both model colors equal the initial back color, e.g. both set to that
                    // same color, the gradient is drawn in the current background color instead
                    // and GradientForward is turned off.
                    if ((colorOne.ToArgb().Equals(colorTwo.ToArgb())) && colorOne.ToArgb().Equals(paintedColor)) {
                        gStyle.GradientColor1 = gStyle.BackgroundColor;
                        gStyle.GradientColor2 = gStyle.BackgroundColor;
                        gStyle.GradientForward = false;
                    } else {
                        // Otherwise the two model colors are used as given, including any that
                        // were left undefined.
                        gStyle.GradientColor1 = colorOne;
                        gStyle.GradientColor2 = colorTwo;
                    }

                    colorString = ElementReference.getPropertyValue("grd_mode");
                    if (colorString != null && colorString.Length != 0) {
                        // Only the exact strings Horizontal and Vertical change the direction; any
                        // other value is ignored.
                        switch (colorString) {
                            case "Horizontal":
                                gStyle.GradientMode = System.Drawing.Drawing2D.LinearGradientMode.Horizontal;
                                break;
                            case "Vertical":
                                gStyle.GradientMode =System.Drawing.Drawing2D.LinearGradientMode.Vertical;
                                break;
                        }
                    }
                }
            }

            // GRADIENT is fixed whichever branch ran, including when the gradient ends up off.
            gStyle.fixState(StyleStates.GRADIENT);
        }

        /// <summary>
        /// sets metaclass colors to shapes from viewmap
        /// </summary>
        /// <param name="gStyle">the style receiving the gradient colors read from viewmap</param>
        /// <returns>true if options had been sucesfully setted with metaclass colors</returns>
        private bool setMetaclassColors(ShapeStyle gStyle) {
            // Looks up two gradient colors for this element's kind and writes them into gStyle
            // only if both are present.
            bool result = false;
            string colorOptionNameOne = "Diagram." + getRegistrationClass() + ".ColorOne";
            string colorOptionNameTwo = null;
            // Options keyed by registration class take precedence; e.g. a class registered as R
            // uses Diagram.R.ColorOne and Diagram.R.ColorTwo.
            if (this.Diagram.containsOption(colorOptionNameOne)) {
                colorOptionNameTwo = "Diagram." + getRegistrationClass() + ".ColorTwo";
                if (this.Diagram.containsOption(colorOptionNameTwo)) {
                    result = true;
                }
            } else {
                colorOptionNameOne = "Diagram." + getMetaclass() + ".ColorOne";
                if (this.Diagram.containsOption(colorOptionNameOne)) {
                    colorOptionNameTwo = "Diagram." + getMetaclass() + ".ColorTwo";
                    if (this.Diagram.containsOption(colorOptionNameTwo)) {
                        result = true;
                    }
                }
            }

            if (result) {
                // Both option values must be Color instances, or the casts throw.
                gStyle.GradientColor1 = (Color) this.Diagram.getOption(colorOptionNameOne);
                gStyle.GradientColor2 = (Color) this.Diagram.getOption(colorOptionNameTwo);
            }

            return result;
        }
        
        public const string CAPTION_BACKGROUND_AREA = "Caption";
        public const string CAPTION_AND_COMPARTMENTS_BACKGROUND_AREA = "CaptionAndCompartments";

        /// <summary>
        /// Every assignment, even of the same value, is wrapped in willChange and a STYLE change so
        /// listeners see a matching before and after pair.
        /// </summary>
        protected string BackgroundAreaValue {
            get {
                return myBackgroundArea;
            }
            set {
                willChange();
                myBackgroundArea = value;
                changed(EventCategory.STYLE);
            }
        }

        protected virtual void setCutView() {
            // A cut element is drawn at 0.4 opacity for both back and fore, and the state is
            // cancelled again once the element is no longer cut.
            bool setCutView = ElementReference.IsCut();

            if (setCutView) {
                this.Style.BackOpacity = 0.4f;
                this.Style.ForeOpacity = 0.4f;
                this.Style.fixState(StyleStates.CUT);
            } else {
                this.Style.cancelState(StyleStates.CUT);
            }
        }

        public override void putPaint(ILayerSet ls, IDrawingGraphics g, int parentLayer) {
            // Base painting comes first so the handles are drawn on top of the shape.
            base.putPaint(ls, g, parentLayer);
            // Handles are painted only when NO_SELECTION is clear in the graphics mode.
            if ((g.Mode & PaintMode.NO_SELECTION) == 0) {
                // Handles come from the cache and are put on the layer this shape itself paints
                // on.
                ArrayList selfHandles = new ArrayList();
                addSelfHandles(selfHandles);
                putHandles(selfHandles, ls, g, getPaintLayer(parentLayer));
            }
        }

        /// <summary>
        /// Selection uses the same color as resize handles.
        /// </summary>
        protected static Color SelectionColor {
            get {
                return ResizeHandle.RESIZE_HANDLE_COLOR;
            }
        }

        public override void willChange() {
            // Reports the pending change with the shape's current event category.
            fireShapeWillChange(this, ShapeEventCategory);
        }

        protected override void onChildShapeWillChange(IShape shape, int category) {
            base.onChildShapeWillChange(shape, category);
            // When the size is not user-set, a child's change may resize this shape, so the
            // pending change is passed up as well.
            if (!this.UserSize) {
                willChange();
            }
        }

        /// <summary>
        /// Sealed so that subclasses change handles through createSelfHandles; callers receive the
        /// cached handle objects, not copies.
        /// </summary>
        protected sealed override void addSelfHandles(ArrayList handles) {
            if (mySelfHandles == null) {
                mySelfHandles = createSelfHandles();
            }

            handles.AddRange(mySelfHandles);
        }

        /// <summary>
        /// Deactivates every cached handle and drops the cache; call it when anything
        /// createSelfHandles depends on changes.
        /// </summary>
        protected void cleanSelfHandles() {
            if (mySelfHandles == null) {
                return;
            }
            foreach (AbstractHandle handle in mySelfHandles) {
                handle.deactivate();
            }
            mySelfHandles = null;
        }

        /// <summary>
        /// Resize handles are typed before any link handles are added, so link handles keep their
        /// own type.
        /// </summary>
        protected virtual IList createSelfHandles() {
            ArrayList handles = new ArrayList();
            handles.AddRange(ResizeHandleKit.getHandles(this));
            foreach (AbstractHandle handle in handles) {
                handle.Type = "Resize_Element";
            }

            if (ContainsMoveOverHandles) {
                createLinkHandles(handles);
            }
            return handles;
        }

        /// <summary>
        /// Creates a link handles rigth and left from the presentaion element and inserts it to the list.
        /// </summary>
        /// <param name="selfHandles">the list to insert the handles to</param>
        protected virtual void createLinkHandles(ArrayList selfHandles) {
            // One link handle sits at the top-left and one at the bottom-right, differing in their
            // boolean argument as well.
            selfHandles.Add(new CreateLinkHandle(this, true, CreateLinkHandle.PositionAlignment.TOP_LEFT));
            selfHandles.Add(new CreateLinkHandle(this, false, CreateLinkHandle.PositionAlignment.BOT_RIGHT));
        }

        /// <summary>
        /// Tells if this element is a container of its own handles.
        /// </summary>
        /// <returns>always returns <code>true</code></returns>
        public override bool IsHandleContainer {
            // The shape owns its handles, as the handle painting and visibility code below relies
            // on.
            get {
                return true;
            }
        }

        /// <summary>
        /// For visible-rectangle and reposition requests the shape's visible handles also count, so
        /// areas they cover are included; other requests get only the base result.
        /// </summary>
        protected override ICollection getChildVisibleObjects(VisibleRequest visibleRequest, bool scanChildShapes, bool onlyOutside) {
            ArrayList result = new ArrayList();
            result.AddRange(base.getChildVisibleObjects(visibleRequest, scanChildShapes, onlyOutside));
            switch (visibleRequest) {
                case VisibleRequest.VISIBLE_RECTANGLE:
                case VisibleRequest.REPOSITION_PROPAGATION:
                    ArrayList selfHandles = new ArrayList();
                    addSelfHandles(selfHandles);
                    foreach (IHandle handle in selfHandles) {
                        if (handle.Visible) {
                            result.Add(new HandleVisibleObject(handle));
                        }
                    }
                    break;
            }
            return result;
        }

        /**
        *    Called when mouse pointer touches element without changing it's current selection.
        *    @param p mouse pointer absolute coordinates
        *    @param ctrl user pressed ctrl key to active action
        */
        public virtual void pointTouched(Point p, bool ctrl) {
        }

        /// <summary>
        /// Acts only on a real change: willChange, then handle show or hide, then a STYLE change,
        /// then SelectionChanged.
        /// </summary>
        public bool Selected {
            get {
                return mySelected;
            }
            set {
                if (mySelected != value) {
                    mySelected = value;
                    willChange();
                    OnSelected(mySelected);
                    changed(EventCategory.STYLE);
                    if (selectionChanged != null) {
                        selectionChanged(this);
                    }
                }
            }
        }

        protected virtual void OnSelected(bool selected) {
            // Selection shows and deselection hides each handle; handles are created here if they
            // do not exist yet.
            HandleOwnerEvents evt = (selected) ? (HandleOwnerEvents.SHOW) : (HandleOwnerEvents.HIDE);
            ArrayList handles = new ArrayList();
            addSelfHandles(handles);
            foreach (AbstractHandle handle in handles) {
                handle.processOwnerEvent(evt);
            }
        }

        /// <summary>
        ///  Used when selecting all Shapes on diagram (via ctrl-a and Diagram->Select All option).
        /// </summary>
        public virtual bool Selectable {
            get {
                return true;
            }
        }

        public override bool Visible {
            get {
                try {
                    // Needs the parent to be visible and an IShape; any exception while checking,
                    // such as a parent that is not an IShape, yields false.
                    return base.Visible && (Parent != null ) && ((IShape) Parent).Visible && !Hidden;
                }
                catch (Exception) {
                    return false;
                }
            }
        }

        public virtual bool Hidden {
            get {
                // A hidden ancestor hides this shape too, even when its own flag is false.
                return myHidden || Parent.Hidden;
            }
            set {
                // Compares only the own flag, so setting false under a hidden parent still updates
                // the flag while Hidden stays true.
                if (value != myHidden) {
                    myHidden = value;
                    if (myHidden) {
                        // Combines the base visibility category with the extended hidden or shown
                        // category so both kinds of listener are told.
                        updateEventCategory(EventCategory.INVISIBLE | ExtendedEventCategory.HIDDEN);
                    } else {
                        updateEventCategory(EventCategory.VISIBLE | ExtendedEventCategory.SHOWN);
                    }
                    this.changed();
                }
            }
        }

        public virtual bool Backward { //Z-order - 2 [BackwardSetter]
            get {
                return myBackward;
            }
            set {
                // Only setting true moves the node to the back of the diagram; setting false just
                // clears the flag without reordering.
                if (myBackward != value) {
                    myBackward = value;
                    if (value) {
                        Diagram.moveNodeToBack(this);
                        updateEventCategory(EventCategory.ADD_REMOVE);
                    }
                }
            }
        }

        protected virtual void OnParentChanged(ShapeEventType type, IShape shape, int category) {
            // Only CHANGE events from the parent are handled; the parent's categories are
            // translated before this shape reports its own change.
            if (type == ShapeEventType.CHANGE) {
                checkVisibilityCategories(category);
                changed();
            }
        }

        protected void checkVisibilityCategories(int category) {
            // Becoming invisible or hidden passes down unconditionally, while VISIBLE and SHOWN
            // pass down only if this shape is itself visible; e.g. a parent shown again does not
            // report this shape as shown while its own flag hides it.
            if (checkCategory(category, EventCategory.INVISIBLE)) {
                updateEventCategory(EventCategory.INVISIBLE);
            } else if (checkCategory(category, EventCategory.VISIBLE) && Visible) {
                updateEventCategory(EventCategory.VISIBLE);
            }

            if (checkCategory(category, ExtendedEventCategory.HIDDEN)) {
                updateEventCategory(ExtendedEventCategory.HIDDEN);
            } else if (checkCategory(category, ExtendedEventCategory.SHOWN) && Visible) {
                updateEventCategory(ExtendedEventCategory.SHOWN);
            }
        }

        protected override bool checkForLayoutDemand(int category) {
            // Showing or hiding a shape also requests a layout, since it alters the space it
            // takes.
            return base.checkForLayoutDemand(category)
                || checkCategory(category, ExtendedEventCategory.SHOWN | ExtendedEventCategory.HIDDEN);
        }

        public virtual bool IsBoundsPersistent {
            // True by default, so bounds are stored; subclasses with computed bounds can return
            // false.
            get {
                return true;
            }
        }

        protected Hashset DiagramElementContainers {
            get {
                if (myDiagramElementContainers == null) {
                    myDiagramElementContainers = new Hashset(3);
                }

                return myDiagramElementContainers;
            }
        }

        /**
        *    @return return all contained elements
        */
        public virtual ICollection getDiagramElements() {
            ArrayList result = new ArrayList();
            foreach (ILayoutableDiagramElementContainer container in getDiagramElementContainers()) {
                result.AddRange(container.getDiagramElements());
            }
            return result;
        }

        /**
        * 	@return array of element containers, Collection instance of ILayoutableDiagramElementContainer
        */
        public virtual ICollection getDiagramElementContainers() {
            return DiagramElementContainers;
        }

        /**
        *	if null the diagram element is not in image of this container element
        *	@param diagel Diagram Element searched in containers
        *	@return ILayoutableDiagramElementContainer which contains diagel or null if there is not one.
        */
        public virtual ILayoutableDiagramElementContainer getDiagramElementContainer(IDiagramElement diagel) {
            // Returns the first container that reports containing diagel, or null when none does.
            ILayoutableDiagramElementContainer result = null;
            foreach (ILayoutableDiagramElementContainer container in getDiagramElementContainers()) {
                if (container.contains(diagel)) {
                    result = container;
                    break;
                }
            }
            return result;
        }

        /**
        *    Set ordered state of the container which contains given element
        *    @param oneOfContainedElements element from DiagramElementContainer
        *    @param value true if the container is to be ordered
        */
        public virtual void setContainerOrdered(IDiagramElement oneOfContainedElements, bool value) {
            // for inheritance
        }

        /**
        *    adds a container to be additional contained element container
        *    assumes the container is a child of this shape
        */
        protected void registerDiagramElementContainer(ILayoutableDiagramElementContainer ldec) {
            DiagramElementContainers.Add(ldec);
        }

        protected ILayoutableDiagramElementContainer registerDiagramElementContainer(IContainerShape owner) {
            // Wraps the owner's default container.
            return registerDiagramElementContainer(owner, owner.DefaultContainer);
        }

        protected ILayoutableDiagramElementContainer registerDiagramElementContainer(IContainerShape owner, ILayoutableShapeContainer lsc) {
            // The new wrapper is both registered and returned so callers can keep a handle to it.
            ILayoutableDiagramElementContainer result = new LayoutableDiagramElementContainer(owner, lsc);
            DiagramElementContainers.Add(result);
            return result;
        }
        
        public virtual Point getChildOffset(Reference child) {
            // The offset is this shape's location for every child; subclasses may vary it per
            // child.
            return Location;
        }

        public Reference ElementReference {
            get {
                return myReference;
            }
        }

        /// <summary>
        /// Entity of the referenced model element, used for the url and requirement properties.
        /// </summary>
        public Entity ElementEntity {
            get {
                return ElementReference.getEntity();
            }
        }

        public string getMetaclass() {
            // Assumes the reference has an entity; unlike getRegistrationClass there is no null
            // check.
            return ElementReference.getEntity().getUniqueName().getMetaclass();
        }

        /**
        *    @see DiagramElementWithoutShape#getRegistrationClass() for description
        */
        public string getRegistrationClass() {
            // Null when the reference has no entity or the entity lacks the property, which makes
            // setMetaclassColors build option names from an empty class name.
            string regClass = null;
            Entity entity = ElementReference.getEntity();
            if (entity != null) {
                regClass = entity.getPropertyValue("$registrationClass");
            }

            return regClass;
        }

        public int Id {
            get {
                // The ID of the referenced model element's unique name, the same kind of key
                // ParentReferenceElement uses for lookups.
                return ElementReference.getUniqueName().getID();
            }
        }

        public Rectangle getBounds() {
            // Bounds map directly onto DisplayBox in both directions.
            return DisplayBox;
        }

        public void setBounds(Rectangle bounds) {
            DisplayBox = bounds;
        }

        public ILayoutItem LayoutItem {
            get {
                // Built on first use; replacing the figure clears it so the next access builds it
                // anew.
                if (myLayoutItem == null) {
                    myLayoutItem = new LayoutItemAdapter(this);
                }
                return myLayoutItem;
            }
        }

        public override AbstractFigure GeomFigure {
            get {
                return base.GeomFigure;
            }
            set {
                // Assigning the same figure again is ignored, which keeps the existing layout
                // item.
                if (base.GeomFigure != value) {
                    base.GeomFigure = value;
                    myLayoutItem = null;
                }
            }
        }

        AbstractFigure ILayoutFigureHolder.LayoutFigure {
            get {
                // Explicit implementation so layout code sees the base layout figure without
                // widening the class's public surface.
                return base.LayoutFigure;
            }
        }


        /// <summary>
        /// Named integer codes 0 to 4 grouped in a struct.
        /// </summary>
        public struct BoundsMode {
            public const int PAINT = 0;
            public const int DISPLAY = 1;
            public const int DISPLAY_SHADOW = 2;
            public const int DISPLAY_HANDLES = 3;
            public const int DISPLAY_ICONS = 4;
        }

        /// <summary>
        /// Lets a handle take part in visibility scans by reporting the handle's display box
        /// whatever the request or scan flag.
        /// </summary>
        private class HandleVisibleObject : DummyVisibleObject {
            private IHandle myHandle;
            public HandleVisibleObject(IHandle handle) {
                myHandle = handle;
            }

            public override Rectangle getVisibleRect(VisibleRequest visibleRequest, bool scanChildShapes) {
                return myHandle.DisplayBox;
            }
        }
    }
}
