/*
 * Four registration states; Registered is first and so is the zero default.
 */
namespace PrinoTia.Model.Registration.Enums
{
    public enum RegistrationStatus
    {
        Registered,
        WaitingForActivation,
        Unregistered,
        Unknown
    }
}
