/*
 * Models an indexer declared in source as a compound member that also acts as a function, with its
 * parameters taken from the parsed syntax node. AdjustNode keeps the parameter list in step with
 * the node: it reuses the existing parameter objects when the counts match and rebuilds them
 * otherwise. The signature, paste-time renaming and the SciFunction view all read the same
 * parameters collection, either directly or through a SourceParameterList wrapper. The return type
 * is delegated to the compound member's type, and the body and throw list are absent and cannot be
 * set.
 */
using System;
using System.Collections;
using Elrevia.SCI;
using Elrevia.SCI.Ext;

namespace Elrevia.SCI.Impl.Common.Source;


[Serializable()]
public abstract class SourceIndexer : SourceCompoundMember, SciFunction, ParametersHolder
{
    /// <summary>
    /// Kept in declaration order, because AdjustNode pairs each entry with a parameter node by
    /// position.
    /// </summary>
    public readonly Parameters parameters = [];

    public SourceIndexer(SciElementKind k, SourceFile file, SourceObject owner) : base(k, file, owner)
    {
    }

    public override void Dispose()
    {
        parameters.Clear();
        base.Dispose();
    }

    protected override string GetSignature()
    {
        // For a name "Item" and a parameter signature S, this gives "Item[S]"; the square brackets
        // keep it apart from a method signature such as "Item(S)".
        return GetName() + '[' + ParameterList.GetParametersSignature() + ']';
    }

    Parameters ParametersHolder.GetParameters()
    {
        return parameters;
    }

    public sealed override void AdjustNode(INode node)
    {
        IEnumerable parameterNodes = file.Helper.ChildPerformer.Parameters(node);
        // When the counts match, each parameter object is re-bound to the node at the same
        // position, so existing references to it stay valid. For example, two nodes and two
        // parameters are adjusted in place, while three nodes against two parameters drop the list
        // and refill it through Filler.
        if (AlgUtil.Count(parameterNodes) == parameters.Count)
        {
            var i = parameterNodes.GetEnumerator();
            foreach (SourceParameter parameter in parameters)
            {
                // The result of MoveNext is not checked; the equal-count test above guarantees
                // that a node exists for each parameter.
                i.MoveNext();
                parameter.AdjustNode((INode)i.Current);
            }
        }
        else
        {
            parameters.DropChilds();
            new Filler().Fill(this, node, file);
        }

        // Runs after the parameters are re-bound, so the base adjustment sees the current list.
        base.AdjustNode(node);
    }

    public override void CloneTo(SourceObject obj)
    {
        // The cast throws InvalidCastException when the target is not an indexer, before the base
        // copies anything.
        _ = (SourceIndexer)obj;
        base.CloneTo(obj);
    }

    /// <summary>
    /// Built anew on each access; the wrapper reads the indexer's parameters live rather than
    /// holding a copy.
    /// </summary>
    protected virtual SourceParameterList ParameterList => new(this);

    protected class SourceParameterList : SourceAbstractParameterList
    {
        readonly SourceIndexer indexer;

        public SourceParameterList(SourceIndexer indexer)
        {
            this.indexer = indexer;
        }

        protected override Parameters Parameters => indexer.parameters;

        protected override SourceFile File => indexer.file;

        protected override SourceElement Owner => indexer;

        protected override bool SignatureComparisionNeeded()
        {
            return true;
        }

        protected override string CompliteSig(string parametersSignature)
        {
            return Owner.GetName() + "[" + parametersSignature + "]";
        }
    }


    /// <summary>
    /// Appends a clone of each parameter, owned by the clone and bound to the given file, so the
    /// clone's list should start empty to avoid duplicate entries.
    /// </summary>
    protected void CloneChildsTo(SourceIndexer clone, SourceFile file)
    {
        foreach (SourceParameter p in parameters)
        {
            clone.parameters.Add(p.CloneTo(file, clone));
        }
    }

    /// <summary>
    /// Visits the parameter types first, then whatever the base visits.
    /// </summary>
    protected internal override void Visit(SciReferenceVisitor visitor, bool inDeclarationsOnly)
    {
        foreach (SourceParameter param in parameters)
        {
            param.Type.VisitReferences(visitor, inDeclarationsOnly);
        }

        base.Visit(visitor, inDeclarationsOnly);
    }

    /// <summary>
    /// At object-scope level, returns the first parameter whose range contains the offset; both
    /// ends are inclusive, so an offset equal to EndOffset still matches. Any other level, or no
    /// match, goes to the base.
    /// </summary>
    public override SciObject ObjectAtPosition(SciObjectAtPositionLevel level, int offset)
    {
        if (level == SciObjectAtPositionLevel.ObjectScope)
        {
            foreach (SourceObject parameter in parameters)
            {
                SciTextPositions parameterPositions = parameter.GetPositions();
                if (parameterPositions.StartOffset <= offset && parameterPositions.EndOffset >= offset)
                {
                    return parameter.ObjectAtPosition(level, offset);
                }
            }
        }

        return base.ObjectAtPosition(level, offset);
    }

    public override void resolveColision(SciScope container)
    {
        SetName(GuessNameAfterPaste(container), false);
    }


    public override string GuessNameAfterPaste(SciContainer container)
    {
        string name = GetName();
        // With no parameters there is no bracket suffix, so the safety check compares the bare
        // name.
        string paramsSig = ParameterList.Count > 0 ? '[' + ParameterList.GetParametersSignature() + ']' : "";
        // Keeps generating automatic names until the name-and-signature pair is accepted as safe
        // in the container under the project's name comparator.
        while (!SourceUtil.IsSafeSignature(name, name + paramsSig, container, file.project.NameComparator))
        {
            name = SourceUtil.NextAutomaticName(name);
        }

        return name;
    }

    bool SciFunction.StateCorrect => true;

    /// <summary>
    /// Reads and writes the compound member's own type, so the return type and the member type are
    /// the same object.
    /// </summary>
    SciType SciFunction.ReturnType
    {
        get => AsSciCompoundMember.Type;
        set => AsSciCompoundMember.Type = value;
    }

    SciParameterList SciFunction.ParameterList => ParameterList;

    /// <summary>
    /// Always refuses, even though the ReturnType setter above writes through.
    /// </summary>
    bool SciFunction.CanSetReturnType(SciType value)
    {
        return false;
    }

    SciThrowList SciFunction.ThrowList => null;

    /// <summary>
    /// An indexer exposes no body, and the setter discards whatever it is given.
    /// </summary>
    SciCodeBlock SciRoutine.Body
    {
        get => null;
        set { }
    }

    bool SciRoutine.CanSetBody(SciCodeBlock block)
    {
        return false;
    }

    SciFunction AsSciFunction => this;
}
