/*
 * Groups descriptor–performer pairs by UIN. A hashtable maps each UIN to an ArrayList of pairs,
 * and a separate list records UINs in first-seen order for enumeration. addDescriptor creates the
 * UIN entry on demand, then resolveCompatibleAndAdd decides whether the new pair is appended,
 * replaces an existing pair or is dropped. fixup sorts each list by ascending priority value, so
 * getDescriptors returns lists in priority order only after fixup has run.
 */
using System;
using System.Collections;
using Elrevia.Together.OpenAPI3.Model.Elements;

using Elrevia.Together.OpenAPI3.Model.Extension.Performers;

namespace Elrevia.Together.Model3.Elements {

  internal class UinDescriptorTable {
    // store UIN to list of DescriptorPerformerPair-s
    private Hashtable myUin2list = new Hashtable();
    private ArrayList myUinList = new ArrayList();
    private bool empty = true;

    public UinDescriptorTable() { }

    /// <summary>
    /// Merges tables by concatenating their UIN lists, so a UIN found in several parts appears more
    /// than once. For a shared UIN the last part's list wins. Per-UIN ArrayLists are shared with
    /// the parts by reference, not copied.
    /// </summary>
    public UinDescriptorTable(params UinDescriptorTable[] parts) {
      foreach (UinDescriptorTable part in parts) {
        myUinList.AddRange(part.myUinList);
        foreach (string uin in part.myUin2list.Keys) {
          myUin2list[uin] = part.myUin2list[uin];
        }
      }
      // The table is marked non-empty even when there are no parts or every part is empty.
      empty = false;
    }

    public void addDescriptor(UniqueNameDescriptor descriptor, IPerformer performer) {
      string uin = descriptor.getUin();
      if (myUin2list[uin] == null) {
        myUin2list[uin] = new ArrayList();
        myUinList.Add(uin);
      }
      resolveCompatibleAndAdd(new DescriptorPerformerPair(descriptor, performer));
      empty = false;
    }


    // incompatible descriptors are resolved by keeping
    // the one with the lower priority value (if equal - the existing one).
    private void resolveCompatibleAndAdd(DescriptorPerformerPair dppair) {
      ArrayList uinPairArrayList = (ArrayList)myUin2list[dppair.Descriptor.getUin()];
      bool isThereExtension = false;
      int priority = dppair.Descriptor.getPriority();
      // Scanning runs from the end, so only the last incompatible pair is weighed. For example, an
      // existing pair with priority 5 is replaced by a new pair with priority 3, while a new pair
      // with 5 or 7 is discarded. A pair compatible both ways with every entry is appended.
      for (int k = uinPairArrayList.Count; --k >= 0; ) {
        DescriptorPerformerPair dppair2 = (DescriptorPerformerPair)uinPairArrayList[k];
        if (dppair.Descriptor.isCompatibleWith(dppair2.Descriptor) 
          && dppair2.Descriptor.isCompatibleWith(dppair.Descriptor)) continue;
        int priority2 = dppair2.Descriptor.getPriority();
        isThereExtension = true;
        if (priority2 > priority) {
          uinPairArrayList[k] = dppair;
        }
        break;
      }
      if (!isThereExtension) uinPairArrayList.Add(dppair);
    }

    public IEnumerator getUinEnumerator() {
      return myUinList.GetEnumerator();
    }

    public ICollection getUinCollection() {
      return myUinList;
    }

    /// <summary>
    /// Returns an empty {@link DescriptorPerformerPair} array if there is no descriptor 
    /// for the specified UIN
    /// </summary>
    public DescriptorPerformerPair[] getDescriptors(string uin) {
      // Each call builds a fresh array, so callers may change it without touching the table. An
      // unknown UIN returns the shared empty array.
      ArrayList list = myUin2list[uin] as ArrayList;
      DescriptorPerformerPair[] uin_pair = EMPTY_UINPAIR_ARRAY;
      if (list != null) {
        uin_pair = (DescriptorPerformerPair[])list.ToArray(typeof(DescriptorPerformerPair));
      }

      return uin_pair;
    }

    public bool containsDescriptor(UniqueNameDescriptor descriptor) {
      string uin = descriptor.getUin();
      IList list = myUin2list[uin] as IList;
      bool res = false;
      if (list != null) {
        foreach (DescriptorPerformerPair pair in list) {
          // Matching uses descriptor Equals and looks only in the descriptor's own UIN list.
          if (descriptor.Equals(pair.Descriptor)) { res = true; break; }
        }
      }
      return res;
    }

    public bool isEmpty() {
      return empty;
    }

    public void fixup() {
      foreach (ArrayList descriptorsPerUin in myUin2list.Values) {
        descriptorsPerUin.Sort(ourMegaComparer);
      }
    }

    public static readonly DescriptorPerformerPair[] EMPTY_UINPAIR_ARRAY = new DescriptorPerformerPair[0];
    private static IComparer ourMegaComparer = new MegaComparer();

    private class MegaComparer : IComparer {
      public int Compare(object x, object y) {
        // Lower priority values sort first, so 2 comes before 7. Equal priorities compare as 0,
        // and ArrayList.Sort does not guarantee that ties keep their insertion order.
        int px = ((DescriptorPerformerPair)x).Descriptor.getPriority();
        int py = ((DescriptorPerformerPair)y).Descriptor.getPriority();
        int i  = 0;
        if (px < py) i = -1;
        else if (px > py) i = 1;
        return i;
      }


    }
  }

}
