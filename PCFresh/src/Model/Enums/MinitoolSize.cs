/*
 * Three size options for a minitool: Medium, Big or Wide.
 */
namespace PCFresh.Model.Enums;

public enum MinitoolSize
{
    Medium,
    Big,
    Wide
}
