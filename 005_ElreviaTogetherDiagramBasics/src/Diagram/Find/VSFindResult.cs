namespace Elrevia.Together.Diagram.Basics.Diagram.Find
{
    // API result code
    public enum VSFindResult
    {
        /// <summary>
        /// Result codes; the older names below reuse the same values, so each pair is the same
        /// value.
        /// </summary>
        VSFR_NotFound = 0, // Not found
        VSFR_Found = 1, // Pattern found
        VSFR_Replaced = 2, // Pattern found and replaced
        VSFR_EndOfDoc = 3, // End of document
        VSFR_EndOfSearch = 4, // End of find operation
        VSFR_FindInFiles = 5, // Find in file system
        VSFR_NoTarget = 6, // No search target
        VSFR_Error = 7, // Unexpected error
        /// <summary>
        /// Set on top of another result, so mask it off before comparing to the plain codes.
        /// </summary>
        VSFR_AndInterrupt = 0x40000000, // Value to OR with function result to indicate that the function was
                                        // interrupted due to background idle processing.

        // Old Together.Studio result codes
        FINDREPLACE_RESULT_Failed = 0,
        FINDREPLACE_RESULT_Found = 1,
        FINDREPLACE_RESULT_Replaced = 2,
        FINDREPLACE_RESULT_EndOfDoc = 3,
        FINDREPLACE_RESULT_EndOfSearch = 4,
        FINDREPLACE_RESULT_FindInFiles = 5,
        FR_NotFound = VSFR_NotFound,
        FR_Found = VSFR_Found,
        FR_UsersEndReached = VSFR_NotFound // what FindManager reads as vsFindPromptRetryNotFound
    }
}
