namespace  Elrevia.Together.UMLDiagrams20.DiagramStateChart.ModelPerformers {
using Elrevia.Together.DesignModel.DSModel;
using Elrevia.Together.OpenAPI3.Model.Elements;
using Elrevia.Together.ModelBasics.DesignPerformers;

/// <summary>
/// Creates a pseudostate and gives it the kind ("@$kind") its registration class stands for.
/// </summary>
internal class CreatePseudoStatePerformer : DMCreateNodePerformer
{
    private readonly string myKind;

    public CreatePseudoStatePerformer(string kind)
    {
        myKind = kind;
    }

    protected override UniqueNameDescriptor Create(Entity parent, string regClass, Entity template)
    {
        UniqueNameDescriptor descriptor = base.Create(parent, regClass, template);
        IDSElement element = descriptor != null ? descriptor.getIdentityObject() as IDSElement : null;
        if (element != null)
        {
            element.setProperty("@$kind", myKind);
        }
        return descriptor;
    }
}
}
