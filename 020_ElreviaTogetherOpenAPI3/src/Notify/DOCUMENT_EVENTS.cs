/*
 * Document lifecycle events numbered 1 to 4; the default value 0 has no name.
 */
namespace Elrevia.Together.OpenAPI3.Notify{
 public enum DOCUMENT_EVENTS{
  DocumentSaved = 1,
  DocumentClosing = 2,
  DocumentOpening = 3,
  DocumentOpened = 4
 }
}
