/*
 * Records one program build's local registration: its ProgramInformation, whether it is activated,
 * and when it first launched. The public constructor starts unactivated and leaves
 * FirstLaunchDateTime at its default, which LocalRegistrationService.AddProgramRegistration later
 * replaces with the current UTC time. Equality and hashing use ProgramInformation and IsActivated
 * only.
 */
using System;
using Newtonsoft.Json;
using AbCommons.Models;


namespace PrinoTia.Model.Models
{
    public class ProgramRegistration
    {
        #region ===== Properties =====
        [JsonProperty]
        public ProgramInformation ProgramInformation { get; private set; }
        
        [JsonProperty]
        public bool IsActivated { get; set; }

        [JsonProperty]
        public DateTime FirstLaunchDateTime { get; set; }
        
        #endregion ===== !Properties =====



        #region ===== Constructors =====
        public ProgramRegistration(AppInformation appInformation)
        {
            this.ProgramInformation = new ProgramInformation(appInformation);
            IsActivated = false;
        }


        /// <summary>
        /// Constructor for Serialisation. Do not use manually!
        /// </summary>
        [JsonConstructor]
        private ProgramRegistration()
        {
        }
        #endregion ===== !Constructor =====



        #region ===== Methods =====
        public override bool Equals(object obj)
        {
            if (!(obj is ProgramRegistration objProgramRegistration))
                return false;
            var isActivatedEqual = false;
            var isProgramInformationEqual = false;
            
            // If both sides have ProgramInformation, they are compared with
            // ProgramInformation.Equals; if only one is missing, they are unequal; if both are
            // missing, they are equal.
            if (objProgramRegistration.ProgramInformation != null && this.ProgramInformation != null)
            {
                isProgramInformationEqual = Equals(objProgramRegistration.ProgramInformation, this.ProgramInformation);
            }
            else
            {
                if (objProgramRegistration.ProgramInformation == null)
                    isProgramInformationEqual = false;

                if(this.ProgramInformation == null)
                    isProgramInformationEqual = false;

                if (this.ProgramInformation == null && objProgramRegistration.ProgramInformation == null)
                    isProgramInformationEqual = true;
            }

            // FirstLaunchDateTime is not compared, so registrations that differ only in launch
            // time are equal.
            isActivatedEqual = objProgramRegistration.IsActivated == IsActivated;


            return isProgramInformationEqual && isActivatedEqual;
        }


        public override int GetHashCode()
        {
            var prime = 7;
            var result = 13;

            // A null ProgramInformation adds nothing, so the hash then depends on IsActivated
            // alone.
            if (ProgramInformation != null)
                result = result * prime + ProgramInformation.GetHashCode();

            result = result * prime + IsActivated.GetHashCode();

            return result;
        }
        #endregion ===== !Methods =====
    }
}
