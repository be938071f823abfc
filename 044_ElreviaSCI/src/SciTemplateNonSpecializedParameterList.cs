/*
 * Holds template parameters, their count and their text, with CanSetText to test new text first.
 */
using System.Collections;
namespace Elrevia.SCI
{

    public interface SciTemplateNonSpecializedParameterList : SciContainer
    {
        IEnumerable Parameters { get; }

        string Text { get; set; }

        bool CanSetText(string text);
        int Count { get; }
    }
}
