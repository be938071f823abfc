/*
 * Displays a sequence-diagram message as a link, with a small circle at its start and an end arrow
 * chosen by the messageSort property. Each updateView recreates three labels (display text,
 * sequence number and stereotype) and their inplace editors before the base update runs.
 * getShapeInplace hit-tests those labels to pick an editor, and getLabelPosition keeps all three
 * at position 0. The nested providers give MessageViewmap's satellite viewmaps the same display
 * and stereotype text that the labels show.
 */
using System;
using System.Drawing;

using Elrevia.Together.Diagram.Basics.Diagram;
using Elrevia.Together.Diagram.Basics.Diagram.Shapes;
using Elrevia.Together.Diagram.Basics.Diagram.ShapeInplace;

using Elrevia.Together.DrawingSurface;
using Elrevia.Together.DrawingSurface.Shapes;
using Elrevia.Together.DrawingSurface.Shapes.Link;
using Elrevia.Together.DrawingSurface.Shapes.Node;

using Elrevia.Together.OpenAPI3.Model.Elements;

using Elrevia.Together.UMLDiagrams20.DiagramInteraction.Shapes.LinkDecor;


namespace Elrevia.Together.UMLDiagrams20.DiagramInteraction.Shapes
{
 
 /// <summary>
  /// Copied from MessageShape but some aditional properties was added.
	///</summary>
	public class MessageShape20 : DiagramLinkShape 
	{

    /// <summary>
    /// Label keys passed to attachLabel; getLabelPosition matches on them.
    /// </summary>
    private const string SEQ_NUM_1 = "1_seg_num";
		private const string STEREO_2 = "2_stereo";
		private const string LABEL_3 = "3_label";
	
    /// <summary>
    /// Set only by attachLabels and replaced on each updateView.
    /// </summary>
    private  Elrevia.Together.DrawingSurface.Shapes.Node.INodeShape
                   mySequenceNumberLabel;
    private  Elrevia.Together.DrawingSurface.Shapes.Node.INodeShape
                   myStereotypeLabel;
		private  Elrevia.Together.DrawingSurface.Shapes.Node.INodeShape	
                   myLabelLabel;

		private IShapeInplace mySequenceNumberInplace;
    private IShapeInplace myStereotypeInplace;
		private IShapeInplace myLabelInplace;
    

    /// <summary>
    /// Last messageSort seen; it starts as "", so the first update with any other value, null
    /// included, raises event category 3.
    /// </summary>
    private string cachedSort = "";

    public class LabelSatellitePropertyProvider : Elrevia.Together.Diagram.Basics.Diagram.ISatellitePropertyProvider
    {
      private static ISatellitePropertyProvider ourInstance;

      private LabelSatellitePropertyProvider()
      {
      }

      public string GetValue(
			  Elrevia.Together.Diagram.Basics.Diagram.IDiagramElement diagel,
			  string propertyName
          )
      {
        return MessageLinkInplaceHelper.Instance.GetDisplayString(diagel.ElementEntity);
      }

      public static Elrevia.Together.Diagram.Basics.Diagram.ISatellitePropertyProvider Instance
      {
        get
        {
          // Created on first access and reused afterwards.
          if(ourInstance==null)
          {
             ourInstance = new LabelSatellitePropertyProvider();
          }
          return ourInstance;
        }
      }
    }

    /// <summary>
    /// Supplies the message's stereotype string for the "call_stereotype" satellite; propertyName
    /// is ignored.
    /// </summary>
    public class StereotypeSatellitePropertyProvider : Elrevia.Together.Diagram.Basics.Diagram.ISatellitePropertyProvider
    {
      private static ISatellitePropertyProvider ourInstance;

      private StereotypeSatellitePropertyProvider()
      {
      }

      public string GetValue(
			  Elrevia.Together.Diagram.Basics.Diagram.IDiagramElement diagel,
			  string propertyName
          )
      {
        return MessageLinkInplaceHelper.Instance.GetStereotypeString(diagel.ElementEntity);
      }

      public static Elrevia.Together.Diagram.Basics.Diagram.ISatellitePropertyProvider Instance
      {
        get
        {
          if(ourInstance==null)
          {
             ourInstance = new StereotypeSatellitePropertyProvider();
          }
          return ourInstance;
        }
      }
    }

    public  MessageShape20(
        Elrevia.Together.OpenAPI3.Model.Elements.Reference reference, 
        Elrevia.Together.Diagram.Basics.Diagram.IDiagramElement parent, 
        Elrevia.Together.Diagram.Basics.Diagram.IDiagramElement source, 
        Elrevia.Together.Diagram.Basics.Diagram.IDiagramElement dest) 
      : base (reference, parent, source, dest)
		{

      // if this is not done then shape is drawn over messages but messages remain unselectable:(
      PaintLayerShift += 10;
		}
		

    #region overriden methods
    ///
    /// Overrides base getShapeInplace()
    /// Finds the inplace for the shape at the given point.
    ///
    public override IShapeInplace getShapeInplace(Point p)
    {
        // The order sets priority where labels overlap: display label, then sequence number, then
        // stereotype. The first two are dereferenced without a null check, so updateView must have
        // run first.
        if (myLabelLabel.containsPoint(p.X,p.Y,VisibleRequest.SelectHandleContains))
          return myLabelInplace;
        else if (mySequenceNumberLabel.containsPoint(p.X,p.Y,VisibleRequest.SelectHandleContains))
          return mySequenceNumberInplace;
        else if ((null != myStereotypeLabel) && myStereotypeLabel.containsPoint(p.X,p.Y,VisibleRequest.SelectHandleContains))
          return myStereotypeInplace;
        else return null;
    }

    ///
    /// Overrides Base BaseShapeInplace();
    /// Returns the label shape where the base property value is stored
    ///
    public override IShapeInplace BaseShapeInplace
    {
      get{return myLabelInplace;}
    }

    ///
    /// Overrides base Level
    /// Sets this level to be slightly above Links
    ///
    public override int Level
    {
      get {return 10;}
    }

    ///
    /// Overrides base updateView()
    /// Attaches labels
    ///
    public override void updateView(){
        // Labels and editors are rebuilt before the base update, so the base update works with the
        // current ones.
        attachLabels();
        base.updateView();
    }
    #endregion



		#region overriden methods

		protected override void updateStyle()
		{

      // The start decoration is replaced with a radius-2 circle on every update.
      LinkStyle.StartDecoration = new CircleDecor(2.0f);

      string ssSort  = ElementEntity.getPropertyValue("messageSort");
			// Only "synchCall" gets the filled black arrow; any other sort, or none, gets
			// AsynchroDecor.
			if ( "synchCall".Equals(ssSort) )
			{
        LinkStyle.EndDecoration = new SolidBlackArrowDecor(); 
			} 
			else
			{
        LinkStyle.EndDecoration = new AsynchroDecor(); 
			} 


      ssSort  = ElementEntity.getPropertyValue("messageSort");

		  // Raises event category 3 only when the sort has changed since the last call.
		  if ( cachedSort != ssSort ) 
		  {
			  cachedSort = ssSort;
        updateEventCategory(3);
      }


    }


    /// <summary>
    /// Prceseses the labels for this link.
    /// </summary>
    protected void attachLabels()
    {

      // New editors are made on every call. The display label edits through MessageLinkInplace's
      // parser, while the other two bind directly to call_cachedSequenceNumber and
      // call_stereotype.
      myLabelLabel = attachLabel( LABEL_3 , MessageLinkInplaceHelper.Instance.GetDisplayString(ElementEntity), (ITextShape)null );
      myLabelInplace = new MessageLinkInplace(this, myLabelLabel);

      string cachedSeqNum = ElementEntity.getPropertyValue("call_cachedSequenceNumber");

    
      mySequenceNumberLabel = attachLabel( SEQ_NUM_1, cachedSeqNum, (ITextShape)null);
      mySequenceNumberInplace = new PropertyShapeInplace(this , mySequenceNumberLabel , 
                                    "call_cachedSequenceNumber");

      string stereotype = MessageLinkInplaceHelper.Instance.GetStereotypeString(ElementEntity);
      myStereotypeLabel = attachLabel( STEREO_2 , stereotype, (ITextShape)null);
      myStereotypeInplace = new PropertyShapeInplace(this , myStereotypeLabel , 
                                    "call_stereotype");

    }
    #endregion
    /** 
		*	Returns the correct position for the label shape displaying the propertyName 
    *   parameter.
		*	It overrides inherited method to disallow
		*   change of position of the method name during the resize process
		* */
		protected override int getLabelPosition(string propertyName)
		{
			// All three message labels stay at position 0; other properties use the base position.
			switch(propertyName)
      {
        case SEQ_NUM_1: 
        case STEREO_2 : 
        case  LABEL_3 : 
          return 0;
      }

			return base.getLabelPosition(propertyName);
		}
	 }
}
