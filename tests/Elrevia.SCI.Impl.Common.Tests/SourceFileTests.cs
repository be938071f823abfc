using System.Collections;
using System.Collections.Generic;
using Elrevia.SCI;
using Elrevia.SCI.Impl;
using Elrevia.SCI.Impl.Common;
using Elrevia.SCI.Impl.Common.Source;
using Elrevia.SCI.Impl.Common.Util;
using Moq;
using VFS;
using Xunit;

namespace Elrevia.SCI.Impl.Common.Tests
{
    [Collection("SciModel")]
    public class SourceFileTests
    {
        private class Project : SourceProject
        {
            private readonly Helper helper;
            public Project(PlatformProject pp, Helper helper) : base(pp) { this.helper = helper; }
            public override Helper Helper { get { return helper; } }
            public override SciGenericFactory GetGenericFactory() { return null; }
            protected override SciFactory GetFactory() { return null; }
            protected override NameEqual NameComparator { get { return string.Equals; } }
        }

        private readonly Mock<PlatformFile> platformFile = new Mock<PlatformFile>();
        private readonly Mock<CodeDecorator> decorator = new Mock<CodeDecorator>();
        private readonly List<int[]> modified = new List<int[]>();
        private readonly SourceFile file;

        public SourceFileTests()
        {
            SciModelImpl.Init();
            var helper = new Mock<Helper> { DefaultValue = DefaultValue.Mock };
            helper.Setup(h => h.ChildPerformer.FileOrNamespaceElements(It.IsAny<INode>())).Returns(new ArrayList());
            helper.Setup(h => h.CodeDecorator).Returns(decorator.Object);
            decorator.Setup(d => d.SetModified(It.IsAny<int>(), It.IsAny<int>()))
                .Callback<int, int>((s, e) => modified.Add(new[] { s, e }));
            decorator.Setup(d => d.Decorate(It.IsAny<string>(), true)).Returns<string, bool>((t, deep) => t.Replace("  ", " "));
            var pp = Mock.Of<PlatformProject>(p => p.Defines == new string[0] && p.DefaultNamespace == "");
            platformFile.SetupProperty(f => f.Text, "unit A;\r\ninterface\r\nend.");
            platformFile.Setup(f => f.FullName).Returns("A.pas");
            file = new SourceFile(platformFile.Object, new Project(pp, helper.Object));
        }

        [Fact]
        public void UpdaterWritesTheDecoratedTextWhenTheLastReferenceIsReleased()
        {
            using (IFileUpdater outer = file.GetUpdater())
            {
                using (IFileUpdater inner = file.GetUpdater())
                {
                    inner.Replace(20, 20, "  type  T = class end;\r\n");
                    inner.Replace(5, 6, "Unit1");      // a name for a name: left as written, not decorated
                    inner.Replace(5, 7, "B");          // overlaps the edit before it, so it is dropped
                }
                Assert.Equal("unit A;\r\ninterface\r\nend.", platformFile.Object.Text);
            }

            Assert.Equal("unit Unit1;\r\ninterface\r\n type T = class end;\r\nend.", platformFile.Object.Text);
            Assert.Equal(new[] { new[] { 24, 48 } }, modified);
            decorator.Verify(d => d.Init(It.IsAny<SourceProject>()), Times.Once());
        }

        [Fact]
        public void ADeletionIsWrittenInADecoratedFile()
        {
            using (IFileUpdater updater = file.GetUpdater())
                updater.Replace(5, 6, null);

            Assert.Equal("unit ;\r\ninterface\r\nend.", platformFile.Object.Text);
            Assert.Equal(new[] { new[] { 5, 5 } }, modified);
        }

        [Fact]
        public void AProjectsLoadStartedUnderTheModelsMonitorIsDoneBeforeTheCallerLetsItGo()
        {
            // As 002 ProjectManager.AddProjectSupport: it holds the monitor while its notice has the class browser wait for the load.
            var loaded = new System.Threading.ManualResetEventSlim();
            lock (SciModelAccess.Model)
            {
                file.project.StartLoading(p => loaded.Set());
                Assert.True(loaded.Wait(5000));
            }
        }
    }
}
