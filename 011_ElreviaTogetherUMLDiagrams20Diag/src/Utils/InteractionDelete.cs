/*
 * Groups six string constants, each equal to its own field name in lower case.
 */
using System;

namespace Elrevia.Together.UMLDiagrams20.DiagramInteraction.Utils
{
    /// <summary>
    /// The struct only holds const fields, so other assemblies compile the values in directly and
    /// must be rebuilt if any value changes.
    /// </summary>
    public struct InteractionDelete
    {
        public const System.String DONT_DELETE_INVOCATION =
            "dont_delete_invocation";
        public const System.String DONT_DELETE_EXECUTION =
            "dont_delete_execution";
        public const System.String DELETED_BY_MESSAGE = "deleted_by_message";
        public const System.String DONT_DELETE_FRAME = "dont_delete_frame";
        public const System.String DONT_DELETE_MOUNTING_REGION =
            "dont_delete_mounting_region";
        public const System.String DELETE_MOUNTING_REGION_ANYWAY =
            "delete_mounting_region_anyway";
    }
}
