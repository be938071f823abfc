/*
 * Plug-in entry point that wires hyperlink handling into the model. OnLoad registers performers
 * for "@url" properties of operations, attributes and classifiers, for pre-delete, for $name
 * changes on four metaclasses and $Params changes, and for moves of four metaclasses. It then
 * loads these together with the hyperlink actions provider and finally installs a HyperlinkManager
 * as the shared instance. OnInstall loads only the actions provider.
 */
using System;
using Elrevia.Together.OpenAPI3.Extensibility;
using Elrevia.Together.OpenAPI3.ModuleManager;
using static Elrevia.Together.DesignModel.DSModel.DSUtils;
using Elrevia.Together.OpenAPI3.ModuleManager.Basics;
using Elrevia.Together.ModelPerformers.Properties;
using Elrevia.Together.HyperLinks.ModelPerformers;
using Elrevia.Together.HyperLinks.Actions;

namespace Elrevia.Together.HyperLinks
{
	/// <summary>
	/// Plug-in module that registers the hyperlink performers and actions.
	/// </summary>
	public class HyperlinkModule : TogetherPlugin
	{
		const String GROUP = "Module.HyperLinks";

		public override void OnLoad()
		{
			ModelExtensionProvider oProvider = new ModelExtensionProvider( GROUP );

			// CProperty URL -> MultiTagPropertyPerformer
			oProvider.addPerformer(
				new object[] { "CProperty", @"@url", "mf:SourceCodeOperation", new MultiTagPropertyPerformer() } );
			oProvider.addPerformer(
				new object[] { "CProperty", @"@url", "mf:Attribute", new MultiTagPropertyPerformer() } );
			oProvider.addPerformer( new object[] { "CProperty", @"@url", "mf:Classifier", new HyperlinkPropertiesPerformer() } );

			oProvider.addPerformer(
				"PreDelete", new PreDeletePerformer() );


			// One SciPostNamePropertyPerformer instance serves all four metaclasses; $Params gets
			// a separate base PostNamePropertyPerformer registered without a metaclass.
			PostNamePropertyPerformer oPostNamePerformer = new SciPostNamePropertyPerformer();
			oProvider.addPerformer(
				"PostProperty", @"$name", "mf:Classifier", oPostNamePerformer );
			oProvider.addPerformer(
				"PostProperty", @"$name", "mf:SourceCodeOperation", oPostNamePerformer );
			oProvider.addPerformer(
				"PostProperty", @"$name", "mf:Attribute", oPostNamePerformer );
			oProvider.addPerformer(
				"PostProperty", @"$name", "mf:Namespace", oPostNamePerformer );
			oProvider.addPerformer(
				"PostProperty", @"$Params", new PostNamePropertyPerformer() );

			PostMovePerformer oPostMovePerformer = new PostMovePerformer();
			oProvider.addPerformer(
				"PostMove", "mf:Classifier", oPostMovePerformer );
			oProvider.addPerformer(
				"PostMove", "mf:SourceCodeOperation", oPostMovePerformer );
			oProvider.addPerformer(
				"PostMove", "mf:Attribute", oPostMovePerformer );
			oProvider.addPerformer(
				"PostMove", "mf:Namespace", oPostMovePerformer );

			ExtensionManagerAccess.Manager.Load( new IExtensionProvider[] { oProvider,
				new HyperLinkActionsExtensionProvider( GROUP ) } );

			// Assigned last; HyperlinkManagerAccess keeps the first manager stored, so a repeated
			// OnLoad leaves the earlier instance in place.
			HyperlinkManagerAccess.HyperlinkManager = new HyperlinkManager();
		}

		public override void OnInstall()
		{
			ExtensionManagerAccess.Manager.Load( new HyperLinkActionsExtensionProvider( GROUP ) );
		}
	}
}
