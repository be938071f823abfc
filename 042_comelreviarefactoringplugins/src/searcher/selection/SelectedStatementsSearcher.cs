/*
 * Finds which statements of a code block a text selection covers, together with the member,
 * routine, block and class around them, for statement-level refactorings. advanced_search works
 * directly from the scope tree: it widens from the object at the selection start to a block that
 * covers the selection end, collects the block's overlapping statements and widens the selection
 * to their bounds. search instead finds the class through EditorSearcher and walks it with the
 * nested Visitor. The Visitor reports its result by throwing a StopException that carries either
 * the statement list or an error message. Either call fills the fields that the properties expose,
 * so those properties are meaningful only after a call succeeds.
 */
using com.elrevia.refactoring.plugins.util.sci;
using com.elrevia.refactoring.plugins.util.sci.collections;
using com.elrevia.refactoring.plugins.searcher.editor;
using Elrevia.SCI;

namespace com.elrevia.refactoring.plugins.searcher.selection
{
	public class SelectedStatementsSearcher
	{
		private class XBadSelectionException : BadSelectionException
		{
			internal XBadSelectionException() : base(com.elrevia.refactoring.service.I18n.getInstance().loadString("SelectedStatementsSearcher.InvalidSelection"))
			{
			}
			
			internal XBadSelectionException(string msg) : base(msg)
			{
			}
		}

		private SciElement containingElement;
		private SciClass cls;
		private SciCodeBlock containingBlock;
		/// <summary>
		/// Created once per instance; advanced_search appends to this list, while search replaces
		/// it with the list the visitor found.
		/// </summary>
		private BaseList<SciObject> objects = new BaseList<SciObject>();
		private SciRoutine lastProcessedRoutine;

		/// <summary>
		/// Returns found class of members of which are affected by performing action
		/// on this selection
		/// </summary>
		virtual public Elrevia.SCI.SciClass ContainingClass
		{
			get
			{
				return cls;
			}
			
		}
		/// <summary>
		/// Returns found element (always member) in which this selection is placed
		/// </summary>
		virtual public Elrevia.SCI.SciElement ContainingElement
		{
			get
			{
				return containingElement;
			}
			
		}
		virtual public Elrevia.SCI.SciRoutine ContainingRoutine
		{
			get
			{
	            return lastProcessedRoutine;
			}			
		}

        virtual public com.elrevia.refactoring.plugins.util.sci.collections.BaseList<SciObject> Objects
        {
            get
            {
                return objects;
            }

        }

		/// <summary>
		/// Returns found code block in which this selection is placed
		/// </summary>
		virtual public Elrevia.SCI.SciCodeBlock ContainingBlock
		{
			get
			{
				return containingBlock;
			}
			
		}

		/// <summary>
		/// advanced_search starts these at the raw selection and widens them to the first and last
		/// collected statement; search does not set them.
		/// </summary>
		private int newSelStart, newSelEnd;
		
		virtual public int SelectionStart
		{
			get
			{
				return newSelStart;
			}
		}
		virtual public int SelectionEnd
		{
			get
			{
				return newSelEnd;
			}
		}

		//findind routine and a code block in it
		virtual public void advanced_search(SciFile file, int selStart, int selEnd)
		{
			newSelStart = selStart;
			newSelEnd = selEnd;
			if (file == null)
			{
				throw new XBadSelectionException(com.elrevia.refactoring.service.I18n.getInstance().loadString("SelectedStatementsSearcher.NonProjectFile"));
			}
			SciObject startObj = file.ObjectAtPosition(selStart);
			if (startObj == null)
			{
				throw new XBadSelectionException();
			}
			// A scope object is used itself; any other object contributes the scope that contains
			// it.
			SciScope selScope = (startObj is SciScope) ? (SciScope) startObj : startObj.ContainingScope;
			if (!(selScope is SciCodeBlock || selScope is SciStatement))
			{
				throw new XBadSelectionException();
			}
			// Widens outward until the scope's end reaches selEnd. Leaving the block and statement
			// scopes on the way means the selection spans more than one block.
			while ((selScope is SciCodeBlock || selScope is SciStatement) && selScope.Positions.EndOffset < selEnd)
			{
				selScope = selScope.ContainingScope;
			}
			if (!(selScope is SciCodeBlock || selScope is SciStatement))
			{
				throw new XBadSelectionException(com.elrevia.refactoring.service.I18n.getInstance().loadString("SelectedStatementsSearcher.crossBlock"));
			}
			// From a statement scope, climbs to the nearest enclosing code block.
			while (!(selScope is SciCodeBlock))
			{
				selScope = selScope.ContainingScope;
			}
			SciCodeBlock cb = (SciCodeBlock)selScope;
			SciObject owner = cb.Owner;
			// Blocks owned by statements, such as a loop body, are passed over until a block owned
			// by an element is reached. A scope that is not a block gives a null owner, so the
			// climb continues.
			while (!(owner is SciElement))
			{
				selScope = selScope.ContainingScope;
				owner = selScope is SciCodeBlock ? ((SciCodeBlock)selScope).Owner : null;
			}
			// A routine body outside its declaration (Delphi's implementation section) stands for its member.
			containingElement = owner is SciMemberDefinition ? ((SciMemberDefinition)owner).Member : (SciElement)owner;
			lastProcessedRoutine = (containingElement is SciRoutine) ? (SciRoutine)containingElement : null;
			containingBlock = cb;
			// find a class: a member's own (a Delphi routine body lies in the unit's implementation,
			// outside its class), else the scope the block lies in
			selScope = containingElement is SciMember ? ((SciMember)containingElement).ContainingClass : (SciScope)cb;
			// A class part ends the climb at once through its CorrespondingClass, which the cast
			// below then treats as the class.
			while (!(selScope is SciClass))
			{
				if (selScope is SciClassPart)
				{
					selScope = ((SciClassPart)selScope).CorrespondingClass;
					break;
				}
				selScope = selScope.ContainingScope;
			}
			cls = (SciClass) selScope;
			
			foreach (SciStatement stm in cb.Statements)
			{
				SciStatement stmt = stm;
				SciTextPositions pos = stmt.Positions;
				// Both bounds are inclusive, so touching counts: a statement at 10..20 is taken
				// for a selection 20..30.
				if (pos.StartOffset <= selEnd && pos.EndOffset >= selStart)
				{
					switch (stmt.Kind)
					{
						case SciStatementKind.IF:
							SciIfStatement ifStmt = (SciIfStatement) stmt;
							// If the selection lies wholly inside the then or else branch, that
							// branch replaces the if; otherwise the whole if is kept.
							stmt = ifStmt.ThenStatement;
							if (!isInside(stmt, selStart, selEnd))
							{
								stmt = ifStmt.ElseStatement;
								if (!isInside(stmt, selStart, selEnd))
								{
									stmt = ifStmt;
								}
							}
							break;
						case SciStatementKind.CASE:
						case SciStatementKind.DEFAULT:
							// A case or default label is replaced by the statement that owns the
							// block.
							stmt = (SciStatement)cb.Owner;
							break;
					}
					objects.add(stmt);
				}
			}
			// When no statement overlaps, the selection sits inside a block owned by a statement,
			// and that statement is then used whole.
			if (objects.Empty && cb.Owner is SciStatement)
			{
				objects.add(cb.Owner);
			}
			if (!objects.Empty)
			{
				// Widens the reported selection to whole statements: statements at 10..20 and
				// 22..40 under a selection 15..25 give 10..40.
				newSelStart = objects[0].Positions.StartOffset;
				newSelEnd = objects[objects.size() - 1].Positions.EndOffset;
			}
			else
			{
				throw new XBadSelectionException(com.elrevia.refactoring.service.I18n.getInstance().loadString("SelectedStatementsSearcher.NoStatesments"));
			}
		}

		private bool isInside(SciObject obj, int start, int end)
		{
			if (obj != null)
			{
				SciTextPositions pos = obj.Positions;
				return pos.StartOffset <= start && pos.EndOffset >= end;
			}
			return false;
		}

		virtual public void search(SciFile file, int selStart, int selEnd)
		{
			if (selStart == selEnd)
			{
				throw new XBadSelectionException(com.elrevia.refactoring.service.I18n.getInstance().loadString("SelectedStatementsSearcher.EmptySelection"));
			}
			if (file == null)
			{
				throw new XBadSelectionException(com.elrevia.refactoring.service.I18n.getInstance().loadString("SelectedStatementsSearcher.NonProjectFile"));
			}
			cls = EditorSearcher.Instance.findClass(file, selStart, selEnd);
			if (cls == null)
			{
				throw new XBadSelectionException();
			}
			// The visitor returns its result only by throwing StopException. If the walk finishes
			// without one, or the cargo is null, objects stays as it was and the emptiness check
			// below rejects it.
			Visitor visitor = new Visitor(this, selStart, selEnd);
			try
			{
				visitor.processClass(cls);
			}
			catch (SequentialVisitor.StopException e)
			{
				object cargo = e.Cargo;
				if (cargo is BaseList<SciObject>)
				{
					objects = (BaseList<SciObject>) cargo;
					// add comments
					objects = CommentProcessor.addComments(objects, file, selStart, selEnd);
					// The visitor's context fields were last set by the routine entered before the
					// exception, so they describe the routine that holds the found statements.
					containingElement = visitor.lastProcessedElement;
					containingBlock = visitor.lastProcessedCodeBlock;
					lastProcessedRoutine = visitor.lastProcessedRoutine;
				}
				else if (cargo is string)
				{
					throw new XBadSelectionException((string) cargo);
				}
			}
			if (objects.Empty)
			{
				throw new XBadSelectionException(com.elrevia.refactoring.service.I18n.getInstance().loadString("SelectedStatementsSearcher.NoStatesments"));
			}
		}
		
		/// <summary>
		/// Walks a class in order and stops as soon as the selection is resolved. It records the
		/// element, routine and body of each routine it enters so the searcher can read them after
		/// the stop.
		/// </summary>
		private class Visitor : SequentialVisitor
		{
			public SelectedStatementsSearcher Enclosing_Instance
			{
				get
				{
					return enclosingInstance;
				}
				
			}
			internal SciElement lastProcessedElement;
			private SelectedStatementsSearcher enclosingInstance;
			int selStart, selEnd;
			internal SciCodeBlock lastProcessedCodeBlock;
			internal SciRoutine lastProcessedRoutine;
			
			internal Visitor(SelectedStatementsSearcher enclosingInstance, int selStart, int selEnd)
			{
				this.enclosingInstance = enclosingInstance;
				this.selStart = selStart;
				this.selEnd = selEnd;
			}
			
			public override void  processCodeBlock(SciCodeBlock cb)
			{
				if (cb == null)
				{
					return;
				}
				int cbStart = getSafeStart(cb), cbEnd = getSafeEnd(cb);
				// A block boundary strictly inside the selection means the selection straddles
				// that boundary: a block at 50..100 with a selection 40..60 fails here.
				if ((selStart < cbStart && cbStart < selEnd) || (selStart < cbEnd && cbEnd < selEnd))
					// selection goes inside this code block - crossing error
				{
					throw new SequentialVisitor.StopException(com.elrevia.refactoring.service.I18n.getInstance().loadString("SelectedStatementsSearcher.crossBlock"));
				}
				else if (selEnd < cbStart || cbEnd < selEnd)
				// selection does not affect this code block - returning
				{
					return ;
				}
				BaseList<SciObject> newObjects = null;
				// Objects are scanned in text order; any that end before selStart are skipped.
				foreach (SciObject stmt in cb.Objects)
				{
					int stmtStart = getSafeStart(stmt), stmtEnd = getSafeEnd(stmt);
					if (stmtEnd >= selStart)
					{
						// The first object that starts past selEnd ends the scan. Collected
						// objects are returned; if none were collected, the stop carries null
						// cargo.
						if (stmtStart > selEnd)
						{
							if (newObjects == null)
							{
								throw new SequentialVisitor.StopException();
							}
							else
							{
								throw new SequentialVisitor.StopException(newObjects);
							}
						}
						else if (selStart < stmtStart && selEnd < stmtEnd || (stmtStart < selStart && stmtEnd < selEnd))
						// selection goes inside or crossing the statement - crossing error
						{
							throw new SequentialVisitor.StopException(com.elrevia.refactoring.service.I18n.getInstance().loadString("SelectedStatementsSearcher.crossStatement"));
						}
						else if (selStart <= stmtStart && stmtEnd <= selEnd)
						// the statement should be affected
						{
							if (newObjects == null)
							{
								newObjects = new BaseList<SciObject>();
							}
							// Fully covered objects accumulate. A statement of a kind that
							// checkStatement refuses aborts the whole search.
							if (stmt is SciStatement)
							{
								checkStatement((SciStatement) stmt);
							}
							newObjects.add(stmt);
						}
						else
						{
							// process internal code block
							base.processCodeBlock(cb);
						}
					}
				}
				// The selection reaches past the block's last object, so whatever was collected is
				// returned.
				if (newObjects != null)
				{
					throw new SequentialVisitor.StopException(newObjects);
				}
			}
			
			private int getSafeStart(SciObject obj)
			{
                return obj.Positions.StartOffset;
			}

		    private int getSafeEnd(SciObject obj)
			{
                // End offsets come from the language helper for the object rather than straight
                // from Positions.
                return LanguageHelperAccess.getLanguageHelper(obj).getSafeEnd(obj);
			}
			/// <summary>
			/// Checks whether this statement type is safe for refactoring.
			/// Throws StopException with appropriate message if it is not.
			/// </summary>
			/// <param name="stmt"/>
			private void  checkStatement(SciStatement stmt)
			{
				// Case and default labels, break and return are each rejected with their own
				// message.
				switch (stmt.Kind)
				{
					case SciStatementKind.CASE:
						throw new SequentialVisitor.StopException(com.elrevia.refactoring.service.I18n.getInstance().loadString("SelectedStatementsSearcher.CASE"));
					case SciStatementKind.DEFAULT:
						throw new SequentialVisitor.StopException(com.elrevia.refactoring.service.I18n.getInstance().loadString("SelectedStatementsSearcher.DEFAULT"));
					case SciStatementKind.BREAK:
						throw new SequentialVisitor.StopException(com.elrevia.refactoring.service.I18n.getInstance().loadString("SelectedStatementsSearcher.BREAK"));
					case SciStatementKind.RETURN:
						throw new SequentialVisitor.StopException(com.elrevia.refactoring.service.I18n.getInstance().loadString("SelectedStatementsSearcher.RETURN"));
				}
			}
			
			public override void  processOper(SciMethod opr)
			{
				// Recorded before descending, so a stop inside the body reports this method and
				// its body.
				lastProcessedElement = opr;
				lastProcessedRoutine = opr;
				lastProcessedCodeBlock = opr.Body;
				base.processOper(opr);
			}

			public override void  processInitializer(SciInitializer initializer)
			{
				lastProcessedElement = initializer;
				lastProcessedRoutine = initializer;
				lastProcessedCodeBlock = initializer.Body;
				base.processInitializer(initializer);
			}
			
			protected internal override void  processAccessor(SciAccessor accessor)
			{
				// For an accessor the element is its containing member, while the routine and
				// block are the accessor's own.
				lastProcessedElement = accessor.ContainingMember;
				lastProcessedRoutine = accessor;
				lastProcessedCodeBlock = accessor.Body;
				base.processAccessor(accessor);
			}
		}
	}
}
