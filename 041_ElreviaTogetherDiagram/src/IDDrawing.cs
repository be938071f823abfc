using System.Collections;
using System.Collections.Generic;


using Elrevia.Together.DrawingSurface;

namespace Elrevia.Together.Diagram
{
    /// <summary>
    /// A drawing specialised for diagram elements, with selection, visibility, layout and named
    /// options.
    /// </summary>
    public interface IDDrawing : IDrawing
    {
        /// <summary>
        /// the top-level element (node) of the diagram's logical structure 
        /// </summary>
        IDNode RootDiagramNode { get; }

        /// <summary>
        /// a collection of the diagram elements contained in the diagram
        /// </summary>
        ICollection Elements { get; }

        /// <summary>
        /// gets a list of all links connected to the given element
        /// </summary>
        /// <param name="element">an element to get connected links for</param>
        /// <returns>list of all links connected to the given element</returns>
        IList<IDLink> getConnectedLinks(IDElement element);

        /// <summary>
        /// a helper method for the elements of the diagram
        /// Should not be used externally!
        /// </summary>
        /// <param name="modelId">the ID generator</param>
        /// <returns>the new counter</returns>
        int NextId(int modelId);

        /// <summary>
        /// maps the diagram id to the model id
        /// </summary>
        /// <param name="modelId">the diagram id of the element</param>
        /// <returns>model id of the element</returns>
        int GetIdByModelId(int modelId);

        /// <summary>
        /// <para>a diagram selection manager used in command execution</para>
        /// </summary>
        IDiagramSelection DiagramSelection { get; }

        /// <summary>
        /// <para>a diagram visibility manager used in command execution</para>
        /// </summary>
        IDiagramVisibility DiagramVisibility { get; }

        /// <summary>
        /// <para>a diagram layout manager used in command execution</para>
        /// </summary>
        IDiagramLayout Layout { get; }

        /// <summary>
        /// Provides possibility to find a diagram element at the given point (if exist)
        /// </summary>
        /// <param name="x">x-coordinate</param>
        /// <param name="y">y-coordinate</param>
        /// <param name="checkers">what shapes represent
        /// an object which has been found</param>
        /// <returns>diagram element</returns>
        IDElement findElement(int x, int y, params ApplicableShape[] checkers);

        /// <summary>
        /// Provides possibility to find a diagram element at the given point (if exist) top-level to the starting point.
        /// I.e. only elements directly owning (contained) the starting element will be returned.
        /// </summary>
        /// <param name="x">x-coordinate</param>
        /// <param name="y">y-coordinate</param>
        /// <param name="checkers">what shapes represent
        /// an object which has been found</param>
        /// <returns>diagram element</returns>
        IDElement findTopLevelElement(int x, int y, params ApplicableShape[] checkers);

        /// <summary>
        /// Provides possibility to find a diagram element, located below other
        /// </summary>
        /// <param name="startNode">start node</param>
        /// <param name="x">x-coordinate</param>
        /// <param name="y">y-coordinate</param>
        /// <param name="checkers">what shapes represent
        /// an object which has been found</param>
        /// <returns>diagram element</returns>
        IDElement findElement(IDElement startNode, int x, int y, params ApplicableShape[] checkers);

        /// <summary>
        /// Find all diagram elements 
        /// </summary>
        /// <param name="x">x-coordinate</param>
        /// <param name="y">y-coordinate</param>
        /// <param name="checkers">what shapes represent
        /// an object which has been found</param>
        /// <returns>collection of diagram elements
        /// </returns>
        ICollection findElements(int x, int y, params ApplicableShape[] checkers);

        /// <summary>
        /// Find all diagram elements
        /// </summary>
        /// <param name="startNode">start node</param>        
        /// <param name="x">x-coordinate</param>
        /// <param name="y">y-coordinate</param>
        /// <param name="checkers">what shapes represent
        /// an object which has been found</param>
        /// <returns>collection of diagram elements
        /// </returns>
        ICollection findElements(IDElement startNode, int x, int y, params ApplicableShape[] checkers);

        /// <summary>
        /// Moves the given node to the front of all others
        /// </summary>
        /// <param name="diagElem">a node to move to the front</param>
        /// <remarks>Useful in diagrams with overlapping nodes</remarks>
        void moveElementToFront(IDElement diagElem);

        /// <summary>
        /// Moves the given node to the back of all others
        /// </summary>
        /// <param name="diagNode">a node to move to the back</param>
        /// <remarks>Useful in diagrams with overlapping nodes</remarks>
        void moveNodeToBack(IDNode diagNode);

        /// <summary>
        /// Calls a command in a safe manner
        /// </summary>
        /// <param name="batch">a command to execute</param>
        /// <param name="data">parameters to pass</param>
        new void execute(DiagramBatch batch, params object[] data);

        /// <summary>
        /// Calls a command in a safe manner
        /// </summary>
        /// <param name="notifyMode">a notification handling mode</param>
        /// <param name="batch">a command to execute</param>
        /// <param name="data">parameters to pass</param>
        void execute(DiagramNotifyMode notifyMode, DiagramBatch batch, params object[] data);

        /// <summary>
        /// <para>Optimizes the sizes of all shapes so that the text does not overlap 
        /// or exceed the shape boundaries. Shorter text is put on multiple 
        /// rows if possible (so that the shape can be narrower). The width 
        /// of all shapes in a compartment will be also the same. If the 
        /// text has been shortened by ellipsis (e.g. 
        /// ABCDEFGHIJ ...) the whole string will be printed out into the tooltip.
        /// The optimization applies to the whole shape including its labels.
        /// </para>
        /// </summary>    
        void optimizeAllShapeSizes();
        
        /// <summary>
        /// <para>Optimizes the sizes of selected shapes so that the text does not overlap 
        /// or exceed the shape boundaries. Shorter text is put on multiple 
        /// rows if possible (so that the shape can be narrower). The width 
        /// of all shapes in a compartment will be also the same. If the 
        /// text has been shortened by ellipsis (e.g. 
        /// ABCDEFGHIJ ...) the whole string will be printed out into the tooltip.
        /// The optimization applies to the whole shape including its labels.
        /// </para>
        /// </summary>    
        void optimizeSelectedShapeSizes();
        
        /// <summary>
        /// Allows to modify the behaviour of the whole diagram
        /// </summary>
        /// <param name="opName">an option name</param>
        /// <param name="opValue">a new value for the option</param>
        void setOption(string opName, object opValue);

        /// <summary>
        /// Gets a value of a named option
        /// </summary>
        /// <param name="opName">an option name</param>
        /// <returns>the current value of the option</returns>
        object getOption(string opName);

        /// <summary>
        /// Checks whether or not the option exists
        /// </summary>
        /// <param name="opName">an option name</param>
        /// <returns>false if the option is not supported</returns>
        bool containsOption(string opName);

        /// <summary>
        /// Releases diagram resources; the diagram should not be used afterwards.
        /// </summary>
        void dispose();
    }
}
