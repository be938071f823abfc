using System.Collections;
using System.Collections.Generic;
using Elrevia.SCI;
using Elrevia.SCI.Impl;
using Moq;
using VFS;
using Xunit;

namespace Elrevia.SCI.Impl.Tests
{
    // The model is one static instance, so these tests do not run in parallel with each other.
    [Collection("SciModel")]
    public class SciModelImplTests
    {
        private readonly Mock<SciProjectExt> project = new Mock<SciProjectExt>();
        private readonly Mock<PlatformProject> platformProject = new Mock<PlatformProject>();
        private readonly SciModel model;

        public SciModelImplTests()
        {
            SciModelImpl.Init();
            model = SciModelAccess.Model;
            platformProject.Setup(p => p.Language).Returns("delphi");
            platformProject.Setup(p => p.References).Returns(new List<PlatformReference>());
            project.Setup(p => p.Language).Returns("delphi");
            var plugin = new Mock<SciPlugin>();
            plugin.Setup(p => p.Language).Returns("delphi");
            plugin.Setup(p => p.CreateProject(platformProject.Object)).Returns(project.Object);
            SciModelImpl.Instance.AddPlugin(plugin.Object);
        }

        [Fact]
        public void FactoriesComeFromALoadedProjectOfTheLanguage()
        {
            var factory = Mock.Of<SciFactory>();
            var genericFactory = Mock.Of<SciGenericFactory>();
            project.Setup(p => p.GetFactory()).Returns(factory);
            project.Setup(p => p.GetGenericFactory()).Returns(genericFactory);

            Assert.Null(model.GetFactory("delphi"));
            SciModelImpl.Instance.AddProject(platformProject.Object);

            Assert.Same(factory, model.GetFactory("delphi"));
            Assert.Same(genericFactory, model.GetGenericFactory("delphi"));
            Assert.Null(model.GetFactory("msil"));
        }

        [Fact]
        public void CommitChangesPublishesTheAddedProject()
        {
            var changes = new List<SciProjectChange>();
            model.Changed += list => { foreach (SciProjectChange c in list) changes.Add(c); };
            SciModelImpl.Instance.AddProject(platformProject.Object);

            model.CommitChanges();

            var change = Assert.Single(changes);
            Assert.Equal(SciChangeKind.Created, change.Kind);
            Assert.Same(project.Object, change.Project);
        }

        [Fact]
        public void ExecuteCommitsOnceWhenTheOutermostBatchEnds()
        {
            int events = 0;
            var inBatch = new List<bool>();
            model.Changed += list => events++;

            model.Execute(() =>
            {
                SciModelImpl.Instance.AddProject(platformProject.Object);
                model.Execute(() => inBatch.Add(model.IsBatchInProgress()));
                inBatch.Add(events == 0);
            });

            Assert.Equal(new[] { true, true }, inBatch);
            Assert.Equal(1, events);
            Assert.False(model.IsBatchInProgress());
        }

        [Fact]
        public void DependantsAreAskedWhileAReferenceHasNoDestination()
        {
            platformProject.Setup(p => p.References).Returns(new List<PlatformReference> { Mock.Of<PlatformReference>() });
            project.Setup(p => p.PlatformProject).Returns(platformProject.Object);
            SciModelImpl.Instance.AddProject(platformProject.Object);

            Assert.Empty(model.GetDependants(project.Object));
        }
    }
}
