/*
 * Declares a callback type that takes a single response string.
 */
namespace RemoteManagement
{
    public delegate void delReturnResponse(string response);
}
