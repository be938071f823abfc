/*
 * Holds static, mutable name strings shared by the whole process, one per kind of code element and
 * null until assigned, plus one constant key.
 */
namespace Elrevia.SCI.Ext
{
    using System;

    public class NameCash
    {
        public static String ExpectedClassName;
        public static String ExpectedDelegateName;
        public static String ExpectedMethodName;
        public static String ExpectedFieldName;
        public static String ExpectedPropertyName;
        public static String ExpectedEventName;
        public const String NAMESPACE_ORIGIN_QN = "namespace_origin_qn";
    }
}
