namespace Elrevia.Together.DesignPatterns.InternalAPI.UI
{
    //!This interface is used to for template input parameter pane,
    //!and let the pane know when a input parameter has been changed.
    internal interface ITempletePropertyListener
    {
        /// <summary>
        /// Registers the callback that the pane calls on each change.
        /// </summary>
        void setGridPropertyChanged(GridPropertyChanged callback);
    }


}
