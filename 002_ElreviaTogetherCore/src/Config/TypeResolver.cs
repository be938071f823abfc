using System;
using System.Collections;
using System.ComponentModel;
using System.Reflection;

namespace Elrevia.Together.Core.Config
{
    /// <summary>
    /// Resolves type names with a fallback list of assemblies shared by the whole process.
    /// </summary>
    public abstract class TypeResolver
    {
        private static ArrayList m_AssembliesInfo = new ArrayList();

        public static void AddAssembliesInfo(params string[] AssembliesInfo)
        {
            // Duplicates are skipped, so repeated registration does not grow the list.
            foreach (string	AssemblyInfo in AssembliesInfo){
                if (m_AssembliesInfo.Contains(AssemblyInfo) == false){
                    m_AssembliesInfo.Add(AssemblyInfo);
                }
            }
        }

        public static Type GetType(string TypeName)
        {
            // Case-insensitive; missing types return null instead of throwing.
            Type ResultType = Type.GetType(TypeName, false, true);
            if (null == ResultType) {
                string Name;
                // Assemblies are tried in registration order and the first match wins; null is
                // returned if none match.
                foreach (string AssemblyInfo in m_AssembliesInfo) {
                    /* AssemblyInfo is a String representing assembly (for example displayname),
                     * so before using must be transformed to AssemblyName, the only appropriate class
                     * is the result of CreateQualifiedName */
                    Name = Assembly.CreateQualifiedName(AssemblyInfo, TypeName);
                    ResultType = Type.GetType(Name, false, true);
                    if (null != ResultType) break;
                }
            }
            
            return ResultType;
        }

        /// <summary>
        /// Uses the converter registered for the type through TypeDescriptor.
        /// </summary>
        public static TypeConverter GetTypeConverter(Type Type)
        {
            return TypeDescriptor.GetConverter(Type);
        }
    }
}
