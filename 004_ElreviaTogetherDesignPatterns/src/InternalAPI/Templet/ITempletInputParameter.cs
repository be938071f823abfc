/*
 * A templet variable that adds a display name, a description, a default value, validation text and
 * a settable array of model entities.
 */
using Elrevia.Together.OpenAPI3.Model.Elements;

namespace Elrevia.Together.DesignPatterns.InternalAPI.Templet
{
    public interface ITempletInputParameter : ITempletVariable
    {
        string DisplayName { get; }
        string Description { get; }
        
        object DefaultValue { get; }
        
        string Validation { get; set; }
        
        Entity[] Entities { get; set; }
    }
}
