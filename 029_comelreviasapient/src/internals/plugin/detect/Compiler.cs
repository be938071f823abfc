/*
 * Parses an analyzer's Implementation text into an expression tree when constructed, and later
 * evaluates that tree against a MeasureTable. The Scanner turns the text into integer tokens.
 * disjunction, conjunction and condition form a recursive-descent parser that shares its lookahead
 * in lex, and each returns with lex holding the first token after what it consumed. The caller
 * reads Metrics to learn which metric columns the tree needs, assigns Table, and then calls
 * execute, which wraps the table in a Context and evaluates the root. Syntax problems surface as
 * CompilerException from the constructor.
 */
using System;
using Elrevia.Together.InternalAPI.Util;

namespace com.elrevia.sapient.internals.plugin.detect
{
    /// <summary>  a simple compiler/interpreter*  </summary>
    
    public sealed class Compiler
    {
    	public com.elrevia.sapient.core.IAnalyzerDescriptor Analyzer
    	{
    		get
    		{
    			return desc;
    		}
    		
    	}
    	
    	public MeasureTable Table
    	{
    		set
    		{
    			table = value;
    		}
    		
    		get
    		{
    			return table;
    		}
    		
    	}
    	
    	/// <summary>
    	/// Collects the metric ids the parsed tree reports through getMetrics and returns them as a
    	/// string array. DetectPlugin resolves each id into a column of the table it later assigns
    	/// to Table.
    	/// </summary>
    	public string[] Metrics
    	{
    		get
    		{
    			Hashset metrics = new Hashset();
    			root.getMetrics(metrics);
    			return (string[]) metrics.ToArray(typeof(string));
    		}
    		
    	}
    	
        /// <summary>  the descriptor 
        /// </summary>
        private com.elrevia.sapient.core.IAnalyzerDescriptor desc;
        
        /// <summary>  the tree 
        /// </summary>
        private Expr root;
        
        /// <summary>  the table 
        /// </summary>
        private MeasureTable table;
        
        /// <summary>  the Scanner 
        /// </summary>
        private Scanner scanner;
        
        /// <summary>  the current token </summary>
        private int lex;
        
        /// <summary>  a Scanner for this application </summary>
        internal class Scanner
        {
            /// <summary>
            /// The scanner starts at position 0, and each getIdent call consumes one token, leaving
            /// a number in val or a word in ident.
            /// </summary>
            internal Scanner(string str)
            {
                this.str = str;
            }
            
            /// <summary>  gets an identifier </summary>
            internal int getIdent()
            {
                if (pos >= str.Length)
                    return EOF;
                
                char ch;
                // Only Unicode space separators, such as the ordinary space, are skipped here;
                // tabs and line breaks fall through and are returned as their character codes, and
                // trailing spaces end in EOF.
                do 
                {
                    if (pos >= str.Length)
                        return EOF;
                    ch = str[pos++];
                } while (System.Char.GetUnicodeCategory(ch) == System.Globalization.UnicodeCategory.SpaceSeparator);
                
                // Digits accumulate in base ten: for "123", val goes 1, 12, 123, and NUMBER is
                // returned with pos on the first non-digit.
                if (System.Char.IsDigit(ch))
                {
                    val = ch - '0';
                    while (pos < str.Length)
                    {
                        ch = str[pos];
                        if (System.Char.IsDigit(ch))
                        {
                            val = val * 10 + ch - '0';
                            ++pos;
                        }
                        else
                            break;
                    }
                    return NUMBER;
                }
                
                if (System.Char.IsLetterOrDigit(ch))
                {
                    int i = pos;
                    while (i < str.Length && System.Char.IsLetterOrDigit(str[i]))
                        ++i;
                    // The first letter was already consumed by the loop above, so the substring
                    // starts at pos - 1; for "top 5" it yields "top".
                    ident = str.Substring(pos - 1, (i) - (pos - 1));
                    pos = i;
                    // Keywords match case-insensitively, so HIGHER, Higher and higher all give the
                    // HIGHER token; any other word is returned as IDENT.
                    if (ident.ToUpper().Equals("higher".ToUpper()))
                        return com.elrevia.sapient.internals.plugin.detect.Compiler.HIGHER;
                    if (ident.ToUpper().Equals("lower".ToUpper()))
                        return com.elrevia.sapient.internals.plugin.detect.Compiler.LOWER;
                    if (ident.ToUpper().Equals("top".ToUpper()))
                        return com.elrevia.sapient.internals.plugin.detect.Compiler.TOP;
                    if (ident.ToUpper().Equals("bottom".ToUpper()))
                        return com.elrevia.sapient.internals.plugin.detect.Compiler.BOTTOM;
                    if (ident.ToUpper().Equals("and".ToUpper()))
                        return com.elrevia.sapient.internals.plugin.detect.Compiler.AND;
                    if (ident.ToUpper().Equals("or".ToUpper()))
                        return com.elrevia.sapient.internals.plugin.detect.Compiler.OR;
                    if (ident.ToUpper().Equals("except".ToUpper()))
                        return com.elrevia.sapient.internals.plugin.detect.Compiler.EXCEPT;
                    return IDENT;
                }
                // Any other character is returned as its own code, which is how '(', ')' and '%'
                // reach the parser.
                return ch;
            }
            
            /// <summary>  the string to analyze </summary>
            private System.String str;
            
            /// <summary>  the current position </summary>
            private int pos;
            
            /// <summary>  currente number value </summary>
            internal int val;
            
            /// <summary>  curent ident value </summary>
            internal System.String ident;
        }
        
        /// <summary>
        /// Token codes for end of input, numbers, identifiers and keywords; every other token is
        /// the raw character code returned by getIdent.
        /// </summary>
        internal const int EOF = - 1;
        internal const int NUMBER = 0;
        internal const int IDENT = 1;
        internal const int HIGHER = 2;
        internal const int LOWER = 3;
        internal const int TOP = 4;
        internal const int BOTTOM = 5;
        internal const int AND = 6;
        internal const int OR = 7;
        internal const int EXCEPT = 8;
        
        /// <summary>  disjunction </summary>
        private Expr disjunction()
        {
            // The grammar is right-recursive: after the left conjunction, OR or EXCEPT makes
            // everything that follows the right operand, so "a except b or c" groups as a minus (b
            // or c). The recursive call reads its own first token through condition, so lex is not
            // advanced here.
            Expr left = conjunction();
            if (OR == lex)
            {
                Expr right = disjunction();
                left = new BinaryExpr(BinaryExpr.OR, left, right);
            }
            else if (EXCEPT == lex)
            {
                Expr right = disjunction();
                left = new BinaryExpr(BinaryExpr.SUB, left, right);
            }
            return left;
        }
        
        /// <summary>  conjunction </summary>
        private Expr conjunction()
        {
            // AND has the same shape one level down, so it binds tighter than OR and EXCEPT.
            Expr left = condition();
            if (AND == lex)
            {
                Expr right = conjunction();
                left = new BinaryExpr(BinaryExpr.AND, left, right);
            }
            return left;
        }
        
        /// <summary>  condition </summary>
        private Expr condition()
        {
            // condition is the only place that reads the first token of an operand, which is why
            // its callers recurse without advancing lex.
            lex = scanner.getIdent();
            Expr result;
            if ('(' == lex)
            {
                result = disjunction();
                // After a parenthesised disjunction the lookahead must be ')'; the token after it
                // is then read as the new lookahead.
                expect(')', ")");
                lex = scanner.getIdent();
            }
            else
            {
                // A simple condition is a metric, an operator keyword and a number, with an
                // optional '%' after top or bottom; "loc top 10 %" gives a TOP_VALUES node for loc
                // with 10.
                expect(IDENT, "metric");
                System.String metric = scanner.ident;
                // The operator is kept in usub rather than lex so that the number can be checked
                // first; an unknown operator is only reported by the switch default.
                int usub = scanner.getIdent();
                lex = scanner.getIdent();
                expect(NUMBER, "number");
                // Reads the lookahead that the callers test for AND, OR, EXCEPT or ')'.
                lex = scanner.getIdent();
                switch (usub)
                {
                    
                    case HIGHER: 
                        result = new MetricExpr(MetricExpr.HIGHER_THAN, metric, scanner.val);
                        break;
                    
                    case LOWER: 
                        result = new MetricExpr(MetricExpr.LOWER_THAN, metric, scanner.val);
                        break;

                    case TOP: 
                        result = new MetricExpr(MetricExpr.TOP_VALUES, metric, scanner.val);
                        // '%' is consumed only after top or bottom; after higher or lower it stays
                        // as the lookahead.
                        if ('%' == lex)
                            lex = scanner.getIdent();
                        break;
                    
                    case BOTTOM: 
                        result = new MetricExpr(MetricExpr.BOTTOM_VALUES, metric, scanner.val);
                        if ('%' == lex)
                            lex = scanner.getIdent();
                        break;

                    default: 
                        throw new CompilerException("Syntax error");

                }
            }
            return result;
        }
        
        /// <summary>
        /// Checks only the current lookahead and never advances, so each caller reads the next
        /// token itself.
        /// </summary>
        private void  expect(int tkn, System.String str)
        {
            if (tkn != lex)
                throw new CompilerException(str + " expected");
        }
        
        /// <summary>
        /// Parsing happens here, so a malformed Implementation makes construction throw
        /// CompilerException and no instance is produced.
        /// </summary>
        public Compiler(com.elrevia.sapient.core.IAnalyzerDescriptor desc)
        {
            this.desc = desc;
            scanner = new Scanner(desc.Implementation);
            root = disjunction();
        }
        
        /// <summary>
        /// Table must be assigned first, because the evaluation uses whatever table the Context
        /// carries.
        /// </summary>
        public void  execute()
        {
            Context ctx = new Context(table);
            root.eval(ctx);
        }
    }

    /// <summary>
    /// Raised by the parser with messages such as "metric expected"; DetectPlugin logs it as fatal
    /// for the offending analyzer.
    /// </summary>
    [Serializable]
    public class CompilerException : System.SystemException
    {
    	internal CompilerException(System.String message) : base(message)
        {
        }
    }


    /// <summary>  This class carries information across measurement and node tree nodes during analysis. Each node is passed along a context that
    /// carries dynamic information such as the table with the measurement results.
    /// </summary>
    public class Context
    {
    	internal MeasureTable Table
    	{
    		get
    		{
    			return table;
    		}
    		
    	}
    	
        private MeasureTable table;

        /// <summary>
        /// The table may be null, as it is when DetectPlugin builds its resource loader.
        /// </summary>
        public Context(MeasureTable table)
        {
            this.table = table;
        }
    }
}
