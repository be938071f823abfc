/*
 * Wraps a toolbox item from the diagram action framework so that the IDE palette can show and run
 * it. It keeps the source item and its pane, and takes the display name and action id at
 * construction. Execute builds a toolbox action context from the active diagram and runs the
 * registered action as an undoable step. Visibility combines a local flag, the action's visibility
 * constraints and the IDE palette state.
 */
using System;
using Elrevia.Studio.Interop;
using Elrevia.Studio.ToolsAPI;
using System.Drawing.Design;
using System.Runtime.Serialization;
using System.Drawing;

using Elrevia.Together.OpenAPI3.Actions;
using Elrevia.Together.OpenAPI3.Actions.ToolBox;
using Elrevia.Together.InternalAPI.Util;

using Elrevia.Together.OpenAPI3.Diagram;
using Elrevia.Together.OpenAPI3.Model.Elements;


namespace Elrevia.Studio.Together.Impl.Toolbox {
	[Serializable]
	public class QUAVABEXToolboxItem : ToolboxItem, IElreviaToolItem
	{
		
		private string _helpName;
		private IToolboxPane _pane;
		private IToolboxItem _item;
		public String ActionID;
		private String _name;
		private bool _visible=true;
		public QUAVABEXToolboxItem(IToolboxItem item,IToolboxPane pane) {
			_pane=pane;
			_item = item;
			this._name = item.Text;
			ActionID = item.Action.Id;
		}

		protected QUAVABEXToolboxItem(SerializationInfo info, StreamingContext context) {}


		protected override void Serialize(SerializationInfo info, StreamingContext context)
		{}

		protected override void Deserialize(SerializationInfo info, StreamingContext context)
		{}
		#region Elrevia.Studio.Interop.IElreviaToolItem Members
		public bool DrawLargeBitmap(IntPtr hdc)
		{			
			return false;
		}

		public byte[] Serialize()
		{			
			return null;
		}

		/// <summary>
		/// Uses the pane's diagram name with spaces turned into dots, then "_" and the action id:
		/// diagram "Class Diagram" with id "add" gives "Class.Diagram_add". If reading the diagram
		/// throws, the prefix is empty and the result is "_add".
		/// </summary>
		public string IDString{
			get {
				string pr = "";
				try {
					pr = _pane.Diagram.Replace(' ','.');
				} catch {}
				return pr+"_"+_item.Action.Id;
			}
		}

		string Elrevia.Studio.Interop.IElreviaToolItem.AssemblyName
		{
			get
			{
				return this.ToString();
			}
		}

		string Elrevia.Studio.Interop.IElreviaToolItem.TypeName
		{
			get
			{
				return this.TypeName.ToString();
			}
		}		

		public string HelpName
		{
			get
			{
				return _helpName;
			}
			set
			{
				_helpName = value;
			}
		}


		public bool SetCursor()
		{			
			return false;
		}

		public void Execute()
		{
			IActionContext context = makeContext(true);
			// CanApply is asked of the wrapped item's action, but the action that runs is looked
			// up in the registry by ActionID.
			if(context!=null && _item.Action.CanApply(context)) { 
				IAction a = ActionsAccess.ActionRegistry.GetAction(ActionID);
				ActionsUtil.ExecuteUndoableAction(a,context);
			}
		}

		/// <summary>
		/// Returns null when no diagram is active. Otherwise the context carries the diagram, its
		/// registration class and, when withSubject is set, the diagram reference as $subject.
		/// </summary>
		private IActionContext makeContext(bool withSubject) {
			IDiagram diagram = DiagramManagerAccess.Manager.ActiveDiagram;
			IActionContext result=null;	
			if(diagram!=null) {
				result = ActionsAccess.ContextCreator.CreateContext(ActionUseArea.TOOLBOX,false);
				ActionsAccess.ContextCreator.AddContextParameter(result,"$diagramRegistrationClass",diagram.DiagramReference.getMetaInfo().TheRegistrationClass);
				ActionsAccess.ContextCreator.AddContextParameter(result,"$diagram",diagram.DiagramReference);
				if(withSubject) { //select argument
					System.Collections.Hashtable contextParameters=new System.Collections.Hashtable();						
					contextParameters["$subject"]=diagram.DiagramReference;
					ActionsAccess.ContextCreator.AddContextParameters(result,contextParameters);
				}				
			}
			return result;
		}

		private bool isWorthShowing() {
			IActionContext context=makeContext(true);
			if(context==null)
				return true;
			return ActionsAccess.ActionRegistry.CheckVisibilityConstraints(_item.Action,context);
		}

		public bool Visible
		{
			get
			{
				IOTAPaletteServices pal = ((IInteropHostApplication)InteropHostApplication.HostApplication).OTAPaletteServices;
				IToolboxManager manager = ActionsAccess.ToolboxManager;	
				// The checks run left to right and stop at the first false, so a cleared flag
				// skips building a context. The item also needs the palette state
				// sDiagramDesignerActive and its pane among the selected panes.
				return _visible && isWorthShowing() && pal!=null && pal.ContainsPaletteState("sDiagramDesignerActive") && manager.SelectedPanes!=null && manager.SelectedPanes.Contains(_pane);				
			}
			set
			{
				_visible = value;
			}
		}

		public string Name
		{
			get
			{
				return _name;
			}
			set
			{
				_name = value;
			}
		}

		public string Category
		{
			get
			{
				return _pane.Caption;
			}
		}

		public bool DrawSmallBitmap(IntPtr hdc)
		{
			if( this._item.Image != null )
			{
				Graphics graphics = Graphics.FromHdc(hdc);
				graphics.DrawImage(this._item.Image, 0, 0);
			}
			// Reports true even when the item has no image and nothing is drawn.
			return true;
		}
		#endregion
	}
}
