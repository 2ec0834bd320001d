/*
 * Reads mainboard, battery, memory, processor, video controller and sound device information on a
 * background thread started by the constructor, one call after another. Each result is stored
 * through a private setter that calls SetProperty, so the values arrive one by one in the order of
 * the calls; each stays null until its call returns.
 */
using AbCommons.ViewModels;
using MinoDor;
using TelriTec;
using TelriTec.Models.Hardware;
using System.Collections.Generic;
using System.Threading;

namespace PCFresh.ViewModel.ViewModels.Controls.SystemInformationViewModel;

public class HardwareInformationViewModel : BaseViewModel
{
    #region Constructors and destructors

    public HardwareInformationViewModel()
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
        // No call uses another's result, so the order decides only which value appears first.
        Motherboard = _infoController.GetMainboard();
        Battery = _infoController.GetBattery();
        MemorySticks = _infoController.GetMemory();
        Processors = _infoController.GetProcessor();
        Graphics = _infoController.GetVideoController();
        SoundCard = _infoController.GetSoundDevice();
    }

    #endregion

    #region Private Members

    private readonly AbInfoController _infoController;

    private Motherboard? _motherboard;
    private Battery? _battery;
    /// <summary>
    /// Lists for parts that can occur more than once; Motherboard, Battery and SoundCard each hold
    /// a single value.
    /// </summary>
    private List<Memory>? _memorySticks;
    private List<Processor>? _processors;
    private List<GraphicController>? _graphics;
    private SoundCard? _soundCard;

    #endregion

    #region Properties

    public Motherboard? Motherboard
    {
        get => _motherboard;
        private set => SetProperty(ref _motherboard, value);
    }

    public Battery? Battery
    {
        get => _battery;
        private set => SetProperty(ref _battery, value);
    }

    public List<Memory>? MemorySticks
    {
        get => _memorySticks;
        private set => SetProperty(ref _memorySticks, value);
    }

    public List<Processor>? Processors
    {
        get => _processors;
        private set => SetProperty(ref _processors, value);
    }

    public List<GraphicController>? Graphics
    {
        get => _graphics;
        private set => SetProperty(ref _graphics, value);
    }

    public SoundCard? SoundCard
    {
        get => _soundCard;
        private set => SetProperty(ref _soundCard, value);
    }

    #endregion
}
