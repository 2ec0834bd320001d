/*
 * Checks whether an unlock key fits a given name, returning true or false.
 */
namespace PrinoTia.Model.Providers.Interfaces
{
    public interface IUnlockKeyValidationProvider
    {
        bool ValidateUnlockKey(string name, string key);
    }
}
