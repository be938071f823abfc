/*
 * Names three decorator types, the shortcut, locked and constraint icons, as string constants.
 */
using System;

namespace Elrevia.Together.Diagram.Basics.Diagram {
    

    public struct DecoratorType {
        public const String SHORTCUT_ICON = "ShortcutIcon";
        public const String LOCKED_ICON = "LockedIcon";
        public const String CONSTRAINT_ICON = "ConstraintIcon";
    }
}
