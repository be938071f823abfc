/*
 * Names the groups that diagram actions are placed in, such as zoom, layout or alignment. Every
 * value starts with $diagram., and all but DIAGRAM_ELEMENTS continue with basic.
 */
namespace Elrevia.Together.Diagram.Basics.Actions {
    public struct DiagramActionGroup {
        public const string CREATE = "$diagram.basic.create_new";
        public const string CREATE_DIAGRAM = "$diagram.basic.create_diagram"; // Create *diagram* (uml) from model
        public const string OTHER_DIAGRAM = "$diagram.basic.create_other_diagram";
        public const string ADD = "$diagram.basic.add";
        public const string ZOOM = "$diagram.basic.zoom";
        public const string VIEW = "$diagram.basic.view";
        public const string LAYOUT = "$diagram.basic.layout";
        public const string ALIGNMENT = "$diagram.basic.alignment";
        public const string NOTE = "$diagram.basic.note";
        public const string OBJECT = "$diagram.basic.object";
        public const string INSERT = "$diagram.basic.insert"; // from ELEMENTS CATALOG
        public const string UPDATE = "$diagram.basic.update";
        public const string LINK = "$diagram.basic.link";
        public const string LINK_TYPE = "$diagram.basic.link_type";
        public const string PROPERTIES = "$diagram.basic.properties";

        /// <summary>
        /// This value lies outside the basic. names of the other groups, so a prefix test for
        /// $diagram.basic. does not match it.
        /// </summary>
        public const string DIAGRAM_ELEMENTS = "$diagram.elements";
    }
}
