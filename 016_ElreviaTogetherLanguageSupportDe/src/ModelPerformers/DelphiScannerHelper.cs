/*
 * Declares a delegate that turns a namespace string and an SciType into a type name.
 */
using System;


namespace Elrevia.Together.LanguageSupport.Delphi.ModelPerformers
{
    internal delegate String GetTypeNameDelegate(String nameSpace, Elrevia.SCI.SciType type);
}
