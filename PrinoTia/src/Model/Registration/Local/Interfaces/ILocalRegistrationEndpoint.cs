/*
 * Reads and writes the whole local registration record as one LocalRegistrationData object.
 */
using PrinoTia.Model.Registration.Local.Models;

namespace PrinoTia.Model.Registration.Local.Interfaces
{
    public interface ILocalRegistrationEndpoint
    {
        LocalRegistrationData Read();
        void Write(LocalRegistrationData data);
    }
}
