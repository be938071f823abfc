/*
 * Toolbar drop-down, titled from the "NodeFilters" resource, with eight checkable options that
 * toggle the display of classes, interfaces, enums, delegates, structs, packages, notes and
 * shortcuts on the diagram.
 */
using Elrevia.Together.Diagram.Basics.Diagram;
using Elrevia.Together.OpenAPI3.Config;
using Elrevia.Together.OpenAPI3.Model.Elements;

namespace Elrevia.Together.Diagram.Basics.Toolbar
{
	public class NodeFilterTbItemFactory : IDiagramToolbarItemFactory
	{
		public IDiagramToolbarItem creteToolbarItem(IDiagramDrawing diagram)
		{
			return new NodeFilterTbItem(diagram.DiagramReference);
		}
	}

	internal class NodeFilterTbItem : BooleanTbItem
	{
		public NodeFilterTbItem(ReferenceCollection refColl) : base(refColl) {}

		protected override void initCombo()
		{
			var res = getConfigAssemblyProvider();
			Combo.Text = res.GetString("NodeFilters");
			// Each option name serves as both the configuration key and the resource key for its
			// label; its stored value must be a bool, or createMenuItem's cast fails.
			Combo.addItem(createMenuItem("ViewManag.ShowClasses", res));
			Combo.addItem(createMenuItem("ViewManag.ShowInterfaces", res));
			Combo.addItem(createMenuItem("ViewManag.ShowEnums", res));
			Combo.addItem(createMenuItem("ViewManag.ShowDelegates", res));
			Combo.addItem(createMenuItem("ViewManag.ShowStructs", res));
			Combo.addItem(createMenuItem("ViewManag.ShowPackages", res));
			Combo.addItem(createMenuItem("ViewManag.ShowNotes", res));
			Combo.addItem(createMenuItem("ViewManag.ShowShortcuts", res));
		}
	}
}
