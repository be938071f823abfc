using System.Runtime.InteropServices;

namespace Branetec.Studio.LBVis
{
    /// <summary>
    /// Implemented by the outside model; member order and the GUID form the COM contract, so add
    /// members only at the end.
    /// </summary>
    [Guid("6B92BB4C-824D-45f2-AF05-122A3C02A178")]
    [ComVisible(true)]
    public interface ILBModel
    {
        /******************************
         * Retrieve model information *
         ******************************/
        int getNodeCount();
        /// <summary>
        /// Ids returned here are the ids passed to every other member.
        /// </summary>
        int getNode(int index);
        int getSubNodeCount(int nodeId);
        int getSubNode(int nodeId, int index);
        int getSubNodeParent(int subNodeId);
        int getLinkCount();
        int getLink(int index);
        int getLinkSource(int linkId);
        int getLinkDest(int linkId);

        /**********************
         * Access element properties *
         **********************/
        //get/set property of element with id specified. Get value of property that is constant for all element states, 
        //get/set value of property that depends on element state. Element state will bw id of state in most cases
	    string getProperty(int elemId, string propName);
        void setProperty(int elemId, string propName, string propValue);

        /***************************
         * Handle changes in model *
         ***************************/
        // add node of the specified kind
        void addNode(int kind);

        // add link of the specified kind. 
        // You MUST call ModelIntf.selectionChanged() because otherwise TJ will not refresh its internal cache about the new links
        void addLink(int kind, int idSrc, int idDest);

        // change link endpoint, source or destination is selected by the first argument.
        // oldEdgeId is id of node which will no longer contains the changed link,
        // newEdgeId is id of node which will connect to the changed link after end changing
        // You MUST call ModelIntf.selectionChanged() because otherwise TJ will not refresh its internal cache about the new connections
        void reroutLink(int linkId, int oldEdgeId, int newEdgeId);

        //call this method when changes to model are completed and before throwing the ModelChanged event 
        void selectionChanged();

        // get the number of elements which properties was changed. 
        int getChangedCount();
        // return the id of property which properties was changed at specified index.
        // use getChangedCount and this method to get all ids of all changed elements
        int getChangedElement(int index);


        // get the number of elements which was added. 
        int getAddedCount();
        // return the id of element which was added at specified index.
        // use getAddedCount and this method to get all ids of all added elements
        int getAddedElement(int index);


        // get the number of elements which was deleted. 
        int getDeletedCount();
        // return the id of element which was deleted at specified index.
        // use getDeletedCount and this method to get all ids of all deleted elements
        int getDeletedElement(int index);


	    /**********************
	    * Context Menu Methods *
	    **********************/
        // return list of commands (separated by ';'), list contains the id of a command if a menu item will show, 
        // id contains . and post-dot symbols.
        // if (0) returned item is not valid, is likely ending of the list
        // if (-1) returned item is the separator.
        // contextDescr contains the kind of context, view determined as the source of event. context is element on which action was 
        // called. 
        // For example you can determine the command list for right click on node, 
        // the item in the list will be executed when user will click it in the any context menu, 
	    // returned in the ShowContextMenu method
        string buildMenu(string context, int contextDescr);

        // execute command by its id
        void executeAction(int actionId);

        // returns action state - 0(STATE_DISABLED) if action is disabled, 
        // 1(STATE_ENABLED) if action is enabled, 
        // 2(STATE_ENABLED_AS_ADD) when action is enabled as add action (meaning of this - reroute can't be done, but will be done, if destinition node
        // will converted to element which can connect to the link
        int canApplyAction(int actionId, int elemId, int srcId, int destId);

        /*****************
        * Events Methods *
        *****************/
        // elemState means 0 for normal state,
        // 2 if element highlighted, 1 if element selected
	    // methods getBackground, getForeground must reaturn proper colors depending on element state
	    // use correctly STATE_XXX constants defined.
        int getBackground(int elemId, int elemState);
	    int getForeground(int elemId, int elemState);
	    /// <summary>
	    /// Return -1 for no footer colour; an exception is treated the same way.
	    /// </summary>
	    int getFooterBackground(int elemId, int elemState);
        //inform model when element was clicked
        void footerClicked(int elemId);
	    /// <summary>
	    /// The result reports whether the model handled the key.
	    /// </summary>
	    bool keyPressed(int keyId, bool hasShift, bool hasCtrl, int elemId);
    }
}
