/*
 * Maps parser nodes to Delphi source-model objects. CreateElement asks the project helper's
 * identification service for the node's element kind, picks the matching Delphi class, and binds
 * the new object to the node through AdjustNode before returning it. Parameters and generic
 * parameters are bound to their nodes in the same way. Inheritance, accessors, source files and
 * classes are built directly from their arguments. CreateNamespaceDeclaration builds a namespace
 * together with its unit class and registers both with a file updater, and the static
 * CreateExpression turns an expression node into a model expression through the project's
 * deep-node gate, falling back to raw text for generic platform files.
 */
using Elrevia.Delphi;
using Elrevia.SCI.Impl.Common;
using Elrevia.SCI.Impl.Common.Source;
using Elrevia.SCI.Impl.Delphi.DeepObjects.Expressions;
using Elrevia.Studio.Delphi;
using SCI = Elrevia.SCI;

namespace Elrevia.SCI.Impl.Delphi
{
    internal class ElementFactory : IElementFactory
    {
        /// <summary>
        /// Returns null for any kind that has no Delphi class here. In that case AdjustNode is
        /// skipped, so callers have to check the result before using it.
        /// </summary>
        public SourceObject CreateElement(INode node, SourceFile file, SourceObject owner)
        {
            Helper helper = file.project.Helper;
            SourceObject result;
            // The element kind decides the concrete type. Where several kinds share one class,
            // that class is passed the kind.
            SCI.SciElementKind kind = helper.Identification.GetKind(node);
            switch (kind)
            {
                case (SCI.SciElementKind.Namespace):
                    result = new DelphiNamespaceDeclaration(file, owner);
                    break;
                case SCI.SciElementKind.Class:
                case SCI.SciElementKind.Interface:
                case SCI.SciElementKind.Record:
                case SCI.SciElementKind.Object:
                case SCI.SciElementKind.Helper:
                case SCI.SciElementKind.Enum:
                    // All aggregate-like kinds, from class to enum, share DelphiClassPart, which
                    // keeps the kind it was given.
                    result = new DelphiClassPart(kind, file, owner);
                    break;
                case SCI.SciElementKind.UnitDeclaration:
                    result = new DelphiUnitClass(file, owner);
                    break;
                case SCI.SciElementKind.Method:
                    // Method kinds need the underlying parser node, so the wrapped node is
                    // unwrapped and cast to MethodNode to inspect its directives and mapped name.
                    MethodNode mn = (MethodNode)NewParserHelper.Convert(node);
                    // A method with the forward directive becomes a forward declaration. A method
                    // with a mapped name becomes an explicit implementation statement, and any
                    // other method becomes an ordinary method. A null directive list counts as
                    // having no forward directive.
                    if (mn.directives != null && mn.directives.Contains(Modifiers.Forward))
                    {
                        result = new DelphiForward(file, owner);
                    }
                    else
                    {
                        if (mn.mappedMethodName != null)
                            result = new DelphiExplicitImplStatement(file, owner);
                        else
                            result = new DelphiMethod(kind, file, owner);
                    }
                    break;
                case SCI.SciElementKind.Function:
                case SCI.SciElementKind.Constructor:
                case SCI.SciElementKind.Destructor:
                    result = new DelphiMethod(kind, file, owner);
                    break;
                case SCI.SciElementKind.UnitInitialization:
                    // One element kind covers both the initialization and the finalization part of
                    // a unit. DoCreateFinal inspects the node and selects the UnitFinal kind when
                    // it applies.
                    if (DelphiUnitInitializationMethod.DoCreateFinal(node))
                        result = new DelphiUnitInitializationMethod(SCI.SciElementKind.UnitFinal, file, owner);
                    else
                        result = new DelphiUnitInitializationMethod(SCI.SciElementKind.UnitInitialization, file, owner);
                    break;
                case SCI.SciElementKind.Variable:
                    result = new DelphiField(file, owner);
                    // Fields declared directly as a union node are tagged with a unionField entry
                    // in their UserData; other fields get no entry.
                    Node nd = NewParserHelper.Convert(node);
                    if (nd != null && nd.kind == Node.Kind.Union)
                        ((SciObject)result).UserData["unionField"] = "";
                    break;
                case SCI.SciElementKind.Property:
                    result = new DelphiProperty(file, owner);
                    break;
                case SCI.SciElementKind.ClassEvent:
                    result = new DelphiEvent(file, owner);
                    break;
                case SCI.SciElementKind.TypeDefinition:
                    result = new DelphiTypedef(file, owner);
                    break;
                case SCI.SciElementKind.Delegate:
                    result = new DelphiDelegate(file, owner);
                    break;
                case SCI.SciElementKind.Guid:
                    result = new DelphiGuid(file, owner);
                    break;
                default:
                    return null;
            }
            // Every created element is bound to its node before it is returned.
            result.AdjustNode(node);
            return result;
        }

        public SourceParameter CreateParameter(INode node, SourceFile file, SourceObject owner)
        {
            DelphiParameter result = new DelphiParameter(file, owner);
            result.AdjustNode(node);
            return result;
        }

        public SourceInheritance CreateInheritance(SourceFile file, SourceObject owner)
        {
            return new DelphiInheritance(file, owner);
        }

        public SourceAccessor CreateAccessor(INode node, SourceFile file, SourceCompoundMember compoundMember, SCI.SciElementKind kind)
        {
            return new DelphiAccessor(file, compoundMember, kind);
        }

        /// <summary>
        /// Builds a namespace with one unit class already added as its child. Both are queued for
        /// adjustment inside a single updater scope, the unit class first, and FixAdded on the unit
        /// class runs only after that updater has been disposed.
        /// </summary>
        public SourceNamespaceDeclaration CreateNamespaceDeclaration(string name, SourceFile file, SourceObject owner)
        {
            DelphiNamespaceDeclaration result = new DelphiNamespaceDeclaration(name, file, owner);
            DelphiUnitClass unitClass = new DelphiUnitClass(file, result);
            result.AddToChilds(unitClass);
            using (IFileUpdater updater = file.GetUpdater())
            {
                updater.AddToAdjustList(unitClass);
                updater.AddToAdjustList(result);
            }
            unitClass.FixAdded();
            return result;
        }

        SourceFile IElementFactory.CreateSourceFile(VFS.PlatformFile file, SourceProject sourceProject)
        {
            return new DelphiSourceFile(file, sourceProject);
        }

        SourceClass IElementFactory.CreateClass(string name, VirtualElement parent, SourceProject project)
        {
            return new DelphiClass(name, parent, project);
        }

        SourceGenericParameter IElementFactory.CreateGenericParam(INode node, SourceFile file, SourceObject owner)
        {
            DelphiGenericParameter result = new DelphiGenericParameter(file, owner);
            result.AdjustNode(node);
            return result;
        }

        /// <summary>
        /// Returns null for a missing node, for tuples, and for any node that is not an is, as or
        /// operator expression. The one exception is an identifier whose owner is a property
        /// element.
        /// </summary>
        public static SCI.SciExpression CreateExpression(Node node, SourceFile file, SCI.SciObject owner)
        {
            if (node == null || node.kind == Node.Kind.Tuple)
                return null;
            if (node.kind == Node.Kind.Is || node.kind == Node.Kind.As || node.kind == Node.Kind.Op
                || (owner as SciElement != null && ((SciElement)owner).Kind == SCI.SciElementKind.Property && node.symbol != null && node.symbol.Kind == SymKind.identifier_))
            {
                // The deep node is looked up through the project's gate. If it is found and the
                // project has a deep-node helper, the owner's type picks the creation context,
                // checked in this order: variable, then type, then compound member. An owner of
                // none of these types yields null.
                Studio.Delphi.STAPI.IDelphiNode deepNode = ((DelphiProject)file.project).DeepNodeGate.GetDeepNode(file, node);
                if (deepNode != null)
                {
                    Studio.Delphi.STAPI.INodeHelper helper = (owner.Project as DelphiProject).DeepNodeHelper;
                    // Without a helper nothing is converted, and execution falls through to the
                    // final return null.
                    if (helper != null)
                    {
                        SciExpression res = null;
                        if (owner is SCI.SciVariable)
                            res = (SciExpression)helper.ConvertExpressionNode(deepNode, Elrevia.SCI.Impl.Delphi.DeepObjects.Factories.DelphiExpressionFactory.Instance, new ExpressionCreationContext((SCI.SciVariable)owner));
                        else if (owner is SCI.SciType)
                            res = (SciExpression)helper.ConvertExpressionNode(deepNode, Elrevia.SCI.Impl.Delphi.DeepObjects.Factories.DelphiExpressionFactory.Instance, new ExpressionCreationContext((SCI.SciType)owner));
                        else if (owner is SCI.SciCompoundMember)
                            res = (SciExpression)helper.ConvertExpressionNode(deepNode, Elrevia.SCI.Impl.Delphi.DeepObjects.Factories.DelphiExpressionFactory.Instance, new ExpressionCreationContext((SCI.SciCompoundMember)owner));
                        return res;
                    }
                }
                else if (file.platformFile is DelphiGenericFactory.PlatformFileImpl)
                {
                    // When there is no deep node, a generic platform file falls back to the
                    // literal source text between the node's start and end offsets. For example,
                    // startLoc 10 and endLoc 15 give the five characters starting at offset 10.
                    using (IFileUpdater updater = file.GetUpdater())
                    {
                        return new DelphiTextExpression(updater.FileText.Substring(node.startLoc, node.endLoc - node.startLoc));
                    }
                }
            }
            return null;
        }
    }
}
