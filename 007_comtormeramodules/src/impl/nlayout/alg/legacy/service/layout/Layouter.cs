/*
 * Declares a layouter that works on untyped lists of nodes and links.
 */
using System.Collections;

namespace com.tormera.modules.impl.nlayout.alg.legacy.service.layout
{
	public interface Layouter
	{
		void doLayout(ArrayList nodesArray, ArrayList linksArray);
	}
}
