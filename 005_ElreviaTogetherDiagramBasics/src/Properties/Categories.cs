/*
 * String constants for property categories, where each value is a key made of a dollar sign,
 * property.category and a lowercase category name.
 */
using System;

namespace Elrevia.Together.Diagram.Basics.Properties
{
    /// <summary>
    /// Unlike BooleanValues, this struct is public, so these keys can be used outside the assembly.
    /// </summary>
    public struct Categories
    {
        public const String GENERAL = "$property.category.general";
        public const String DESIGN = "$property.category.design";
        public const String COMMENTS = "$property.category.comments";
        public const String DESCRIPTION = "$property.category.description";

        public const String CLIENT = "$property.category.client";
        public const String SUPPLIER = "$property.category.supplier";
        public const String LINK = "$property.category.link";
        public const String CUSTOM = "$property.category.custom";
        public const String CONSTRAINTS = "$property.category.constraints";
    }
}
