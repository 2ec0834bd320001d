/*
 * Reads disk drives, partitions and logical disks on a background thread started by the
 * constructor and exposes them as nullable lists set through SetProperty. Each stays null until
 * its call returns, and they are filled in order: drives, partitions, logical disks.
 */
using AbCommons.ViewModels;
using MinoDor;
using TelriTec;
using TelriTec.Models.Hardware;
using TelriTec.Models.Software;
using System.Collections.Generic;
using System.Threading;

namespace PCFresh.ViewModel.ViewModels.Controls.SystemInformationViewModel;

public class HardDiskInformationViewModel : BaseViewModel
{
    #region Constructors and destructors

    public HardDiskInformationViewModel()
    {
        // Set before the thread starts, since RequestSysteminformation uses it at once.
        _infoController = new AbInfoController(AbstractApplication.Language, AbstractApplication.Log);

        Thread getInfosThread = new(RequestSysteminformation);
        getInfosThread.Start();
    }

    #endregion

    #region Private Methods

    private void RequestSysteminformation()
    {
        // Each list is replaced whole through its private setter; none of the three calls depends
        // on another's result.
        Drives = _infoController.GetDiskDrives();
        Partitions = _infoController.GetPartitions();
        LogicalDisks = _infoController.GetLogicalDisks();
    }

    #endregion

    #region Private Members

    private readonly AbInfoController _infoController;

        private List<DiskDrive>? _drives;
        private List<DiskPartition>? _partitions;
        private List<LogicalDisk>? _logicalDisks;

        #endregion

    #region Properties

        public List<DiskDrive>? Drives
        {
            get => _drives;
            private set => SetProperty(ref _drives, value);
        }

        public List<DiskPartition>? Partitions
        {
            get => _partitions;
            private set => SetProperty(ref _partitions, value);
        }

        public List<LogicalDisk>? LogicalDisks
        {
            get => _logicalDisks;
            private set => SetProperty(ref _logicalDisks, value);
        }

        #endregion
}
