/*
 * Exposes one static, publicly mutable list of setting names, shared by every caller.
 */
using PerformanceManager.Enums;

using System.Collections.Generic;

namespace PerformanceManager.Models;

public static class ValueProvider
{
    public static List<string> InverseLogic = ["NtfsDisableLastAccessUpdate", "NoResolveTrack", "NoResolveSearch", "NtfsDisable8dot3NameCreation", "NoNetCrawling", "LinkResolveIgnoreLinkInfo", "AlwaysUnloadDLL"];
}
