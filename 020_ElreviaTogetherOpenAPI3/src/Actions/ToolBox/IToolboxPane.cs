namespace Elrevia.Together.OpenAPI3.Actions.ToolBox {
	/// <summary>
	/// The interface for the Toolbox Pane.
	/// </summary>
	
	public interface IToolboxPane {
		/// <summary>
		/// Returns the diagram this toolbox belongs to.
		/// </summary>
		string Diagram {
			// Gets the diagram name this pane belongs to.
			get;
		}
		
		/// <summary>
		/// Returns the caption for the toolbox pane.
		/// </summary>
		string Caption {
			// Gets the text shown as the pane header.
			get;
		}
		
		/// <summary>
		/// Returns the language important for this particular toolbox pane
		/// PaneItems.
		/// </summary>
		string Language {
			// Gets the language the pane's items are filtered for.
			get;
		}
		
		/// <summary>
		/// Returns the Toolbox items of this pane as an array.
		/// </summary>
		IToolboxItem [] ToolboxItems {
			// Gets the items of the pane in display order.
			get;
		}
		
		/// <summary>
		/// Resets a pane and bring it back to its initial state.
		/// </summary>
		void Reset();
	}
}
