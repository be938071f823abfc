using System;
using Elrevia.SCI;

using com.elrevia.refactoring.plugins.util.sci;

namespace com.elrevia.refactoring.plugins.changer {
  
  /// This interface serves for changing interesting for us elements (content/positions).
  /// It can find a new reference if it don't know its <code>SciTextPositions</code>.
  /// So client code do not worry about comments/whitespaces.<br>
  /// 
  /// Commit method must be performed when provided with changes is finished.
  public interface Changer {
    /// Returns changed <code>referencedElement</code> positions, not the reference.
    /// Unlike <CODE>changeReference(refer, newText)</CODE> always fills the 
    /// <CODE>text</CODE> property of returned <CODE>SciTextPositions</CODE> with
    /// additional modifications (qualifiers for cases like <CODE>System.out.println(path);</CODE>)
    /// Better use <CODE>changeReference(refer.getQualifiedOccurrences(0))</CODE> to change
    /// all elements at once.
		SciTextPositions changeReference(SciReference refer, SciElement referencedElement);

    /// <summary>
    /// Changes referenced to the namespace <code>aliasDirective.aliasedNamespace</code>,
    /// but takes alias into account.<br>
    /// Suppose</br>
    /// <br>
    /// using testNamespace = a::b::namepace</br>
    /// occurs in the source and we try to rename <code>namespace</code>
    /// to <code>newName</code>.<br>
    /// It will actually change
    /// <br>
    /// using testNamespace = a::b::newName</br>
    /// and not
    /// <br>
    /// using newName = a::b::newName</br>
    /// <p/>
    /// </summary>
    /// <param name="aliasDirective">
    /// directive to change, contains a reference, points to namespace
    /// </param>
    /// <param name="referencedElement">
    /// referencedElement
    /// </param>
    SciTextPositions changeReference(SciAliasDirective aliasDirective, SciElement referencedElement);

    /// Takes a whole reference (possibly with qualifiers) and replaces it with the <code>newText</code>.
    /// Writes real changes into <code>SciContainer.getElement(refer.getFile())</code>, so method
    /// should not be overriden by selection changer implementation and should be performed in back ground thread.	
		SciTextPositions changeReference(SciReference refer, System.String newText);

    /// Changes everything that looks like <code>directive</code>'s body and
    /// replaces it with the <code>newText</code>
    /// <code>getEnclosingStatement().getKind()==EXPRKIND_DIRECIVE</code>.
    /// Writes real changes into <code>SciContainer.getElement(refer.getFile())</code>, so method
    /// should not be overriden by selection changer implementation and should be performed in back ground thread.
		SciTextPositions changeReference(SciDirective directive, System.String newText);

    /// Take current pointer.getNext() and text() (N-th usage) and changes it to the given
    /// <code>newText</code>. Parameter <code>toTraverse</code> is a sci usages enumerator. 
    void changeFutureReference(SciElementGetter toTraverse, int referenceIndex, System.String newText);

    /// <summary>This method is used it we are doing signature changes and constructor is not called
    /// explicitely.
    /// </summary>
    /// <param name="exp">
    /// the expression to be analyzed
    /// </param>
    /// <param name="topExpr">
    /// the topExpr to be analyzed
    /// </param>
    /// <param name="topExprText">a text of proper top expression</param>
    SciTextPositions changeReferenceInInitializer(SciExpression exp, SciExpression topExpr, System.String topExprText, SciVariable var, System.String newText);

    /// <summary>
    /// Replace the reference contained within <code>expr</code> with
    /// with the <code>newText</code>.
    /// </summary>
    /// <param name="expr">
    /// SciExpression to be replaced
    /// </param>
    /// <param name="newText">the new text (replacement)</param>
    SciTextPositions replaceExpression(SciExpression expr, System.String newText);

    /// <summary>
    /// Replaces the parameter list of the method with the given parameter texts.
    /// </summary>
    void changeParameters(SciMethod operation, System.String[] parameters);

    /// <summary>
    /// Creates a class or interface, depending on isInterface, in the given namespace of the
    /// project.
    /// </summary>
    SciClass createClass(SciProject project, System.String name, System.String ns, bool isInterface, SciProperty property, System.String specialName);

    /// <summary>
    /// Turns the given property of the element on or off according to newValue.
    /// </summary>
    void changeProperty(SciElement Element, SciProperty property, bool newValue);

    /// <summary>
    /// Change declaration of a member (may be explicitly defined). Currently does nothing for php.
    /// </summary>
    /// <param name="member">
    /// the member to be changed
    /// </param>
    /// <param name="newText">the new text for a prefix of method</param>
    void resetExplicitImplementation(SciMember member, System.String newText);

    /// <summary>
    /// Removes the overrides modifier from the member declaration.
    /// </summary>
    void resetOverridesModifier(SciMember member);

    SciMember copyMember(SciMember sourceMember, SciClass destinationClass);
    /// <summary>
    /// The anchor and before flag give where in the destination class the copy is placed.
    /// </summary>
    SciMember copyMember(SciMember sourceMember, SciClass destinationClass, SciObject anchor, bool before);
    SciMember moveMember(SciMember sourceMember, SciClass destinationClass);
    void moveClass(SciClass sourceClass, SciNamespace destinationNamespace);
    /// <summary>
    /// Members are named by signature; the subject is placed before or after the anchor.
    /// </summary>
    void relocateInClass(SciClass container, System.String subjectSignature, System.String anchorSignature, bool before);

    void makeOverride(SciMember member, bool turnOn);
    void makeAbstract(SciElement element, bool turnOn);
    void makeNew(SciMember member, bool turnOn);

    // Could insert ", " as well as "class a : b"
    // Take into an account whether this is interface, class or 
    // class implementing something.
    // It will do nothing if we're inheriting from an interface.
    // @return true if operation succeeded
    bool addInheritance(SciClass descendant, SciClass ancestor);
    /// <summary>
    /// Replaces the existing ancestor of the descendant with the given one.
    /// </summary>
    void changeAncestor(SciClass descendant, SciClass ancestor);

    /// Represents an actual work with file systems. When called all changes
    /// are performed into source files.
    void commit();
    /// Renames element without regard to referers, changes only the
    /// element declaration.
    ///
    /// @return true on success
    bool renameElement(SciElement element, System.String newName);

    /// <summary>
    /// Returns whether the element was deleted.
    /// </summary>
    bool delete(SciElement element);

    /// <summary>
    /// Makes sure the needed class is declared before the anchor where the language requires it.
    /// </summary>
    void ensureForward(SciObject anchor, SciClass needed);

    /// <summary>
    /// True when files changed on disk since the stored timestamps; details are added to sb.
    /// </summary>
    bool timestampsChanged(System.Text.StringBuilder sb);

    /// <summary>
    /// Records current timestamps so later checks compare against this point.
    /// </summary>
    void updateTimestamps();

    /// <summary>
    /// Adds the file to the set written out on commit.
    /// </summary>
    void addAffectedFile(SciFile file);

    /// <summary>
    /// Adds an import of nspName to the namespace declaration unless one exists.
    /// </summary>
    void findOrCreateImport(SciNamespaceDeclaration nspDecl, string nspName);

    /// <summary>
    /// Returns the namespace for the qualified name, creating it in the project if missing.
    /// </summary>
    SciNamespace findOrCreateNamespace(SciProject project, string namespaceQualifiedName);
  }


}
