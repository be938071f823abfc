/*
 * Toolbar drop-down for choosing a diagram's detail level. It holds one OptionButton per
 * DiagramDetail value, each labelled from core resources, and the button text shows the stored
 * level. Choosing an entry stores its enum value under "Diagram.DetailLevel" in the diagram's
 * configuration and saves it.
 */
using System;

using Elrevia.Together.Diagram.Basics.Diagram;
using Elrevia.Together.OpenAPI3.Config;
using Elrevia.Together.OpenAPI3.Model.Elements;
using Elrevia.Together.OpenAPI3.Resources;

namespace Elrevia.Together.Diagram.Basics.Toolbar
{
	public class DetailLevelTbItemFactory : IDiagramToolbarItemFactory
	{
		/// <summary>
		/// Each call builds a new item bound to the diagram's reference collection.
		/// </summary>
		public IDiagramToolbarItem creteToolbarItem(IDiagramDrawing diagram)
		{
			return new DetailLevelTbItem(diagram.DiagramReference);
		}
	}

	internal class DetailLevelTbItem : IDiagramToolbarItem
	{
		private ComboSplitButton myCombo;
		private IDesignerConfig myConfig;

		public DetailLevelTbItem(ReferenceCollection refColl)
		{
			myConfig = ConfigUtil.GetConfigLevel(refColl);
		}

		public System.Windows.Forms.ToolStripItem UIControl
		{
			get
			{
				if (myCombo == null)
				{
					// Not check style, so the split button's own handler also copies the chosen
					// name onto the button text.
					myCombo = new ComboSplitButton(false);
					var detailLevel = getDetailLevel();
					var enumType = typeof(DiagramDetail);
					var vals = Enum.GetValues(enumType);
					var res = ResourcesAccess.ResManager.CoreResourceProvider();
					foreach (DiagramDetail dl in vals)
					{
						// The resource key is the enum's full type name, a dot and the value name,
						// ending in ".DiagramDetail.Medium" for Medium.
						var name = res.GetString(enumType.FullName + "." + dl.ToString());
						var btn = new OptionButton(dl, name);
						myCombo.addItem(btn);
						btn.Click += new EventHandler(itemClick);

						if (detailLevel == dl)
						{
							myCombo.Text = name;
						}
					}
				}
				return myCombo;
			}
		}

		private void itemClick(object sender, System.EventArgs e)
		{
			OptionButton mi = (OptionButton)sender;
			ConfigUtil.SetConfigOptionValue(myConfig, "Diagram.DetailLevel", mi.Value);
		}

		private DiagramDetail getDetailLevel()
		{
			object val = ConfigUtil.GetConfigOptionValue(myConfig, "Diagram.DetailLevel");
			// A missing option, or a value of another type such as a boxed int or a string, falls
			// back to Medium.
			return (val == null || !(val is DiagramDetail)) ? DiagramDetail.Medium : (DiagramDetail)val;
		}
	}
}
