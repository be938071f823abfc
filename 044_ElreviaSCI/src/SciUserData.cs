namespace Elrevia.SCI
{

    /// <summary>
    /// SciUserData is associative container. It allows to associate
    /// data and object. It is automatically created together with
    /// SciFactory object.
    /// End-users can create own SciUserData. This container can be
    /// used to a advantage in
    /// createSCIElement/createSingleElement. You can create temporary
    /// SciUserData object passed as an argument.
    /// Then after creation this object can be disposed. All the SCI
    /// elements created in this container will be owned by this
    /// container, not by initial SciFactory.
    /// </summary>
    public interface SciUserData
    {
        ///<S:MethodAlias CSharp="getValue" CPlusPlus=""/>
        /// <summary>
        /// [] Operator to associate object with userdata.
        /// </summary>
        /// <param name="key">
        /// - userdata pointer. can be string or int or any other object to be
        /// used as key for this object
        /// </param>
        /// <returns>
        /// Returns reference to object associated with &apos;key&apos; object.
        /// If object does not exist it will be created.
        /// </returns>
        object this[object key] { get; set; }
    }
}
