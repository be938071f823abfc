using Elrevia.SCI;
using Elrevia.Together.ModelBasics.BasicPerformers;
using Elrevia.Together.ModelPerformers.Basics;
using Elrevia.Together.OpenAPI3.Model.Elements;
using Elrevia.Together.OpenAPI3.Model.Utils;
using Elrevia.Together.OpenAPI3.SCI;

namespace Elrevia.Together.ModelPerformers.Link {
    /**
     * Class defining properties for "Aspect" links in the which have diagram representation
     * as attributes or operations in the diagram. This is because there is no
     * counterpart iin the model. The aspect is only a property of its class.
     * 
     * Currently this includes:
     *    AssociationClassConnectorAspect
     * 
     */
  public class AssociationClassConnectorLinkPerformer : BasicLinkPerformer {

    /// <summary>
    /// Source and destination both start from the same code element found for the link; only the
    /// uin helper applied to it differs. A link with no code element yields null here.
    /// </summary>
    protected override string GetSource(Element link) {
      string source = null;
      //
      //the link's source is the real class represented by the aspect
      //which means the aspect itself
      SciElement s_real = Basics.SciUtils.FindCodeElement(link);

      if (s_real != null) {
        source = SciHelperAccess.SciHelper.getUin(s_real);
      }

      return source;
    }

    /// <summary>
    /// Destination is the association-class aspect uin of that same element, read through the
    /// extended helper, so the helper in use must be a SciHelperEx or the cast throws.
    /// </summary>
    protected override string GetDestination(Element link) {
      string dest = null;
      //
      //the link's destination is the real association class represented by the aspect
      //which means the class itself holds in its inheritances the aspect 
      SciElement d_real = Basics.SciUtils.FindCodeElement(link);


      if (d_real != null) {
        dest = ((SciHelperEx)SciHelperAccess.SciHelper)
          .getAssociationClassLinkAspectUin(d_real);
      }

      return dest;
    }

    /// <summary>
    /// Participants of this link are fixed by the code model, so reconnecting is always refused.
    /// </summary>
    protected override bool CanSetParticipants(Entity link,
      Entity newSource, Entity newDest) {

      return false;
    }

    protected override bool SetParticipants(Entity link,
      Entity newSource, Entity newDest) {

      return false;
    }
  }
}
