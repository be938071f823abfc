/*
 * Value kinds an audit parameter can take, from integers to lists.
 */
namespace Elrevia.Together.QAui.Core.Registry
{
    using System;

    public enum AuditParameterType
    {
        Integer,
        Boolean,
        String,
        Real,
        Enum,
        List
    }
}
