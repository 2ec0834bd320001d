/*
 * Identifies each of the six kinds of minitool by name.
 */
namespace PCFresh.Model.Enums;

public enum MinitoolType
{
    Systeminformation,
    MemoryOptimization,
    Assistant,
    OpenWith,
    DiskspaceConsumption,
    ExplorerEditor
}
