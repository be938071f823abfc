using System.Collections;
using Elrevia.Together.OpenAPI3.Model.Elements;

namespace Elrevia.Together.DesignModel.DSModel.Impl
{
  /// <summary>
  /// Collects the model entities of the design links that have the given element as source or
  /// destination.
  /// </summary>
  internal class LinksearchVisitorImpl : IDSVisitor
  {
    private string myParticipantUid;
    private ArrayList myResult = new ArrayList();

    public LinksearchVisitorImpl(string participantUid) {
      myParticipantUid = participantUid;
    }

    public object visitPackage(IDSPackage package) {
      return null;
    }

    public object visitDiagram(IDSDiagram diagram) {
      return null;
    }

    public object visitDiagramElement(IDSDiagramElement element) {
      if (element.IsLink && !element.IsReference
          && (myParticipantUid == element.getSource() || myParticipantUid == element.getDestination())) {
        Entity entity = ModelAccess.getInstance().findElement(DSUtils.UinHelper.getUin(element)) as Entity;
        if (entity != null) {
          myResult.Add(entity);
        }
      }
      return null;
    }

    public ICollection getResult() {
      return myResult;
    }
  }

  /// <summary>
  /// Collects the design links whose source or destination matches the given participant, by
  /// uid or by name, exactly or as part of it.
  /// </summary>
  internal class LinksearchDSVisitorImpl : IDSVisitor
  {
    private string myParticipant;
    private bool myPartialName;
    private ArrayList myResult = new ArrayList();

    public LinksearchDSVisitorImpl(string participant, bool partialName) {
      myParticipant = participant;
      myPartialName = partialName;
    }

    public object visitPackage(IDSPackage package) {
      return null;
    }

    public object visitDiagram(IDSDiagram diagram) {
      return null;
    }

    public object visitDiagramElement(IDSDiagramElement element) {
      if (element.IsLink && (matchesEnd(element.getSource()) || matchesEnd(element.getDestination()))) {
        myResult.Add(element);
      }
      return null;
    }

    private bool matchesEnd(string uid) {
      if (uid == null) {
        return false;
      }
      if (matches(uid)) {
        return true;
      }
      IDSElement end = DSModelImpl.Instance.FindByUid(uid);
      return end != null && matches(end.getProperty("$name"));
    }

    private bool matches(string value) {
      if (value == null) {
        return false;
      }
      return myPartialName ? value.IndexOf(myParticipant) != -1 : value == myParticipant;
    }

    public IEnumerable getResult() {
      return myResult;
    }
  }
}
