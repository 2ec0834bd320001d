using TelriTec.Models.Periphery;
using System.Collections.Generic;

namespace TelriTec.Models.Interfaces
{
    /// <summary>
    /// Peripheral queries. Every member returns a list, because a system may have none or several
    /// printers, monitors, keyboards or pointing devices.
    /// </summary>
    public interface IPeripheryInformation
    {
        /// <summary>
        /// Gets the printers.
        /// </summary>
        /// <returns>
        /// The printers.
        /// </returns>
        List<Printer> GetPrinter();

        /// <summary>
        /// Gets the monitors.
        /// </summary>
        /// <returns>
        /// The monitors.
        /// </returns>
        List<Monitor> GetMonitor();

        /// <summary>
        /// Gets the keyboard.
        /// </summary>
        /// <returns>
        /// The keyboard.
        /// </returns>
        List<Keyboard> GetKeyboard();

        /// <summary>
        /// Gets the pointing device.
        /// </summary>
        /// <returns>
        /// The pointing device.
        /// </returns>
        List<PointingDevice> GetPointingDevice();
    }
}
