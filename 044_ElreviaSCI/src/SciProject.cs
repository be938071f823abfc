using System;

namespace Elrevia.SCI
{
    // definition of target of build
    public enum SciProjectKind
    {
        /// <summary>
        /// defines project that will be compiled into executable or stand-alone dll
        /// </summary>
        Project = 0,
        /// <summary>
        /// defines project that will be compiled into library, has dependencies
        /// </summary>
        Library = 1,
        MEMBER = Project,
        SOURCE_PROJECT = Project,
        ProjectElement = 2,
        SciProjectMutable = Project,
        SciProjectReadOnly = Library,
        LIBRARY = Library, Source = Project,
        Binary = Library,
        DotNet = Library,
        MODEL = 3,
        psI_PROJECT_KIND_VS_SOLUTION = 4,
        INetLibrary = Library,
        SCI_PROJECT = Library, SciProjectKind_Source = Project, SciProjectKind_Library = Library, USED = Library, ExternalImports = Library
    }

    /// <summary>
    /// Project is a main class and root in SCI tree structure.
    ///  It contains dependencies, files, namespaces, classes and members.
    /// </summary>
    public interface SciProject
    {
        /// <summary>
        /// return first occurence of class with qualifiedName. Search in dependencies.
        /// </summary>
        /// <param name="qualifiedName">name to look for</param>
        /// <returns>Sci class</returns>
        SciClass FindClass(string qualifiedName);

        /// <summary>
        /// Find class that is known. Bypass for functionality that is implemented in derived classes.
        /// </summary>
        /// <param name="qualifiedName">name to look for</param>
        /// <returns>Sci class</returns>
        SciClass FindKnownClass(string qualifiedName);

        /// <summary>
        /// return first occurence of class with specified name.
        /// </summary>
        /// <param name="qualifiedName">Qualified class name</param>
        /// <param name="findInDependencies">true - look for class in dependencie, false - look only in this project</param>
        SciClass FindClass(string qualifiedName, bool findInDependencies);

        /// <summary>
        /// Return first occurence of member in project or dependencies.
        /// </summary>
        SciMember FindMember(string qualifiedName);

        /// <summary>
        /// Find namespace, search only in this project.
        /// </summary>
        SciNamespace FindNamespace(string qualifiedName);

        /// <summary>
        /// Find element materialize element. Query interface from element. 
        /// </summary>
        /// <param name="qualifiedName">name of element</param>
        /// <returns>an element</returns>
        SciElement FindElement(string qualifiedName);

        /// <summary>
        /// return known element. For internal use only. To get element, find method should be used.
        /// </summary>
        SciElement FindKnownElement(string qualifiedName);
        /// <summary>
        /// Find file that has this class/type. In project -> File declaration
        /// </summary>
        SciFile FindFile(string qualifiedName);

        /// <summary>
        /// Find file with full project relative path. (Manages file, if not present creates it.)
        /// </summary>
        SciFile GetFile(string qualifiedName);

        // Name of language, which was used to create SCI project
        string Language { get; }

        // Name of project
        string Name { get; }

        // Target type, for which project was configured.
        SciProjectKind Kind { get; }

        // root namespace
        // it is not possible to add element to root namespace directly using project.
        //  To do this, namespace should be taken from rootnamespace and element added to it
        // usefull, e.g., for search
        SciNamespace RootNamespace
        {
            // Only a getter is exposed, so elements reach the root namespace through a namespace
            // taken from it, never through the project itself.
            get;
        }

        ///<S:TestingApiExcludeMethod/>
        /// <summary>
        /// Returns blueprints for a member. That are not part of a SciClass.
        /// </summary>
        SciBlueprint MatchBlueprints(SciMember member);

        // object to create elements.
        // all elements allocated from RawFactory(Create... method)
        // will be destroyed when SciFactory is destroyed
        // code generation provider should be used to create all code
        // RawFactory should be used only to create elements which destruction will be done by provider
        SciFactory GetFactory();

        // method should be used to create instantions of templates
        // non-template generic elements should be generated via getFactory
        SciGenericFactory GetGenericFactory();

        // return target specific stuff
        SciLanguageHelper GetLanguageHelper();

        ///<S:TestingApiExcludeMethod/>
        // project has internal cache
        // project can be created in own thread, all SCI objects will be known to project that has been created them
        //  in exception of project
        void SetSciPolicy(SciPolicy policy);

        ///<S:TestingApiExcludeMethod/>
        /// indicates read-only copy.
        /// All lookups (including qualified) are done in the current config or one of the predefined to it.
        /// No item insertion/remove/update.
        /// Metadata may be loaded up through the time the project is created, without any guarantee.
        ///  It can be partial (based on qualified lookups) or complete (if warranted),
        ///   but may be stale after a certain amount of time.
        bool ReadOnly { get; }

        /// <summary>
        /// Starts loading the full project asynchroneously.
        /// Calling GetFile() before this project gets loaded will return null.
        /// </summary>
        void StartLoading(Action<SciProject> loaded);
    }
}
