/*
 * Gives one lazily created shared instance that keeps the inherited autodependency rules for
 * reconnecting a link's ends, except for auto-dependency links.
 */
using Elrevia.Together.ModelPerformers.Basics;
using Elrevia.Together.ModelPerformers.Link;
using Elrevia.Together.OpenAPI3.Model.Elements;

namespace Elrevia.Together.DiagramClass.ModelPerformers.Link
{
  public class DesignDependencyLinkPerformer : AutodependencyLinkPerformer
  {
    private static DesignDependencyLinkPerformer ourInstance = null;

    public static DesignDependencyLinkPerformer Instance
    {
      get
      {
        if (ourInstance == null)
        {
          ourInstance = new DesignDependencyLinkPerformer();
        }
        return ourInstance;
      }
    }

    private DesignDependencyLinkPerformer()
    { }

    protected override bool CanSetParticipants(Entity link, Entity newSource, Entity newDest)
    {
      // An auto-dependency link never gets new participants: false returns before the base rules
      // are consulted.
      if (SciUtils.IsAutoDependencyLink(link))
      {
        return false;
      }
      return base.CanSetParticipants(link, newSource, newDest);
    }
  }
}
