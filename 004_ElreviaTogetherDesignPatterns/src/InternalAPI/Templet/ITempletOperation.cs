/*
 * A named operation with a type and an expression as its value.
 */
using System;

namespace Elrevia.Together.DesignPatterns.InternalAPI.Templet
{
	internal interface ITempletOperation
	{
		TempletOperationType Type{ get; }

        string Name{ get; }
        
        ITempletExpression Value{ get; }
	}
}
