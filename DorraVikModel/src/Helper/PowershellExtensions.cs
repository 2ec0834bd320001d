using System.Threading.Tasks;
using AbLog.Commons.Interfaces;
using TelriTec.Helper;

namespace DorraVik.Helper
{
    public static class PowershellExtensions
    {
        /// <summary>
        /// Runs the command in a hidden PowerShell; see <see cref="PowershellHelper.ExecutePowershellCommand"/>.
        /// </summary>
        public static Task<(bool success, string output, string error)> ExecutePowershellCommand(this string command, IAbLog log)
        {
            return PowershellHelper.ExecutePowershellCommand(command, log);
        }
    }
}
