/*
 * Chooses the bracket kind for a child entity from an ordered list of rules. Rules are added
 * during setup as a metaclass name, as a custom Condition, or as ready-made GetChildBracketLogic
 * objects. Each is wrapped so it returns its bracket kind on a match and null otherwise.
 * getChildBracketMetaObject asks them in insertion order and returns the first non-null answer, so
 * earlier rules take precedence over later ones for the same entity.
 */
using Elrevia.Together.OpenAPI3.Model.Elements;
using Elrevia.Together.UMLDiagrams20.DiagramInteraction.Layout.Vertical.Input;
using System;
using System.Collections;
using int32 = System.Int32;

namespace Elrevia.Together.UMLDiagrams20.DiagramInteraction.Layout.Model
{
	internal abstract class BracketMetaObject_Ruled : BracketMetaObject_Adapter
	{
		/// <summary>
		/// Uses the one outer space for both top and bottom.
		/// </summary>
		internal BracketMetaObject_Ruled( int32 verticalInSpace, int32 verticalOutSpace, bool needsOffsetRight )
			: this( verticalInSpace, verticalOutSpace, verticalOutSpace, needsOffsetRight )
		{
		}

		internal BracketMetaObject_Ruled( int32 verticalInSpace,
											int32 verticalTopOutSpace,
											int32 verticalBottomOutSpace,
											bool needsOffsetRight )
			: base(verticalInSpace, verticalTopOutSpace, verticalBottomOutSpace, needsOffsetRight)
		{
		}

        /// <summary>
        /// Holds GetChildBracketLogic entries in the order they were added; the 4 is only the
        /// starting capacity.
        /// </summary>
        private readonly ArrayList myGetChildBracketLogics = new ArrayList(4);

		#region Public methods: LMBracketMetaObject

        public override BracketMetaObject getChildBracketMetaObject(Entity entity)
        {
            // First match wins: if a metaclass rule and a broader condition both match, the one
            // added first decides; with no rules or no match the result is null.
            foreach (GetChildBracketLogic rule in myGetChildBracketLogics)
            {
                var bracketMetaObject = rule.getChildBracketMetaObject(entity);
                if (bracketMetaObject != null)
                {
                    return bracketMetaObject;
                }
            }
            return null;
        }

		#endregion Public methods: LMBracketMetaObject

        #region Init Rules

		internal void addMetaclass( string metaclass, BracketMetaObject bracketMetaObject )
		{
			var rule = new Rule( metaclass, bracketMetaObject );
			addGetChildBracketLogic( new GetChildBracketLogicImpl( rule ) );
		}

		internal void addCondition( Condition condition, BracketMetaObject bracketMetaObject )
		{
			var rule = new Rule( condition, bracketMetaObject );
			addGetChildBracketLogic( new GetChildBracketLogicImpl( rule ) );
		}

		/// <summary>
		/// Appends the collection's items in its enumeration order, after any rules already
		/// present; every item must be a GetChildBracketLogic or the cast in the foreach of
		/// getChildBracketMetaObject throws.
		/// </summary>
		internal void addGetChildBracketLogics( ICollection getChildBracketLogics )
		{
			myGetChildBracketLogics.AddRange( getChildBracketLogics );
		}

		internal void addGetChildBracketLogic( GetChildBracketLogic getChildBracketLogic )
		{
			myGetChildBracketLogics.Add( getChildBracketLogic );
		}
		#endregion Init Rules

		internal class Rule
		{
			/// <summary>
			/// A metaclass name becomes a MetaclassCondition, so both constructors end up holding a
			/// Condition.
			/// </summary>
			internal Rule( String metaclass, BracketMetaObject bracketMetaObject )
				: this( new MetaclassCondition( metaclass), bracketMetaObject )
			{
			}

			internal Rule( Condition condition, BracketMetaObject bracketMetaObject )
			{
				myCondition = condition;
				myBracketMetaObject = bracketMetaObject;
			}

			internal BracketMetaObject getBracketMetaObject()
			{
				return myBracketMetaObject;
			}

			internal Condition getCondition()
			{
				return myCondition;
			}

			private readonly Condition myCondition;
			private readonly BracketMetaObject myBracketMetaObject;
		}

        internal interface Condition
        {
            bool matches(Entity entity);
        }

        internal class MetaclassCondition : Condition {

            internal MetaclassCondition( string metaclass )
            {
                myMetaclass = metaclass;
            }

            /// <summary>
            /// Matches by exact, case-sensitive string equality between the stored name and the
            /// metaclass of the entity's unique name.
            /// </summary>
            public bool matches(Entity entity) {
                return myMetaclass.Equals(entity.getUniqueName().getMetaclass());
            }

            private readonly string myMetaclass;
        }

        internal interface GetChildBracketLogic
        {
            BracketMetaObject getChildBracketMetaObject(Entity entity);
        }

        internal class GetChildBracketLogicImpl : GetChildBracketLogic
        {
            internal GetChildBracketLogicImpl(string metaclass, BracketMetaObject bracketMetaObject)
                : this(new Rule(metaclass, bracketMetaObject))
            {
            }

            internal GetChildBracketLogicImpl(Rule rule)
            {
                myRule = rule;
            }
            public BracketMetaObject getChildBracketMetaObject(Entity entity)
            {
                // Returns null rather than throwing on a mismatch, which lets the rule list fall
                // through to the next entry.
                if (!myRule.getCondition().matches(entity))
                {
                    return null;
                }
                return myRule.getBracketMetaObject();
            }

            private readonly Rule myRule;
        }
	}
}
