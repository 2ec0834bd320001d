/*
 * Sends a remote request by Post or Get and asynchronously yields a response of type T.
 */
using System.Threading.Tasks;
using PrinoTia.Model.Registration.Remote.Enums;
using PrinoTia.Model.Registration.Remote.Models;

namespace PrinoTia.Model.Registration.Remote.Interfaces
{
    public interface IRemoteEndpoint<T>
    {
        Task<T> Request(RemoteEndpointRequest request, RemoteRequestType remoteRequestType);
    }
}
