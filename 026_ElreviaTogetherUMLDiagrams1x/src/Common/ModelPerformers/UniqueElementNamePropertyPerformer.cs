using System;
using Elrevia.Together.InternalAPI.Util;
using Elrevia.Together.ModelBasics.DesignPerformers;
using Elrevia.Together.OpenAPI3.Model.Elements;
using Elrevia.Together.OpenAPI3.Model.Utils;
using Elrevia.Together.OpenAPI3.Resources;
using Elrevia.Together.UMLDiagrams1x.Common.Utils;
using Elrevia.Together.UMLDiagrams1x.DiagramClass.Utils;

namespace Elrevia.Together.UMLDiagrams1x.Common.ModelPerformers;

/// <summary>
/// <code>UniqueElementNamePropertyPerformer</code> is a model performer for the name of unique element.
/// </summary>
public class UniqueElementNamePropertyPerformer : NamePropertyPerformer
{
    /// <summary>
    /// Default constructor which sets the name of the element
    /// </summary>
    public UniqueElementNamePropertyPerformer()
    {
    }

    /// <summary>
    /// Validates a name which is specified for an element. For unique elements the
    /// validation does not allow set the same name twice.
    /// </summary>
    /// <param name="element">the element to validate name for</param>
    /// <param name="propName">the name of the requested property</param>
    /// <param name="propValue">the new value of the property requested</param>
    /// <returns><code>false</code> if the proposed name is not valid, otherwise -
    /// <code>true</code></returns>
    protected override bool CanSetValue(Element element, string propName, string propValue, Element template)
    {
        // Blank names are always refused.
        if (propValue is null || propValue.Trim().Length is 0)
        {
            return false;
        }

        propValue = propValue.Trim();
        var canSet = false;
        var qName = ((PropertyMap)element).getPropertyValue("$qualified_name");
        var name = ((PropertyMap)element).getPropertyValue("$name");
        Entity entity = ModelSearchHelper.GetEntity(element);

        if (base.CanSetValue(element, propName, propValue, template))
        {
            // Keeping the current name is always allowed, even if another element shares it.
            if (name == propValue)
            {
                canSet = true;
            }
            else
            {
                if (!InplaceParser.ValidateName(propValue, out var message))
                {
                    // A syntactically invalid name aborts with the parser's message rather than
                    // returning false.
                    throw new VetoException(message);
                }

                canSet = true;
                // Builds the would-be qualified name by replacing the trailing simple name, for
                // example "pkg.A" with value "B" gives "pkg.B", and refuses it when a unique
                // element already owns that name.
                if (qName.EndsWith(name))
                {
                    var qn = qName.Substring(0, qName.Length - name.Length) + propValue;
                    if (ProjectUtils.FindEntityByQName(qn, entity, Types.UniqueElements) != null)
                    {
                        canSet = false;
                        throw new VetoException(ResourcesAccess.ResManager.CallerResourceProvider()
                                                    .GetString("duplicate_name") + propValue);
                    }
                }
            }
        }

        return canSet;
    }
}
