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
            public string CommandLine { get { return GenerateCommandLineCommands(); } }
            public string ToolPath { get { return GenerateFullPathToTool(); } }
        }

        [Fact]
        public void TheToolRunsOverTheIdlFilesInOrderAndKeepsTheFirstList()
        {
            var task = new Task { IDLFiles = new ITaskItem[] { new TaskItem("b.idl"), new TaskItem("a.idl"), new TaskItem("b.idl") } };
            Assert.Equal("-Ce -H perfect_hash -Gp -Sd b.idl a.idl b.idl", task.CommandLine);
            task.IDLFiles = new ITaskItem[] { new TaskItem("c.idl") };
            Assert.EndsWith("-Sd b.idl a.idl b.idl", task.CommandLine);
            Assert.Equal("-Ce -H perfect_hash -Gp -Sd", new Task().CommandLine);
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

        // Runs a project through MSBuild whose Tao_Idl task calls a stand-in tao_idl that records its arguments.
        static string Build(string dir, string parameters, out string args)
        {
            File.WriteAllText(Path.Combine(dir, "tao_idl"), "#!/bin/sh\nprintf '%s\\n' \"$@\" > \"$(dirname \"$0\")/args.txt\"\n");
            Process.Start("chmod", "+x " + Path.Combine(dir, "tao_idl")).WaitForExit();
            File.WriteAllText(Path.Combine(dir, "p.proj"), "<Project>\n"
                + "  <UsingTask TaskName=\"Elrevia.Build.Tasks.Idl.Tao_Idl\" AssemblyFile=\"" + typeof(Tao_Idl).Assembly.Location + "\" />\n"
                + "  <Target Name=\"Build\">\n"
                + "    <Tao_Idl IDLFiles=\"a.idl;sub/b.idl\" ToolPath=\"" + dir + "\" ToolExe=\"tao_idl\" " + parameters + ">\n"
                + "      <Output TaskParameter=\"IDLClientStubs\" ItemName=\"Stubs\" />\n"
                + "      <Output TaskParameter=\"IDLServerSkeletons\" ItemName=\"Skel\" />\n"
                + "      <Output TaskParameter=\"IDLServerSkeletonTemplates\" ItemName=\"Tie\" />\n"
                + "    </Tao_Idl>\n"
                + "    <Message Importance=\"high\" Text=\"Stubs=@(Stubs) Skel=@(Skel) Tie=@(Tie)\" />\n"
                + "  </Target>\n</Project>\n");
            var start = new ProcessStartInfo("dotnet", "msbuild -nologo -nr:false -v:m \"" + Path.Combine(dir, "p.proj") + "\"") { UseShellExecute = false, RedirectStandardOutput = true, WorkingDirectory = dir };
            using (var p = Process.Start(start))
            {
                string output = p.StandardOutput.ReadToEnd();
                p.WaitForExit();
                string file = Path.Combine(dir, "args.txt");
                args = File.Exists(file) ? File.ReadAllText(file) : null;
                return output;
            }
        }

        [Fact]
        public void MSBuildRunsTheToolWithTheParametersSwitchesAndReadsTheGeneratedFiles()
        {
            string dir = Path.Combine(Path.GetTempPath(), "taoidl-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            try
            {
                string args;
                string log = Build(dir, "IncludePath=\"inc;other dir\" Defines=\"A=1;B\" ExportMacro=\"MY_Export\" AMIStubs=\"true\" DumpToAST=\"true\" "
                    + "DemuxingStrategy=\"BinarySearch\" CollocatedStubs=\"Direct\" SuppressDirect=\"false\" TIEClasses=\"true\" SuppressClientInline=\"true\" SuppressSkeleton=\"true\"", out args);
                Assert.Equal("-Iinc\n-Iother dir\n-DA=1\n-DB\n-Ce\n-H\nbinary_search\n-Gd\n-GC\n-GT\n-d\n-SS\n-Sci\n-Wb,export_macro=MY_Export\na.idl\nsub/b.idl\n", args);
                Assert.Contains("Stubs=aC.h;aC.cpp;bC.h;bC.cpp Skel=aS.h;bS.h Tie=aS_T.h;bS_T.h", log);

                File.Delete(Path.Combine(dir, "args.txt"));
                log = Build(dir, "DemuxingStrategy=\"Fast\"", out args);
                Assert.Contains("Fast is no value of DemuxingStrategy", log);
                Assert.Null(args);
            }
            finally
            {
                Directory.Delete(dir, true);
            }
        }
    }
}
