/*
 * A selection context for the model tree that serves as its own ISelection and keeps the selected
 * element ids in one field. EnableSelection and DisableSelection do nothing.
 */
using Elrevia.Together.OpenAPI3.Selection;
using Elrevia.Together.OpenAPI3.Model.Enums;
using Elrevia.Together.OpenAPI3.Notify;

namespace Elrevia.Together.ModelView {
	/// <summary>
	/// Selection context of the model tree.
	/// </summary>
	internal class TreeSelectionContext:AbstractSelectionContext,ISelection {
		
		#region Private fields
		
		private IIdCollection mySelected=new IdCollection( new System.Collections.ArrayList() );
		
		#endregion Private fields

		#region Constructors

		/// <summary>
		/// Initializes an empty selection context
		/// </summary>
		internal TreeSelectionContext() {
		}
		
		#endregion Constructors
		
		#region Overriden methods
		
		public override ISelection Selection {
			get { return this; }
		}
		
		public override void EnableSelection() {
		}
		
		public override void DisableSelection() {
		}
		
		#endregion Overriden methods
		
		#region Selection functionality
		
		
		/// <summary>
		/// Each read returns a new IdCollection built from the stored one, and SetSelectedIds
		/// stores a new one built from its argument.
		/// </summary>
		public IIdCollection SelectedElementIds { 
			get { 
				return new IdCollection(mySelected);
			}
		}
		
		internal void SetSelectedIds(IIdCollection selected) {
			mySelected=new IdCollection(selected);
		}
		

		#endregion Selection functionality
	}
	
}
