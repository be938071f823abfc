/*
 * Declares a loader type that adds no members to PlatformDiagramDataLoader, so it behaves exactly
 * as its base constructed with no arguments.
 */
using Elrevia.Together.InternalAPI.Util;
using Elrevia.Together.InternalAPI.Diagnostics;
using Elrevia.Together.OpenAPI3.Model.Elements;
using Elrevia.Together.OpenAPI3.Model.Enums;
using Elrevia.Together.DesignModel.DSModel.Impl;
using Elrevia.Together.InternalAPI.Util.Persistence;

namespace Elrevia.Together.DesignModel.DSModel.Impl.unified
{
	internal class KnowledgeBaseDataLoader : PlatformDiagramDataLoader
	{
		public KnowledgeBaseDataLoader() : base()
		{
		}
	}
}
