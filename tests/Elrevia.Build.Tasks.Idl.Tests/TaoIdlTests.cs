using System;
using System.Diagnostics;
using System.IO;
using Elrevia.Build.Tasks.Idl;
using Microsoft.Build.Framework;
using Microsoft.Build.Utilities;
using Xunit;

namespace Elrevia.Build.Tasks.Idl.Tests
{
    public class TaoIdlTests
    {
        class Task : Tao_Idl
        {
            public string ToolPath { get { return GenerateFullPathToTool(); } }
        }

        [Fact]
        public void OnlyWin32HasATool()
        {
            Environment.SetEnvironmentVariable("ACE_ROOT", "/opt/ace");
            Assert.EndsWith(@"\bin\tao_idl.exe", new Task { PlatformTarget = "Win32" }.ToolPath);
            Assert.StartsWith("/opt/ace", new Task { PlatformTarget = "Win32" }.ToolPath);
            var e = Assert.Throws<Exception>(() => new Task { PlatformTarget = "win32" }.ToolPath);
            Assert.Equal("Platform not supported:win32", e.Message);
        }

        [Fact]
        public void MSBuildRunsTaoIdlOverTheIdlFilesAndReportsTheFilesItWrote()
        {
            string dir = Path.Combine(Path.GetTempPath(), "taoidl-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(Path.Combine(dir, "idl"));
            Directory.CreateDirectory(Path.Combine(dir, "common"));
            try
            {
                File.WriteAllText(Path.Combine(dir, "common", "Types.idl"), "module Common { interface Clock { long now(); }; };\n");
                File.WriteAllText(Path.Combine(dir, "idl", "Hello.idl"), "#include \"Types.idl\"\nmodule Demo {\n  interface Hello { string greet(in string name); };\n#ifdef WITH_ADMIN\n  interface Admin : Hello { void shutdown(); };\n#endif\n};\n");
                File.WriteAllText(Path.Combine(dir, "idl", "Echo.idl"), "#include <Types.idl>\nmodule Demo { interface Echo { string echo(in string text); }; };\n");
                File.WriteAllText(Path.Combine(dir, "p.proj"), "<Project>\n"
                    + "  <UsingTask TaskName=\"Elrevia.Build.Tasks.Idl.Tao_Idl\" AssemblyFile=\"" + typeof(Tao_Idl).Assembly.Location + "\" />\n"
                    + "  <Target Name=\"Build\">\n"
                    + "    <Tao_Idl IDLFiles=\"idl/Hello.idl;idl/Echo.idl\" IncludePath=\"common\" Defines=\"WITH_ADMIN\" SuppressServerInline=\"true\" ToolPath=\"" + Path.GetDirectoryName(typeof(TaoIdlTests).Assembly.Location) + "\">\n"
                    + "      <Output TaskParameter=\"IDLClientStubs\" ItemName=\"Stubs\" />\n"
                    + "      <Output TaskParameter=\"IDLServerSkeletons\" ItemName=\"Skel\" />\n"
                    + "    </Tao_Idl>\n"
                    + "    <Message Importance=\"high\" Text=\"Stubs=@(Stubs) Skel=@(Skel)\" />\n"
                    + "  </Target>\n</Project>\n");
                var start = new ProcessStartInfo("dotnet", "msbuild -nologo -nr:false -v:m p.proj") { UseShellExecute = false, RedirectStandardOutput = true, WorkingDirectory = dir };
                string log;
                using (var p = Process.Start(start))
                {
                    log = p.StandardOutput.ReadToEnd();
                    p.WaitForExit();
                }

                Assert.Contains("Stubs=HelloC.h;HelloC.cpp;HelloC.inl;EchoC.h;EchoC.cpp;EchoC.inl Skel=HelloS.h;HelloS.cpp;EchoS.h;EchoS.cpp", log);
                foreach (string file in new[] { "HelloC.h", "HelloC.cpp", "HelloC.inl", "HelloS.h", "HelloS.cpp", "EchoC.h", "EchoS.cpp" })
                    Assert.True(File.Exists(Path.Combine(dir, file)), file + " written\n" + log);
                Assert.False(File.Exists(Path.Combine(dir, "HelloS.inl")));
            }
            finally
            {
                Directory.Delete(dir, true);
            }
        }
    }
}
