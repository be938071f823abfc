using System;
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
            Assert.Equal("b.idl a.idl b.idl", task.CommandLine);
            task.IDLFiles = new ITaskItem[] { new TaskItem("c.idl") };
            Assert.Equal("b.idl a.idl b.idl", task.CommandLine);
            Assert.Equal("", new Task().CommandLine);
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
    }
}
