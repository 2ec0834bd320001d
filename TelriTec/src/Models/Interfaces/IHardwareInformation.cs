using TelriTec.Models.Hardware;
using System.Collections.Generic;

namespace TelriTec.Models.Interfaces
{
    /// <summary>
    /// Hardware queries. Mainboard, sound device and battery come back as one object each.
    /// Processors, memory, video controllers, disk drives and CD-ROM drives come back as lists,
    /// since a system may have several. Nothing here fixes what an implementation returns when no
    /// device is found.
    /// </summary>
    public interface IHardwareInformation
    {
        /// <summary>
        /// Gets the main board.
        /// </summary>
        /// <returns>
        /// The main board.
        /// </returns>
        Motherboard GetMainboard();

        /// <summary>
        /// Gets the processors.
        /// </summary>
        /// <returns>
        /// The processors.
        /// </returns>
        List<Processor> GetProcessor();

        /// <summary>
        /// Gets the memory.
        /// </summary>
        /// <returns>
        /// The memory.
        /// </returns>
        List<Memory> GetMemory();

        /// <summary>
        /// Gets the sound device.
        /// </summary>
        /// <returns>
        /// The sound device.
        /// </returns>
        SoundCard GetSoundDevice();

        /// <summary>
        /// Gets the video controller.
        /// </summary>
        /// <returns>
        /// The video controller.
        /// </returns>
        List<GraphicController> GetVideoController();

        /// <summary>
        /// Gets the disk drives.
        /// </summary>
        /// <returns>
        /// The disk drives.
        /// </returns>
        List<DiskDrive> GetDiskDrives();

        /// <summary>
        /// Gets the installed battery.
        /// </summary>
        /// <returns>
        /// The installed battery.
        /// </returns>
        Battery GetBattery();

        /// <summary>
        /// Gets the cdrom drives.
        /// </summary>
        /// <returns>
        /// The cdrom drives.
        /// </returns>
        List<CDROM> GetCDROM();
    }
}
