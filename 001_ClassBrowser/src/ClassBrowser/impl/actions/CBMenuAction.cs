/*
 * Base class for the class browser's context menu entries. The constructor loads the icon and
 * label by key from the executing assembly's resources. A signed order sets both the entry's
 * position and whether a separator comes before it. Subclasses supply Invoke and may override the
 * enabled, visible and double-click queries. By default an entry is enabled for any non-null
 * element and is always visible.
 */
using System;
using Elrevia.SCI;
using System.Drawing;
using Elrevia.Together.OpenAPI3.Resources;
using System.Reflection;
using Elrevia.Together.OpenAPI3.Extensibility;

namespace ClassBrowser.impl.actions {
	/// <summary>
	/// Context menu actions must subclass to call the
	/// smallest possible number of methods to determine
	/// menu adaptiveness.
	/// </summary>
	public abstract class CBMenuAction {
		
		private int order;
		private Image icon;
		private string menuText;
		private Action<SciElement> action;
		
		protected CBMenuAction(string image, string text, int order) {
			Icon = ResourcesAccess.ResManager.AssemblyResourceProvider(Assembly.GetExecutingAssembly()).GetBitmap(image);
			MenuText = ResourcesAccess.ResManager.AssemblyResourceProvider(Assembly.GetExecutingAssembly()).GetString(text);
			Order = order;
		}

		public abstract void Invoke(SciElement context);

		public string MenuText {
			get { return menuText; }
			private set { menuText = value;	}
		}

		public Image Icon {
			get { return icon; }
			private set { icon = value; }
		}

		/// <summary>
		/// A negative order such as -40 gives Order 40 and RequiresSeparatorBefore true, while zero
		/// counts as having no separator.
		/// </summary>
		public int Order {
			get {
				if (order >= 0)
					return order;
				return -order;
			}
			private set {
				order = value;
			}
		}

		public bool RequiresSeparatorBefore {
			get { return order < 0; }
		}

		public virtual bool IsEnabled(SciElement context) {
			return !(context == null);
		}

		public virtual bool IsVisible(SciElement context) {
			return true;
		}

		public virtual bool IsDoubleClick() {
			return false;
		}	

		public virtual bool IsShiftDoubleClick() {
			return false;
		}
	}
}
