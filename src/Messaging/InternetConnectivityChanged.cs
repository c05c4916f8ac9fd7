/*
 * Declares an empty class with no members, so instances carry no data.
 */
namespace NExtensions.Messaging
{
    public class InternetConnectivityChanged
    {
    }
}
