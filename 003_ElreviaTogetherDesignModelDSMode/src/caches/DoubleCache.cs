using System;
using System.Collections;
using Elrevia.Together.DesignModel.DSModel.Impl;

namespace Elrevia.Together.DesignModel.DSModel.Impl.caches
{
  /// <summary>
  /// Indexes the same element by both uid and positive id, so an element can be found by either key
  /// and removed from both maps at once.
  /// </summary>
  internal class DoubleCache
  {
    /// <remarks>
    /// maps id to Item
    /// </remarks>
    ///          
    private Hashtable myId2item = new Hashtable();

    /// <remarks>
    /// maps uid to Item
    /// </remarks>
    ///          
    private Hashtable myUid2item = new Hashtable();

    public DoubleCache() {
    }

    public IDSElement findByUid(string uid) {
      if (uid == null) {
        return null;
      }

      string key = uid;
      IDSElement result = null;
      Item item = myUid2item[key] as Item;
      if (item != null) {
        result = item.dsElement;
      }

      return result;
    }

    public IDSElement findById(int id) {
      IDSElement result = null;
      Item item = myId2item[id] as Item;
      if (item != null) {
        result = item.dsElement;
      }

      return result;
    }

    public void add(IDSElement dsElement) {
      string uid = dsElement.Uid;
      int id = dsElement.Id;
      
      // An element needs at least one usable key; a null uid together with a negative id would
      // leave it unreachable.
      if (uid == null && id < 0) {
        throw new ArgumentException("Given dsElement has no uid and no id, can't cache it");
      }
      Item item = new Item();
      item.dsElement = dsElement;
      // An empty uid is kept as null on the Item, yet it is still added to the uid map below under
      // the empty string.
      item.uid = (uid != null && uid.Length > 0) ? uid : null;
      // Zero and negative ids are both stored as -1, meaning "no id", and never go into the id
      // map.
      item.id = (id > 0) ? id : -1;

      if (uid != null) {
        // Hashtable.Add throws on a duplicate key, so adding a second element with the same uid or
        // id fails instead of replacing the first.
        myUid2item.Add(uid, item);
      }

      if (id > 0) {
        myId2item.Add(id, item);
      }
    }

    public void rehash(string uid) {
      string key = uid;
      Item item = myUid2item[key] as Item;
      rehash(item);
    }

    public void rehash(int id) {
      Item item = myId2item[id] as Item;
      rehash(item);
    }

    /// <summary>
    /// Re-reads id and uid from the element after they changed and moves the Item to the new keys,
    /// so lookups by the new values succeed and the old keys stop matching.
    /// </summary>
    private void rehash(Item item) {
      if (item != null) {
        IDSElement el = item.dsElement;

        // remove old pair if needed
        if (item.id != -1) {
          // The old key must be removed before item.id is overwritten; afterwards the stale key
          // could no longer be found.
          myId2item.Remove(item.id);
        }
        item.id = el.Id;

        // add id key if needed
        if (item.id != -1) {
          myId2item[item.id] = item;
        }

        // re-add uid
        if (item.uid != null) {
          myUid2item.Remove(item.uid);
        }
        item.uid = el.Uid;
        // A null uid cannot be a Hashtable key, so the item is then reachable by id only.
        if (item.uid != null) {
          myUid2item[item.uid] = item;
        }
      }
    }

    /// <summary>
    /// Removes the entry from both maps. When the item has no id, Remove(-1) is a harmless no-op.
    /// </summary>
    public void remove(string uid) {
      string key = uid;
      Item item = myUid2item[key] as Item;
      if (item != null) {
        int id = item.id;
        myId2item.Remove(id);
      }
      myUid2item.Remove(key);
    }

    public void remove(int id) {
      Item item = myId2item[id] as Item;
      if (item != null) {
        // An item with a null uid was either not put in the uid map or was put there under "".
        string key = item.uid;
        if (key != null) {
          myUid2item.Remove(key);
        } else if (myUid2item[""] == item) {
          myUid2item.Remove("");
        }
      }
      myId2item.Remove(id);
    }

    public void clear() {
      myId2item.Clear();
      myUid2item.Clear();
    }

    private class Item {
      public IDSElement dsElement;
      public string uid;
      public int id;
    }
  }
}
