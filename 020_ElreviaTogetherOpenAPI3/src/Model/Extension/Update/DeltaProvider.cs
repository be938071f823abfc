/*
 * Supplies model changes: startSavingChanges returns an ExternalDelta that finishSavingChanges
 * takes back, and Priority orders providers.
 */
namespace Elrevia.Together.OpenAPI3.Model.Extension.Update{
public interface DeltaProvider{
 ExternalDelta startSavingChanges();
 void finishSavingChanges(ExternalDelta modelDelta);
 void attach ();
 void release ();
 void clear ();
 int Priority{get;}
}
}
