using System;
using System.IO;
using Elrevia.Studio.Host;
using Elrevia.Studio.ToolsAPI;
using Xunit;

namespace Elrevia.Studio.Together.Tests
{
    /// <summary>
    /// Starts the plug-in once, as the host program does (registration, SetHost, the project opened),
    /// with the licence stand-in refusing. The install folder is this test's output folder, which
    /// holds every part and the shipped Config/Plugins.config. The project is a .dproj with two
    /// Delphi units, written here; in the second a comment with non-ASCII letters stands above the class.
    /// </summary>
    public class Start : IDisposable
    {
        public readonly string Folder = Path.Combine(Path.GetTempPath(), "StartTests" + Guid.NewGuid().ToString("N"));
        public readonly HostWindow Host = new HostWindow();
        public string ProjectFile { get { return Path.Combine(Folder, "Shapes.dproj"); } }
        public string Unit { get { return Path.Combine(Folder, "Shapes.pas"); } }
        public string SecondUnit { get { return Path.Combine(Folder, "Labels.pas"); } }

        public Start()
        {
            Directory.CreateDirectory(Folder);
            File.WriteAllText(ProjectFile,
                "<Project xmlns=\"http://schemas.microsoft.com/developer/msbuild/2003\">\n" +
                "  <PropertyGroup><MainSource>Shapes.dpr</MainSource></PropertyGroup>\n" +
                "  <ItemGroup><DCCReference Include=\"Shapes.pas\" /><DCCReference Include=\"Labels.pas\" /></ItemGroup>\n" +
                "</Project>\n");
            File.WriteAllText(Path.Combine(Folder, "Shapes.dpr"), "program Shapes;\nuses Shapes in 'Shapes.pas', Labels in 'Labels.pas';\nbegin\nend.\n");
            File.WriteAllText(Unit, "unit Shapes;\ninterface\ntype\n  TShape = class\n  public\n    constructor Create(ARadius: Double);\n    procedure Grow;\n    function Area: Double;\n  end;\nimplementation\n" +
                "constructor TShape.Create(ARadius: Double);\nbegin\nend;\nprocedure TShape.Grow;\nbegin\nend;\nfunction TShape.Area: Double;\nbegin\n  Result := 0;\nend;\nend.\n");
            File.WriteAllText(SecondUnit, "unit Labels;\ninterface\n{ Größe, café }\ntype\n  TLabel = class\n  private\n    FSize: Integer;\n  public\n    procedure Grow;\n  end;\nimplementation\n" +
                "procedure TLabel.Grow;\nbegin\n  FSize := 0;\nend;\nend.\n");
            // The user's copies of the shipped configs are made afresh, as on a first start.
            string userFolder = ElreviaIDE.OTAService.ApplicationDataDirectory;
            foreach (string config in Directory.GetFiles(userFolder, "*.config"))
                File.Delete(config);
            Host.Start(ProjectFile);
        }

        public void Dispose()
        {
            IOTAProjectGroup group = ElreviaIDE.ModuleServices.MainProjectGroup;
            if (group != null)
                ((IOTAModule)group).Close(true);
            Host.Dispose();
            Directory.Delete(Folder, true);
        }
    }

    [CollectionDefinition("Start")]
    public class StartCollection : ICollectionFixture<Start> { }
}
