using System.Collections;
using Elrevia.Together.OpenAPI3.Actions;
using Elrevia.Together.OpenAPI3.Actions.Menu;

namespace Elrevia.Together.Actions.Menu
{
	/// <summary>
	/// This class actually builds the Menu and invokes the actions.
	/// After having being built it becomes immutable (so, no modifications 
	/// allowed after it has been built)
	/// </summary>
	internal class ActionMenu : IActionMenu
	{
		public ActionMenu()
		{
		}

		public int Count 
		{
			get { return myItems.Count; }
		}

		public IActionMenuItem this[int nIndex] 
		{ 
			get { return (myItems[nIndex] as IActionMenuItem);
			}
		}

		internal void Add(IActionMenuItem item)
		{
			myItems.Add(item);
		}
		private  ArrayList myItems=new ArrayList();

	}
}
