/*
 * Represents a method, constructor or destructor read from source, holding its parameters, its
 * generic parameters and a return-type object chosen by element kind. AdjustNode refreshes the
 * return type, then the parameters (reused by position when the counts match, otherwise recreated
 * through the element factory), and always rebuilds the generic parameters. The signature,
 * reference visiting, position lookup, template instantiation and the SciFunction, SciRoutine and
 * SciTemplate views all read these collections, and the nested list classes wrap them live. A
 * static Hashtable, installed through setBodiesCacheInstance, is shared by every method as a body
 * cache and is cleared on each body assignment.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using Elrevia.SCI;
using Elrevia.SCI.Ext;
using Elrevia.SCI.Impl.Common.Instantiations;
using Elrevia.SCI.Impl.Common;

namespace Elrevia.SCI.Impl.Common.Source;


[Serializable()]
public abstract class SourceMethod : SourceMember, GenericParametersHolder, ParametersHolder, SciTemplateEx, SciMethod
{
    public readonly Parameters parameters = [];
    public readonly GenericParameters genericParameters = [];
    /// <summary>
    /// Created once in the constructor and never replaced; cloning copies data into it instead.
    /// </summary>
    protected readonly SourceAbstractType type;

    public SourceMethod(SciElementKind kind, SourceFile file, SourceObject owner) : base(kind, file, owner)
    {
        // A virtual call made from the base class's constructor: CreateReturnType depends on the
        // Kind and file already set by the base constructor, and an override runs before the
        // derived class's own field initialisers have finished.
        type = CreateReturnType();
    }

    public override void Dispose()
    {
        parameters.Clear();
        genericParameters.Clear();
        type.Dispose();
        // The cache is static, so disposing any one method clears it and detaches it for all
        // methods.
        if (bodiesCache != null)
        {
            bodiesCache.Clear();
            bodiesCache = null;
        }

        base.Dispose();
    }

    public override void AdjustNode(INode n)
    {
        // Order here is base first, then return type, then parameters, then generic parameters.
        base.AdjustNode(n);
        INode typeNode = file.Helper.Characteristics.GetTypeNode(n);
        type.AdjustNode(typeNode);

        IEnumerable parameterNodes = file.Helper.ChildPerformer.Parameters(n);
        // Same positional reuse as for indexers: equal counts keep the parameter objects and
        // re-bind them, while any difference recreates them all from the nodes.
        if (AlgUtil.Count(parameterNodes) == parameters.Count)
        {
            var i = parameterNodes.GetEnumerator();
            foreach (SourceParameter parameter in parameters)
            {
                i.MoveNext();
                parameter.AdjustNode((INode)i.Current);
            }
        }
        else
        {
            parameters.DropChilds();
            foreach (INode parameterNode in file.Helper.ChildPerformer.Parameters(n))
            {
                SourceParameter param = file.Helper.IElementFactory.CreateParameter(parameterNode, file, this);
                parameters.Add(param);
            }
        }

        // Unlike parameters, generic parameters are always dropped and refilled, so their objects
        // do not survive an adjustment.
        genericParameters.DropChilds();
        new Filler().FillGenericParameters(this, genericParameters, n, file);
    }

    public override void CloneTo(SourceObject obj)
    {
        SourceMethod clone = (SourceMethod)obj;
        // Copies the return-type data into the clone's own type object before the base copy runs.
        clone.type.AdjustData(type);
        base.CloneTo(obj);
    }

    protected internal abstract string TemplateParametersText { get; set; }


    protected internal virtual INode ParseTemplateParametersConstraintsText(string value)
    {
        return null;
    }

    protected internal virtual void SetConstraintsText(string value)
    {
        throw new Exception("The method or operation is not implemented.");
    }

    protected internal abstract IEnumerable ParseTemplateParametersText(string value);

    SciTemplateInstantiation SciTemplateEx.getInstantiation(SciElement owner, IEnumerable<SciType> parameters)
    {
        return new MethodInstantiation(this, parameters);
    }

    SciTemplateInstantiation SciTemplateEx.getInstantiation(SciElement owner, IEnumerable<SciElement> elements)
    {
        // Each element is wrapped in a TypeOnRE before the instantiation exists; the owners are
        // set in a second pass because the instantiation needs the finished list.
        ArrayList list = [];

        foreach (SciElement type in elements)
        {
            TypeOnRE t = new(type);
            list.Add(t);
        }

        MethodInstantiation instantiation = new(this, list);

        foreach (TypeOnRE type in list)
        {
            type.SetOwner(instantiation);
        }

        return instantiation;
    }

    /// <summary>
    /// The signature uses the generic parameter count rather than the names, so renaming a type
    /// parameter leaves it unchanged. For example, a method "Foo" with two generic parameters and
    /// parameter signature S gives "Foo&lt;2&gt;(S)", and a static constructor gets "static"
    /// appended, e.g. "Foo()static", so it differs from the instance constructor.
    /// </summary>
    protected sealed override string GetSignature()
    {
        StringBuilder sb = new();
        sb.Append(GetName());
        if (genericParameters.Count != 0)
        {
            sb.Append("<");
            sb.Append(genericParameters.Count);
            sb.Append(">");
        }

        sb.Append('(');
        sb.Append(ParameterList.GetParametersSignature());
        sb.Append(')');
        if (Kind == SciElementKind.MemberConstructor)
        {
            if (HaveProperty(modifiers, SciProperty.Static))
            {
                sb.Append("static");
            }
        }

        return sb.ToString();
    }

    GenericParameters GenericParametersHolder.GetGenericParameters()
    {
        return genericParameters;
    }

    Parameters ParametersHolder.GetParameters()
    {
        return parameters;
    }

    protected virtual SourceParameterList ParameterList => new(this);

    protected class SourceParameterList : SourceAbstractParameterList
    {
        readonly SourceMethod method;

        public SourceParameterList(SourceMethod method)
        {
            this.method = method;
        }

        protected override Parameters Parameters => method.parameters;

        protected override SourceFile File => method.file;

        protected override SourceElement Owner => method;

        protected override bool SignatureComparisionNeeded()
        {
            return true;
        }

        protected override string CompliteSig(string parametersSignature)
        {
            return Owner.GetName() + "(" + parametersSignature + ")";
        }
    }


    protected internal override void Visit(SciReferenceVisitor visitor, bool inDeclarationsOnly)
    {
        base.Visit(visitor, inDeclarationsOnly);
        // Skips the return type when it is void or when the element is a constructor, whose type
        // object is a ConstructorType rather than a written type.
        if (!((SciType)type).isVoid() && Kind != SciElementKind.MemberConstructor)
        {
            type.VisitReferences(visitor, inDeclarationsOnly);
        }

        foreach (SourceParameter param in parameters)
        {
            param.Type.VisitReferences(visitor, inDeclarationsOnly);
        }

        // The body is only visited when full visiting is requested and GetBody returns a block.
        if (!inDeclarationsOnly)
        {
            SciCodeBlock code = GetBody();
            if (code != null)
            {
                code.VisitReferences(visitor);
            }
        }
    }

    public override SciObject ObjectAtPosition(SciObjectAtPositionLevel level, int offset)
    {
        // Checks the return type's range before the parameters, and both ends are inclusive.
        // Unlike the indexer, any miss or other level returns this method itself rather than
        // deferring to the base.
        if (level == SciObjectAtPositionLevel.ObjectScope)
        {
            SciTextPositions typePositions = type.GetPositions();
            if (typePositions.StartOffset <= offset && typePositions.EndOffset >= offset)
            {
                return type;
            }

            foreach (SourceObject parameter in parameters)
            {
                SciTextPositions paramPositions = parameter.GetPositions();
                if (paramPositions.StartOffset <= offset && paramPositions.EndOffset >= offset)
                {
                    return parameter.ObjectAtPosition(level, offset);
                }
            }
        }

        return this;
    }

    protected virtual SourceAbstractType CreateReturnType()
    {
        // Constructors and destructors get dedicated type classes; every other kind gets a plain
        // SourceAbstractType.
        return Kind switch
        {
            SciElementKind.MemberConstructor => new ConstructorType(file, this),
            SciElementKind.MemberDestructor => new DestructorType(file, this),
            _ => new SourceAbstractType(file, this)
        };
    }

    public abstract SciCodeBlock GetBody();
    protected abstract void SetBody(SciCodeBlock newBody);

    /// <summary>
    /// Used by the Body setter: it rejects a null body, a method whose containing class is an
    /// interface part, and a read-only method.
    /// </summary>
    bool CanSetBody(SciCodeBlock newBody)
    {
        if (newBody == null)
        {
            return false;
        }

        if (GetContainingClass().Kind == SciElementKind.ClassInterfacePart)
        {
            return false;
        }

        if (ReadOnly)
        {
            return false;
        }

        return true;
    }


    private class TemplateParametersConstraintsList : AbstractTemplateParametersConstraintsList
    {
        readonly SourceMethod method;

        internal TemplateParametersConstraintsList(SourceMethod c)
        {
            method = c;
        }

        /// <summary>
        /// Rejects read-only methods and text that ParseTemplateParametersConstraintsText cannot
        /// turn into a node, which is always the case unless an override parses it.
        /// </summary>
        protected override bool CanSetText(string value)
        {
            if (method.ReadOnly)
            {
                return false;
            }

            return method.ParseTemplateParametersConstraintsText(value) != null;
        }

        protected override void SetText(string value)
        {
            method.SetConstraintsText(value);
        }

        protected override IEnumerable Constraints => method.GetConstraints();
    }


    SciTemplateKind SciTemplate.TemplateKind => SciTemplateKind.Generic;

    SciTemplateNonSpecializedParameterList SciTemplate.TemplateParameterList => new GenericParameterList(this);

    SciTemplateParameterConstraintsList SciTemplate.Constraints => new TemplateParametersConstraintsList(this);


    protected internal abstract IEnumerable<SciTemplateParameterConstraint> GetConstraints();

    SciFunction AsSciFunction => this;
    SciTemplate AsSciTemplate => this;
    SciTemplateEx AsSciTemplateEx => this;

    bool SciFunction.StateCorrect => true;

    SciType SciFunction.ReturnType
    {
        get => type;
        // Converts the given type into the language form valid in the containing scope, then
        // rewrites the return type's text.
        set => type.SetText(SciModelAccess.Model.GetLanguageHelper(file.Language).ConvertToLanguageForm(value, ContainingScope));
    }

    SciParameterList SciFunction.ParameterList => ParameterList;

    bool SciFunction.CanSetReturnType(SciType value)
    {
        if (ReadOnly)
        {
            return false;
        }

        return true;
    }

    SciThrowList SciFunction.ThrowList => null;

    SciCodeBlock SciRoutine.Body
    {
        get
        {
            return GetBody();
        }
        set
        {
            // The shared cache is cleared before the check, so even a rejected assignment empties
            // it.
            CacheCleanup();
            if (CanSetBody(value))
            {
                SetBody(value);
            }
        }
    }


    bool SciRoutine.CanSetBody(SciCodeBlock block)
    {
        if (ReadOnly)
        {
            return false;
        }

        return true;
    }

    /// <summary>
    /// Installs the table shared by all methods; passing null turns caching off.
    /// </summary>
    public static void setBodiesCacheInstance(Hashtable table)
    {
        bodiesCache = table;
    }

    static void CacheCleanup()
    {
        bodiesCache?.Clear();
    }

    static SciCodeBlock CheckBodiesCache(SourceMethod method)
    {
        // Returns null when there is no cache, when the method has no entry, or when the entry is
        // not a code block.
        return bodiesCache == null ? null : bodiesCache[method] as SciCodeBlock;
    }

    static void AddBodyToCache(SourceMethod method, SciCodeBlock block)
    {
        if (bodiesCache == null)
        {
            return;
        }

        try
        {
            // The Contains check keeps the first body cached for a method, and any exception
            // thrown by the table is swallowed.
            if (!bodiesCache.Contains(method))
            {
                bodiesCache.Add(method, block);
            }
        }
        catch (Exception _)
        {
        }
    }

    private static Hashtable bodiesCache = null;


    private class GenericParameterList : SourceAbstractGenericParameterList
    {
        private SourceMethod sourceMethod;

        internal GenericParameterList(SourceMethod sm)
        {
            sourceMethod = sm;
        }

        /// <summary>
        /// Reads the live count, so it follows each refill done by AdjustNode.
        /// </summary>
        public override int Count => sourceMethod.genericParameters.Count;

        protected override string GetText()
        {
            return sourceMethod.TemplateParametersText;
        }


        protected override void SetText(string value)
        {
            sourceMethod.TemplateParametersText = value;
        }


        protected override bool CanSetText(string text)
        {
            if (sourceMethod.ReadOnly)
            {
                return false;
            }

            // Text that ParseTemplateParametersText rejects with null cannot be set.
            if (sourceMethod.ParseTemplateParametersText(text) == null)
            {
                return false;
            }

            return true;
        }

        protected override IEnumerable Parameters => sourceMethod.genericParameters;
    }
}
