using System;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

// General Information about an assembly is controlled through the following 
// set of attributes. Change these attribute values to modify the information
// associated with an assembly.
[assembly: AssemblyTitle("UMLDiagrams1x")]
[assembly: AssemblyDescription("")]
[assembly: AssemblyConfiguration("")]
[assembly: AssemblyCompany("Branetec")]
[assembly: AssemblyProduct("UMLDiagrams1x")]
[assembly: AssemblyCopyright("Copyright © Branetec 2017")]
[assembly: AssemblyTrademark("")]
[assembly: AssemblyCulture("")]

// Setting ComVisible to false makes the types in this assembly not visible 
// to COM components.  If you need to access a type in this assembly from 
// COM, set the ComVisible attribute to true on that type.
[assembly: ComVisible(false)]

// The following GUID is for the ID of the typelib if this project is exposed to COM
[assembly: Guid("a705ea9e-dc51-4675-8ac6-a1f0d93c67d0")]

// Version information for an assembly consists of the following four values:
//
//      Major Version
//      Minor Version 
//      Build Number
//      Revision
//
[assembly: AssemblyVersion("27.0.0.0")]
[assembly: AssemblyFileVersion("27.0.0.0")]

[assembly: Elrevia.Together.OpenAPI3.ServiceProvider.TogetherPlugin(typeof(Elrevia.Together.UMLDiagrams1x.Common.DiagramModule))]
[assembly: Elrevia.Together.OpenAPI3.ServiceProvider.TogetherPlugin(typeof(Elrevia.Together.UMLDiagrams1x.DiagramClass.DiagramModule))]
[assembly: Elrevia.Together.OpenAPI3.ServiceProvider.TogetherPlugin(typeof(Elrevia.Together.UMLDiagrams1x.DiagramUseCase.DiagramModule))]
[assembly: Elrevia.Together.OpenAPI3.ServiceProvider.TogetherPlugin(typeof(Elrevia.Together.UMLDiagrams1x.DiagramActivity.DiagramModule))]
[assembly: Elrevia.Together.OpenAPI3.ServiceProvider.TogetherPlugin(typeof(Elrevia.Together.UMLDiagrams1x.DiagramStateChart.DiagramModule))]
[assembly: Elrevia.Together.OpenAPI3.ServiceProvider.TogetherPlugin(typeof(Elrevia.Together.UMLDiagrams1x.DiagramComponent.DiagramModule))]
[assembly: Elrevia.Together.OpenAPI3.ServiceProvider.TogetherPlugin(typeof(Elrevia.Together.UMLDiagrams1x.DiagramDeployment.DiagramModule))]
