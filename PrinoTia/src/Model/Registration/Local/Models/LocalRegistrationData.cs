/*
 * Holds everything stored locally as one record: the user, the license entries and the program
 * registrations, with both lists starting empty. Add keeps one registration per app identity by
 * replacing entries with an older or equal version. Equals and GetHashCode look only at the user
 * and the program registrations, not at the license entries.
 */
using PrinoTia.Helper;
using PrinoTia.Model.Models;
using System.Collections.Generic;
using System.Linq;

namespace PrinoTia.Model.Registration.Local.Models
{
    public class LocalRegistrationData
    {
        #region ===== Properties =====
        public User User { get; set; }
        public List<LicenseInformation> LicenseInformationList { get; set; }
        public List<ProgramRegistration> ProgramRegistrations { get; set; }
        #endregion ===== !Properties =====

      

        #region ===== Constructors =====
        public LocalRegistrationData()
        {
            ProgramRegistrations = new List<ProgramRegistration>();
            LicenseInformationList = new List<LicenseInformation>();
        }        //Wichtig für die JSON-Serialisation, da sie sonst keine der beiden Objekte erstellen kann, wenn der Konstruktor fehlt/privat ist

        #endregion ===== !Constructors =====



        #region ===== Methods =====
        /// <summary>
        /// Looks for entries with the same AppId and AppName, and replaces each one whose version
        /// is not above the new one. With 1.0 stored, adding 2.0 replaces it; with 3.0 stored,
        /// adding 2.0 appends a second entry. Either way the added registration ends with
        /// IsActivated false. The loop does not stop at the first match, so several matching
        /// entries all become the same instance.
        /// </summary>
        public void Add(ProgramRegistration registration)
        {
            Guard.ThrowIfNull(registration, nameof(registration));

            var added = false;
            //if it already exists, and the AppName IS the same, but the version is newer, overwrite it!
            for (var i = 0; i < ProgramRegistrations.Count; i++)
            {
                if (ProgramRegistrations[i].ProgramInformation.AppId == registration.ProgramInformation.AppId &&
                    string.Equals(ProgramRegistrations[i].ProgramInformation.AppName, registration.ProgramInformation.AppName))
                {
                    if (ProgramRegistrations[i].ProgramInformation.Version <= registration.ProgramInformation.Version)
                    {
                        ProgramRegistrations[i] = registration;

                        //demo nicht erneut starten 
                        ProgramRegistrations[i].IsActivated = false;
                        
                        added = true;
                    }
                }
            }

            if (!added)
            {
                registration.IsActivated = false;
                ProgramRegistrations.Add(registration);
            }
        }



        public override bool Equals(object obj)
        {
            if (!(obj is LocalRegistrationData data))
                return false;


            bool areProgramRegistrationsEqual;
            if (ProgramRegistrations != null && data.ProgramRegistrations != null)
            {
                // Requires equal counts and each entry here to be contained in the other list,
                // using ProgramRegistration.Equals; two null lists also count as equal.
                areProgramRegistrationsEqual = ProgramRegistrations.Count == data.ProgramRegistrations.Count && ProgramRegistrations.All(k => data.ProgramRegistrations.Contains(k));
            }
            else
            {
                areProgramRegistrationsEqual = ProgramRegistrations == null && data.ProgramRegistrations == null;
            }

            var isUserEqual = Equals(User, data.User);

            return areProgramRegistrationsEqual && isUserEqual;
        }


        public override int GetHashCode()
        {
            var prime = 7;
            var result = 13;

            if (User != null)
                result = result * prime + User.GetHashCode();

            // Uses the list object's own hash, not a hash of its items.
            if (ProgramRegistrations != null && ProgramRegistrations.Count > 0)
                result = result * prime + ProgramRegistrations.GetHashCode();

            return result;
        }
        #endregion ===== !Methods =====
    }
}
