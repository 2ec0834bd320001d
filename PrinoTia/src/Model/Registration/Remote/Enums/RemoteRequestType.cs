/*
 * HTTP method for a remote request; Post is the default zero value.
 */
namespace PrinoTia.Model.Registration.Remote.Enums
{
    public enum RemoteRequestType
    {
        Post,
        Get
    }
}
