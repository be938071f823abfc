using com.elrevia.refactoring.plugins.searcher.selection;
using com.elrevia.refactoring.plugins.util.sci.collections;
using Elrevia.SCI;
using com.elrevia.refactoring.plugins.util.sci;


namespace com.elrevia.refactoring.plugins.extractMethod {

  /// This interface defines actions that should be specially handled for each programming
  /// language due to different language particular difficulties.
  /// 
  public interface ExtractMethodLanguageHelper {
    /// <summary>
    /// Checks the selection before extraction starts; the searcher holds the selected statements.
    /// </summary>
    void checkOnPreparation(SelectedStatementsSearcher sss);


    /// Creates a string (source code fragment) to be used as a method call in extracted
    /// method body
    /// 
    /// 
    /// a variable, the value of which should be returned by method.
    /// 
    /// need generated code to declare variable?
    /// 
    /// name of extracted method
    /// 
    /// list of parameter variables
    /// 
    /// parameters modifier ()
    /// 
    /// generated text for method call
    /// 
    string createCallText(SciVariable variableToReturn, bool needsDeclaration, string methodName, BaseList<SciVariable> parameters, bool[] parmModifiers);


    /// Creates a string (source code fragment) to be used as a method declaration.
    /// Example for this method in java: <p/>
    /// <code>{change}access_modifier returnValue {/change}methodName(List parameters){change} throws Exception {/change}</code>
    /// 
    /// 
    /// 
    /// modifiers are used to mark which parameters should be passed by reference (C#)
    /// 
    /// a variable, the value of which should be returned by method.
    /// 
    /// <code>null</code> if no value should be returned by method
    /// 
    /// 
    /// name of extracted method
    /// 
    /// list of parameter variables
    /// 
    /// methods throws spec
    /// 
    /// generated source code
    /// 
    string createMethodDeclaration(bool isStatic, Visibility visibility, SciVariable returnValue, 
      string methodName, BaseList<SciVariable> parameters, bool[] parmModifiers, SciThrowList throwSpecs);


    /// Allows to cast method signature for better looks in user interface. 
    /// 
    /// 
    /// source code fragment to be modified
    /// 
    /// modified source code 
    /// 
    string makePresentableDeclaration(string declaration);

    /// Creates a string (source code) to declare and/or initialize the variable
    /// (can be used both in declaration of extracted method and inside it).
    /// 
    /// 
    /// a variable that is to be declared
    /// 
    /// variable declaration source code
    /// 
    string createVariableDeclaration(SciVariable var);

    /// 
    /// Creates the whole extracted method body based on the objects and variables in the
    /// current code block selection region
    ///
    ///
    /// objects to create method body from
    ///
    /// a variable, the value of which should be returned by method.
    ///
    /// <code>null</code> if no value should be returned by method
    /// 
    /// temp variables declarations
    /// 
    /// a string with method body source code OR null if no object to add to method
    /// body were found
    string createMethodBody(BaseList<SciVariable> varsToDeclare, BaseList<SciVariable> parmPrototypes, System.Collections.IEnumerable objects, SciVariable returnValue, string methodIndent, string bodyIndent);


    /// Specifies whether particular language can implement parameters passed by reference.
    /// 
    /// true iff modifiers are supported 
    bool canPassParametersByReference();
  }


}
