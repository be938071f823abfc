/*
 * Keeps one registry that maps each model class to a lazily created static context, hands out
 * numbered variable contexts for those classes, and stores scoped variable bindings. Static
 * contexts are created on first request through GetStaticContext and registered both by class and
 * by name. Variable contexts go into the same name table, so GetVariable(absoluteName) can find
 * either kind. Bindings made through PutVariable live in a current map that PushState and PopState
 * swap in and out like nested scopes. Short name prefixes come from two letter sequences, one for
 * primitive classes and one for all others.
 */
using System;

using System.Collections.Generic;

using Elrevia.SCI;

using Elrevia.Together.Sdr.Utils;


namespace Elrevia.Together.Sdr.Gsd.Dsp {
internal class ClassContextFactory : IContextVariableStorage {
    /// <summary>
    /// Set by the first GetObjectClassContext call; later calls reuse it whatever element they
    /// pass.
    /// </summary>
    private ClassStaticContext myObjectContext;

    /// <summary>
    /// Created on first access; after Reset the next access builds a fresh factory with empty
    /// tables and prefixes restarting at 'a' and 'e'.
    /// </summary>
    internal static ClassContextFactory Instance {
        get {
            if (myInstance == null) {
                myInstance = new ClassContextFactory();
            }
            return myInstance;
        }
    }

    internal static void Reset() {
        myInstance = null;
    }

    private Dictionary<SciClass, ClassStaticContext> myClassToContext = new Dictionary<SciClass, ClassStaticContext>();
    /// <summary>
    /// Holds static and variable contexts by their Name; filled by CreateStaticContext and
    /// CreateVariableContext.
    /// </summary>
    private Dictionary<String, ClassContext> myAbsoluteNameToVar = new Dictionary<String, ClassContext>();
    /// <summary>
    /// Bindings for the current scope, keyed by the event context's unique key followed by the
    /// variable name, so equal names in different event contexts do not collide.
    /// </summary>
    private Dictionary<System.String, ClassContext> myCurrentNameToVar = new Dictionary<String, ClassContext>();
    /// <summary>
    /// Each entry is the map that was current before a PushState; PopState restores it.
    /// </summary>
    private Stack<Dictionary<String, ClassContext>> myStateStack = new Stack<Dictionary<String, ClassContext>>();
    /// <summary>
    /// A counter whose next value is the prefix for the next non-primitive class; its letters
    /// advance through myLetters as digits.
    /// </summary>
    private char[] myPrefix = new char[]{'a'};
    private string myLetters = "abcdghkmnpqsuvwxyz";
    private char[] myPrimitivePrefix = new char[]{'e'};
    private string myPrimitiveLetters = "efijlort";

    private ClassContextFactory() {
    }

    internal ClassStaticContext GetStaticContext(SciClass typeClass) {
        myClassToContext.TryGetValue(typeClass, out var clazzContext);
        if (clazzContext == null) {
            clazzContext = CreateStaticContext(typeClass);
        }
        return clazzContext;
    }

    /// <summary>
    /// Returns null when the type does not reference a class.
    /// </summary>
    internal ClassVariableContext CreateVariableContext(SciType type, bool newlyCreated) {
        var typeClass = type.ReferencedElement as SciClass;
        if (typeClass == null) {
            return null;
        }
        return CreateVariableContext(typeClass, newlyCreated);
    }

    /// <summary>
    /// Each call makes a new variable context, numbered after the class's earlier ones, and
    /// registers it under its Name, replacing any earlier entry with that name.
    /// </summary>
    internal ClassVariableContext CreateVariableContext(SciClass typeClass, bool newlyCreated) {
        var clazzContext = GetStaticContext(typeClass);
        var variableContext = clazzContext.CreateVariableContext(newlyCreated);
        myAbsoluteNameToVar[variableContext.Name] = variableContext;
        return variableContext;
    }

    private ClassStaticContext CreateStaticContext(SciClass typeClass) {
        ClassStaticContext clazzContext;
        // Unit classes get a UnitClassContext whose prefix is their qualified name, so they
        // consume no letter prefix.
        if (typeClass.Kind == SciElementKind.UNIT) {
            clazzContext = new UnitClassContext(this, typeClass);
        } else {
            clazzContext = new ClassStaticContext(this, typeClass, nextPrefix(SciUtil.IsPrimitiveClassType(typeClass)));
        }
        myClassToContext[typeClass] = clazzContext;
        myAbsoluteNameToVar[clazzContext.Name] = clazzContext;
        return clazzContext;
    }

    public void PutVariable(DspEventContext context, String name, ClassContext variable) {
        var key = context.GetUniqueKey() + name;
        myCurrentNameToVar[key] = variable;
    }

    public ClassContext GetVariable(DspEventContext context, String name) {
        var key = context.GetUniqueKey() + name;
        ClassContext variable = null;
        myCurrentNameToVar.TryGetValue(key, out variable);
        return variable;
    }

    public ClassContext GetVariable(String absoluteName) {
        ClassContext variable;
        myAbsoluteNameToVar.TryGetValue(absoluteName, out variable);
        return variable;
    }

    public void PushState() {
        // The new scope starts as a copy, so it sees outer bindings while its own writes stay out
        // of the pushed map.
        var newNameToVar = new Dictionary<String, ClassContext>(myCurrentNameToVar);
        myStateStack.Push(myCurrentNameToVar);
        myCurrentNameToVar = newNameToVar;
    }

    /// <summary>
    /// Returns the scope being left so a caller can keep it, as DspBlock does; Stack.Pop on an
    /// empty stack throws InvalidOperationException, so each call must follow a PushState.
    /// </summary>
    public object PopState() {
        var nameToVar = myCurrentNameToVar;
        myCurrentNameToVar = myStateStack.Pop();
        return nameToVar;
    }

    public void SetState(object nameToVar) {
        // Anything other than such a dictionary, including null, is ignored and the current scope
        // stays.
        if (nameToVar is Dictionary<string, ClassContext>) {
            myCurrentNameToVar = (Dictionary<string, ClassContext>)nameToVar;
        }
    }

    internal IEnumerable<SciClass> Classes {
        get {
            return myClassToContext.Keys;
        }
    }

    public ClassStaticContext GetObjectClassContext(SciElement element) {
        if (myObjectContext == null) {
            var clazz = SciUtil.GetObjectClass(element);
            myObjectContext = GetStaticContext(clazz);
        }
        return myObjectContext;
    }

    /// <summary>
    /// Primitive classes draw from myPrimitivePrefix and others from myPrefix, so the two sequences
    /// advance independently.
    /// </summary>
    private System.String nextPrefix(bool isPrimitiveType) {
        if (!isPrimitiveType) {
            return nextPrefix(ref myPrefix, myLetters);
        }
        return nextPrefix(ref myPrimitivePrefix, myPrimitiveLetters);
    }

    /// <summary>
    /// Returns the current prefix and advances it like a counter whose digits are letters, the
    /// rightmost changing fastest. With myLetters, "a" returns "a" and leaves "b"; "z" wraps to "a"
    /// with a carry that no position absorbs, leaving "aa"; "az" sets the last position to "a",
    /// then the first becomes "b", leaving "ba".
    /// </summary>
    private System.String nextPrefix(ref char[] prefix, String letters) {
        String result = new System.String(prefix);
        bool newDigit = false;
        for (int letterPos = prefix.Length - 1; letterPos >= 0; letterPos--) {
            // For the last letter, IndexOf plus one equals letters.Length, which triggers the
            // wrap.
            int nextPos = letters.IndexOf(prefix[letterPos]) + 1;
            if (nextPos < letters.Length) {
                prefix[letterPos] = letters[nextPos];
                newDigit = false;
                break;
            } else {
                prefix[letterPos] = letters[0];
                newDigit = true;
            }
        }
        // A carry out of the leftmost position adds one more leading first letter, so the prefix
        // grows by one character.
        if (newDigit) {
            String newPrefix = new System.String(letters[0], 1) + new System.String(prefix);
            prefix = newPrefix.ToCharArray();
        }
        return result;
    }
    private static ClassContextFactory myInstance;
}
}
