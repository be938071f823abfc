/*
 * Tracks which enum domain each variable, parameter and method return value is given, and reports
 * when one target receives values from two incompatible domains. visitExpression derives a domain
 * from assignments, comparisons, bitwise and logical operands, initializers, return values, call
 * arguments and switch case labels. It stores that domain on the declaration or method as a
 * VarAssignment and records the root methods of override chains in two sets. analyzeModel then
 * walks each recorded root and its overriders to check that return and parameter domains agree
 * across the chain. A literal 0 gets the shared ZERO_VALUE domain, which an enum whose
 * GeometricProgression is set may later replace or absorb.
 */
using Elrevia.Together.InternalAPI.Util;
using com.elrevia.sapient.apt;
using com.elrevia.sapient.audit;
using com.elrevia.sapient.audit.impl;
using com.elrevia.sapient.core.plugin.audit;

namespace com.elrevia.sapient.audit.plugin {
public class IET : AuditRuleImpl {
    /// <summary>
    /// Shared domain given to a literal 0 in a mask position; every check tests for it with ==
    /// against this one instance.
    /// </summary>
    private readonly static EnumData ZERO_VALUE = new EnumData();
    /// <summary>
    /// Root methods (ones overriding nothing) whose return value has a recorded domain; filled by
    /// visitExpression, read by the first half of analyzeModel.
    /// </summary>
    private Hashset myReturnEnumMethods = new Hashset();
    /// <summary>
    /// Root methods with at least one parameter whose domain was recorded through
    /// setVariableProperty; read by the second half of analyzeModel.
    /// </summary>
    private Hashset myMethodWithEnumParams = new Hashset();

    public IET() : base(EXPRESSION_GRP | DECLARATION_GRP | DATAFLOW_REQ) {
    }

    /// <summary>
    /// Stores prop as the declaration's audit data, replacing any earlier domain. For a parameter
    /// it also registers the top of its override chain so analyzeModel can compare that parameter
    /// across overrides. If the method overrides nothing, the method itself is registered;
    /// otherwise each overridden method that in turn overrides nothing is. Example: if m overrides
    /// only A.m and A.m overrides nothing, A.m is added rather than m.
    /// </summary>
    private void setVariableProperty(AptDeclaration decl, VarAssignment prop) {
        if (decl.Kind == AptKind.PARAM_DECL) {
            AptMethod declaringMethod = decl.DeclaringMethod;
            if (declaringMethod != null) {
                AptMethod[] overridden = declaringMethod.getOverridden();
                if (overridden.Length == 0) {
                    myMethodWithEnumParams.Add(declaringMethod);
                } else {
                    for (int i = 0; i < overridden.Length; i ++) {
                        if (overridden[i].getOverridden().Length == 0) {
                            myMethodWithEnumParams.Add(overridden[i]);
                        }
                    }
                }
            }
        }
        decl.setAuditData(prop);
    }

    /// <summary>
    /// Runs after visiting and checks consistency across override chains, first for return domains
    /// and then for each parameter position. Both halves walk a root and then each method from its
    /// getOverriders, merging domains with one rule. The first domain seen is kept, ZERO_VALUE
    /// yields to a geometric enum, a geometric enum absorbs ZERO_VALUE, and anything else is a
    /// conflict. On conflict a second walk reports the root once and attaches one context message
    /// per distinct domain.
    /// </summary>
    public override void analyzeModel(AptModel model) {
        AptMethod method;
        AptMethod root;
        AptMethod current;
        AptMethod[] overridden;
        bool isDomainConflict;
        EnumData domain;
        int index;
        VarAssignment varDomain;
        IAuditMessage msg;
        System.Collections.Hashtable messages;
        IAuditMessage contextMsg;
        AptVariable[] parameters;
        {
            // Return values: the root is reported under AuditIET.8 when two methods in its chain
            // return incompatible domains.
            foreach (object each in myReturnEnumMethods) {
                method = (AptMethod) each;
                // root keeps the reported method. current walks from the root through
                // overridden[0..n-1], and index counts how many overriders have been visited.
                current = root = method;
                overridden = current.getOverriders();
                isDomainConflict = false;
                domain = null;
                index = 0;
                // The loop checks before advancing, so it visits the root and then overridden[0]
                // through overridden[n-1]; a root with two overriders is examined three times.
                // Methods with no recorded domain are skipped.
                for (; ; ) {
                    varDomain = (VarAssignment) current.getAuditData(typeof(VarAssignment));
                    if (varDomain != null) {
                        // Example: the root returns 0, so domain becomes ZERO_VALUE; an overrider
                        // returning geometric enum F switches domain to F; another returning 0
                        // keeps F; one returning a different enum G sets isDomainConflict and
                        // stops the walk.
                        if (varDomain.pseudoEnum != domain) {
                            if (domain == null) {
                                domain = varDomain.pseudoEnum;
                            } else if (domain == ZERO_VALUE && varDomain.pseudoEnum.GeometricProgression) {
                                domain = varDomain.pseudoEnum;
                            } else if (!domain.GeometricProgression || varDomain.pseudoEnum != ZERO_VALUE) {
                                isDomainConflict = true;
                                break;
                            }
                        }
                    }
                    if (index == overridden.Length) {
                        break;
                    }
                    current = overridden[index ++];
                }
                if (isDomainConflict) {
                    // The detail walk runs only when message returned a message to attach details
                    // to.
                    msg = message(root, "AuditIET.8", (object) null);
                    if (msg != null) {
                        current = root;
                        domain = null;
                        index = 0;
                        // Groups detail messages by domain, so each distinct domain gets one
                        // context entry with every use of it listed beneath.
                        messages = new System.Collections.Hashtable();
                        for (; ; ) {
                            varDomain = (VarAssignment) current.getAuditData(typeof(VarAssignment));
                            if (varDomain != null) {
                                // ZERO_VALUE is anchored at the first method seen with it, while a
                                // real enum is anchored at its first constant and named by its
                                // ToString.
                                if (varDomain.pseudoEnum == ZERO_VALUE) {
                                    contextMsg = (IAuditMessage) messages[ZERO_VALUE];
                                    if (contextMsg == null) {
                                        contextMsg = message(msg, current, "AuditIET.9", null);
                                        messages[ZERO_VALUE] = contextMsg;
                                    }
                                } else {
                                    contextMsg = (IAuditMessage) messages[varDomain.pseudoEnum];
                                    if (contextMsg == null) {
                                        contextMsg = message(msg, varDomain.pseudoEnum.Constants[0], "AuditIET.10", varDomain.pseudoEnum.ToString());
                                        messages[varDomain.pseudoEnum] = contextMsg;
                                    }
                                }
                                if (contextMsg != null) {
                                    // Each occurrence adds the position that set the domain, with
                                    // the method as argument, under its domain's context entry.
                                    message(contextMsg, varDomain.accessor, "AuditIET.11", current);
                                }
                            }
                            if (index == overridden.Length) {
                                break;
                            }
                            current = overridden[index ++];
                        }
                    }
                }
            }
        }
        {
            // Parameters: the same merge and report, repeated once per parameter position, under
            // keys AuditIET.12, AuditIET.13 and AuditIET.14.
            foreach (object each in myMethodWithEnumParams) {
                method = (AptMethod) each;
                current = root = method;
                overridden = current.getOverriders();
                // Positions come from the root's parameter list, and each overrider is read at the
                // same index, relying on overrides having matching parameter lists.
                parameters = current.getParameters();
                for (index = 0; index < parameters.Length; index ++) {
                    // Restarts from the root for every parameter position, since the walk for the
                    // previous position moved current.
                    current = root;
                    isDomainConflict = false;
                    domain = null;
                    int actualIndex = 0;
                    for (; ; ) {
                        varDomain = (VarAssignment) current.getParameters()[index].getAuditData(typeof(VarAssignment));
                        if (varDomain != null) {
                            if (varDomain.pseudoEnum != domain) {
                                if (domain == null) {
                                    domain = varDomain.pseudoEnum;
                                } else if (domain == ZERO_VALUE && varDomain.pseudoEnum.GeometricProgression) {
                                    domain = varDomain.pseudoEnum;
                                } else if (!domain.GeometricProgression || varDomain.pseudoEnum != ZERO_VALUE) {
                                    isDomainConflict = true;
                                    break;
                                }
                            }
                        }
                        if (actualIndex == overridden.Length) {
                            break;
                        }
                        current = overridden[actualIndex ++];
                    }
                    if (isDomainConflict) {
                        // The report names the root method's parameter at this position.
                        msg = message(root, "AuditIET.12", parameters[index]);
                        if (msg != null) {
                            // current was advanced by the first pass and must be reset to the root
                            // before the reporting pass walks the chain again.
                            current = root;
                            domain = null;
                            actualIndex = 0;
                            messages = new System.Collections.Hashtable();
                            for (; ; ) {
                                varDomain = (VarAssignment) current.getParameters()[index].getAuditData(typeof(VarAssignment));
                                if (varDomain != null) {
                                    if (varDomain.pseudoEnum == ZERO_VALUE) {
                                        contextMsg = (IAuditMessage) messages[ZERO_VALUE];
                                        if (contextMsg == null) {
                                            contextMsg = message(msg, current, "AuditIET.13", null);
                                            messages[ZERO_VALUE] = contextMsg;
                                        }
                                    } else {
                                        contextMsg = (IAuditMessage) messages[varDomain.pseudoEnum];
                                        if (contextMsg == null) {
                                            contextMsg = message(msg, varDomain.pseudoEnum.Constants[0], "AuditIET.14", varDomain.pseudoEnum.ToString());
                                            messages[varDomain.pseudoEnum] = contextMsg;
                                        }
                                    }
                                    if (contextMsg != null) {
                                        message(contextMsg, varDomain.accessor, "AuditIET.11", current);
                                    }
                                }
                                if (actualIndex == overridden.Length) {
                                    break;
                                }
                                current = overridden[actualIndex ++];
                            }
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// Returns the enum that EnumData.locateEnum finds for the expression only when its Progression
    /// is set; otherwise returns null, so callers fall back to getEnumMask.
    /// </summary>
    private static EnumData getEnum(AptExpression expr) 
    {
        EnumData d = EnumData.locateEnum(expr);
        if (d != null && d.Progression) {
            return d;
        } else 
            return null;
    }

    /// <summary>
    /// Derives a mask domain recursively. A name of a GeometricProgression enum gives that enum, a
    /// literal 0 gives ZERO_VALUE, and a complement passes its operand's domain through. A bitwise
    /// expression gives its operands' domain only when both agree. Any other form gives null,
    /// meaning no domain is recorded.
    /// </summary>
    private EnumData getEnumMask(AptExpression expr) {
        switch (expr.Kind) {
        case AptKind.NAME_EXPRESSION:
            EnumData d = EnumData.locateEnum(expr);
            if (d != null && d.GeometricProgression) {
                return d;
            }
            break;
        case AptKind.LITERAL_EXPRESSION:
            // Only zero qualifies; any other integer literal has no domain.
            if (((AptLiteralExpression) expr).IntValue == 0) {
                return ZERO_VALUE;
            }
            break;
        case AptKind.COMPLEMANENT_EXPRESSION:
            return getEnumMask(((AptUnaryExpression) expr).Operand);
        case AptKind.BITWISE_EXPRESSION:
            AptBinaryExpression bexpr = (AptBinaryExpression) expr;
            EnumData l = getEnumMask(bexpr.LeftOperand);
            EnumData r = getEnumMask(bexpr.RightOperand);
            // Equal domains pass through, including both null or both ZERO_VALUE; e.g. F.A | F.B
            // with geometric enum F yields F.
            if (l == r) {
                return l;
            }
            // Mixing two known domains where one is geometric is reported, e.g. F.A | G.B with F
            // geometric; the result is null either way.
            if (l != null && r != null && (l.GeometricProgression || r.GeometricProgression)) {
                message(expr, "AuditIET.7", (object) null);
            }
            break;
        }
        return null;
    }

    /// <summary>
    /// True when the target has no domain yet, or when it holds ZERO_VALUE and the new domain is
    /// geometric; the caller then stores the new domain.
    /// </summary>
    private static bool isDomainSpecialization(VarAssignment varDomain, EnumData enumType) {
        return varDomain == null || varDomain.pseudoEnum == ZERO_VALUE && enumType.GeometricProgression;
    }

    /// <summary>
    /// True when the domains match, or when the stored one is geometric and the new value is
    /// ZERO_VALUE, so assigning 0 to such a variable is accepted without changing its domain.
    /// Callers reach this only after isDomainSpecialization returned false, so varDomain is
    /// non-null here.
    /// </summary>
    private static bool isCompatibleDomains(VarAssignment varDomain, EnumData enumType) {
        return varDomain.pseudoEnum == enumType || varDomain.pseudoEnum.GeometricProgression && enumType == ZERO_VALUE;
    }

    /// <summary>
    /// Several independent checks below may apply to one expression. Each derives a domain and then
    /// either stores it on the target or reports a clash at both the stored position and the
    /// current expression.
    /// </summary>
    public override void visitExpression(AptExpression expr) {
        if (expr is AptAssignmentExpression) {
            AptExpression lhs = ((AptAssignmentExpression)expr).LeftOperand;
            AptExpression rhs = ((AptAssignmentExpression)expr).RightOperand;
            AptType etype = rhs.Type;
            if (etype != null && etype.Kind == AptKind.ENUM_TYPE) {
                AptDeclaration decl = lhs.ReferencedDeclaration;
                // Constant declarations are skipped; only assignable targets accumulate a domain.
                if (decl != null && !decl.Const) {
                    VarAssignment varDomain = (VarAssignment) decl.getAuditData(typeof(VarAssignment));
                    EnumData enumType;
                    // A plain assignment accepts a progression enum or a mask, while &=, |= and ^=
                    // accept only a mask; other compound assignments are ignored.
                    switch(expr.Kind) {
                        case AptKind.ASSIGN_EXPRESSION:
                            enumType = getEnum(rhs);
                            if (enumType == null) {
                                enumType = getEnumMask(rhs);
                            }   
                            break;
                        case AptKind.AND_ASSIGN_EXPRESSION:
                        case AptKind.OR_ASSIGN_EXPRESSION:
                        case AptKind.XOR_ASSIGN_EXPRESSION:
                            enumType = getEnumMask(rhs);
                            break;
                        default:
                            return;
                    }
                    if (enumType != null) {
                        if (isDomainSpecialization(varDomain, enumType)) {
                            setVariableProperty(decl, new VarAssignment(expr.Position, enumType));
                        } else if (!isCompatibleDomains(varDomain, enumType)) {
                            IAuditMessage msg = message(varDomain.accessor, "AuditIET.1", decl.Name);
                            if (msg != null) {
                                message(msg, expr, "AuditIET.2", null);
                            }
                        }
                    }
                }
            }
        } else if (expr is AptBinaryExpression) {
            AptExpression lhs = ((AptBinaryExpression)expr).LeftOperand;
            AptExpression rhs = ((AptBinaryExpression)expr).RightOperand;
            // Two constants leave no variable to record on, so only the mixed-mask check applies.
            // If just the left operand is constant the operands swap so lhs is the variable side;
            // e.g. F.A == x is handled like x == F.A.
            if (lhs.Constant) {
                if (rhs.Constant) {
                    if (((AptBinaryExpression)expr).Kind == AptKind.BITWISE_EXPRESSION) {
                        EnumData l = getEnumMask(lhs);
                        EnumData r = getEnumMask(rhs);
                        if (l != r && l != null && r != null && (l.GeometricProgression || r.GeometricProgression)) {
                            message(expr, "AuditIET.7", (object) null);
                        }
                    }
                    return;
                } else {
                    AptExpression swap = lhs;
                    lhs = rhs;
                    rhs = swap;
                }
            }
            AptType etype = rhs.Type;
            if (etype != null && etype.Kind == AptKind.ENUM_TYPE) {
                AptDeclaration decl = lhs.ReferencedDeclaration;
                if (decl != null) {
                    VarAssignment varDomain = (VarAssignment) decl.getAuditData(typeof(VarAssignment));
                    EnumData enumType;
                    // Equality and bitwise operands must be masks; conditional and/or also accept
                    // a progression enum.
                    switch(((AptBinaryExpression) expr).Kind) {
                        case AptKind.EQ_EXPRESSION:
                        case AptKind.NE_EXPRESSION:
                        case AptKind.BITWISE_EXPRESSION:
                            enumType = getEnumMask(rhs);
                            break;
                        case AptKind.CONDITIONAL_AND_EXPRESSION:
                        case AptKind.CONDITIONAL_OR_EXPRESSION:
                            enumType = getEnum(rhs);
                            if (enumType == null) {
                                enumType = getEnumMask(rhs);
                            }
                            break;
                        default:
                            return;
                    }
                    if (enumType != null) {
                        if (isDomainSpecialization(varDomain, enumType)) {
                            setVariableProperty(decl, new VarAssignment(expr.Position, enumType));
                        } else if (!isCompatibleDomains(varDomain, enumType)) {
                            IAuditMessage msg = message(varDomain.accessor, "AuditIET.1", decl.Name);
                            if (msg != null) {
                                message(msg, expr, "AuditIET.2", null);
                            }
                        }
                    }
                }
            }
        } else if (expr.getParent() is AptVariable) {
            // Variable initializer: variables not marked final and not declared in an interface
            // take the initializer's domain.
            AptVariable var = (AptVariable) expr.getParent();
            AptType vartype = expr.Type;
            if (!var.Final && !var.DeclaringClass.Interface && vartype != null &&
                vartype.Kind == AptKind.ENUM_TYPE) 
            {
                VarAssignment varDomain = (VarAssignment) var.getAuditData(typeof(VarAssignment));
                EnumData enumType = getEnum(expr);
                if (enumType == null) {
                    enumType = getEnumMask(expr);
                }
                if (enumType != null) {
                    if (isDomainSpecialization(varDomain, enumType)) {
                        setVariableProperty(var, new VarAssignment(expr.Position, enumType));
                    } else if (!isCompatibleDomains(varDomain, enumType)) {
                        IAuditMessage msg = message(varDomain.accessor, "AuditIET.1", var.Name);
                        if (msg != null) {
                            message(msg, expr, "AuditIET.2", null);
                        }
                    }
                }
            }
        }
        // Return values, checked independently of the branches above. The domain is stored on the
        // method, and each time it is set or specialized the roots of the method's override chain
        // are queued for analyzeModel.
        if (expr.getParent() is AptReturnStatement) {
            AptType etype = expr.Type;
            if (etype != null && etype.Kind == AptKind.ENUM_TYPE) {
                EnumData enumType = getEnum(expr);
                if (enumType == null) {
                    enumType = getEnumMask(expr);
                }
                if (enumType != null) {
                    AptMethod declaringMethod = ((AptReturnStatement) expr.getParent()).DeclaringMethod;
                    if (declaringMethod != null) {
                        VarAssignment varDomain = (VarAssignment) declaringMethod.getAuditData(typeof(VarAssignment));
                        if (isDomainSpecialization(varDomain, enumType)) {                       
                            AptMethod[] overridden = declaringMethod.getOverridden();
                            if (overridden.Length > 0) {
                                for (int i = 0; i < overridden.Length; i ++) {
                                    if (overridden[i].getOverridden().Length == 0) {
                                        myReturnEnumMethods.Add(overridden[i]);
                                    }
                                }
                            } else {
                                myReturnEnumMethods.Add(declaringMethod);
                            }
                            declaringMethod.setAuditData(new VarAssignment(expr.Position, enumType));
                        } else if (!isCompatibleDomains(varDomain, enumType)) {
                            IAuditMessage msg = message(varDomain.accessor, "AuditIET.3", null);
                            if (msg != null) {
                                message(msg, expr, "AuditIET.4", null);
                            }
                        }
                    }
                }
            }
        }
        // Call arguments: each argument's domain is recorded on the parameter at the same
        // position, which also queues the method for analyzeModel through setVariableProperty.
        if (expr is AptMethodCallExpression) {
            AptMethod method = ((AptMethodCallExpression) expr).Method;
            if (method != null) {
                AptExpression[] args = ((AptMethodCallExpression) expr).getArguments();
                AptVariable[] decls = method.getParameters();
                for (int i = 0; i < args.Length; i ++) {
                    AptType etype = args[i].Type;
                    if (etype != null && etype.Kind == AptKind.ENUM_TYPE) {
                        EnumData enumType = getEnum(args[i]);
                        if (enumType == null) {
                            enumType = getEnumMask(args[i]);
                        }
                        if (enumType != null) {
                            VarAssignment varDomain = (VarAssignment) decls[i].getAuditData(typeof(VarAssignment));
                            if (isDomainSpecialization(varDomain, enumType)) {
                                setVariableProperty(decls[i], new VarAssignment(expr.Position, enumType));
                            } else if (!isCompatibleDomains(varDomain, enumType)) {
                                IAuditMessage msg = message(varDomain.accessor, "AuditIET.5", decls[i].Name);
                                if (msg != null) {
                                    message(msg, expr, "AuditIET.6", null);
                                }
                            }
                        }
                    }
                }
            }
        }
        // Switch on an enum variable: each case label holding a progression enum is checked
        // against the variable. varDomain is updated locally, so later labels compare against the
        // domain just stored.
        if (expr.getParent() is AptSwitchStatement) {
            AptType etype = expr.Type;
            if (etype != null && etype.Kind == AptKind.ENUM_TYPE) {
                AptDeclaration decl = expr.ReferencedDeclaration;
                if (decl != null) {
                    VarAssignment varDomain = (VarAssignment) decl.getAuditData(typeof(VarAssignment));
                    AptSwitchStatement stmt = (AptSwitchStatement) expr.getParent();
                    AptCaseLabel[] labels = stmt.CaseLabels;
                    for (int i = 0; i < labels.Length; i ++) {
                        if (labels[i].Condition != null) {
                            EnumData enumType = getEnum(labels[i].Condition);
                            if (enumType != null) {
                                if (isDomainSpecialization(varDomain, enumType)) {
                                    varDomain = new VarAssignment(expr.Position, enumType);
                                    setVariableProperty(decl, varDomain);
                                } else if (!isCompatibleDomains(varDomain, enumType)) {
                                    IAuditMessage msg = message(varDomain.accessor, "AuditIET.1", decl.Name);
                                    if (msg != null) {
                                        message(msg, labels[i].Condition, "AuditIET.2", null);
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// Domain record attached to a declaration or method. pseudoEnum is the domain, and accessor is
    /// the position of the expression that set it, which serves as the anchor for clash reports.
    /// </summary>
    internal class VarAssignment : AptAuditData {
        internal AptPosition accessor;
        internal EnumData pseudoEnum;

        internal VarAssignment(AptPosition accessor, EnumData pseudoEnum) {
            this.accessor = accessor;
            this.pseudoEnum = pseudoEnum;
        }
    }
}
}
