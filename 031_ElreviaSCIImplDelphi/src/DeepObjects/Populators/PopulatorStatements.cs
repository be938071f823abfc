/*
 * Turns parse-tree statement nodes into SciStatement objects and appends them to a list supplied
 * by the caller. OnStatementNode takes one node at a time. It hands the node to the node helper,
 * together with the Delphi statement factory and the shared creation context. Any exception is
 * swallowed, so a node that fails to convert is skipped without interrupting the caller.
 */
using System.Collections;

using Elrevia.SCI;
using Elrevia.SCI.Impl.Delphi.DeepObjects.Statements;

using Elrevia.Studio.Delphi.STAPI;
using Elrevia.SCI.Impl.Delphi.DeepObjects.Factories;

namespace Elrevia.SCI.Impl.Delphi.DeepObjects.Populators 
{
	class PopulatorStatements
	{
		ArrayList collection;
		INodeHelper nodeHelper;
		StatementCreationContext context;
		
		public PopulatorStatements(ArrayList collection, INodeHelper nodeHelper, StatementCreationContext context)
		{
			this.collection = collection;
			this.nodeHelper = nodeHelper;
			this.context = context;
		}

		public void OnStatementNode(IDelphiNode statementNode)
		{
			try
			{
				if(collection == null || statementNode == null)
					return;
				SciStatement statement = AddStatement(statementNode);
				if(statement != null)
					collection.Add(statement);
			}
			catch
			{}
		}

		INodeHelper NodeHelper
		{
			get { return nodeHelper; }
		}

		SciStatement AddStatement(IDelphiNode node)
		{
			try
			{
				// If the helper returns an object that is not a SciStatement, the cast throws and
				// this returns null, so nothing is added. A null result passes through the cast
				// and is also left out.
				SciStatement statement = 
					(SciStatement)NodeHelper.ConvertStatementNode(node, DelphiStatementFactory.Instance, context);
				return statement;
			}
			catch
			{}
			return null;
		}
	}
}
