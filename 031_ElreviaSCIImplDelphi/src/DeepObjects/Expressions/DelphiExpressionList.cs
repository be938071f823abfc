using System;
using System.Collections;
using Elrevia.Delphi;
using Elrevia.SCI.Impl.Delphi.DeepObjects.DeepResolver;
using Elrevia.SCI.Impl.Delphi.DeepObjects.Factories;
using Elrevia.Studio.Delphi.STAPI;

namespace Elrevia.SCI.Impl.Delphi.DeepObjects.Expressions
{
	/// <summary>
	/// SciExpressionList in Delphi sci AST
	/// Represents expression list i.e. 'identifier, 1+2, f(name)' is expression list of three expressions 
	///</summary>
	internal class DelphiExpressionList : SciExpressionList, SciContainer
	{
		#region Private data members
		/// <summary>
		/// Node representing IDelpihNodes list
		/// Can be zero if parameter list not
		///</summary>
		private IDelphiNode _nodeArgList;
		/// <summary>
		/// Gets semantical nodes? Actually it is never true in our case
		///</summary>
		private bool argsIsList;
		/// <summary>
		/// Parameters set directly
		///</summary>
		private SciParameterList parameters;
		
		/// <summary>
		/// Expression creation context
		///</summary>
		private ExpressionCreationContext context;
		/// <summary>
		/// List of expressions
		///</summary>
		ArrayList expressions;

		/// <summary>
		/// Node helper for nodes convertation
		/// </summary>
		private INodeHelper nodeHelper;

		/// <summary>
		/// Enumeration counters - used to set ParameterIndex
		/// in expressions
		/// </summary>
		private int enumCounter;
		#endregion

		#region Ctors
		/// <summary>
		/// Ctor
		/// </summary>
		/// <param name="nodeHelper">Helper for conversion of IDelphiNode to AST representation</param>
		/// <param name="context">Expression creation context</param>
		/// <param name="nodeArgList">Expression list parser node</param>
		public DelphiExpressionList(INodeHelper nodeHelper, ExpressionCreationContext context,
			IDelphiNode nodeArgList)
		{
			_nodeArgList = nodeArgList;
			this.context = context;
			this.nodeHelper = nodeHelper;
			// This assigns the field to itself, so argsIsList always stays false.
			this.argsIsList = argsIsList;
		}

		///<summary>
		///Ctor for Type creation
		///</summary>
		///<param name="nodeHelper"> Helper for conversion of IDelphiNode to AST representation </param>
		///<param name="context"> Expression creation context </param>
		///<param name="paramsList"> Parameter list for the expression list </param>
		public DelphiExpressionList(INodeHelper nodeHelper, ExpressionCreationContext context, 
			SciParameterList paramsList)
		{
			this.context = context;
			this.nodeHelper = nodeHelper;
			this.parameters = paramsList;
		}

		///<summary>
		///Receives nodes one-by-one when calls EnumerateCommaSeparatedNodesLR delegate
		///For each node creates SciExpression and adds to expressions
		///</summary>
		private void OnParameterNode(IDelphiNode paramNode)
		{
			try
			{
				SciExpression expr = null;
				// A failed conversion still advances the counter in the finally block, so
				// parameter indexes keep their source positions, for example 0, 1, 2 even when the
				// middle node is skipped.
				expr = (SciExpression)nodeHelper.ConvertExpressionNode(paramNode,
					DelphiExpressionFactory.Instance, context);

            if (expr != null)
				{
                // Only base expressions carry a ParameterIndex; other expression types are added
                // without one.
                if (expr is DelphiExpressionBase) 
						  (expr as DelphiExpressionBase).ParameterIndex = enumCounter;
					expressions.Add(expr);
				}
			}
			finally
			{
				enumCounter ++;
			}
		}
		#endregion
		#region SciExpressionList members
		///<summary>Enumerates expression in list</summary>
		///<value> Returns IEnumerable, items are instances of SciExpression </value>
		IEnumerable SciExpressionList.Expressions
		{
			get
			{
				// The list is built once on first enumeration and then reused; with neither a node
				// nor parameters it stays empty.
				if (expressions == null)
				{
					expressions = new ArrayList();

					if (_nodeArgList != null || parameters != null)
					{
						// The node list takes priority over parameters when both are set.
						if (_nodeArgList != null)
						{
							// Syper optimization
							// AST structure is redundant and too large
							// sometimes It is better to build partial AST structures for some stuff
							// "Partial" means that some semantic information could be lost

							if (!argsIsList)
							{
								// The counter is reset before and after enumeration, so indexes
								// start at 0 and a later rebuild would not inherit a stale count.
								enumCounter = 0;
								nodeHelper.EnumerateCommaSeparatedNodesLR(_nodeArgList, 
									new DelphiNodesVisitor(OnParameterNode));
								enumCounter = 0;
							}
						}
						else if ((parameters != null) && (parameters != null))
						{
							// Each parameter becomes a reference expression; these get no
							// ParameterIndex.
							foreach (SciParameter param in parameters.Parameters)
							{
								SciExpression expr = new DelphiExpressionReference(param, context);

								expressions.Add(expr);
							}
						}
					}
				}
				return expressions;
			}
		}

		///<summary>Permits setting of text</summary>
		///<value> String representation of expression list </value>
		string SciExpressionList.Text
		{
			get
			{
				return null;
			}
			set
			{
			}
		}

		///<summary>Allows or disallows text setting</summary>
		///<param name="value"> Text to be tested </param>
		///<returns>True - allows text setting, False - disallows</returns>
		bool SciExpressionList.CanSetText(string value)
		{
			return false;
		}

		#endregion

		#region SciContainer members
		///<summary>Enumerates expressions int lsit</summary>
		///<value> IEnumerable, items are 'SciObject' instances </value>
		IEnumerable SciContainer.Objects
		{
			get
			{
				// The list never exposes its expressions as container objects.
				return StubEmptyEnumerable.Instance;
			}
		}

		///<summary>Permits pasting of objects</summary>
		///<param name="obj">Object to paste</param>
		///<param name="anchor">Object after or before which to place(paste) 'obj'</param>
		SciObject SciContainer.Paste(SciObject obj, SciObject anchor, bool before)
		{
			return null;
		}

		///<summary>Permits or disallow pasting of objects</summary>
		///<param name="obj">Object to paste</param>
		///<param name="anchor">Object after or before which to place(paste) 'obj'</param>
		///<returns>True - CanPaste, False - CanotPaste</returns>
		bool SciContainer.CanPaste(SciObject obj, SciObject anchor, bool before)
		{
			return false;
		}
		#endregion

		#region Private
		private SciExpressionList AsSciExpressionList
		{
			get
			{
				return this;
			}
		}
		private SciContainer AsSciContainer
		{
			get
			{
				return this;
			}
		}
		#endregion
	}
}
