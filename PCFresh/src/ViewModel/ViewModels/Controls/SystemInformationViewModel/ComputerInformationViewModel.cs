/*
 * Collects system, BIOS, operating system, virtual memory and codec information on a background
 * thread for display. The four single values are set through SetProperty from that thread, while
 * each codec is queued to the dispatcher captured in the constructor, so the observable
 * collections change only on that dispatcher's thread. Codecs whose group is neither Audio nor
 * Video are dropped.
 */
using System.Collections.ObjectModel;
using System.Threading;
using System.Windows.Threading;
using AbCommons.ViewModels;
using MinoDor;
using TelriTec;
using TelriTec.Models.Software;

namespace PCFresh.ViewModel.ViewModels.Controls.SystemInformationViewModel;

public class ComputerInformationViewModel : BaseViewModel
{
    private readonly AbInfoController _infoController;
    private readonly Dispatcher _dispatcher;

    public ComputerInformationViewModel()
    {
        _infoController = new AbInfoController(AbstractApplication.Language, AbstractApplication.Log);
        // Both collections exist before the thread starts, so RequestSysteminformation never sees
        // them null.
        VideoCodecs = new();
        AudioCodecs = new();
        // CurrentDispatcher belongs to the thread running the constructor, so codec additions run
        // on whichever thread builds this object.
        _dispatcher = Dispatcher.CurrentDispatcher;

        Thread getInfosThread = new(RequestSysteminformation);
        getInfosThread.Start();
    }

    #region Private Methods

    private void RequestSysteminformation()
    {
        ComputerSystem = _infoController.GetSystemInformation();
        Bios = _infoController.GetBios();
        Os = _infoController.GetOperatingSystem();
        VirtualMemory = _infoController.GetVirtualMemory();

        // BeginInvoke queues without waiting, so codecs may still be arriving after this method
        // returns.
        foreach (Codec codec in _infoController.GetCodecs())
        {
            // The group is compared exactly and case sensitively, so e.g. "audio" matches neither
            // branch.
            if (codec.CodecGroup.Equals("Audio"))
            {
                _dispatcher.BeginInvoke(() =>
                {
                    AudioCodecs.Add(codec);
                });
            }
            else if (codec.CodecGroup.Equals("Video"))
            {
                _dispatcher.BeginInvoke(() =>
                {
                    VideoCodecs.Add(codec);
                });
            }
        }
    }

    #endregion Private Methods

    #region Properties

        private ComputerSystem? _computerSystem;
        private Bios? _bios;
        private OpSystem? _os;
        private VirtualMemory? _virtualMemory;

        public ComputerSystem? ComputerSystem
        {
            get => _computerSystem;
            private set => SetProperty(ref _computerSystem, value);
        }

        public Bios? Bios
        {
            get => _bios;
            private set => SetProperty(ref _bios, value);
        }

        public OpSystem? Os
        {
            get => _os;
            private set => SetProperty(ref _os, value);
        }

        public VirtualMemory? VirtualMemory
        {
            get => _virtualMemory;
            private set => SetProperty(ref _virtualMemory, value);
        }

        public ObservableCollection<Codec> AudioCodecs { get; }
        public ObservableCollection<Codec> VideoCodecs { get; }

        #endregion Properties
}
