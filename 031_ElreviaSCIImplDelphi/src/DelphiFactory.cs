/*
 * Creates new Delphi code-model elements (members, classes, delegates, inheritance entries,
 * directives, parameters), mostly by parsing short Delphi source snippets with the project's
 * generic factory. Each interface method either parses a template chosen by element kind or builds
 * a simple object directly. Most parsed results are cast to the requested interface. Properties
 * are built from a whole parsed unit and dug out of it. Constructors and destructors also get a
 * body that calls the inherited routine. Several unsupported kinds produce null.
 */
namespace Elrevia.SCI.Impl.Delphi
{
    using System;
    using Elrevia.SCI;
    using Elrevia.SCI.Impl.Common;
    using Elrevia.SCI.Impl.Common.Source;
    using Elrevia.SCI.Impl.Common.Instantiations;
    
    
    internal class DelphiFactory : SciFactory
    {
        
        /// <summary>
        /// Set once by the constructor; it supplies the generic factory and is also passed to class
        /// creation and to new namespaces.
        /// </summary>
        private DelphiProject project;
        
        internal DelphiFactory(DelphiProject project)
        {
            this.project = project;
        }
        
        /// <summary>
        /// Asks the project on every access instead of caching, so each call uses whatever factory
        /// the project currently returns.
        /// </summary>
        private SciGenericFactory GenericFactory
        {
            get
            {
                return this.project.GetGenericFactory();
            }
        }
        
        /// <summary>
        /// Parses the text as a single member declaration, passing null as the second argument.
        /// </summary>
        private SciMember NewMember(string text)
        {
            return this.GenericFactory.NewMember(text, null);
        }
        
        /// <summary>
        /// Kinds outside the handled set return null; Namespace and Event fall through with null
        /// text and still reach the text overload.
        /// </summary>
        private SciMember NewMember(SciElementKind kind)
        {
            string text = null;
            // A property needs its read and write routines declared in the same class, so a full
            // unit with Class1 and both accessors is parsed instead of one line.
            if (SciElementKind.Property == kind)
            {
                string unitText = @"unit Untitled;
interface
    type Class1 = class
        procedure SetProperty1(val: Integer);
        function GetProperty1: Integer;
        property Property1 : Integer read GetProperty1 write SetProperty1;
end;
implementation
        procedure Class1.SetProperty1(val: Integer);
        begin
        end;
        function Class1.GetProperty1: Integer;
        begin

        end;
end.
";
                SciFile file = this.GenericFactory.NewFile(unitText);
                // The unit's declarations sit under its first namespace declaration.
                SciNamespaceDeclaration declaration = (SciNamespaceDeclaration) AlgUtil.Find(file.Objects, delegate (object o) {
                    return o is SciNamespaceDeclaration;
                });
                // The unit itself appears as a DelphiUnitClass part, which also matches
                // SciClassPart, so it is excluded to reach Class1's part.
                SourceClassPart part = (SourceClassPart) AlgUtil.Find(declaration.Objects, delegate (object o) {
                    return (o is SciClassPart) && !(o is DelphiUnitClass);
                });
                SciClass templateClass = AbstractGenericFactory.CreateClass(this.project, part);
                // Returns whichever object of the built class first matches SciCompoundMember, or
                // null if none does.
                SciMember member = (SciMember) AlgUtil.Find(templateClass.Objects, delegate (object o) {
                    return o is SciCompoundMember;
                });
                return member;
            }
            else
            {
                switch (kind) {
                    case SciElementKind.Constructor:
                        text = @"constructor Create;
";
                        break;
                    case SciElementKind.Destructor:
                        text = @"destructor Destroy; override;
";
                        break;
                    case SciElementKind.Method:
                        text = @"procedure Proc1;
";
                        break;
                    case SciElementKind.Field:
                        text = @"var Field1:integer;
";
                        break;
                    case SciElementKind.InterfaceMemberSpecifier:
                        text = @"['{00000000-0000-0000-0000-000000000000}']";
                        break;
                    case SciElementKind.Namespace:
                    case SciElementKind.Event:
                        break;
                    default:
                        return null;
                }
                SciMember member = this.NewMember(text);
                // Parsing a constructor or destructor declaration gives no body, so one is
                // attached afterwards.
                switch (kind) {
                    case SciElementKind.Constructor:
                        {
                            // The body text is begin, a newline, the project's indent string, then
                            // the inherited call and end, for example "begin\n" + indent +
                            // "inherited Create;\nend;\n".
                            SciCodeBlock body = this.GenericFactory.NewCodeBlock("begin\n" + DelphiCodeDecorator.getIndentString(member.Project as SourceProject) + "inherited Create;\nend;\n");
                            ((SciRoutine) member).Body = body;
                            break;
                        }
                    case SciElementKind.Destructor:
                        {
                            SciCodeBlock block = this.GenericFactory.NewCodeBlock("begin\n" + DelphiCodeDecorator.getIndentString(member.Project as SourceProject) + "inherited Destroy;\nend;\n");
                            ((SciRoutine) member).Body = block;
                            break;
                        }
                }
                return member;
            }
        }

        SciCodeBlock SciFactory.NewCodeBlock()
        {
            throw new Exception("The method or operation is not implemented.");
        }
        
        /// <summary>
        /// Builds a method-pointer type ("of object"): a parameterless procedure, or a function
        /// returning integer. It is parsed as a class and cast to SciDelegate.
        /// </summary>
        SciDelegate SciFactory.NewDelegate(bool isProcedure)
        {
            string text;
            if (isProcedure)
            {
                text = "Delegate1 = procedure of object;\n";
            }
            else
            {
                text = @"Delegate1 = function:integer of object;
";
            }
            return ((SciDelegate) this.GenericFactory.NewClass(text));
        }
        
        SciMemberDefinition SciFactory.NewMemberDefinition(SciMember SciMember)
        {
            throw new Exception("The method or operation is not implemented.");
        }
        
        /// <summary>
        /// A function is parsed from its own literal text, while a procedure reuses the Method
        /// template.
        /// </summary>
        SciMethod SciFactory.NewMethod(bool isProcedure)
        {
            if (!isProcedure)
            {
                return ((SciMethod) this.NewMember("function Func: integer;"));
            }
            return ((SciMethod) this.NewMember(SciElementKind.Method));
        }
        
        SciMethod SciFactory.NewMethod()
        {
            return ((SciMethod) this.NewMember(SciElementKind.Method));
        }
        
        /// <summary>
        /// Returns a new stub directly, without parsing.
        /// </summary>
        SciTag SciFactory.NewTag()
        {
            return new SourceTagStub();
        }
        
        SciFile SciFactory.NewFile()
        {
            throw new Exception("The method or operation is not implemented.");
        }
        
        /// <summary>
        /// Parses a class with a placeholder ancestor and returns its first inheritance entry,
        /// index 0.
        /// </summary>
        SciInheritance SciFactory.NewInheritance()
        {
            SciClass templateClass = this.GenericFactory.NewClass(@"Class1 = class(Unknown)
end;
");
            return (SciInheritance) AlgUtil.Nth(templateClass.Inheritances, 0);
        }
        
        SciMember SciFactory.NewMember(SciElementKind kind)
        {
            return this.NewMember(kind);
        }
        
        /// <summary>
        /// Constructed directly with the fixed name Namespace1, null as second argument, and this
        /// factory's project.
        /// </summary>
        SciNamespace SciFactory.NewNamesapce()
        {
            return new SourceNamespace("Namespace1", null, this.project);
        }
        
        /// <summary>
        /// Namespace is rejected before the cast. For other kinds a null result from NewMember
        /// passes through as null.
        /// </summary>
        SciCompoundMember SciFactory.NewCompoundMember(SciElementKind kind)
        {
            if (SciElementKind.Namespace == kind)
            {
                return null;
            }
            return (SciCompoundMember)this.NewMember(kind);
        }

        SciParameter SciFactory.NewParameter()
        {
            return this.GenericFactory.NewParameter("param1:Integer");
        }

        SciField SciFactory.NewField()
        {
            return ((SciField) this.NewMember(SciElementKind.Field));
        }

        /// <summary>
        /// One template per kind. Delegate uses the same text as NewDelegate(true). Union is a
        /// variant record with a single Integer case. Unlisted kinds return null.
        /// </summary>
        SciClass SciFactory.NewClass(SciElementKind kind)
        {
            string text;
            switch (kind)
            {
                case SciElementKind.Class:
                    text = @"Class1 = class
end;
";
                    break;
                case SciElementKind.Delegate:
                    text = "Delegate1 = procedure of object;\n";
                    break;
                case SciElementKind.Enum:
                    text = @"Enum1 = (Field1);
";
                    break;
                case SciElementKind.Interface:
                    text = @"Interface1 = interface
end;
";
                    break;
                case SciElementKind.InterfaceDisp:
                    text = @"InterfaceDisp1 = dispinterface
end;
";
                    break;
                case SciElementKind.Struct:
                    text = @"Struct1 = record
end;
";
                    break;
                case SciElementKind.Union:
                    text = @"Union1 = record
 case Integer of
 0: (Field1 : Integer);
end;
";
                    break;
                default:
                    return null;
            }
            return this.GenericFactory.NewClass(text);
        }
        
        /// <summary>
        /// Accessors are not built here; null is returned for every kind.
        /// </summary>
        SciAccessor SciFactory.NewAccessor(SciElementKind kind)
        {
            return null;
        }
        
        /// <summary>
        /// Only Uses is handled. The directive text is placed in the interface section of a minimal
        /// unit, and that unit is then parsed.
        /// </summary>
        SciDirective SciFactory.NewDirective(SciDirectiveKind kind)
        {
            string text;
            switch (kind)
            {
                case SciDirectiveKind.Uses:
                    text = "uses System;\n";
                    break;
                default:
                    return null;
            }
            SciFile file = this.GenericFactory.NewFile("unit tempunit;\ninterface\n" + text + @"
implementation
end.");
            // The loop ends on its first pass, so the result is the first top-level object of the
            // parsed file cast to SciDirective, or null when the file has none.
            foreach (SciDirective directive in file.Objects)
            {
                return directive;
            }
            return null;
        }
        
        /// <summary>
        /// A fresh DelphiTransferable on each call.
        /// </summary>
        SciTransferable SciFactory.NewTransferable()
        {
            return new DelphiTransferable();
        }
        
        /// <summary>
        /// Exposes this instance typed as SciFactory, through which the explicit interface
        /// implementations can be called.
        /// </summary>
        private SciFactory AsSciFactory
        {
            get
            {
                return this;
            }
        }
        
        /// <summary>
        /// Wraps the referenced element in a TypeOnRE without parsing any text.
        /// </summary>
        SciType SciFactory.NewType(SciElement referencedElement)
        {
            return new TypeOnRE(referencedElement);
        }
        
        SciInterfaceMemberSpecifier SciFactory.NewInterfaceMemberSpecifier(SciMember member)
        {
            throw new Exception("The method or operation is not implemented.");
        }
    }
}
