/*
 * Reads and switches the Windows Recall optional feature by running DISM through a PowerShell
 * helper, and reports the state through the change-notifying IsEnabled and IsInProgress
 * properties. The constructor starts the status read and keeps its task in StatusRead, so callers
 * can await it before trusting IsEnabled. ChangeAsync sends a bool to the enable or disable path,
 * and IsInProgress drops requests that overlap. Only the System category with the WindowsRecall
 * indicator does anything; every other pairing returns at once.
 */
using AbCommons.ViewModels;

using AbLanguage.Interface;

using AbLog.Commons.Interfaces;

using DorraVik.Helper;

using PerformanceManager.Enums;
using PerformanceManager.Interfaces;

using System;
using System.Linq;
using System.Threading.Tasks;

namespace PerformanceManager.Models;

public sealed class PowershellEntry : BaseViewModel, IPerformanceEntry
{
    private readonly ILanguage _language;
    private readonly IAbLog _log;
    private bool _isEnabled;
    private bool _isInProgress;

    public PerformanceCategory Category { get; }

    public string Description { get; }
    public string Name { get; }

    public PerformanceIndicator Indicator { get; set; }

    public bool IsEnabled
    {
        get => _isEnabled;
        set => SetProperty(ref _isEnabled, value);
    }

    public bool IsInProgress
    {
        get => _isInProgress;
        set => SetProperty(ref _isInProgress, value);
    }

    public PowershellEntry(PerformanceCategory category, PerformanceIndicator indicator, string name, ILanguage language, IAbLog log, string description = "default")
    {
        _log = log;
        _language = language;

        Category = category;

        Indicator = indicator;

        Name = name;

        Description = description;

        // IsEnabled stays false until the status is read; StatusRead tells when it is.
        StatusRead = GetCurrentStatus();
    }

    public Task StatusRead { get; }

    public async Task GetCurrentStatus()
    {
        // For any other pairing the task completes at once and IsEnabled stays false.
        if ((Category == PerformanceCategory.System) && (Indicator == PerformanceIndicator.WindowsRecall))
        {
            await GetCurrentWindowsRecallStatus();
        }
    }

    private async Task GetCurrentWindowsRecallStatus()
    {
        // The pipeline keeps DISM's "State" line and prints the text after its first colon, so a
        // result such as "Enabled" compares true after trimming and lowercasing.
        var psCommand = $"DISM /Online /Get-FeatureInfo /FeatureName:\"Recall\" /English | Select-String \"State\" | ForEach-Object {{ $_.ToString().Split(':')[1].Trim() }}";

        var (success, result, error) = await psCommand.ExecutePowershellCommand(_log);

        if (success) 
        {
            IsEnabled = result.Trim().ToLower().Equals("enabled");
        }
        else 
        {
            _log?.Error("Could not get DISM feature info for Recall", new Exception(error));
            IsEnabled = false;
        }
    }

    public async void Change(object value)
    {
        // Fire-and-forget wrapper; callers that need completion or errors should await
        // ChangeAsync.
        await ChangeAsync(value);
    }

    public async Task ChangeAsync(object value)
    {
        if ((Category == PerformanceCategory.System) && (Indicator == PerformanceIndicator.WindowsRecall))
        {
            await ChangeWindowsRecall(value);
        }       
    }

    public async Task ChangeWindowsRecall(object value)
    {
        // A request that arrives while another is running is dropped, not queued.
        if (IsInProgress)
        {
            return;
        }

        IsInProgress = true;

        // A non-bool value does nothing but set and clear IsInProgress.
        if (value is bool enable)
        {
            if (enable)
            {
                await EnableWindowsRecall();
            }
            else
            {
                await DisableWindowsRecall();
            }
        }

        IsInProgress = false;
    }

    public async Task EnableWindowsRecall()
    {
        var psCommand = $"DISM /Online /Enable-Feature /FeatureName:\"Recall\"  /English";

        var (success, result, error) = await psCommand.ExecutePowershellCommand(_log);

        if (success)
        {
            // IsEnabled becomes true only when the DISM output contains "successfully"; a failed
            // command leaves IsEnabled unchanged.
            IsEnabled = result.Trim().ToLower().Contains("successfully");
        }
        else
        {
            _log?.Error("Could not enable DISM feature Recall", new Exception(error));
        }
    }

    public async Task DisableWindowsRecall()
    {
        var psCommand = $"DISM /Online /Disable-Feature /FeatureName:\"Recall\"  /English";

        var (success, result, error) = await psCommand.ExecutePowershellCommand(_log);

        if (success)
        {
            // Mirror of enabling: the success text means the feature is now off.
            IsEnabled = !result.Trim().ToLower().Contains("successfully");
        }
        else
        {
            _log?.Error("Could not disable DISM feature Recall", new Exception(error));
        }
    }
}
