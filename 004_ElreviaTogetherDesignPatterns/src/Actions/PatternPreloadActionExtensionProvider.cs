/*
 * Registers only the pattern organizer action, in a provider separate from the main pattern
 * actions.
 */
using Elrevia.Together.OpenAPI3.ModuleManager.Basics;

namespace Elrevia.Together.DesignPatterns.Actions
{
  public class PatternPreloadActionExtensionProvider : ActionExtensionProvider
  {
    public PatternPreloadActionExtensionProvider( string group )
      : base( group )
		{
      AddAction( new OrganizerAction() );
		}
	}
}
