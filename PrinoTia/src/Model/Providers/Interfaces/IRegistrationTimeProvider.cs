/*
 * Supplies the current local and UTC time for registration logic.
 */
using System;

namespace PrinoTia.Model.Providers.Interfaces
{
    public interface IRegistrationTimeProvider
    {
        DateTime Now();
        DateTime UtcNow();
    }
}
