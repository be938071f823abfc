// Stands in for the IDE's logic-block designer: its model of blocks (nodes), their ports (sub-nodes) and the links
// between them, served to 047's drawing as ILBModel. Properties are kept as the drawing sets them (COORDS holds
// where a block was drawn); links the user draws or reroutes on the drawing are added here and reported back
// through ModelChanged.
using System.Collections.Generic;
using System.Drawing;
using Branetec.Studio.LBVis;

namespace LBDesigner
{
    public class LogicBlockModel : ILBModel
    {
        private readonly List<int> blocks = new List<int>();
        private readonly Dictionary<int, List<int>> ports = new Dictionary<int, List<int>>();
        private readonly Dictionary<int, int[]> links = new Dictionary<int, int[]>();
        private readonly List<int> linkOrder = new List<int>();
        private readonly Dictionary<string, string> properties = new Dictionary<string, string>();
        private readonly List<int> added = new List<int>(), changed = new List<int>(), deleted = new List<int>();
        private int nextId = 1;

        /// <summary>The drawing told of changes the user makes on it (a link drawn or rerouted).</summary>
        public ILBDrawing Drawing;

        public int AddBlock(string name, params string[] portNames)
        {
            int id = nextId++;
            blocks.Add(id);
            setElement(id, LBElementKind.Node, name);
            ports[id] = new List<int>();
            foreach (string port in portNames)
            {
                int portId = nextId++;
                ports[id].Add(portId);
                setElement(portId, LBElementKind.Subnode, port);
                setProperty(portId, LBModelProperties.Meta, LBElementMeta.Subnode);
            }
            return id;
        }

        public int Port(int block, int index) { return ports[block][index]; }

        public int AddLink(int source, int dest)
        {
            int id = nextId++;
            links[id] = new int[] { source, dest };
            linkOrder.Add(id);
            setElement(id, LBElementKind.Link, "");
            setProperty(id, LBModelProperties.LinkDir, LBLinkDirection.SourceToDest);
            return id;
        }

        private void setElement(int id, string kind, string name)
        {
            setProperty(id, LBModelProperties.Kind, kind);
            setProperty(id, LBModelProperties.Name, name);
            setProperty(id, LBModelProperties.DisplayName, name);
        }

        /// <summary>Tells the drawing of what was added or changed, then forgets it.</summary>
        private void report()
        {
            if (Drawing != null)
                Drawing.ModelChanged();
            added.Clear();
            changed.Clear();
            deleted.Clear();
        }

        public int getNodeCount() { return blocks.Count; }
        public int getNode(int index) { return blocks[index]; }
        public int getSubNodeCount(int nodeId) { return ports.ContainsKey(nodeId) ? ports[nodeId].Count : 0; }
        public int getSubNode(int nodeId, int index) { return ports[nodeId][index]; }

        public int getSubNodeParent(int subNodeId)
        {
            foreach (KeyValuePair<int, List<int>> block in ports)
                if (block.Value.Contains(subNodeId))
                    return block.Key;
            return -1;
        }

        public int getLinkCount() { return linkOrder.Count; }
        public int getLink(int index) { return linkOrder[index]; }
        public int getLinkSource(int linkId) { return links[linkId][0]; }
        public int getLinkDest(int linkId) { return links[linkId][1]; }

        public string getProperty(int elemId, string propName)
        {
            string value;
            return properties.TryGetValue(elemId + "." + propName, out value) ? value : "";
        }

        public void setProperty(int elemId, string propName, string propValue)
        {
            properties[elemId + "." + propName] = propValue;
        }

        public void addNode(int kind)
        {
            added.Add(AddBlock("Block " + nextId));
            report();
        }

        public void addLink(int kind, int idSrc, int idDest)
        {
            added.Add(AddLink(idSrc, idDest));
            report();
        }

        public void reroutLink(int linkId, int oldEdgeId, int newEdgeId)
        {
            int[] ends = links[linkId];
            if (ends[0] == oldEdgeId || getSubNodeParent(ends[0]) == oldEdgeId)
                ends[0] = newEdgeId;
            else
                ends[1] = newEdgeId;
            changed.Add(linkId);
            report();
        }

        public void selectionChanged() { }
        public int getChangedCount() { return changed.Count; }
        public int getChangedElement(int index) { return changed[index]; }
        public int getAddedCount() { return added.Count; }
        public int getAddedElement(int index) { return added[index]; }
        public int getDeletedCount() { return deleted.Count; }
        public int getDeletedElement(int index) { return deleted[index]; }

        // The designer offers no commands of its own on the drawing's menus.
        public string buildMenu(string context, int contextDescr) { return ""; }
        public void executeAction(int actionId) { }

        /// <summary>A link may join two different elements of the model, never an element to itself.</summary>
        public int canApplyAction(int actionId, int elemId, int srcId, int destId)
        {
            if (actionId == LBAction.StartLink)
                return properties.ContainsKey(srcId + "." + LBModelProperties.Kind) ? 1 : 0;
            bool known = properties.ContainsKey(srcId + "." + LBModelProperties.Kind) && properties.ContainsKey(destId + "." + LBModelProperties.Kind);
            return known && srcId != destId ? 1 : 0;
        }

        public int getBackground(int elemId, int elemState)
        {
            if (elemState == LBElementState.Selected)
                return Color.LightSteelBlue.ToArgb();
            if (elemState == LBElementState.Hovered)
                return Color.LightYellow.ToArgb();
            return getProperty(elemId, LBModelProperties.Kind) == LBElementKind.Subnode ? Color.Honeydew.ToArgb() : Color.White.ToArgb();
        }

        public int getForeground(int elemId, int elemState) { return Color.Black.ToArgb(); }
        public int getFooterBackground(int elemId, int elemState) { return -1; }
        public void footerClicked(int elemId) { }
        public bool keyPressed(int keyId, bool hasShift, bool hasCtrl, int elemId) { return false; }
    }
}
