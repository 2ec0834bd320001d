/*
 * Runs a PowerShell command in a hidden powershell.exe child process pinned to the en-US culture
 * and returns its standard output and standard error text. ExecutePowershellCommand builds the
 * start info and judges success, RunProcessAsync collects both streams line by line through
 * events, and WaitForExitAsync turns the process exit into an awaitable task. Results are returned
 * only after the process has exited and both streams have signalled their end.
 */
using AbLog.Commons.Interfaces;
using System;
using System.Diagnostics;
using System.Text;
using System.Threading.Tasks;

namespace TelriTec.Helper
{
    public sealed class PowershellHelper
    {
		/// <summary>
		/// Executes a powershell command.
		/// </summary>
		/// <param name="command">The command.</param>
		/// <param name="log">The log.</param>
		/// <returns>
		/// Returns the output of the powershell command if OK.
		/// </returns>
		public static async Task<(bool success, string output, string error)> ExecutePowershellCommand(string command, IAbLog? log)
        {
            try
            {
                // The command is spliced into the double-quoted -Command argument after a prefix
                // that makes errors stop the script and sets both cultures to en-US, so messages
                // and number formats do not follow the machine's locale. Stream redirection and
                // the extra environment variables need UseShellExecute set to false.
                var psi = new ProcessStartInfo
                {
                    FileName = "powershell.exe",

                    Arguments = 
                    "-NoProfile -ExecutionPolicy Bypass -Command " +
                    "\"$ErrorActionPreference='Stop'; " +
                    "[System.Threading.Thread]::CurrentThread.CurrentCulture = [System.Globalization.CultureInfo]::GetCultureInfo('en-US'); " +
                    "[System.Threading.Thread]::CurrentThread.CurrentUICulture = [System.Globalization.CultureInfo]::GetCultureInfo('en-US'); " +
                    command + "\"",

                    RedirectStandardOutput = true,
                    RedirectStandardError = true,
                    StandardOutputEncoding = Encoding.UTF8,
                    StandardErrorEncoding = Encoding.UTF8,
                    UseShellExecute = false,
                    CreateNoWindow = true,

                    EnvironmentVariables =
                    {
                        ["LANG"] = "en-US",
                        ["LC_ALL"] = "en-US",
                        ["PreferredUILanguages"] = "en-US"
                    }
                };

                var (output, error) = await RunProcessAsync(psi);

				// Success means only that nothing reached standard error; the exit code is not
				// read. Trimming with an empty set removes trailing whitespace, including the
				// final line break that AppendLine adds.
				return (string.IsNullOrEmpty(error), output.TrimEnd([]), error.TrimEnd([]));
            }
            catch (Exception ex)
            {
				log?.Error("PowerShell command '" + command + "' could not be executed", ex);
				// Any exception, such as powershell.exe failing to start, becomes a failed result
				// with empty output and the exception message as the error text.
				return (false, string.Empty, ex.Message);
            }
        }

        public static async Task<(string output, string error)> RunProcessAsync(ProcessStartInfo psi)
        {
            var outputBuilder = new StringBuilder();
            var errorBuilder = new StringBuilder();

            using var process = new Process
            {
                StartInfo = psi
            };

            process.EnableRaisingEvents = true;

            // Each source completes when its stream raises a line with null Data, which marks the
            // end of that stream.
            var outputTcs = new TaskCompletionSource<object>();
            var errorTcs = new TaskCompletionSource<object>();

            process.OutputDataReceived += (s, e) =>
            {
                if (e.Data is null)
                {
                    outputTcs.TrySetResult(null!);
                    return;
                }
                outputBuilder.AppendLine(e.Data);
            };

            process.ErrorDataReceived += (s, e) =>
            {
                if (e.Data is null)
                {
                    errorTcs.TrySetResult(null!);
                    return;
                }
                errorBuilder.AppendLine(e.Data);
            };

            process.Start();
            process.BeginOutputReadLine();
            process.BeginErrorReadLine();

            // Exit can be signalled before the last buffered lines are raised, so the
            // end-of-stream sources are awaited as well.
            await WaitForExitAsync(process);

            // Wichtig: sicherstellen, dass alle Output-Events fertig sind
            await Task.WhenAll(outputTcs.Task, errorTcs.Task);

            return (
                outputBuilder.ToString(),
                errorBuilder.ToString()
            );
        }

        public static Task WaitForExitAsync(Process process)
        {
            var tcs = new TaskCompletionSource<object>();

            process.EnableRaisingEvents = true;
            process.Exited += (s, e) => tcs.TrySetResult(null!);

            // Exited is subscribed before HasExited is checked, so a process that has already
            // finished still completes the task; TrySetResult lets both paths run. There is no
            // timeout.
            if (process.HasExited)
                tcs.TrySetResult(null!);

            return tcs.Task;
        }
    }
}
