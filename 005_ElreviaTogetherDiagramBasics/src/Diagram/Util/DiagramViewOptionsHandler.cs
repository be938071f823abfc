namespace Elrevia.Together.Diagram.Basics.Diagram.Util
{
	using Elrevia.Together.DrawingSurface;
	using Elrevia.Together.OpenAPI3.Model.Utils;
	using Elrevia.Together.OpenAPI3.Model.Elements;
	using Elrevia.Together.OpenAPI3.Config;

	/// <summary>
	/// The option handler implementation handles the diagram view options.
	/// @version $Revision: 1.1 $
	/// </summary>
	public class DiagramViewOptionsHandler: IDiagramViewHandler, IDiagramOptionHandler
	{
		/// <summary>
		/// Config option for saving / reading the zoom factor in a diagram.
		/// </summary>
		public const System.String ZOOM_FACTOR_OPTION = @"DiagramView.ZoomFactor";

		/// <summary>
		/// Kept as the concrete type so the view handler overload is reachable from inside the
		/// class.
		/// </summary>
		private static DiagramViewOptionsHandler myInstance;

		/// <summary>
		/// Gets an instance of DiagramViewOptionsHandler.
		/// </summary>
		/// <returns>
		/// an instance of DiagramViewOptionsHandler.
		/// </returns>
		public static IDiagramOptionHandler Instance
		{
			get
			{
				if(myInstance == null)
				{
					myInstance = new DiagramViewOptionsHandler ();
				}
				return myInstance;
			}
		}

		/// <summary>
		/// Constructor of DiagramViewOptionsHandler.
		/// </summary>
		private DiagramViewOptionsHandler ()
		{
		}

		/// <summary>
		/// Handle open option specified in the diagram.
		/// </summary>
		/// <param name="diagram">the diagram.</param>
		public void handle(IDiagramDrawing diagram)
		{
			// A diagram with no open view has no zoom to restore, so nothing happens.
			IDiagramView view = DiagramDrawingManagerAccess.Manager.getDiagramView(diagram.DiagramReference);
			if (view != null) 
			{
				this.handle(view, DiagramState.Open);
			}
		}

		public void handle(IDiagramView diagramView, DiagramState state) 
		{	
			try 
			{
				// Zoom is stored per diagram, keyed by the diagram's UIN; without a config there
				// is nowhere to read or save.
				IDesignerConfig config = Elrevia.Together.OpenAPI3.Config.TogetherConfigManagerAccess.Instance.GetConfigForDiagram(diagramView.Diagram.DiagramReference.getUniqueName().getUin());
				if ( config == null ) {
					return ;
				}
			
				IDesignerConfigItem optionItem = config.Items[ZOOM_FACTOR_OPTION];

				if (DiagramState.Open == state)
				{
					if (optionItem != null) 
					{
						// Assumes the stored item holds a float; a wrong type throws and is logged
						// below.
						diagramView.ZoomFactor = (float) optionItem.Value;
					}

				} 
				else if (DiagramState.Close == state) 
				{
					// Saving is the default; a project that includes diagram configs turns it off,
					// and any lookup failure leaves it on.
					bool save = true;
					try 
					{
						Entity project = ModelSearchHelper.FindParentByMetaclass(diagramView.Diagram.DiagramReference, new System.String[]{"Project"});
						IDesignerConfig projectConfig = Elrevia.Together.OpenAPI3.Config.TogetherConfigManagerAccess.Instance.GetConfigForProject(project.getPropertyValue("$name"));
						if ( projectConfig != null ) {
							IDesignerConfigItem item = projectConfig.Items["General.IncludeDiagramConfigs"];
							if ( item != null) {
								save = !((bool) item.Value);
							}
						}
					}
					catch (System.Exception err) {
						Elrevia.Together.InternalAPI.Diagnostics.GlobalLog.Instance.TraceException("DiagramBasics", this, err);
					}

					if (save) 
					{
						// A missing item is created only for a zoom other than 1.0, so a default
						// zoom adds no entry.
						if (optionItem == null) 
						{
							// Only save non default values
							if ( diagramView.ZoomFactor != (float) 1.0) 
								config.CreateItem(ZOOM_FACTOR_OPTION, typeof(float), diagramView.ZoomFactor, @"Diagram");
						} 
						else 
						{
							optionItem.Value = diagramView.ZoomFactor;
						}

						//This option is important enough to justify saving the config immediately.
						//It is actually saved when the diagram is closed and the diagram might
						//be closed by the time the Workspace is saved.
						config.Save();
					}
				}
			} 
			catch ( System.Exception err) 
			{
				// Errors are logged and swallowed so opening or closing a diagram is never aborted
				// by zoom handling.
				Elrevia.Together.InternalAPI.Diagnostics.GlobalLog.Instance.TraceException("DiagramBasics", this, err);
			}
		}
	}
}
