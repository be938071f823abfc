/*
 * Implements the layout library's Logger by writing lines to a shared static StreamWriter and
 * flushing after each one. While ourWriter is null, print writes nothing. Loggers come only from
 * the nested Creator, because the constructor is private.
 */
using System.IO;

namespace Elrevia.Together.Diagram.Layout.stub {
    
    public class LoggerImpl : com.tormera.modules.impl.nlayout.Logger {
        private const bool ourMakeLog = false;
        private const int INFO = 0;
        private const int SEVERE = 1;
        private const int OFF = 2;
        private const int NULL = 4;
        
        private System.String myName;
        private int myLevel;
        
        private static StreamWriter ourWriter;
        
        public virtual int Level {
            get {
                return myLevel;
            }
            
            set {
                myLevel = value;
            }
        }
        
        private static void  print(System.String s) {
            try {
                // Copied to a local so the null check and the writes use the same reference; any
                // exception from writing or flushing is swallowed.
                var writer = ourWriter;
                if (writer != null) {
                    writer.WriteLine(s);
                    writer.Flush();
                }
            }
            catch (System.Exception) {
            }
        }
        
        private LoggerImpl(System.String name) {
            print("Inited for \"" + name + "\"");
            myName = name;
            myLevel = LoggerImpl.INFO;
        }
        
        /// <summary>
        /// Ignores level and writes with an empty name tag, unlike the instance log method.
        /// </summary>
        public static void  logStatic(int level, System.String toBeLogged) {
            print("[]: " + toBeLogged);
        }
        
        public virtual void  log(int level, System.String toBeLogged) {
            // Messages with a level below this logger's Level are dropped; a new logger starts at
            // INFO (0), so any non-negative level passes.
            if (level < myLevel)
                return ;
            print("[" + myName + "]: " + toBeLogged);
        }
        
        public virtual void  log(int level, System.String toBeLogged, System.Object objectus) {
        }
        
        public virtual void  log(int level, System.String toBeLogged, System.Object[] objects) {
        }
        
        static LoggerImpl() {
        }
        
        public class Creator : com.tormera.modules.impl.nlayout.LoggerCreator {
            public virtual com.tormera.modules.impl.nlayout.Logger createLogger(System.String name) {
                return new LoggerImpl(name);
            }
        }
    }
}
