using System;
using System.IO;
using System.Linq;
using Elrevia.SCI;
using Elrevia.Studio.ToolsAPI;
using Elrevia.Studio.ToolsAPI.StandIn;
using Elrevia.Studio.Together.Impl.Undo;
using Elrevia.Together.InternalAPI.Undo;
using Elrevia.Together.OpenAPI3.IDECore;
using Elrevia.Together.OpenAPI3.IDECore.Project;
using Elrevia.Together.OpenAPI3.Notify;
using Xunit;

namespace Elrevia.Studio.Together.Tests
{
    /// <summary>
    /// A member renamed in place by the model (031 writes its declaration and heading, then tells the platform),
    /// told to the IDE through the project's NotifyRename: the IDE's engine renames the rest of the project.
    /// </summary>
    [Collection("Start")]
    public class RenameTests
    {
        private const string Farm = "unit Farm;\ninterface\ntype\n  TAnimal = class\n  private\n    FName: string;\n  public\n" +
            "    function Speak: string; virtual;\n    property Name: string read FName write FName;\n  end;\n" +
            "  TDog = class(TAnimal)\n  public\n    function Speak: string; override;\n    property Title: string read FName;\n  end;\n" +
            "implementation\nfunction TAnimal.Speak: string;\nbegin\n  Result := FName;\nend;\n" +
            "function TDog.Speak: string;\nbegin\n  Result := inherited Speak + '!';\nend;\nend.\n";
        private const string Kennel = "unit Kennel;\ninterface\nuses Farm;\ntype\n  TPuppy = class(TDog)\n  public\n" +
            "    function Speak: string; override;\n  end;\n  TKennel = class\n    FPuppy: TPuppy;\n    function Noise: string;\n  end;\n" +
            "implementation\nfunction TPuppy.Speak: string;\nbegin\n  Result := inherited Speak;\nend;\n" +
            "function TKennel.Noise: string;\nbegin\n  Result := FPuppy.Speak;\nend;\nend.\n";

        private readonly Start start;

        public RenameTests(Start start)
        {
            this.start = start;
        }

        /// <summary>Farm.pas as the model left it (written), then told (or renamed in the model by rename); the texts of Farm.pas and Kennel.pas after.</summary>
        private string[] Told(string written, string oldName, string newName, string kind, string parentClass = "TAnimal", Action<IIdeProject> rename = null)
        {
            string folder = Path.Combine(start.Folder, kind + newName);
            Directory.CreateDirectory(folder);
            File.WriteAllText(Path.Combine(folder, "Farm.pas"), written);
            File.WriteAllText(Path.Combine(folder, "Kennel.pas"), Kennel);
            File.WriteAllText(Path.Combine(folder, "Farm.dproj"), "<Project xmlns=\"http://schemas.microsoft.com/developer/msbuild/2003\">\n" +
                "  <ItemGroup><DCCReference Include=\"Farm.pas\" /><DCCReference Include=\"Kennel.pas\" /></ItemGroup>\n</Project>\n");
            IOTAModule project = ElreviaIDE.ModuleServices.OpenModule(Path.Combine(folder, "Farm.dproj"));
            try
            {
                IIdeProject farm = IdeCoreAccess.ProjectManager.IdeGroup.GetProject("Farm");
                if (rename != null)
                    rename(farm);
                else
                    ((VFS.PlatformProject)farm).NotifyRename(Path.Combine(folder, "Farm.pas"), "Farm", oldName, newName, kind, kind == "SY_METHOD" ? "method" : "field", parentClass, "", "");
                return new[] { Text(Path.Combine(folder, "Farm.pas")), Text(Path.Combine(folder, "Kennel.pas")) };
            }
            finally
            {
                project.Close(true);
            }
        }

        private static string Text(string unit)
        {
            return ((SourceEditor)ElreviaIDE.ModuleServices.OpenModule(unit).CurrentEditor).Text;
        }

        [Fact]
        public void AVirtualMethodsOverridesInDescendantsAreRenamedWithTheirHeadingsAndCalls()
        {
            string[] after = Told(Farm.Replace("function Speak: string; virtual;", "function Talk: string; virtual;")
                .Replace("TAnimal.Speak", "TAnimal.Talk"), "Speak", "Talk", "SY_METHOD");

            Assert.Equal(Farm.Replace("Speak", "Talk"), after[0]);
            Assert.Equal(Kennel.Replace("Speak", "Talk"), after[1]);
        }

        [Fact]
        public void AnOverrideRenamedRenamesTheMethodItOverridesAndItsOtherOverrides()
        {
            string[] after = Told(Farm.Replace("function Speak: string; override;", "function Bark: string; override;")
                .Replace("TDog.Speak", "TDog.Bark"), "Speak", "Bark", "SY_METHOD", "TDog");

            Assert.Equal(Farm.Replace("Speak", "Bark"), after[0]);
            Assert.Equal(Kennel.Replace("Speak", "Bark"), after[1]);
        }

        [Fact]
        public void TheFamilyStopsAtAClassRedeclaringTheMethodWithoutOverride()
        {
            string farm = Farm.Replace("function Speak: string; override;", "function Speak: string; virtual;");
            string[] after = Told(farm.Replace("function Speak: string; virtual;\n    property Name", "function Say: string; virtual;\n    property Name")
                .Replace("TAnimal.Speak", "TAnimal.Say"), "Speak", "Say", "SY_METHOD");

            Assert.Equal(farm.Replace("function Speak: string; virtual;\n    property Name", "function Say: string; virtual;\n    property Name")
                .Replace("TAnimal.Speak", "TAnimal.Say").Replace("inherited Speak + ", "inherited Say + "), after[0]);
            Assert.Equal(Kennel, after[1]);
        }

        [Fact]
        public void AFieldsPropertyAccessorsInItsClassAndADescendantTakeItsNewName()
        {
            string[] after = Told(Farm.Replace("    FName: string;", "    FTitle: string;"), "FName", "FTitle", "SY_FIELD");

            Assert.Equal(Farm.Replace("FName", "FTitle"), after[0]);
        }

        /// <summary>A property renamed in the model (F2 in the model view): its field takes the name with F before it, then the property.</summary>
        [Fact]
        public void APropertyRenamedInTheModelRenamesItsFieldItselfAndTheirUses()
        {
            string farm = Farm.Replace("Result := FName;", "Result := Name;");
            string[] after = Told(farm, null, "Nick", "Property", rename: project =>
                project.GetSciProject(true).FindClass("Farm.TAnimal").Members.Cast<SciElement>().Single(m => m.Name == "Name").Name = "Nick");

            Assert.Equal(farm.Replace("FName", "FNick").Replace("Name", "Nick"), after[0].Replace("\r\n", "\n"));
        }

        /// <summary>A class renamed in the model, as Rename class does: the program's .dpr as the undo recorder takes it
        /// (what Redo writes back) has the use in its main block that the IDE's engine renamed.</summary>
        [Fact]
        public void AClassRenamedIsRecordedWithItsUseInTheProgramsMainBlockRenamed()
        {
            string folder = Path.Combine(start.Folder, "Zoo");
            Directory.CreateDirectory(folder);
            File.WriteAllText(Path.Combine(folder, "uZoo.pas"), "unit uZoo;\ninterface\ntype\n  TDog = class\n  end;\nimplementation\nend.\n");
            File.WriteAllText(Path.Combine(folder, "Zoo.dpr"), "program Zoo;\nuses uZoo in 'uZoo.pas';\nvar\n  D: TDog;\nbegin\n  D := TDog.Create;\nend.\n");
            File.WriteAllText(Path.Combine(folder, "Zoo.dproj"), "<Project xmlns=\"http://schemas.microsoft.com/developer/msbuild/2003\">\n" +
                "  <PropertyGroup><MainSource>Zoo.dpr</MainSource></PropertyGroup>\n  <ItemGroup><DCCReference Include=\"uZoo.pas\" /></ItemGroup>\n</Project>\n");
            IOTAModule project = ElreviaIDE.ModuleServices.OpenModule(Path.Combine(folder, "Zoo.dproj"));
            SciUndoProvider recorder = new SciUndoProvider();
            try
            {
                IIdeProject zoo = IdeCoreAccess.ProjectManager.IdeGroup.GetProject("Zoo");
                recorder.Notify(new NotificationEventArgs(EVENT_CATEGORY.SUPPORT, SUPPORT_EVENTS.PROJECT_OPENED, new SupportEventInfo(zoo)));
                IFileChanges changes = recorder.StartSavingChanges();
                zoo.GetSciProject(true).FindClass("uZoo.TDog").Name = "TPup";
                recorder.FinishSavingChanges(changes);

                Assert.Contains("D := TPup.Create;", changes.GetModifiedFiles().Single(f => f.FilePath.EndsWith(".dpr")).GetContent());
            }
            finally
            {
                recorder.Dispose();
                project.Close(true);
            }
        }

        /// <summary>A method renamed in the model, as Rename method does: the undo recorder holds the program's .dpr, whose
        /// call only the IDE's engine renamed in the project's buffer, with its text before (what Undo writes back) and after.</summary>
        [Fact]
        public void AMethodRenamedIsRecordedWithTheProgramWhoseCallTheEngineRenamed()
        {
            string folder = Path.Combine(start.Folder, "Yard");
            Directory.CreateDirectory(folder);
            File.WriteAllText(Path.Combine(folder, "uYard.pas"), "unit uYard;\ninterface\ntype\n  TDog = class\n  public\n    procedure Bark;\n  end;\n" +
                "implementation\nprocedure TDog.Bark;\nbegin\nend;\nend.\n");
            File.WriteAllText(Path.Combine(folder, "Yard.dpr"), "program Yard;\nuses uYard in 'uYard.pas';\nvar\n  D: TDog;\nbegin\n  D := TDog.Create;\n  D.Bark;\nend.\n");
            File.WriteAllText(Path.Combine(folder, "Yard.dproj"), "<Project xmlns=\"http://schemas.microsoft.com/developer/msbuild/2003\">\n" +
                "  <PropertyGroup><MainSource>Yard.dpr</MainSource></PropertyGroup>\n  <ItemGroup><DCCReference Include=\"uYard.pas\" /></ItemGroup>\n</Project>\n");
            IOTAModule project = ElreviaIDE.ModuleServices.OpenModule(Path.Combine(folder, "Yard.dproj"));
            SciUndoProvider recorder = new SciUndoProvider();
            try
            {
                IIdeProject yard = IdeCoreAccess.ProjectManager.IdeGroup.GetProject("Yard");
                recorder.Notify(new NotificationEventArgs(EVENT_CATEGORY.SUPPORT, SUPPORT_EVENTS.PROJECT_OPENED, new SupportEventInfo(yard)));
                IFileChanges changes = recorder.StartSavingChanges();
                yard.GetSciProject(true).FindClass("uYard.TDog").Members.Cast<SciElement>().Single(m => m.Name == "Bark").Name = "Yap";
                recorder.FinishSavingChanges(changes);

                IFileProxy dpr = changes.GetModifiedFiles().Single(f => f.FilePath.EndsWith(".dpr"));
                Assert.Contains("D.Bark;", recorder.GetOriginalContentForFile(dpr.FilePath));
                Assert.Contains("D.Yap;", dpr.GetContent());
            }
            finally
            {
                recorder.Dispose();
                project.Close(true);
            }
        }

        /// <summary>A unit's file renamed as Rename namespace does, then undone, in a folder whose path has capitals.</summary>
        [Fact]
        public void UndoOfAUnitsRenameWritesItBackUnderItsOwnName()
        {
            string folder = Path.Combine(start.Folder, "Undo");
            Directory.CreateDirectory(folder);
            string unit = Path.Combine(folder, "Farm.pas");
            File.WriteAllText(unit, Farm);
            File.WriteAllText(Path.Combine(folder, "Farm.dproj"), "<Project xmlns=\"http://schemas.microsoft.com/developer/msbuild/2003\">\n" +
                "  <ItemGroup><DCCReference Include=\"Farm.pas\" /></ItemGroup>\n</Project>\n");
            IOTAModule project = ElreviaIDE.ModuleServices.OpenModule(Path.Combine(folder, "Farm.dproj"));
            // The recorder listens to a project once model support is added to it.
            SciUndoProvider recorder = new SciUndoProvider();
            try
            {
                IIdeProject farm = IdeCoreAccess.ProjectManager.IdeGroup.GetProject("Farm");
                recorder.Notify(new NotificationEventArgs(EVENT_CATEGORY.SUPPORT, SUPPORT_EVENTS.PROJECT_OPENED, new SupportEventInfo(farm)));
                IFileChanges changes = recorder.StartSavingChanges();
                ((VFS.PlatformProject)farm).GetPlatformFile(unit).Name = "Animals";
                recorder.FinishSavingChanges(changes);
                Assert.False(File.Exists(unit));

                // Undo brings a file back as the undo service does: created, then given the text it had.
                IFileProxy old = changes.GetDeletedFiles().Single();
                old.Create();
                old.SetContent(recorder.GetOriginalContentForFile(old.FilePath));

                // Written as the program writes a unit (Util.ConvertText): CRLF line breaks, the last one dropped.
                Assert.Equal(Farm.TrimEnd(), File.ReadAllText(unit).Replace("\r\n", "\n"));
            }
            finally
            {
                recorder.Dispose();
                project.Close(true);
            }
        }
    }
}
