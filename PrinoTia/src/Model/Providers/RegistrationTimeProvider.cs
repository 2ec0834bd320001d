/*
 * Returns the system clock's local and UTC time for IRegistrationTimeProvider users.
 */
using PrinoTia.Model.Providers.Interfaces;
using System;

namespace PrinoTia.Model.Providers
{
    public class RegistrationTimeProvider : IRegistrationTimeProvider
    {
        public DateTime Now()
        {
            return DateTime.Now;
        }


        public DateTime UtcNow()
        {
            return DateTime.UtcNow;
        }
    }
}
