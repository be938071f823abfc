/*
 * A typed expression holding a value or several values; CanSetValue tests a candidate value.
 */
using System;

namespace Elrevia.Together.DesignPatterns.InternalAPI.Templet
{
    internal interface ITempletExpression
    {
        TempletVariableType ValueType { get; }
        
        object Value { get; set; }
        
        object[] Values { get; }
        
        bool CanSetValue(object objValue);
    }
}
