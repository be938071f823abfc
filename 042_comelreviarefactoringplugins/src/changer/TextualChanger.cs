using System.Collections;
using Elrevia.SCI;
using com.elrevia.refactoring.plugins.util.sci;

namespace com.elrevia.refactoring.plugins.changer
{
	/// <summary>
	/// Collects text edits of routine bodies, field initializers, implements lists and
	/// constraints, one BaseChanges per element edited, and applies them all in commit. The
	/// positions returned are those the edited text will have after commit.
	/// </summary>
	public class TextualChanger
	{
		/// <summary>
		/// Edited element to its BaseChanges, in the order the elements were first edited.
		/// </summary>
		private IDictionary changes = new Hashtable();
		private ArrayList order = new ArrayList();

		/// <summary>
		/// Replaces obj, which lies in the body of a routine, with newText.
		/// </summary>
		public virtual SciTextPositions changeTextInBody(SciObject obj, string newText)
		{
			BaseChanges body = getBodyChanges(obj);
			return body == null ? SciTextPositions.NULL : body.addChange(obj, newText);
		}

		/// <summary>
		/// Replaces the text at pos, in the body of the routine holding obj, with newText.
		/// </summary>
		public virtual SciTextPositions changeTextInBody(SciObject obj, SciTextPositions pos, string newText)
		{
			BaseChanges body = getBodyChanges(obj);
			return body == null ? SciTextPositions.NULL : body.addChange(pos, newText);
		}

		/// <summary>
		/// Inserts text before or after anchor, which lies in the body of a routine.
		/// </summary>
		public virtual SciTextPositions insertTextInBody(SciObject anchor, string text, bool before)
		{
			BaseChanges body = getBodyChanges(anchor);
			return body == null ? SciTextPositions.NULL : body.addInsert(anchor, text, before);
		}

		/// <summary>
		/// Inserts text at the file offset pos of body; of several high-priority inserts at one
		/// body only the first is kept, and it goes before the others at the same place.
		/// </summary>
		public virtual SciTextPositions insertTextInBody(SciCodeBlock body, int pos, string text, bool highPriority)
		{
			BaseChanges changes = getBodyChanges(body);
			return changes == null ? SciTextPositions.NULL : changes.addInsert(pos, text, highPriority);
		}

		public virtual SciTextPositions changeTextInFieldInitializer(SciReference refer, string newText, SciField field)
		{
			BaseChanges changes = (BaseChanges)this.changes[field];
			if (changes == null)
				changes = register(field, new InitializerChanges(field));
			return changes.addChange(refer, newText);
		}

		public virtual SciTextPositions changeTextInImplementsList(SciReference refer, string newText, SciMember member)
		{
			BaseChanges changes = (BaseChanges)this.changes[member];
			if (changes == null)
				changes = register(member, new ImplementsListChanges(member));
			return changes.addChange(refer, newText);
		}

		public virtual SciTextPositions changeTextInConstraint(SciReference refer, string newText, SciTemplate owner)
		{
			BaseChanges changes = (BaseChanges)this.changes[owner];
			if (changes == null)
				changes = register(owner, new ConstraintChanges(owner));
			return changes.addChange(refer, newText);
		}

		/// <summary>
		/// Applies the collected edits and forgets them.
		/// </summary>
		public virtual void commit()
		{
			foreach (object key in order)
				((BaseChanges)changes[key]).performChanges();
			changes.Clear();
			order.Clear();
		}

		/// <summary>
		/// The body changes of the routine holding obj (obj may be the body itself); null when
		/// obj lies in no routine.
		/// </summary>
		private BaseChanges getBodyChanges(SciObject obj)
		{
			SciRoutine routine = SciTools.getTopLevelOwner(obj) as SciRoutine;
			if (routine == null)
			{
				com.elrevia.refactoring.api.Logger.getLogger().severe("No routine holds " + com.elrevia.refactoring.plugins.diagnostic.SciDiagnostic.toString(obj));
				return null;
			}
			BaseChanges body = (BaseChanges)changes[routine];
			if (body == null)
				body = register(routine, new BodyChanges(routine));
			return body;
		}

		private BaseChanges register(object key, BaseChanges baseChanges)
		{
			changes[key] = baseChanges;
			order.Add(key);
			return baseChanges;
		}
	}
}
