/*
 * Checks calls whose first argument is a string literal used as a format, without looking at the
 * callee's name. Every placeholder must have a matching argument, and every argument must be used.
 * C++ calls go through skipCast, getFormatParameters and parseCppFormat, which also checks each
 * argument's type against its printf-style conversion. Other calls go through parseJavaFormat with
 * {n} placeholders. Both parsers fill a bool array indexed by argument position and return the
 * placeholder count, and visitMethodCallExpression then reports each unmarked position, but only
 * when that count is positive.
 */
namespace com.elrevia.sapient.audit.plugin {
    using System;
    using com.elrevia.sapient.apt;
    using com.elrevia.sapient.core.plugin.audit;

    public class BFS : com.elrevia.sapient.audit.impl.AuditRuleImpl {
        public BFS() :
                base(EXPRESSION_GRP) // expressions
        {
        }

        public override void visitMethodCallExpression(AptMethodCallExpression call) {
            AptExpression[] args = call.getArguments();
            // A format call needs the format plus at least one argument, so calls with zero or one
            // argument are skipped, which also lets getFormatParameters read args[1] without a
            // bounds check.
            if (args.Length<=1)
                return;
            if (call.Language==AptSource.CPP) {
                AptLiteralExpression format = skipCast(args[0]);
                if (format!=null) {
                    String formatString = format.StringValue;
                    // For f(fmt, new T[]{a, b}) this yields [a, b]; otherwise it yields every
                    // argument after the format, so placeholder slots line up with param
                    // positions.
                    AptExpression[] param = getFormatParameters(args);
                    bool[] placeholder = new bool[param.Length];
                    int count = this.parseCppFormat(formatString, format, param, placeholder);
                    // A count of 0 means the format has no placeholders or the parser gave up on
                    // it, and then no unused-argument reports are made.
                    if (count>0) {
                        for(int i = 0;i<placeholder.Length;i++) {
                            if (!placeholder[i])
                                this.message(args[0], "AuditBFS.2", new object[] { param[i]});
                        }
                    }
                }
            } else {
                if (args[0].Kind==NodeKind.LITERAL) { // string literal
                    // A lone array argument, as in f(fmt, arr), is not checked, because its
                    // elements are not separate argument expressions to match against
                    // placeholders.
                    if (args.Length!=2 || !args[1].DeclaredType.Array) {
                        String formatString = ((AptLiteralExpression)args[0]).StringValue;
                        // Slot i stands for args[i+1], so {0} marks the first argument after the
                        // format.
                        bool[] placeholder = new bool[args.Length-1];
                        int count = this.parseJavaFormat(formatString, args, placeholder);
                        if (count>0) {
                            for(int i = 0;i<placeholder.Length;i++) {
                                // Java reports give the unused argument's zero-based index, while
                                // the C++ branch passes the argument expression itself.
                                if (!placeholder[i])
                                    this.message(args[0], "AuditBFS.2", new object[] { i});
                            }
                        }
                    }
                }
            }
        }

        // Drop all casts from the expression, find the literal.
        private AptLiteralExpression skipCast(AptExpression p) {
            // Unwraps nested casts and returns the literal underneath, or null when the innermost
            // operand is not a literal, which makes the C++ branch skip the call.
            if (p.Kind==NodeKind.CAST) {
                return skipCast(((AptCastExpression)p).Operand);
            } else if (p.Kind==NodeKind.LITERAL)
                return (AptLiteralExpression)p;
            else
                return null;
        }

        private static AptExpression[] getFormatParameters(AptExpression[] param) {
            // An array creation without an initializer falls through to the plain argument list.
            if (param[1].Kind==NodeKind.ARRAY_CREATION) {
                AptArrayCreationExpression expr = (AptArrayCreationExpression)param[1];
                AptArrayInitializerExpression init = expr.Initializer;
                if (init!=null) {
                    return init.Initializers;
                }
            }
            AptExpression[] parameters = new AptExpression[param.Length-1];
            for(int i = 1;i<param.Length;i++)
                parameters[i-1] = param[i];
            return parameters;
        }

        private int parseJavaFormat(String format, AptExpression[] param, bool[] placeholder) {
            int count = 0;
            for(int i =0, len = format.Length;i<len;i++) {
                if (format[i]=='{') {
                    int number = 0;
                    char ch = '\0';
                    // Accumulates decimal digits after '{'; for "{12:x}" number becomes 12 and ch
                    // stops at ':'. With no digits, as in "{}", number stays 0.
                    for(;++i<len && (ch=format[i])>='0' && ch<='9';) {
                        number = number*10+ch-'0';
                    }
                    // Any other character, or a '{' at the very end (ch still '\0'), makes the
                    // whole format count as unparsed; reports already issued for earlier
                    // placeholders remain.
                    if (ch!=':' && ch!='}') {
                        return 0;
                    }
                    // Skips a format suffix after ':' up to the closing brace; a missing '}' also
                    // abandons the parse.
                    for(;ch!='}' && ++i<len;ch=format[i]) {
                    }
                    if (ch!='}') {
                        return 0;
                    }
                    count++;
                    // param includes the format at index 0, so with (fmt, a, b) the valid numbers
                    // are 0 and 1, and {2} is reported as out of range with the number 2.
                    if (number>=param.Length-1) {
                        this.message(param[0], "AuditBFS.1", new object[] { number});
                    } else {
                        placeholder[number] = true;
                    }
                }
            }
            return count;
        }

        private int parseCppFormat(String format, AptLiteralExpression literal, AptExpression[] param, bool[] placeholder) {
            int count = 0;
            int n = 0;
            for(int i = 0, len = format.Length;i<len;i++) {
                bool isInteger = false;
                bool isReal = false;
                bool isString = false;
                bool isChar = false;
                bool isPointer = false;
                if (format[i]=='%') {
                    // "%%" is a literal percent sign and consumes no argument.
                    if (i+1<len && format[i+1]=='%') {
                        i++;
                        continue;
                    }
                    // Skips flags, width, precision, '*' and the h, l, L length modifiers until a
                    // conversion letter sets one category; any other letter returns 0, so the
                    // format is treated as unparsed.
                    for(;++i<len;) {
                        char ch = format[i];
                        if ((((ch>='0' && ch<='9') || ch=='.') || ch=='-') || ch=='+' || ch=='#' || ch=='*')
                            continue;
                        if (ch=='h')
                            continue;
                        if (ch=='l' || ch=='L')
                            continue;
                        if (((ch=='u' || ch=='d') || ch=='o') || ch=='x') {
                            isInteger = true;
                            break;
                        }
                        if ((((ch=='f' || ch=='e') || ch=='E') || ch=='g') || ch=='G') {
                            isReal = true;
                            break;
                        }
                        if (ch=='c') {
                            isChar = true;
                            break;
                        }
                        if (ch=='s') {
                            isString = true;
                            break;
                        }
                        if (ch=='p') {
                            isPointer = true;
                            break;
                        }
                        return 0;
                    }
                    count++;
                    // n is the zero-based position of the conversion among the format parameters;
                    // the report uses n+1, so "%d %d" with one argument reports 2.
                    if (n>=param.Length) {
                        this.message(literal, "AuditBFS.1", new object[] { n+1});
                    } else {
                        placeholder[n] = true;
                        // d, u, o, x and c need an integer type, f, e, E, g and G a real type, p a
                        // pointer, and s a pointer whose element type is an integer type.
                        AptType type = param[n].Type;
                        if (isInteger) {
                            if (!type.IntegerType)
                                this.message(literal, "AuditBFS.3", new object[] { param[n]});
                        } else if (isReal) {
                            if (!type.RealType)
                                this.message(literal, "AuditBFS.3", new object[] { param[n]});
                        } else if (isChar) {
                            if (!type.IntegerType)
                                this.message(literal, "AuditBFS.3", new object[] { param[n]});
                        } else if (isPointer) {
                            if (!type.Pointer)
                                this.message(literal, "AuditBFS.3", new object[] { param[n]});
                        } else if (isString) {
                            if (!(type.Pointer && type.ElementType.IntegerType))
                                this.message(literal, "AuditBFS.3", new object[] { param[n]});
                        }
                    }
                    n++;
                }
            }
            return count;
        }
    }

} // namespace com.elrevia.sapient.audit.plugin
