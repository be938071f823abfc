/*
 * Toolbar drop-down, titled from the "MemberFilters" resource, with six checkable options that
 * toggle the display of attributes, operations, properties, property accessors, members and
 * non-public members.
 */
using Elrevia.Together.Diagram.Basics.Diagram;
using Elrevia.Together.OpenAPI3.Config;
using Elrevia.Together.OpenAPI3.Model.Elements;

namespace Elrevia.Together.Diagram.Basics.Toolbar
{
	public class MemberFilterTbItemFactory : IDiagramToolbarItemFactory
	{
		public IDiagramToolbarItem creteToolbarItem(IDiagramDrawing diagram)
		{
			return new MemberFilterTbItem(diagram.DiagramReference);
		}
	}

	internal class MemberFilterTbItem : BooleanTbItem
	{
		public MemberFilterTbItem(ReferenceCollection refColl) : base(refColl) {}

		protected override void initCombo()
		{
			var res = getConfigAssemblyProvider();
			Combo.Text = res.GetString("MemberFilters");
			// Each option name serves as both the configuration key and the resource key for its
			// label; its stored value must be a bool.
			Combo.addItem(createMenuItem("ViewManag.ShowAttributes", res));
			Combo.addItem(createMenuItem("ViewManag.ShowOperations", res));
			Combo.addItem(createMenuItem("ViewManag.ShowProperties", res));
			Combo.addItem(createMenuItem("ViewManag.ShowPropertyAccessors", res));
			Combo.addItem(createMenuItem("ViewManag.ShowMembers", res));
			Combo.addItem(createMenuItem("ViewManag.ShowNonPublicMembers", res));
		}
	}
}
