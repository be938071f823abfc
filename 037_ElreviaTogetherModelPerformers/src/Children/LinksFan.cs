/*
 * Records, for each source name, the set of destination names linked to it, so callers can ask
 * whether a pair is already connected.
 */
using System.Collections;
using Elrevia.Together.InternalAPI.Util;

namespace Elrevia.Together.ModelPerformers.Children
{
    /// <summary>
    /// Keeps the set of destinations connected to each link source.
    /// </summary>
    public class LinksFan
    {
        //**************************************************************
        public void addLink(string src, string dst)
        {
            // The Hashtable indexer yields null for an unknown key, and that null triggers
            // creating the set on first use.
            Hashset dstSet = mySource2dstmap[src] as Hashset;
            if (dstSet == null)
            {
                dstSet = new Hashset();
                mySource2dstmap.Add(src, dstSet);
            }
            // Adding the same pair twice leaves one entry.
            dstSet.Add(dst);
        }

        public bool isConnected(string src, string dst)
        {
            bool connected = false;
            Hashset dstSet = mySource2dstmap[src] as Hashset;
            // An unknown source answers false and creates no entry.
            if (dstSet != null)
            {
                connected = dstSet.Contains(dst);
            }
            return connected;
        }
        //**************************************************************

        private Hashtable mySource2dstmap = new Hashtable();
    }
}
