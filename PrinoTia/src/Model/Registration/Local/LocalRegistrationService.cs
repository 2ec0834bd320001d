/*
 * Keeps the local registration record (the user, program registrations per app version, and stored
 * license entries), which is read and written as one LocalRegistrationData through the endpoint.
 * The last loaded record is cached in a field. Read methods reload it from the endpoint on each
 * call. SetLocalUser, AddProgramRegistration and UpdateProgramRegistration go through
 * CreateRegistrationDataIfNecessary, which reads only when nothing is cached, so they change and
 * write back the cached copy. UpdateRuntimeAndLastOnlineCheck uses the cache without loading it,
 * so a reading call such as GetLicenseInformation must come first.
 */
using System;
using System.Linq;
using PrinoTia.Helper;
using PrinoTia.Model.Registration.Local.Interfaces;
using PrinoTia.Model.Providers.Interfaces;
using PrinoTia.Model.Registration.Local.Models;
using PrinoTia.Model.Models;

namespace PrinoTia.Model.Registration.Local
{
    public class LocalRegistrationService : ILocalRegistrationService
    {
        private LocalRegistrationData _localRegistrationData;
        private readonly ILocalRegistrationEndpoint _localRegistrationEndpoint;
        private readonly IRegistrationTimeProvider _registrationTimeProvider;


        public LocalRegistrationService(ILocalRegistrationEndpoint localRegistrationEndpoint, IRegistrationTimeProvider registrationTimeProvider)
        {
            Guard.ThrowIfNull(localRegistrationEndpoint, nameof(localRegistrationEndpoint));
            Guard.ThrowIfNull(registrationTimeProvider, nameof(registrationTimeProvider));

            this._localRegistrationEndpoint = localRegistrationEndpoint;
            this._registrationTimeProvider = registrationTimeProvider;
        }


        public bool HasLocalUserEmail()
        {
            _localRegistrationData = _localRegistrationEndpoint.Read();

            return _localRegistrationData?.User != null && !string.IsNullOrWhiteSpace(_localRegistrationData.User.Email);
        }


        public string GetLocalUserEmail()
        {
            _localRegistrationData = _localRegistrationEndpoint.Read();
            if (_localRegistrationData == null || _localRegistrationData.User == null)
                return string.Empty;
            return _localRegistrationData.User.Email;
        }


        /// <summary>
        /// Major versions are compared by flooring: a stored 2.3 and a requested 2.9 both floor to
        /// 2 and match, but only entries with IsActivated set count. With no stored record the
        /// answer is false.
        /// </summary>
        public bool IsMajorVersionActivated(int appId, double versionNumber)
        {
            _localRegistrationData = _localRegistrationEndpoint.Read();
            if (_localRegistrationData == null)
                return false;
            
            var result = _localRegistrationData.ProgramRegistrations.Where(
                p => p.ProgramInformation.AppId == appId &&  p.IsActivated && Math.Floor(p.ProgramInformation.Version) == Math.Floor(versionNumber));

            return result.Any();
        }


        /// <summary>
        /// Reloads, then creates the record when nothing is stored; in that case a new User with a
        /// fresh AbUserId is written and returned. If a stored record has no user, the cache is
        /// already set and null is returned.
        /// </summary>
        public User GetLocalUser()
        {
            _localRegistrationData = _localRegistrationEndpoint.Read();
            CreateRegistrationDataIfNecessary();

            return _localRegistrationData.User;
        }


        /// <summary>
        /// Does not reload first: the user is set on the cached record, or on a freshly loaded one
        /// when nothing is cached, and then the whole record is written.
        /// </summary>
        public void SetLocalUser(User user)
        {
            Guard.ThrowIfNull(user, nameof(user));

            CreateRegistrationDataIfNecessary();

            _localRegistrationData.User = user;
            _localRegistrationEndpoint.Write(_localRegistrationData);
        }


        public void AddProgramRegistration(ProgramRegistration registration)
        {
            Guard.ThrowIfNull(registration, nameof(registration));

            CreateRegistrationDataIfNecessary();

            // A default FirstLaunchDateTime, as left by the ProgramRegistration constructor, is
            // stamped with the current UTC time; a preset value is kept.
            if (registration.FirstLaunchDateTime == DateTime.MinValue)
            {
                registration.FirstLaunchDateTime = _registrationTimeProvider.UtcNow();
            }

            // Appends to the list directly, so the replace-older-version logic of
            // LocalRegistrationData.Add is not applied here.
            _localRegistrationData.ProgramRegistrations.Add(registration);
            _localRegistrationEndpoint.Write(_localRegistrationData);
        }


        public ProgramRegistration GetProgramRegistration(int appId, double versionNumber)
        {
            _localRegistrationData = _localRegistrationEndpoint.Read();
            if (_localRegistrationData == null)
                return null;
            
            // Matches by AppId and floored version and takes the highest full version: with 2.1
            // and 2.5 stored, a request for 2.0 returns the 2.5 entry. Returns null when nothing
            // is stored or nothing matches.
            var programRegistrations =
                _localRegistrationData.ProgramRegistrations.Where(
                    p => p.ProgramInformation.AppId == appId && Math.Floor(p.ProgramInformation.Version) == Math.Floor(versionNumber)).OrderByDescending(p => p.ProgramInformation.Version);

            return programRegistrations.FirstOrDefault();
        }




        public void UpdateProgramRegistration(ProgramRegistration registration)
        {
            Guard.ThrowIfNull(registration, nameof(registration));

            CreateRegistrationDataIfNecessary();

            // This match needs the exact version, so 2.1 does not update a stored 2.5, and an
            // unmatched registration is appended. Only FirstLaunchDateTime and IsActivated are
            // copied onto an existing entry.
            var reg =
                _localRegistrationData.ProgramRegistrations.FirstOrDefault(
                    d =>
                    d.ProgramInformation.AppId == registration.ProgramInformation.AppId &&
                    d.ProgramInformation.Version == registration.ProgramInformation.Version);

            if (reg != null)
            {
                reg.FirstLaunchDateTime = registration.FirstLaunchDateTime;
                reg.IsActivated = registration.IsActivated;
            }
            else
            {
                _localRegistrationData.ProgramRegistrations.Add(registration);
            }

            _localRegistrationEndpoint.Write(_localRegistrationData);
        }


        public void AddLicenseInformation(string promoTag, string license, string activation, TimeSpan remainingRunTime)
        {
            Guard.ThrowIfNullOrWhitespace(activation, nameof(activation));
            Guard.ThrowIfNullOrWhitespace(license, nameof(license));
            Guard.ThrowIfNullOrWhitespace(promoTag, nameof(promoTag));


            // Reloads first so the duplicate check sees the stored list. An entry equal to an
            // existing one on all three fields, ignoring case, is not added again, and the
            // existing entry keeps its runtime. The record is written either way.
            _localRegistrationData = _localRegistrationEndpoint.Read();
            CreateRegistrationDataIfNecessary();
            if (!_localRegistrationData.LicenseInformationList.Any(x => x.PromoTag.ToLower().Equals(promoTag.ToLower()) && x.License.ToLower().Equals(license.ToLower()) && x.Activation.ToLower().Equals(activation.ToLower())))
            {
                _localRegistrationData.LicenseInformationList.Add(new LicenseInformation(promoTag, license, activation, remainingRunTime));
            }


            _localRegistrationEndpoint.Write(_localRegistrationData);
        }


        public LicenseInformation GetLicenseInformation(string promoTag)
        {
            _localRegistrationData = _localRegistrationEndpoint.Read();
            if (_localRegistrationData == null)
                return null;
            
            // Takes the first entry whose promo tag matches ignoring case, or null if none
            // matches; the object returned belongs to the cached list.
            var licenseInformations = _localRegistrationData.LicenseInformationList.FirstOrDefault(l => l.PromoTag.ToLower().Equals(promoTag.ToLower()));
            
            return licenseInformations;
        }


        public bool IsLicenseActivated(string promoTag)
        {
            Guard.ThrowIfNullOrWhitespace(promoTag, nameof(promoTag));

            _localRegistrationData = _localRegistrationEndpoint.Read();

            // Returns false when nothing is stored; any stored entry with a matching promo tag
            // counts, whatever its ValidUntil.
            if (_localRegistrationData?.LicenseInformationList == null)
                return false;
            
            var isLicenseActivated = _localRegistrationData.LicenseInformationList.Any(x => x.PromoTag.ToLower().Equals(promoTag.ToLower()));
            
            return isLicenseActivated;
        }





        public void UpdateRuntimeAndLastOnlineCheck(LicenseInformation licenseInformation, TimeSpan timeSpan)
        {
            Guard.ThrowIfNull(licenseInformation, string.Empty);

            // Refreshes LastOnlineCheck and ValidUntil, then removes and re-adds the entry in the
            // cached list. LicenseInformation.Equals ignores those two fields, so Remove finds the
            // entry by promo tag, license and activation, and the entry ends up last in the list.
            licenseInformation.LastOnlineCheck = DateTime.UtcNow;
            licenseInformation.UpdateValidUntil(timeSpan);

            _localRegistrationData.LicenseInformationList.Remove(licenseInformation);
            _localRegistrationData.LicenseInformationList.Add(licenseInformation);

            _localRegistrationEndpoint.Write(_localRegistrationData);
        }


        /// <summary>
        /// Loads only when nothing is cached, so a cached record is reused even if the stored one
        /// has changed. A missing record becomes an empty one, and a missing user is created and
        /// written straight away so its generated AbUserId is kept.
        /// </summary>
        private void CreateRegistrationDataIfNecessary()
        {
            if (_localRegistrationData != null)
                return;

            if (_localRegistrationEndpoint != null)
            {
                _localRegistrationData = _localRegistrationEndpoint.Read() ?? new LocalRegistrationData();
                if (_localRegistrationData.User == null)
                {
                    _localRegistrationData.User = new User();
                    _localRegistrationEndpoint.Write(_localRegistrationData);
                }
            }
            else
            {
                _localRegistrationData = new LocalRegistrationData();
                if (_localRegistrationData.User == null)
                {
                    _localRegistrationData.User = new User();
                }
            }
        }
    }
}
