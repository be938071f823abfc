/*
 * Three project item events, each with an upper-case alias of equal value.
 */
namespace Elrevia.Together.OpenAPI3.Notify{
 public enum PROJECT_EVENTS{
  ItemAdded = 1,
  ItemRemoved = 2,
  ItemRenamed = 3,
  ITEM_ADDED = ItemAdded,
  ITEM_REMOVED = ItemRemoved,
  ITEM_RENAMED = ItemRenamed,
 }
}
