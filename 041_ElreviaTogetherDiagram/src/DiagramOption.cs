namespace Elrevia.Together.Diagram
{
    /// <summary>
    /// Option names
    /// </summary>
    internal struct DiagramOption
    {

        /// <summary>
        /// <para>Boolean value.</para>
        /// <para>A diagram tool will allow manual ordering</para>
        /// </summary>
        public const string DIAGRAM_MANUAL_ORDERING = "Diagram_Manual_Ordering";
    }
}
