namespace Elrevia.Together.Sdr {
    /// <summary>
    /// The sequence diagram round-trip manager held by SdRtAccess; no file calls a member of it.
    /// </summary>
    internal class SdrManager {
    }
}
