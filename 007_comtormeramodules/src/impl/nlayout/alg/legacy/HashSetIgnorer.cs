/*
 * Decides whether a pair of elements is a conflict to skip by looking the pair up in a set of
 * Conflict objects, filled by addConflict and emptied by clear.
 */
namespace com.tormera.modules.impl.nlayout.alg.legacy
{
	using HashSet = Diagram.Layout.Util.HashSet;
	using Element = com.tormera.modules.impl.nlayout.alg.legacy.geometry.Element;
	
	public sealed class HashSetIgnorer : com.tormera.modules.impl.nlayout.alg.legacy.geometry.ConflictIgnorer
	{
		private HashSet myConflicts = new HashSet();
		private Conflict myConflict = new Conflict();
		
		public bool ignoreConflict(Element e1, Element e2)
		{
			// A single Conflict is reused as the lookup key, so whether a pair matches depends on
			// how Conflict defines equality and hashing.
			myConflict.setElements(e1, e2);
			return myConflicts.Contains(myConflict);
		}
		
		public void clear()
		{
			myConflicts.Clear();
		}
		public void addConflict(Conflict conflict)
		{
			myConflicts.Add(conflict);
		}
	}
}
