/*
 * One templet statement: its action, number and use-existent flag, plus in and out properties read
 * either by index below the matching count or by name.
 */
using System;


namespace Elrevia.Together.DesignPatterns.InternalAPI.Templet
{
    internal interface ITempletStatement
    {
        TempletStatementAction Action { get; }
        
        string Number { get; }
        
        bool UseExistent { get; }
        
        int InPropertyCount { get; }
        ITempletStatementProperty getInProperty(int nIndex);
        ITempletStatementProperty getInProperty(string sName);
        
        int OutPropertyCount { get; }
        ITempletStatementProperty getOutProperty(int nIndex);
        ITempletStatementProperty getOutProperty(string sName);
    }
}
