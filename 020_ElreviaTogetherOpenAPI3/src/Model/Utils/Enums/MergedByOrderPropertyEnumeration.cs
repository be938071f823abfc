namespace Elrevia.Together.OpenAPI3.Model.Utils.Enums
{
    using Elrevia.Together.OpenAPI3.Model.Elements;
    using Elrevia.Together.OpenAPI3.Model.Enums;
    using System.Collections;

    /// <summary>
    /// merges 2 or more property enumerations into one using following algorithm.
    /// First of all items from the main enumeration are iterated,
    /// if no such item found, pre and post enumerations will be processed
    /// in order to there final item order.
    /// </summary>
    /// <date>12/9/2003</date>
    internal class MergedByOrderPropertyEnumeration : StubPropertyEnumerationAdapter
	{
		/// <summary>
		/// The pre enumeration state
		/// </summary>
		private const int PRE=1;
		/// <summary>
		/// The main enumeration state
		/// </summary>
		private const int MAIN=2;
		/// <summary>
		/// The post enumeration state
		/// </summary>
		private const int POST=3;

		/// <summary>
		/// Constructs a new merged instance of PropertyEnumeration.
		/// The main enumeration will be enumerated. The objects from the pre or
		/// post enumerations will be inserted at head and tile accordingly.
		/// So there will not be any properties in one enumerations with name equals
		/// to the name of any property in another enumeration. This can be treated
		/// as a shorthand for
		/// <br>
		/// <code>
		/// createMerged(new PropertyEnumeration [] {pre, main, post});
		/// </code>
		/// </summary>
		/// <param name="pre">the enumerations to be merged at first in order</param>
		/// <param name="main">the main enumerations</param>
		/// <param name="post">the enumerations to be merged at last in order</param>
		internal MergedByOrderPropertyEnumeration(PropertyEnumeration pre, 
			PropertyEnumeration main, PropertyEnumeration post)
		{
			myPre  = pre;
			myMain = main;
			myPost = post;
			// PRE is set before advance, so the first element is pre-read and its name recorded.
			myCurrentEnum = myPre;
			myState = PRE;
			advance();
		}
		
		/// <summary>
		/// Until this method returns <code>false</code> next element will never return null
		/// </summary>
		/// <returns><code>true</code> if next element will return non <code>null</code> element</returns>
		public override bool hasMoreElements()
		{
			return myCurrent != null;			
		}

		/// <summary>
		/// Elements are enumerated from not <code>null</code> enumerations until null is reached.
		/// </summary>
		/// <returns>the next non <code>null</code> element or <code>null</code>, if all elements are enumerated</returns>
		public override object nextElement()
		{
			try
			{
				return myCurrent;
			}
			finally 
			{
				advance();
			}
		}
		
		/// <summary>
		/// Until this method returns <code>false</code> method next will never return null
		/// </summary>
		/// <returns><code>true</code> if next element will return non <code>null</code> element</returns>
		/// <date>12/19/2003</date>
		public override Property next () 
		{
			return (Property) nextElement();
		}

		/// <summary>
		/// Resets the underlying enumerations and prepares this enumeration to process.
		/// </summary>
		public override void Reset() 
		{ 
			// The screened-name table is not cleared here, so after a reset pre names are added
			// again to a table that still holds them.
			myPre.Reset();
			myMain.Reset();
			myPost.Reset();
			myState = PRE;
			myCurrent = null;
			myCurrentEnum = myPre;
			advance();
		}

		/// <summary>
		/// Moves forward to next element
		/// </summary>
		private void advance()
		{
			if(myCurrentEnum == null)
			{
				return;
			}
			// Once post is used up, myCurrent becomes null and stays null; switchState never moves
			// on from POST.
			if(myState == POST && !myCurrentEnum.hasMoreElements())
			{
				myCurrent = null;
				return;
			}
			if(myCurrentEnum.hasMoreElements())
			{
				myCurrent =  myCurrentEnum.next();
				string currentName = myCurrent.getName();
				if(myState == PRE)
				{
					// Hashtable.Add throws on a duplicate key, so two properties with the same
					// name in pre fail here.
					myScreenedPropertyNames.Add(currentName, currentName);
					return;
				}
				else if(myScreenedPropertyNames[currentName] != null)
				{
					// A main or post property whose name appeared in pre is skipped. Duplicates
					// inside main or post, or between main and post, are kept. Each skip recurses
					// one level.
					advance();
					return;
				}
			}
			else
			{
				switchState();
				advance();
			}
		}

		/// <summary>
		/// switches the iterator to the next state in follwing order:
		/// {pre, main,post}
		/// or to null if the last state {post} has alreade finished
		/// enumeration
		/// </summary>
		private void switchState()
		{
			// The state stops at POST, so the default case is never reached from PRE, MAIN or
			// POST.
			if(myState < POST)
			{
				myState ++;
			}
			switch(myState)
			{
				case PRE: 
				{
					myCurrentEnum = myPre;
					break;
				}
				case MAIN: 
				{
					myCurrentEnum = myMain;
					break;
				}
				case POST: 
				{
					myCurrentEnum = myPost;
					break;
				}
				default: 
				{
					myCurrentEnum = null;
					break;
				}
			}
		}

		/// <summary>
		/// pre enumeration
		/// </summary>
		private PropertyEnumeration myPre;
		/// <summary>
		/// main enumeration
		/// </summary>
		private PropertyEnumeration myMain;
		/// <summary>
		/// post enumeration
		/// </summary>
		private PropertyEnumeration myPost;

		/// <summary>
		/// current enumeration
		/// </summary>
		private PropertyEnumeration myCurrentEnum;
		/// <summary>
		/// current element
		/// </summary>
		private Property myCurrent;
		/// <summary>
		/// current state
		/// </summary>
		private int myState;
		/// <summary>
		/// Names of the elements which has already been proceeded
		/// </summary>
		private Hashtable myScreenedPropertyNames= new Hashtable();
	}
}
