using System;
using System.IO;
using System.Linq;
using com.elrevia.sapient.apt;
using com.elrevia.sapient.core;
using com.elrevia.sapient.internals.apt;
using com.elrevia.sapient.internals.core;
using Xunit;

namespace com.elrevia.sapient.Tests
{
    // The engine and the tree model are static singletons, so these tests run one at a time.
    [Collection("Sapient")]
    public class EngineTests
    {
        private static readonly string Home = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Templates", "QA");
        private static readonly StaticAnalyzer Engine = Load();

        private static StaticAnalyzer Load()
        {
            var engine = StaticAnalyzer.Instance;
            engine.init(new[] { Path.Combine(Home, "audit", "sapient.xml"), Path.Combine(Home, "metric", "sapient.xml") },
                new[] { Sapient.ResourceConstants.AUDIT_NAMES, Sapient.ResourceConstants.METRIC_NAMES }, null);
            return engine;
        }

        private static IAnalyzerDescriptor Audit(string id) => Engine.getCodeInspector("Audit").Registry.getDescriptor(id);

        [Fact]
        public void ManifestsRegisterEveryRuleAndMetricUnderItsLocalizedName()
        {
            var audit = Engine.getCodeInspector("Audit");
            var metric = Engine.getCodeInspector("Metric");
            Assert.Equal("audit", audit.Category);
            Assert.Equal(184, audit.Registry.Descriptors.Length);
            Assert.Equal(88, metric.Registry.Descriptors.Length);
            Assert.Equal("Integer overflow", Audit("IOU").Name);
            Assert.Equal("com.elrevia.sapient.audit.plugin.IOU", Audit("IOU").Implementation);
        }

        [Fact]
        public void EmptyMethodBodyIsReportedByTheStatementRule()
        {
            var tree = new Tree();
            tree.Class("Sample", tree.Method("Empty"), tree.Method("Full", new AptReturnStatementImpl(null, null)));
            var project = tree.Project();

            Engine.run(project, new[] { Audit("SEB") }, null, "");

            var msg = Assert.Single(project.Messages);
            Assert.Equal("SEB", ((com.elrevia.sapient.core.plugin.audit.IAuditMessage)msg).Analyzer.Id);
        }
    
        [Fact]
        public void NamingRuleReportsAClassNotInPascalCase()
        {
            var tree = new Tree();
            tree.Class("sample");
            tree.Class("Sample2");
            var project = tree.Project();

            Engine.run(project, new[] { Audit("NC") }, null, "");

            var msg = (com.elrevia.sapient.core.plugin.audit.IAuditMessage)Assert.Single(project.Messages);
            Assert.Equal("sample", msg.Position.Scope.Name);
        }

        [Fact]
        public void DeclarationRuleReportsALocalWithoutInitialValue()
        {
            var tree = new Tree();
            var bare = new AptVariableImpl(AptObject_Fields.LOCAL_VARIABLE_DECLARATION, "bare", new AptAttribute[0], 0, AptTypeImpl.Int);
            var set = new AptVariableImpl(AptObject_Fields.LOCAL_VARIABLE_DECLARATION, "set", new AptAttribute[0], 0, AptTypeImpl.Int,
                new AptLiteralExpressionImpl(AptObject_Fields.INT_LITERAL_EXPRESSION, null, AptTypeImpl.Int, 1L, "1"), null);
            tree.Class("Sample", tree.Method("Run", new AptDeclarationStatementImpl(null, new AptDeclaration[] { bare, set })));
            var project = tree.Project();

            Engine.run(project, new[] { Audit("EIAV") }, null, "");

            var msg = (com.elrevia.sapient.core.plugin.audit.IAuditMessage)Assert.Single(project.Messages);
            Assert.Same(bare, msg.Position.Scope);
        }

        [Fact]
        public void RuleWithoutSeverityIsDroppedAndLogged()
        {
            var registry = new ParameterRegistry();
            var descriptor = new Moq.Mock<IAnalyzerDescriptor>();
            descriptor.Setup(d => d.Id).Returns("SEB");
            descriptor.Setup(d => d.Implementation).Returns("com.elrevia.sapient.audit.plugin.SEB");
            descriptor.Setup(d => d.ParameterRegistry).Returns(registry);
            var tree = new Tree();
            tree.Class("Sample", tree.Method("Empty"));
            var project = tree.Project();

            new com.elrevia.sapient.audit.impl.AuditManager().run(project, new[] { descriptor.Object }, null, "");

            var msg = Assert.Single(project.Messages);
            Assert.False(msg is com.elrevia.sapient.core.plugin.audit.IAuditMessage);
            Assert.Contains("SEB", msg.getMessage(new com.elrevia.sapient.core.misc.template.SimpleTemplateFormatter()));
        }

        private static AptVariableReference Ref(AptVariable v)
        {
            var r = new Moq.Mock<AptVariableReference>();
            r.Setup(x => x.Variable).Returns(v);
            r.Setup(x => x.Declaration).Returns(v);
            return r.Object;
        }

        [Fact]
        public void StaticFieldIsReportedThroughAnInstanceButNotThroughItsClassName()
        {
            var tree = new Tree();
            var count = new AptVariableImpl(AptObject_Fields.FIELD_DECLARATION, "Count", new AptAttribute[0], AptModifier_Fields.STATIC, AptTypeImpl.Int);
            var other = new AptVariableImpl(AptObject_Fields.LOCAL_VARIABLE_DECLARATION, "other", new AptAttribute[0], 0, AptTypeImpl.Int);
            var viaClass = new AptVariableAccessExpressionImpl(AptObject_Fields.FIELD_ACCESS_EXPRESSION, null, AptTypeImpl.Int,
                new AptDeclarationAccessExpressionImpl(AptObject_Fields.CLASS_ACCESS_EXPRESSION, null, AptTypeImpl.Int, null, null), Ref(count));
            var viaInstance = new AptVariableAccessExpressionImpl(AptObject_Fields.FIELD_ACCESS_EXPRESSION, null, AptTypeImpl.Int,
                new AptVariableAccessExpressionImpl(AptObject_Fields.LOCAL_VARIABLE_ACCESS_EXPRESSION, null, AptTypeImpl.Int, null, Ref(other)), Ref(count));
            tree.Class("Sample", count, tree.Method("Read", new AptExpressionStatementImpl(null, viaClass), new AptExpressionStatementImpl(null, viaInstance)));
            var project = tree.Project();

            Engine.run(project, new[] { Audit("ASMO") }, null, "");

            var msg = (com.elrevia.sapient.core.plugin.audit.IAuditMessage)Assert.Single(project.Messages);
            Assert.Equal("ASMO", msg.Analyzer.Id);
        }

        private static AptMethodImpl TakingItsOwnClass(int kind, string name, Func<AptClass> cls)
        {
            var declaration = new Moq.Mock<AptDeclarationReference>();
            declaration.Setup(r => r.Declaration).Returns(() => cls());
            var type = new AptTypeImpl(AptObject_Fields.CLASS_TYPE, null, declaration.Object, null, 0);
            var parameter = new AptVariableImpl(AptObject_Fields.FORMAL_PARAMETER_DECLARATION, "Other", new AptAttribute[0], 0, type);
            return new AptMethodImpl(kind, name, new AptAttribute[0], AptModifier_Fields.PUBLIC, new AptAttribute[0], AptTypeImpl.Void, new AptVariable[] { parameter }, new AptClassReference[0]);
        }

        [Fact]
        public void ClassPassedByValueIsReportedUnlessAConstructorTakesItsOwnClass()
        {
            var tree = new Tree();
            AptClass copyable = null, plain = null;
            copyable = tree.Class("Copyable", TakingItsOwnClass(AptObject_Fields.CONSTRUCTOR_DECLARATION, "Create", () => copyable),
                TakingItsOwnClass(AptObject_Fields.METHOD_DECLARATION, "Use", () => copyable));
            plain = tree.Class("Plain", TakingItsOwnClass(AptObject_Fields.METHOD_DECLARATION, "Use", () => plain));
            var project = tree.Project();

            Engine.run(project, new[] { Audit("DCPC") }, null, "");

            var msg = (com.elrevia.sapient.core.plugin.audit.IAuditMessage)Assert.Single(project.Messages);
            Assert.Same(plain, msg.Position.Scope);
        }

        private class Job : JobControl
        {
            public override void start(string task) { }
            public override void subTask(string name) { }
            public override void complete(int completed) { }
        }

        private static com.elrevia.sapient.core.metric.IMetricSurvey Find(com.elrevia.sapient.core.metric.IMetricSurvey s, AptDeclaration subject)
        {
            if (s.Subject == subject) return s;
            return s.Children.Select(c => Find(c, subject)).FirstOrDefault(c => c != null);
        }

        [Fact]
        public void MetricsMeasureMethodCountAndCyclomaticComplexity()
        {
            var tree = new Tree();
            var cond = new AptLiteralExpressionImpl(AptObject_Fields.BOOLEAN_LITERAL_EXPRESSION, null, AptTypeImpl.Boolean, true, "true");
            var branching = tree.Method("Branching", new AptIfStatementImpl(null, cond, new AptReturnStatementImpl(null, null), null));
            var cls = tree.Class("Sample", branching, tree.Method("Plain"));
            var project = tree.Project();
            var metrics = Engine.getCodeInspector("Metric");
            var plugin = (com.elrevia.sapient.metric.impl.MetricPlugin)metrics.createExecutableCodeInspector();

            var survey = plugin.measure(project, new[] { metrics.Registry.getDescriptor("NOM"), metrics.Registry.getDescriptor("CC") }, new Job());

            Assert.Equal(2, Find(survey, cls).getResult("NOM").getValue());
            Assert.Equal(2, Find(survey, branching).getResult("CC").getValue());
        }
    
        private static AptExpression Int(long v) => new AptLiteralExpressionImpl(AptObject_Fields.INT_LITERAL_EXPRESSION, null, AptTypeImpl.Int, v, v.ToString());

        [Fact]
        public void DataFlowRuleReportsDivisionByAConstantZero()
        {
            var tree = new Tree();
            var byZero = new AptBinaryExpressionImpl(AptObject_Fields.DIV_EXPRESSION, null, AptTypeImpl.Int, Int(10), Int(0), false);
            var byTwo = new AptBinaryExpressionImpl(AptObject_Fields.DIV_EXPRESSION, null, AptTypeImpl.Int, Int(10), Int(2), false);
            // 2 ^ 3 - 2 is 6, not zero.
            var power = new AptBinaryExpressionImpl(AptObject_Fields.POWER_EXPRESSION, null, AptTypeImpl.Int, Int(2), Int(3), false);
            var bySix = new AptBinaryExpressionImpl(AptObject_Fields.DIV_EXPRESSION, null, AptTypeImpl.Int, Int(10),
                new AptBinaryExpressionImpl(AptObject_Fields.SUB_EXPRESSION, null, AptTypeImpl.Int, power, Int(2), false), false);
            tree.Class("Sample", tree.Method("Divide", new AptExpressionStatementImpl(null, byZero), new AptExpressionStatementImpl(null, byTwo), new AptExpressionStatementImpl(null, bySix)));
            var project = tree.Project();

            Engine.run(project, new[] { Audit("DBZ") }, null, "");

            var msg = (com.elrevia.sapient.core.plugin.audit.IAuditMessage)Assert.Single(project.Messages);
            Assert.Equal("DBZ", msg.Analyzer.Id);
        }
    
        private class Listener : ILogListener
        {
            internal readonly System.Collections.Generic.List<string> Texts = new System.Collections.Generic.List<string>();
            public void receive(IMessage message) { Texts.Add(message.getMessage(new com.elrevia.sapient.core.misc.template.SimpleTemplateFormatter())); }
        }

        [Fact]
        public void ManifestWithoutDescriptionIsRejectedAndLogged()
        {
            var dir = Path.Combine(Path.GetTempPath(), "sapient-bad-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            var manifest = Path.Combine(dir, "sapient.xml");
            File.WriteAllText(manifest, "<plugin><deployment library=\"x.dll\"/></plugin>");
            var listener = new Listener();
            Engine.Log.addLogListener(listener);
            try
            {
                Assert.True(Engine.init(new[] { manifest }, new[] { Sapient.ResourceConstants.AUDIT_NAMES }, null));
                Assert.Empty(Engine.getCodeInspectors());
                Assert.Contains(listener.Texts, t => t.StartsWith("Plugin at ") && t.EndsWith(" has no description"));
            }
            finally
            {
                Engine.Log.removeLogListener(listener);
                Load();
                Directory.Delete(dir, true);
            }
        }

        private class Primitives : com.elrevia.sapient.converter.sci.PrimitiveTypeConverter
        {
            internal Primitives() : base(null) { }
            internal AptTypeImpl Get(string language, string name, bool isConst) => getPrimitiveType(language, name, null, isConst, false);
        }

        [Fact]
        public void QualifiedSystemNameIsAPrimitiveAndConstLeavesTheSharedVoidAlone()
        {
            var primitives = new Primitives();
            Assert.Equal(AptObject_Fields.INT_TYPE, primitives.Get("vbnet", "System.Int32", false).Kind);
            primitives.Get("cpp", "void", true);
            Assert.False(AptTypeImpl.Void.isConst());
        }

        [Fact]
        public void NullIsAssignableToAnArrayAndAnEnumToItself()
        {
            var array = new AptTypeImpl(AptObject_Fields.ARRAY_TYPE, null, null, AptTypeImpl.Int, 1);
            var colour = new AptTypeImpl(AptObject_Fields.ENUM_TYPE);
            Assert.True(AptTypeImpl.Null.isAssignableTo(array));
            Assert.True(colour.isAssignableTo(colour));
        }

        [Fact]
        public void JavadocTagWithoutTextKeepsTheTagOnTheNextLine()
        {
            var tree = new Tree();
            tree.Accessor.Setup(a => a.getLanguage(Moq.It.IsAny<AptCommentImpl>())).Returns(AptObject_Fields.JAVA_LANGUAGE);
            var comment = new AptCommentImpl(null, "/**\n * @deprecated\n * @return the sum\n */");
            Assert.Equal(new[] { "@deprecated", "@return" }, comment.Tags.Select(t => t.Tag));
        }

        [Fact]
        public void LongMinimumDividedByMinusOneIsFlaggedNotThrown()
        {
            var q = new com.elrevia.sapient.internals.dataflow.values.I8Constant(long.MinValue)
                .doDIV(new com.elrevia.sapient.internals.dataflow.values.I8Constant(-1));

            Assert.Equal(long.MinValue, q.LowValue);
            Assert.NotEqual(0, q.getOutOfBounds());
        }

        private class Eq : com.elrevia.sapient.internals.dataflow.tuples.EQ_Tuple
        {
            internal Eq(com.elrevia.sapient.dataflow.flowgraph.IVal left, com.elrevia.sapient.dataflow.values.AptValueDomain leftValue, com.elrevia.sapient.internals.dataflow.values.ValueDomain right)
                : base(left, right, null, null)
            {
                updateOperandValue(0, leftValue);
                updateOperandValue(1, right);
            }

            public override com.elrevia.sapient.dataflow.values.AptValueDomain resultValue() => com.elrevia.sapient.internals.dataflow.values.BooleanDomain.getDefault();
        }

        [Fact]
        public void NullableBooleanRequiredEqualToTrueIsNarrowedToTheBooleanTrue()
        {
            var b = new com.elrevia.sapient.internals.dataflow.flowgraph.UserVariable(21, "b", com.elrevia.sapient.dataflow.flowgraph.IVar_Fields.LOCAL, null, 0);
            var any = com.elrevia.sapient.internals.dataflow.values.ObjectDomain.build(12, null, com.elrevia.sapient.internals.dataflow.values.BooleanDomain.getDefault());
            var coll = new com.elrevia.sapient.internals.dataflow.flowgraph.ConstraintCollection();

            new Eq(b, any, new com.elrevia.sapient.internals.dataflow.values.NullableConstant(null, com.elrevia.sapient.internals.dataflow.values.BooleanConstant.forTrue()))
                .constrain(com.elrevia.sapient.internals.dataflow.values.BooleanConstant.forTrue(), coll);

            var value = ((com.elrevia.sapient.dataflow.values.AptNullableDomain)coll.getConstraint(0)).ValDomain;
            Assert.True(value is com.elrevia.sapient.dataflow.values.AptBooleanConstant t && t.Value);
        }

        [Fact]
        public void IntersectedPointersKeepTheCommonShift()
        {
            var any = com.elrevia.sapient.internals.dataflow.values.BooleanDomain.getDefault();
            var p = new com.elrevia.sapient.internals.dataflow.values.PointerDomain(any, new com.elrevia.sapient.internals.dataflow.values.I4Constant(4))
                .intersect(new com.elrevia.sapient.internals.dataflow.values.PointerDomain(any, com.elrevia.sapient.internals.dataflow.values.IntegralDomain.defaultDomainForArrayIndex()));

            Assert.Equal(4, ((com.elrevia.sapient.dataflow.values.AptPointerDomain)p).Shift.LowValue);
        }

        [Fact]
        public void PositionKeepsItsFileAfterItsLinesAreRead()
        {
            var file = new Moq.Mock<Elrevia.SCI.SciFile>();
            file.Setup(f => f.QualifiedName).Returns("Unit1.pas");
            file.Setup(f => f.GetText()).Returns("unit Unit1;\r\ninterface\r\n");
            var pos = new com.elrevia.sapient.converter.sci.AptPositionImpl(null, file.Object, 13, 22, new System.Collections.Hashtable());

            Assert.Equal(2, pos.StartLine);
            Assert.True(pos.SourcePosition);
            Assert.Equal("Unit1.pas", pos.getSubposition(1, 2).FilePath);
        }

        [Fact]
        public void ElementAddedOnOneBranchIsNotKnownPresentAfterTheJoin()
        {
            var length = com.elrevia.sapient.internals.dataflow.values.IntegralDomain.defaultDomainForArrayIndex();
            var added = new com.elrevia.sapient.internals.dataflow.values.ArrayObjectDomain(AptTypeImpl.Int, AptTypeImpl.Int, length);
            var plain = new com.elrevia.sapient.internals.dataflow.values.ArrayObjectDomain(AptTypeImpl.Int, AptTypeImpl.Int, length);
            added.addElement(3L);

            var joined = (com.elrevia.sapient.internals.dataflow.values.ArrayObjectDomain)added.join(plain);

            Assert.False(joined.doIN(new com.elrevia.sapient.internals.dataflow.values.I4Constant(3)).Constant);
        }

        [Fact]
        public void UnknownLanguageNameIsNotInARestrictedLanguageMask()
        {
            Assert.False(com.elrevia.sapient.core.misc.LanguageConverter.containsLanguage(AptObject_Fields.CSHARP_LANGUAGE, "cobol"));
            Assert.True(com.elrevia.sapient.core.misc.LanguageConverter.containsLanguage(AptObject_Fields.CSHARP_LANGUAGE, "csharp"));
        }

        [Fact]
        public void InterfaceMemberAndDottedNameMethodWithoutDeclaredAccessAreOnlyPublic()
        {
            var tree = new Tree();
            var iface = new AptClassImpl(AptObject_Fields.INTERFACE_DECLARATION, "IRun", new AptAttribute[0], AptModifier_Fields.PUBLIC, (AptClassReference)null, new AptClassReference[0]);
            var member = new AptMethodImpl(AptObject_Fields.METHOD_DECLARATION, "Run", new AptAttribute[0], 0, new AptAttribute[0], AptTypeImpl.Void, new AptVariable[0], new AptClassReference[0]);
            var dotted = new AptMethodImpl(AptObject_Fields.METHOD_DECLARATION, "IRun.Run", new AptAttribute[0], 0, new AptAttribute[0], AptTypeImpl.Void, new AptVariable[0], new AptClassReference[0]);
            iface.setMembers(new AptDeclaration[] { member });
            iface.setParent(tree.Package);
            member.setParent(iface);
            tree.Class("Runner", dotted);

            Assert.True(member.Public && !member.Private);
            Assert.True(dotted.Public && !dotted.Private);
        }

        private static System.Collections.Generic.List<string> Tuples(AptMethod method)
        {
            new com.elrevia.sapient.internals.dataflow.DataflowAnalyzerImpl(method.Model);
            var graph = new com.elrevia.sapient.internals.dataflow.flowgraph.DataFlowGraph(method);
            var names = new System.Collections.Generic.List<string>();
            for (var t = graph.TupleList; t != null; t = t.Next)
                names.Add(((com.elrevia.sapient.internals.dataflow.tuples.Tuple)t).mnemo());
            return names;
        }

        [Fact]
        public void ArrayElementStoresFollowTheAllocation()
        {
            var tree = new Tree();
            var init = new AptArrayInitializerExpressionImpl(null, AptTypeImpl.Int, new[] { Int(1), Int(2) });
            var create = new AptArrayCreationExpressionImpl(null, new AptTypeImpl(AptObject_Fields.ARRAY_TYPE, null, null, AptTypeImpl.Int, 1), new AptExpression[0], init);
            var method = tree.Method("Fill", new AptExpressionStatementImpl(null, create));
            tree.Class("Sample", method);

            var names = Tuples(method);

            Assert.True(names.IndexOf("NEWARR") < names.IndexOf("IDX"), string.Join(" ", names));
        }

        private class Marking : com.elrevia.sapient.dataflow.fsa.FSA
        {
            internal readonly com.elrevia.sapient.dataflow.fsa.FSAState Start = new com.elrevia.sapient.dataflow.fsa.FSAState(1);
            internal readonly com.elrevia.sapient.dataflow.fsa.FSAState Assigned = new com.elrevia.sapient.dataflow.fsa.FSAState(2);
            internal readonly com.elrevia.sapient.dataflow.fsa.FSAState Stepped = new com.elrevia.sapient.dataflow.fsa.FSAState(3);
            internal readonly System.Collections.Generic.List<com.elrevia.sapient.dataflow.fsa.FSAState> SeenAtAssignment = new System.Collections.Generic.List<com.elrevia.sapient.dataflow.fsa.FSAState>();
            public override bool applicable(AptVariable v) => true;
            public override com.elrevia.sapient.dataflow.fsa.FSAState start(AptVariable v) => Start;
            public override com.elrevia.sapient.dataflow.fsa.FSAState start(AptVariable v, AptExpression init) => Assigned;
            public override com.elrevia.sapient.dataflow.fsa.FSAState step(AptVariable v, com.elrevia.sapient.dataflow.fsa.FSAState state, AptObject t) =>
                t is AptAssignmentExpression && state == Assigned ? Stepped : state;
            public override bool copyPropagateStates() => true;
            public override bool havePostStep() => true;
            public override void postStep(AptVariable v, com.elrevia.sapient.dataflow.fsa.StateSet states, AptObject t)
            {
                if (t is AptAssignmentExpression)
                    for (int i = 0; i < states.nItems(); i++)
                        SeenAtAssignment.Add(states.item(i));
            }
        }

        [Fact]
        public void PostStepAtAnAssignmentSeesTheAssignedStateStepped()
        {
            var tree = new Tree();
            var x = new AptVariableImpl(AptObject_Fields.LOCAL_VARIABLE_DECLARATION, "x", new AptAttribute[0], 0, AptTypeImpl.Int);
            var target = new AptVariableAccessExpressionImpl(AptObject_Fields.LOCAL_VARIABLE_ACCESS_EXPRESSION, null, AptTypeImpl.Int, null, Ref(x));
            var assign = new AptAssignmentExpressionImpl(AptObject_Fields.ASSIGNMENT_EXPRESSION, null, AptTypeImpl.Int, target, Int(1), false);
            var method = tree.Method("Set", new AptDeclarationStatementImpl(null, new AptDeclaration[] { x }), new AptExpressionStatementImpl(null, assign));
            tree.Class("Sample", method);
            var fsa = new Marking();

            new com.elrevia.sapient.internals.dataflow.DataflowAnalyzerImpl(tree.Model).analyze(method, new com.elrevia.sapient.dataflow.fsa.FSA[] { fsa });

            Assert.Equal(new[] { fsa.Stepped }, fsa.SeenAtAssignment);
        }

        [Fact]
        public void SaveThatCannotWriteTheFileThrows()
        {
            var memento = com.elrevia.sapient.util.XMLMemento.createWriteRoot("settings");
            var file = new FileInfo(Path.Combine(Path.GetTempPath(), "sapient-missing-" + Guid.NewGuid().ToString("N"), "set.xml"));

            Assert.ThrowsAny<Exception>(() => memento.save(file));
        }
    }
}
