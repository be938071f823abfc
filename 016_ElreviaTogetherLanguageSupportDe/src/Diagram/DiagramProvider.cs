/*
 * Registers the Delphi diagram viewmaps under their metaclass keys when the provider is built for
 * a group. Modules and dispinterfaces get Delphi viewmaps, class helpers and class-of types reuse
 * the class viewmap, and typedefs use the typedef viewmap.
 */
using System;
using Elrevia.Together.OpenAPI3.ModuleManager.Basics;
using Elrevia.Together.Diagram.Basics.Diagram;
using Elrevia.Together.Diagram.Basics.Diagram.Shapes;
using Elrevia.Together.Diagram.Basics.Diagram.Viewmap;
using Elrevia.Together.OpenAPI3.Model.Elements;

namespace Elrevia.Together.LanguageSupport.Delphi.Diagram
{
	internal class DiagramProvider : Elrevia.Together.OpenAPI3.ModuleManager.Basics.DiagramExtensionProvider
	{
		public DiagramProvider(String group) : base(group)
		{
			this.addViewmap("rc:Module"				, new DelphiModuleViewmap());
			this.addViewmap("rc:ClassHelper"		, new Elrevia.Together.DiagramClass.Diagram.Shapes.SCClassViewmap());
			this.addViewmap("rc:ClassOf"			, new Elrevia.Together.DiagramClass.Diagram.Shapes.SCClassViewmap());
			// Only this registration passes the extra "delphi" argument. Each key gets its own
			// viewmap instance, even where the type repeats.
			this.addViewmap("rc:Typedef"			, "delphi", new Elrevia.Together.DiagramClass.Diagram.Shapes.TypedefViewmap());
			this.addViewmap("rc:DispInterface"		, new DispInterfaceViewmap());
		}
	}
}
