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
        private static readonly string Home = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "sapient");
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
    }
}
