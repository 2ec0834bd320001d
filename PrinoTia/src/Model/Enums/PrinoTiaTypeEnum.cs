/*
 * Three type values; Default is first and so is the zero value.
 */
namespace PrinoTia.Model.Enums
{
    public enum PrinoTiaTypeEnum
    {
        Default,
        License,
        MelvaLio
    }
}
