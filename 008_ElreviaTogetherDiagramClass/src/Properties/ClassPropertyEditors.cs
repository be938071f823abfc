namespace Elrevia.Together.DiagramClass.Properties
{
    /// <summary>
    /// Editor identifiers for class properties. A property names its editor by this exact string.
    /// </summary>
    internal struct ClassPropertyEditors
    {
        public const string EXTENDS_EDITOR = "$editor.class.extends";
        public const string IMPLEMENTS_EDITOR = "$editor.class.implements";
        public const string TYPE_EDITOR = "$editor.class.type";
        public const string CS_TYPE_EDITOR = "$editor.class.cs.type";
        public const string VB_TYPE_EDITOR = "$editor.class.vb.type";
        public const string EVENT_TYPE_EDITOR = "$editor.event_type";
    }
}
