/*
 * HRESULT codes compared against property page return values and against the error codes of thrown
 * COM exceptions.
 */
namespace torneTec.Common.PropertyFrame.Com
{
    internal static class HResult
    {
        // Return codes
        internal const int S_OK = 0x00000000;
        internal const int S_FALSE = 0x00000001;
        internal const int E_NOTIMPL = unchecked((int)0x80004001);
        internal const int E_NOINTERFACE = unchecked((int)0x80004002);
    }
}
