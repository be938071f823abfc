/*
 * Flattens a dictionary whose values are DSMultiProperty objects into one key/value enumeration,
 * with one entry for each value in each property, all under that property's key. MoveNext walks an
 * inner enumerator over the current property's values and moves the outer dictionary enumerator on
 * when the inner one runs out.
 */
using System.Collections;

namespace Elrevia.Together.DesignModel.DSModel.Impl
{
  internal class DictionaryEnumeratorAdapter : IDictionaryEnumerator
  {

    private IEnumerator myCurrentEnumerator = null;

    private IDictionaryEnumerator m_enProperties;

    /// <summary>
    /// Set once the outer enumerator is exhausted. After that, Key returns null and MoveNext
    /// returns false without touching either enumerator.
    /// </summary>
    private bool myEof;

    public DictionaryEnumeratorAdapter(IDictionary htSource) {
      m_enProperties = htSource.GetEnumerator();
    }

    public DictionaryEntry Entry {
      get {
        return new DictionaryEntry(Key, Value);
      }
    }

    public object Key {
      get {
        string result = null;
        if (!this.myEof) {
          result = m_enProperties.Key as string;
        }

        return result;
      }
    }

    public object Value {
      get {
        if (myCurrentEnumerator == null) {
          return null;
        }

        if (myCurrentEnumerator.Current == null) {
          return null;
        }

        // The current inner item is treated as an IDSProperty, and its Value is reported as the
        // entry's value.
        return ((IDSProperty)myCurrentEnumerator.Current).Value;
      }
    }

    public object Current {
      get {
        return Entry;
      }
    }

    public bool MoveNext() {
      bool result = false;

      //			 if iterator is empty then return result
      if (!this.myEof) {
        //				 get next in inner first
        if (myCurrentEnumerator != null) {
          result = myCurrentEnumerator.MoveNext();
        }

        // This loops past properties whose value lists are empty, so such keys produce no entries.
        // For example, keys A (2 values), B (0 values) and C (1 value) yield A, A, C.
        if (!result) {
          //					 iterator is empty now. move to next outer element
          do {
            result = m_enProperties.MoveNext();
            if (result == false) {
              //							 no more elements
              this.myEof = true;
              break;
            }
            else {
              //							 init inner iterator
              DSMultiProperty innerArray = m_enProperties.Value as DSMultiProperty;
              myCurrentEnumerator = innerArray.AsList().GetEnumerator();
              result = myCurrentEnumerator.MoveNext();
            }
          } while (!result);
        }
      }

      return result;
    }

    public void Reset() {
      myCurrentEnumerator = null;
      m_enProperties.Reset();
    }
  }
}
