namespace PrinoTia.ViewModel.Interfaces
{
    public interface IRegistrationWindowViewModel
    {
        /// <summary>
        /// The window was closed.
        /// </summary>
        void Close();
    }
}
