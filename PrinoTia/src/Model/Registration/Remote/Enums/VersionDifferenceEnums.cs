/*
 * How two versions differ: not at all, in the major part, or in the minor part.
 */
namespace PrinoTia.Model.Registration.Remote.Enums
{
    public enum VersionDifferenceEnums
    {
        None,
        DifferentMajorVersion,
        DifferentMinorVersion
    }
}
