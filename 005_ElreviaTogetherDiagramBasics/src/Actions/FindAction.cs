/*
 * Runs a text search on a diagram. It reads the find state, an integer option set and the search
 * text from the context's "$findstate", "$findoptions" and "$texttofind" parameters, then passes
 * them to FindState.find.
 */
using System;

using Elrevia.Together.Diagram.Basics.Diagram.Find;

using Elrevia.Together.OpenAPI3.Actions;

using Elrevia.Together.OpenAPI3.Actions.Utils;



namespace Elrevia.Together.Diagram.Basics.Actions

{

	internal class FindAction : BaseDiagramAction

	{	

		public FindAction(AbstractAction.ActionInitializer initializer) : base(initializer)

		{

		}



		public override bool Apply(IActionContext context)

		{

			FindState state = context.GetParameter("$findstate") as FindState;

			int options = (int) context.GetParameter ("$findoptions");

			String textToFind = context.GetParameter ("$texttofind") as String;



			state.find(textToFind, options);



			return true;

		}

	}

}
