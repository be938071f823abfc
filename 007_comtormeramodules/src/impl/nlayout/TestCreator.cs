namespace com.tormera.modules.impl.nlayout
{
    /// <summary> TestCreator interface.
    ///
    /// </summary>

    public interface TestCreator
    {
        /// <summary> Creates test object.
        ///
        /// </summary>

        Test createTest();

    }
}
