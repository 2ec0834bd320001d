using System;
using System.Collections.Generic;
using TelriTec.Models;
using TelriTec.Models.Hardware;
using TelriTec.Models.Interfaces;
using TelriTec.Models.Periphery;
using TelriTec.Models.Software;
using AbLanguage.Interface;
using AbLog.Commons.Interfaces;

namespace TelriTec
{
    /// <summary>
    /// provides methods to retrieve Hardware and Software informations
    /// </summary>
    /// <remarks>
    /// Provides GetMethod for Hardware, Software and General information of the current compouter system.
    /// </remarks>
    public class AbInfoController : IHardwareInformation, IPeripheryInformation, ISoftwareInformation
    {
        /// <summary>
        /// The controller owns both managers; they share the same language and log instances.
        /// </summary>
        private readonly InfoManager _infoManager;
        private readonly DriveManager _driveManager;

        /// <summary>
        /// main constructor of TelriTec
        /// </summary>
        /// <param name="language"><c>AbLanguage</c> reference to inject text resources</param>
        /// <param name="log"><c>AbLog</c> gRef to inject log instance to the actual service provider</param>
        public AbInfoController(ILanguage language, IAbLog log)
        {
            // Nothing is read from the system here; each Get call runs a new query.
            _infoManager = new InfoManager(language, log);
            _driveManager = new DriveManager(language, log);
        }

        /// <summary>
        /// this method gets information about the battery of the system
        /// </summary>
        public Battery GetBattery() 
        {
            // Every call below runs a new WMI query; no results are cached between calls.
            return _infoManager.GetBattery();
        }

        /// <summary>
        /// gets information about the computer bios
        /// </summary>
        public Bios GetBios() 
        {
            return _infoManager.GetBios();
        }

        /// <summary>
        /// gets information about the optical drives
        /// </summary>
        public List<CDROM> GetCDROM() 
        {
            return _infoManager.GetCDROM();
        }

        /// <summary>
        /// gets information about all installed codec files
        /// </summary>
        public List<Codec> GetCodecs() 
        {
            return _infoManager.GetCodecs();
        }
        
        /// <summary>
        /// gets information about the disk drives
        /// </summary>
        public List<DiskDrive> GetDiskDrives() 
        {
            return _infoManager.GetDiskDrives();
        }

        /// <summary>
        /// gets information about the attached keyboards
        /// </summary>
        public List<Keyboard> GetKeyboard() 
        {
            return _infoManager.GetKeyboard();
        }

        /// <summary>
        /// gets information about the lgical disks
        /// </summary>
        public List<LogicalDisk> GetLogicalDisks()
        {
            return _infoManager.GetLogicalDisks();
        }

        /// <summary>
        /// gets information about the mainboard
        /// </summary>
        public Motherboard GetMainboard() 
        {
            return _infoManager.GetMainboard();
        }

        /// <summary>
        /// gets information about the memory modules
        /// </summary>
        public List<Memory> GetMemory() 
        {
            return _infoManager.GetMemory();
        }

        /// <summary>
        /// gets information about the monitor devices
        /// </summary>
        public List<Monitor> GetMonitor()
        {
            return _infoManager.GetMonitor();
        }

        /// <summary>
        /// gets operatingsystem specified informations
        /// </summary>
        public OpSystem GetOperatingSystem()
        {
            return _infoManager.GetOperatingSystem();
        }

        /// <summary>
        /// gets information about the partitions
        /// </summary>
        public List<DiskPartition> GetPartitions() 
        {
            return _infoManager.GetPartitions();
        }

        /// <summary>
        /// gets information about the mouse devices
        /// </summary>
        public List<PointingDevice> GetPointingDevice()
        {
            return _infoManager.GetPointingDevice();
        }

        /// <summary>
        /// gets information about the printers
        /// </summary>
        public List<Printer> GetPrinter() 
        {
            return _infoManager.GetPrinter();
        }

        /// <summary>
        /// get information about the processor
        /// </summary>
        public List<Processor> GetProcessor()
        {
            return _infoManager.GetProcessor();
        }

        /// <summary>
        /// get information about sound devices
        /// </summary>
        public SoundCard GetSoundDevice() 
        {
            return _infoManager.GetSoundDevice();
        }

        /// <summary>
        /// gets informtions about the system
        /// </summary>
        public ComputerSystem GetSystemInformation()
        {
            return _infoManager.GetSystemInformation();
        }

        /// <summary>
        /// gets information about the video controllers
        /// </summary>
        public List<GraphicController> GetVideoController()
        {
            return _infoManager.GetVideoController();
        }

        /// <summary>
        /// get information about the virtual memory of the system.
        /// </summary>
        public VirtualMemory GetVirtualMemory()
        {
            return _infoManager.GetVirtualMemory();
        }


        /// <summary>
        /// gets all logicalDisks that resolves from a harddrive
        /// </summary>
        /// <param name="drive">drive tha collects all logical disks</param>
        /// <returns>all logical disks to the given drive</returns>
        public List<LogicalDisk> GetLogicalDisks(DiskDrive drive)
        {
            // Goes from the drive to its partitions, then to the logical disks on each partition,
            // and returns them in that order.
            return _driveManager.GetLogicalDisksFromDiskDrive(drive);
        }

        /// <summary>
        /// gets the harddrive of a given logical disk
        /// </summary>
        /// <param name="lDisk">disk thats harddrive is being collected</param>
        /// <returns>harddrive of a given <c>LogicalDisk</c></returns>
        public DiskDrive GetDiskDrive(LogicalDisk lDisk)
        {
            // Returns the drive of the last partition found, with the DeviceId that GetDiskDrives
            // also reports. A logical disk without a partition gets a DiskDrive with empty values.
            return _driveManager.GetHarddiskByLogicalDisk(lDisk);
        }
    }
}
