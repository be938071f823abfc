namespace Elrevia.Together.XMIExchange.updaters
{
	/// <summary>This class is a base class for XMIElementUpdater components.</summary>
	public abstract class XMIElementUpdaterBase : Elrevia.Together.XMIExchange.Registry.IXMIElementUpdater
	{
		/// <summary>The XMIElements to update and their parents registered with addElement method.</summary>
		private System.Collections.ArrayList myXMIElements;

		/// <summary>This method does the update work.</summary>
		/// <param name="element">The element to be updated.</param>
		/// <param name="parent">The parent of the updated element.</param>
		public abstract void update(Elrevia.Together.XMIExchange.elements.XMIElement element, Elrevia.Together.XMIExchange.elements.XMIElement parent);

		/// <summary>Returns the priority of the updater as a String.</summary>
		public virtual System.String getPriority()
		{
			return "0";
		}

		/// <summary> Returns the count of registered elements in updater to 
		/// updating.</summary>
		public virtual int ElementsCount
		{
			get
			{
				// Returns 0 before the first addElement and after updateElements has run.
				return (myXMIElements == null) ? 0 : myXMIElements.Count;
			}
		}


		/// <summary> Adds element and its parent to the set of the registered
		/// for updating elements.</summary>
		/// <param name="parent">The parent of the element to be updated.</param>
		/// <param name="element">The element to be updated.</param>
		public virtual void addElement(Elrevia.Together.XMIExchange.elements.XMIElement parent, Elrevia.Together.XMIExchange.elements.XMIElement element)
		{
			if (myXMIElements == null)
			{
				myXMIElements = new System.Collections.ArrayList(10);
			}
			// Stored as element then parent, the reverse of the parameter order. updateElements
			// reads them back in this order.
			myXMIElements.Add(new object[]{element, parent});
		}

		/// <summary>Does the update work for all elements registered with addElement.</summary>
		public virtual void updateElements()
		{
			if (myXMIElements == null)
			{
				return;
			}
			System.Collections.IEnumerator iter = myXMIElements.GetEnumerator();
			while (iter.MoveNext())
			{
				try
				{
					// Progress advances before update, so an element that fails still counts as a
					// step.
					Elrevia.Together.XMIExchange.util.XMIProgressIndicator.getProgress().setProgress
						(null, Elrevia.Together.XMIExchange.util.XMIProgressIndicator.getProgress().getCurStepCount() + 1);
					System.Object[] elements = (System.Object[])iter.Current;
					Elrevia.Together.XMIExchange.elements.XMIElement element = (Elrevia.Together.XMIExchange.elements.XMIElement)elements[0];
					Elrevia.Together.XMIExchange.elements.XMIElement parent = (Elrevia.Together.XMIExchange.elements.XMIElement)elements[1];
					update(element, parent);
				}
				catch (Elrevia.Together.XMIExchange.util.XMIException e)
				{
					Elrevia.Together.XMIExchange.util.Diagnostic.printError(e);
				}
				catch (Elrevia.Together.XMIExchange.util.CancelException e)
				{
					throw e;
				}
				catch (System.Exception e)
				{
					Elrevia.Together.XMIExchange.util.Diagnostic.printError
						(new Elrevia.Together.XMIExchange.util.XMIException("xmi.import.error.unknown1", e.Message + "it is unrealy"));
				}
			}
			// Clearing the list ensures each addElement leads to at most one update.
			myXMIElements = null;
		}
	}
}
