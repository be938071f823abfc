/*
 * Walks every element offered by a GraphElementProcessor and applies its action only to the
 * elements that pass its condition.
 */
using System.Collections; using System.Collections.Generic; using System.Text; namespace com.tormera.modules.impl.nlayout.graph
{
	/// <summary>
	/// Title: User.
	/// Description Abstraction of every user of {@link GraphElement GraphElement}s,
	/// </summary>
	public abstract class User
	{
	    public static void process(GraphElementProcessor graphElementProcessor)
		  {
			  if(graphElementProcessor == null)
			  {
				  return;
			  }
			  IEnumerator elements = graphElementProcessor.elements();
			  if(elements != null)
			  {
				  while(elements.MoveNext())
				  {
					  // Each element is cast to GraphElement, so an item of any other type throws.
					  com.tormera.modules.nlayout.graph.GraphElement element = (com.tormera.modules.nlayout.graph.GraphElement)elements.Current;
					  if(graphElementProcessor.checkCondition(element))
					  {
						  // The condition is checked one element at a time, immediately before
						  // that element's action runs.
						  graphElementProcessor.doAction(element);
					  }
				  }
			  }
		  }
	}
}
