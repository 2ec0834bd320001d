/*
 * Shows a dialog where the user enters a serial number for a named application and checks it
 * online. Activation lowercases the text box content and passes it, with the application name and
 * mail address given at construction, to CheckRegistration. That method reports failures in a
 * status text block and closes the window with DialogResult true only when the online check
 * succeeds. Abort closes it with DialogResult false, and the window sizes itself to its main grid
 * once loaded.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using AbCommons.Extensions;
using AbLog.Commons.Interfaces;
using Newtonsoft.Json;
using AbCommons.Helper;
using MinoDor.Model.LanvenexRegistration;

namespace MinoDor.View.Controls.LanveNexRegistration
{
    public partial class LanvenexRegistrationWindow : Window
    {
        private readonly string _appName;
        private readonly string _userMailAddress;
        private readonly IAbLog _logger;

        /// <summary>
        /// Only the application name is validated, and that happens before InitializeComponent. The
        /// mail address is stored as given, and a null logger is tolerated because every log call
        /// uses the null-conditional operator.
        /// </summary>
        public LanvenexRegistrationWindow(string applicationName, string mailAddress, IAbLog logger)
        {
            if (string.IsNullOrEmpty(applicationName)) throw new ArgumentNullException(nameof(applicationName));
            InitializeComponent();            
            _appName = applicationName;
            _userMailAddress = mailAddress;
            _logger = logger;
        }

        private void BtnActivate_Click(object sender, RoutedEventArgs e)
        {
            // The check is not awaited. The continuation runs only when the task faults, and it
            // rethrows the first inner exception unwrapped from the AggregateException.
            CheckRegistration(_appName, TextBoxSerialNumber.Text.ToLowerInvariant(), _userMailAddress)
                .ContinueWith(task =>
                {
                    if (task.IsFaulted && task.Exception != null)
                    {
                        var exceptions = AggregateExceptionHelper.GetInnerExceptions(task.Exception);
                        throw exceptions.First();
                    }
                }
                , TaskContinuationOptions.OnlyOnFaulted);
        }

        private async Task CheckRegistration(string appName, string serial, string email)
        {
            if (string.IsNullOrEmpty(appName)) throw new ArgumentNullException(nameof(appName));

            // An empty serial never reaches the online check; the user is prompted to enter a code
            // instead.
            if (string.IsNullOrEmpty(serial))
            {
                TextBlockStatus.Text = Application.Current.TryFindResource("MinoDor.LanvenexRegistration.EnterCode") as string;
            }
            else
            {
                try
                {
                    if (await MinoDor.Model.LanvenexRegistration.LanvenexRegistration.SerialOnlineCheck(appName, serial, email))
                    {
                        DialogResult = true;
                        Close();
                    }
                    else
                    {
                        TextBlockStatus.Text = Application.Current.TryFindResource("MinoDor.LanvenexRegistration.InvalidCode") as string;
                        // Logs the text box content read again, lowercased like the serial that
                        // was checked.
                        _logger?.Error("Invalid LanvenexRegistration Code = " + TextBoxSerialNumber.Text.ToLowerInvariant());
                    }
                }
                catch (ArgumentNullException ex)
                {
                    // An ArgumentNullException whose ParamName is "appName" propagates and faults
                    // the task; any other one is shown to the user as a prompt to enter a code.
                    if (ex.ParamName == nameof(appName)) throw;
                    TextBlockStatus.Text = Application.Current.TryFindResource("MinoDor.LanvenexRegistration.EnterCode") as string;
                }
                catch (System.Net.WebException ex)
                {
                    // Network failures and unreadable JSON responses are both logged and shown as
                    // the same connection error.
                    _logger?.Error(ex);
                    TextBlockStatus.Text = Application.Current.TryFindResource("MinoDor.LanvenexRegistration.ConnectionError") as string;
                }
                catch (JsonReaderException ex)
                {
                    _logger?.Error(ex);
                    TextBlockStatus.Text = Application.Current.TryFindResource("MinoDor.LanvenexRegistration.ConnectionError") as string;
                }
            }
        }


        private void BtnAbort_OnClick(object sender, RoutedEventArgs e)
        {
            DialogResult = false;
            Close();
        }

        private void MainGrid_OnLoaded(object sender, RoutedEventArgs e)
        {
            WindowHelper.ResizeToContent(this, MainGrid);
        }
    }
}
