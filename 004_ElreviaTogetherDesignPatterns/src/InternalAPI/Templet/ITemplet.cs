/*
 * A loaded templet: the registry item behind it, its statements read by index below
 * StatementCount, and string-keyed dictionaries of its input parameters, output parameters and
 * local variables.
 */
using System.Collections;
using System.Collections.Generic;

using Elrevia.Together.DesignPatterns.InternalAPI.Registry;

namespace Elrevia.Together.DesignPatterns.InternalAPI.Templet
{
    internal interface ITemplet
    {
        IPatternRegistryItem RegistryItem{ get; }
        
        int StatementCount { get; }
        ITempletStatement getStatement(int nIndex);

        IDictionary<string, ITempletInputParameter> InputParameters { get; }
        
        IDictionary<string, ITempletOutputParameter> OutputParameters { get; }
        
        IDictionary<string, ITempletVariable> Variables { get; }
    }
}
