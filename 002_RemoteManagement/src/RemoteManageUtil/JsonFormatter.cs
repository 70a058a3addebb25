/*
 * Declares the JsonFormatter class, which has no members or behaviour.
 */
namespace RemoteManagement.RemoteManageUtil
{
    class JsonFormatter
    {
    }
}
