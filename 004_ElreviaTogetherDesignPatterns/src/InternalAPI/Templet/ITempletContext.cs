/*
 * Holds the state for one run of a templet: the pattern id and templet, the element and client,
 * supplier and diagram it applies to, and the invocation rectangle. It also carries input values
 * set by name and outputs read by name, the created element, any called templet, load and compile
 * flags, and errors read by index below ErrorCount.
 */
using System.Drawing;

using Elrevia.Together.OpenAPI3.Model.Elements;

namespace Elrevia.Together.DesignPatterns.InternalAPI.Templet
{
    internal interface ITempletContext
    {
        string UPID { get; }
        ITemplet Templet { get; }
        
        object ApplyFor { get; set; }
        object Client { get; set; }
        object Supplier { get; set; }
        object ClassDiagram { get; set; }

        Rectangle InvocationRectangle { get; set; }
        
        void setInputParameter(string sName, object objValue);
        object getOutputParameter(string sName);
        Element CreatedElement { get; }
        
        ITemplet CalledTemplet { get; }
        
        bool IsLoaded { get; }
        
        bool IsCompiled { get; }
        
        int ErrorCount { get; }
        
        ITempletError getError(int nIndex);
    }
}
