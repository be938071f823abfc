/*
 * Represents a parameter declared in source, with its own type object created once at
 * construction. The type text and the name form the declaration text, AdjustNode re-reads the type
 * node before the base runs, and the SciVariable view replaces the type by converting it into the
 * file language's form. Parameters have no qualified name, cannot be copied, are not renamed on
 * paste and never take an initial value. Removing one takes it out of its owner's parameter list,
 * and stamping an owner marks that owner as changed in the current project change.
 */
using System;
using Elrevia.SCI;

namespace Elrevia.SCI.Impl.Common.Source;


[Serializable()]
public abstract class SourceParameter : SourceElement, SciParameter
{
    private readonly SourceAbstractType type;

    public SourceParameter(SourceFile file, SourceObject owner) : base(SciElementKind.Parameter, file, owner)
    {
        type = CreateType();
    }

    public override string GetQualifiedName()
    {
        // Parameters are not addressable by qualified name, so a fixed undefined marker is
        // returned.
        return SourceUtil.UNDEFINED;
    }

    protected sealed override SourceElement CopyElement()
    {
        return null;
    }

    protected override void RemoveFromOwner()
    {
        ((ParametersHolder)Owner).GetParameters().Remove(this);
    }

    /// <summary>
    /// Joins the type text and the name: type "int" and name "x" give "int x", while type text that
    /// is empty or only whitespace gives just "x".
    /// </summary>
    protected override string GetDeclarationText()
    {
        string sig = "";
        Boolean hasType = type.GetText().Trim().CompareTo("") != 0;
        if (hasType)
        {
            sig = sig + type.GetText() + " ";
        }

        sig += ((SciElement)this).Name;

        return sig;
    }

    public sealed override void AdjustNode(INode n)
    {
        // The type node is adjusted before the base adjusts the parameter from the same node.
        type.AdjustNode(file.Helper.Characteristics.GetTypeNode(n));
        base.AdjustNode(n);
    }

    public override void CloneTo(SourceObject obj)
    {
        SourceParameter clone = (SourceParameter)obj;
        // Copies the type's data into the clone's own type object, which the constructor already
        // created.
        clone.type.AdjustData(type);
        base.CloneTo(obj);
    }

    public sealed override void resolveColision(SciScope container)
    {
    }

    public sealed override string GuessNameAfterPaste(SciContainer container)
    {
        return null;
    }

    protected internal override void Visit(SciReferenceVisitor visitor, bool inDelarationsOnly)
    {
        base.Visit(visitor, inDelarationsOnly);
        Type.VisitReferences(visitor, inDelarationsOnly);
    }

    public override SciObject ObjectAtPosition(SciObjectAtPositionLevel level, int offset)
    {
        SciType type = Type;
        // Both ends are inclusive; an offset inside the type returns the type, and any other
        // offset returns the parameter.
        SciTextPositions typePositions = type.Positions;
        if (typePositions.StartOffset <= offset && typePositions.EndOffset >= offset)
        {
            return type;
        }

        return this;
    }

    protected override void StampOwner()
    {
        base.StampOwner();
        if (Owner is SciElement)
        {
            // A change to the parameter's owner stamp is also recorded as a change to the owning
            // element.
            file.project.CurrentProjectChange.FixChanged(Owner as SciElement);
        }
    }

    protected virtual SourceAbstractType CreateType()
    {
        return new SourceAbstractType(file, this);
    }

    protected internal SourceAbstractType Type => type;

    SciObject SciParameter.Owner => Owner;

    bool SciVariable.CanSetInitialValue(SciExpression expression)
    {
        return false;
    }

    bool SciVariable.CanSetType(SciType type)
    {
        // Only read-only parameters refuse a new type.
        if (ReadOnly)
        {
            return false;
        }

        return true;
    }

    SciExpression SciVariable.InitialValue
    {
        get => GetInitialValue();
        // Initial values cannot be set, and the setter ignores whatever it is given.
        set { }
    }

    SciType SciVariable.Type
    {
        get => Type;
        // Converts the given type into the language form valid in the containing scope, then
        // rewrites the type's text.
        set => type.SetText(SciModelAccess.Model.GetLanguageHelper(file.Language).ConvertToLanguageForm(value, ContainingScope));
    }

    protected virtual SciExpression GetInitialValue()
    {
        return null;
    }

    private SciParameter AsSciParameter => this;

    private SciVariable AsSciVariable => this;
}
