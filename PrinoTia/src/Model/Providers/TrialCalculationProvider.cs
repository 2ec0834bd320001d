/*
 * Counts trial days from a registration's first launch, taking the current UTC time from the
 * injected time provider. Whole calendar days are counted, and both the remaining days and the
 * expiry check derive from that same count.
 */
using PrinoTia.Helper;
using PrinoTia.Model.Models;
using PrinoTia.Model.Providers.Interfaces;

namespace PrinoTia.Model.Providers
{
    public class TrialCalculationProvider : ITrialCalculationProvider
    {
        private readonly IRegistrationTimeProvider _registrationTimeProvider;


        public TrialCalculationProvider(IRegistrationTimeProvider registrationTimeProvider)
        {
            Guard.ThrowIfNull(registrationTimeProvider, nameof(registrationTimeProvider));

            this._registrationTimeProvider = registrationTimeProvider;
        }



        /// <summary>
        /// With a 30-day trial and 5 days since first launch, 25 days remain; the result goes
        /// negative once the trial has ended.
        /// </summary>
        public int GetDaysUntilTrialExpires(ProgramRegistration programRegistration, int days = 30)
        {
            var remainingDays = GetDaysSinceInstallation(programRegistration);
            return days - remainingDays;
        }


        public int GetDaysSinceInstallation(ProgramRegistration programRegistration)
        {
            // A missing registration counts as zero days, so the full trial remains.
            if (programRegistration == null)
                return 0;

            var installationDate = programRegistration.FirstLaunchDateTime.ToUniversalTime().Date;
            var currentDate = _registrationTimeProvider.UtcNow().Date;

            var numberOfDays = currentDate - installationDate;

            return numberOfDays.Days;
        }



        public bool HasProgramExpired(ProgramRegistration programRegistration, int days = 30)
        {
            var numberOfDays = GetDaysSinceInstallation(programRegistration);
            var remainingDays = days - numberOfDays;

            // Expired only when the remaining days drop below zero: on day 30 of a 30-day trial
            // the result is still false, and on day 31 it is true.
            return remainingDays < 0;
        }
    }
}
