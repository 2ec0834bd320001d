/*
 * Lists the categories, from Service to SystemInformation, used to classify entries.
 */
namespace PCFresh.Model.Enums;

public enum CategoryType
{
    Service,
    Autorun,
    PowerNow, 
    Performance,
    Adjustment,
    Minitools,
    SystemInformation
}
