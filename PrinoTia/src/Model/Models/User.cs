/*
 * Holds the registered person's email, first and last name, and an identifier. Each new instance
 * gets a fresh GUID string as AbUserId, and that is the value LocalRegistrationService writes when
 * it creates a user for the first time. Equality compares all four strings exactly, case included.
 */
using System;

namespace PrinoTia.Model.Models
{
    public class User
    {
        #region ===== Properties =====
        public string Email { get; set; }
        public string FirstName { get; set; }
        public string LastName { get; set; }
        public string AbUserId { get; set; }
        #endregion ===== !Properties =====



        #region ===== Constructors =====
        public User()
        {
            AbUserId = Guid.NewGuid().ToString();
        }

        #endregion ===== !Constructors =====



        #region ===== Methods =====
        public override string ToString()
        {
            return "Email: " + Email
                    + " FirstName: " + FirstName
                    + " LastName: " + LastName
                    + " AbUserId: " + AbUserId;
        }


        public override bool Equals(object obj)
        {
            if (!(obj is User objUser))
                return false;

            // The comparison is ordinal, so names differing only in case make two users unequal,
            // while two null values match.
            return string.Equals(Email, objUser.Email) && string.Equals(FirstName, objUser.FirstName)
                && string.Equals(LastName, objUser.LastName) && string.Equals(AbUserId, objUser.AbUserId);
        }


        public override int GetHashCode()
        {
            var prime = 7;
            var result = 13;

            // Blank fields are skipped, so a null email and a whitespace email add the same
            // nothing to the hash.
            if (!string.IsNullOrWhiteSpace(Email))
                result = result * prime + Email.GetHashCode();

            if (!string.IsNullOrWhiteSpace(FirstName))
                result = result * prime + FirstName.GetHashCode();

            if (!string.IsNullOrWhiteSpace(LastName))
                result = result * prime + LastName.GetHashCode();

            if (!string.IsNullOrWhiteSpace(AbUserId))
                result = result * prime + AbUserId.GetHashCode();

            return result;
        }
        #endregion ===== !Methods =====
    }
}
