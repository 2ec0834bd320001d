using TelriTec.Models.Software;
using System.Collections.Generic;

namespace TelriTec.Models.Interfaces
{
    /// <summary>
    /// Software and storage queries. BIOS, operating system, computer system and virtual memory
    /// return single objects. Codecs, partitions and logical disks return lists, as there may be
    /// several of each.
    /// </summary>
    public interface ISoftwareInformation
    {
        /// <summary>
        /// Gets the BIOS.
        /// </summary>
        /// <returns>
        /// The BIOS.
        /// </returns>
        Bios GetBios();

        /// <summary>
        /// Gets the operating system.
        /// </summary>
        /// <returns>
        /// The operating system.
        /// </returns>
        OpSystem GetOperatingSystem();

        /// <summary>
        /// Gets the system information.
        /// </summary>
        /// <returns>
        /// The system information.
        /// </returns>
        ComputerSystem GetSystemInformation();

        /// <summary>
        /// Gets the codecs.
        /// </summary>
        /// <returns>
        /// The codecs.
        /// </returns>
        List<Codec> GetCodecs();

        /// <summary>
        /// Gets the partitions.
        /// </summary>
        /// <returns>
        /// The partitions.
        /// </returns>
        List<DiskPartition> GetPartitions();

        /// <summary>
        /// Gets the logical disks.
        /// </summary>
        /// <returns>
        /// The logical disks.
        /// </returns>
        List<LogicalDisk> GetLogicalDisks();

        /// <summary>
        /// Gets the virtual memory.
        /// </summary>
        /// <returns>
        /// The virtual memory.
        /// </returns>
        VirtualMemory GetVirtualMemory();
    }
}
