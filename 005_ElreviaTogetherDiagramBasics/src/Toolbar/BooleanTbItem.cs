/*
 * Base for toolbar drop-downs whose entries are checkable boolean options bound to a diagram's
 * designer configuration. The configuration is resolved once at construction. The drop-down is
 * built on the first UIControl access, where the subclass's initCombo fills it through
 * createMenuItem. Each click writes the item's new checked state back and saves the configuration.
 */
using System;
using System.Windows.Forms;

using Elrevia.Together.Diagram.Basics.Diagram;
using Elrevia.Together.OpenAPI3.Config;
using Elrevia.Together.OpenAPI3.Model.Elements;
using Elrevia.Together.OpenAPI3.Resources;

namespace Elrevia.Together.Diagram.Basics.Toolbar
{
	public abstract class BooleanTbItem : IDiagramToolbarItem
	{
		private ComboSplitButton myCombo;
		private IDesignerConfig myConfig;

		public BooleanTbItem(ReferenceCollection refColl)
		{
			myConfig = Toolbar.ConfigUtil.GetConfigLevel(refColl);
		}

		public ToolStripItem UIControl
		{
			get
			{
				if (myCombo == null)
				{
					myCombo = new ComboSplitButton(true);
					// Runs after myCombo is assigned, because subclasses reach the button through
					// Combo.
					initCombo();
				}
				return myCombo;
			}
		}
		protected abstract void initCombo();

		protected BooleanOptionMenuButton createMenuItem(string optionName, IResProvider resProvider)
		{
			// The value is cast straight to bool, so the option must exist and hold a boolean.
			object val = ConfigUtil.GetConfigOptionValue(myConfig, optionName);
			var result = new BooleanOptionMenuButton(optionName, resProvider.GetString(optionName), (bool) val);
			// Added after the toggle handler that BooleanOptionMenuButton's constructor attaches,
			// so itemClick already reads the flipped state.
			result.Click += new EventHandler(itemClick);
			return result;
		}
		
		private void itemClick(object sender, System.EventArgs e)
		{
			var mi = (BooleanOptionMenuButton)sender;
			ConfigUtil.SetConfigOptionValue(myConfig, mi.Name, mi.Value);
		}
	
		protected ComboSplitButton Combo
		{
			get
			{
				return myCombo;
			}
		}

		protected IDesignerConfig Config
		{
			get
			{
				return myConfig;
			}
		}

		protected IResProvider getConfigAssemblyProvider()
		{
			return ResourcesAccess.ResManager.AssemblyResourceProvider(myConfig.GetType().Assembly);
		}
	}
}
