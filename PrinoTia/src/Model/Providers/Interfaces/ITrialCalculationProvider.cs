/*
 * Trial day calculations based on a program registration's first launch, with a trial length of 30
 * days by default.
 */
using PrinoTia.Model.Models;

namespace PrinoTia.Model.Providers.Interfaces
{
    public interface ITrialCalculationProvider
    {
        int GetDaysUntilTrialExpires(ProgramRegistration programRegistration, int days = 30);
        int GetDaysSinceInstallation(ProgramRegistration programRegistration);
        bool HasProgramExpired(ProgramRegistration programRegistration, int days = 30);

    }
}
