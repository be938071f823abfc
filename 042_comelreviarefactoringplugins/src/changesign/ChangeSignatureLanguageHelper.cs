using com.elrevia.refactoring.plugins.util.sci;
using Elrevia.SCI;


namespace com.elrevia.refactoring.plugins.changesign {
/// <summary>
/// Implemented per language so signature changes produce code in that language's syntax.
/// </summary>
internal interface ChangeSignatureLanguageHelper {
		/// Synthesizes a parameter declaration without ending comma in the language used
		/// ("const X& x" in C++, "int i" in Java, "string str" in C#)
		string createMethodParameter(string type, string name, SciProperty modifier);
    /// <summary>
    /// Returns the passing modifier of an existing parameter, for use with createMethodParameter.
    /// </summary>
    SciProperty getModifierFromParameter(SciParameter parameter);
    
    
    /// <summary>
    /// Returns the type text with the given modifiers applied.
    /// </summary>
    string applyModifiers(string type, SciProperty[] modifier);

    
    /// Composes a type name into a type considering type modifiers as like
    /// ref/out for C# and such for brackets or *& in C++
    /// 
    /// type name property
    /// 
    string getCanonicalType(SciType type);


    /// Adds modifiers to expression in such way that modifier will be
    /// applied to appropriate argument of function call
    /// 
    /// into wwhich expression the modifier should be added
    /// 
    /// current signaturecenter state
    /// 
    void applyModifierToParameterExpression(SciExpression expr, System.Text.StringBuilder sb);

    /// Removes all array brackets denoting array 
    /// from a type.
    /// 
    /// 
    string stripArrayCharsFromType(string type);
}
}
