/*
 * Drives the PrinoTia registration stack through its static facade and view-model container. A
 * local LicenseServer records each request line, so tests can assert on method and path. Helpers
 * build a LocalRegistrationService on the facade's folder and a RegistrationManager on any host,
 * letting a test change stored data or call the remote flow directly, then read the result back
 * through the facade. Composition happens only once per process, so the server and settings are
 * static and shared by all tests.
 */
using System;
using System.IO;
using System.Globalization;
using System.Linq;
using System.Net;
using System.Threading;
using System.Threading.Tasks;
using AbCommons.Models;
using AbLog.Commons;
using PrinoTia;
using PrinoTia.Model.Enums;
using PrinoTia.Model.Models;
using PrinoTia.Model.Providers;
using PrinoTia.Model.Registration;
using PrinoTia.Model.Registration.Enums;
using PrinoTia.Model.Registration.Local;
using PrinoTia.Model.Registration.Remote;
using PrinoTia.Model.Registration.Remote.Enums;
using PrinoTia.Model.Registration.Remote.Models;
using PrinoTia.ViewModel.Interfaces;
using PrinoTia.ViewModel.Interfaces.Pages;
using Stubs;
using Xunit;

namespace PCFresh.Tests
{
    /// <summary>
    /// PrinoTia as a host calls it: composed once (the facade is static) on a temp folder, with the stand-in
    /// registration and licence server on this machine. Every test starts without a registration file.
    /// </summary>
    public class RegistrationTests
    {
        /// <summary>
        /// Static, so the server started for the first test keeps serving the composed facade in
        /// every later one.
        /// </summary>
        private static readonly LicenseServer Server = new LicenseServer();
        private static readonly string Folder = Path.Combine(TestEnvironment.Root, "prinotia");
        /// <summary>
        /// PromoTag "PCF" is the product tag expected in the activation path and in the stored
        /// licence lookup.
        /// </summary>
        private static readonly AppInformation App = new AppInformation { AppId = 7, AppName = "PCFresh", Version = 1.2, PromoTag = "PCF", CompanyName = "Ab", Title = "PCFresh" };
        private static readonly CultureInfo Culture = new CultureInfo("en-US");
        private static readonly FileLog Log = new FileLog(Path.Combine(TestEnvironment.Root, "prinotia.log"));

        public RegistrationTests()
        {
            TestEnvironment.Init();
            // The constructor runs for every test, but Compose may happen only once. The server is
            // started and its URL published in PRINOTIA_SERVER before the facade is composed on
            // Folder.
            if (!PrinoTiaFacade.IsComposed)
            {
                Server.Start();
                Environment.SetEnvironmentVariable("PRINOTIA_SERVER", Server.Url);
                PrinoTiaFacade.Compose(App, Culture, Log, PrinoTiaTypeEnum.Default, null, Folder);
            }

            // File.Delete does not throw when the file is already absent, so the first test needs
            // no check.
            File.Delete(Path.Combine(Folder, ".programData"));
        }

        /// <summary>
        /// Each call makes a new store on the same folder, so it reads and writes the data the
        /// composed facade uses.
        /// </summary>
        private static LocalRegistrationService NewLocalStore() => new LocalRegistrationService(new LocalRegistrationEndpoint(Folder), new RegistrationTimeProvider());

        /// <summary>
        /// Builds a manager independent of the facade, aimed at the given host, for calls that must
        /// reach one particular server.
        /// </summary>
        private static RegistrationManager NewManager(string host) => new RegistrationManager(
            new RemoteLicenseService(new RemoteLicenseEndpoint(host, "token")), new RemoteRegistrationService(new RemoteRegistrationEndpoint(host, "token")),
            NewLocalStore(), new EmailValidationProvider(Log), new TrialCalculationProvider(new RegistrationTimeProvider()), Log);

        /// <summary>
        /// Polls every 100 ms up to 100 times, about ten seconds. It then asserts once more, so a
        /// condition that never came true fails the test.
        /// </summary>
        private static void WaitFor(Func<bool> condition)
        {
            for (var i = 0; i < 100 && !condition(); i++)
            {
                Thread.Sleep(100);
            }

            Assert.True(condition());
        }

        [Fact]
        public void ComposedFacadeKeepsOneUserWithoutEmail()
        {
            var userId = PrinoTiaFacade.GetUserId();

            Assert.True(Guid.TryParse(userId, out _));
            // A second call returns the same id, and the stored local user holds it too, so the id
            // is created once and persisted.
            Assert.Equal(userId, PrinoTiaFacade.GetUserId());
            Assert.Equal(userId, NewLocalStore().GetLocalUser().AbUserId);
            Assert.True(string.IsNullOrEmpty(PrinoTiaFacade.GetUserEmail()));
        }

        [Fact]
        public void TrialHasThirtyDaysAndIsOverAfterThem()
        {
            var userId = PrinoTiaFacade.GetUserId();
            // A fresh registration file starts the full 30-day trial.
            Assert.Equal(30, PrinoTiaFacade.TrialDaysLeft());

            // a new store whose first call writes keeps what is stored (here the user)
            NewLocalStore().UpdateProgramRegistration(new ProgramRegistration(App) { FirstLaunchDateTime = DateTime.UtcNow.AddDays(-31) });

            // A 30-day trial against a first launch 31 days back gives -1, not 0: the count goes
            // below zero once the trial is over.
            Assert.Equal(-1, PrinoTiaFacade.TrialDaysLeft());
            Assert.Equal(userId, PrinoTiaFacade.GetUserId());
        }

        [Fact]
        public async Task RegistrationWithoutWindowWaitsForAnActivationThatNeverComes()
        {
            var store = NewLocalStore();
            // The email is stored on the local user before starting. Its local part appears in the
            // subscriber lookup the server is expected to receive.
            var user = store.GetLocalUser();
            user.Email = "someone@example.com";
            store.SetLocalUser(user);

            // This runs in the background, so the test polls the server's request log instead of
            // awaiting it.
            PrinoTiaFacade.StartRegistrationWithoutWindow();

            WaitFor(() => Server.Requests.Any(r => r.StartsWith("GET /newslettersubscribers/someone")));
            Assert.Contains("POST /registrations", Server.Requests);
            // A short pause lets the background flow record its state before the status is read.
            Thread.Sleep(300);
            Assert.Equal(RegistrationStatus.WaitingForActivation, await PrinoTiaVMContainer.Get<IRegistrationViewModel>().GetRegistrationStatus(Culture));
            PrinoTiaVMContainer.Get<IRegistrationWindowViewModel>().Close();

            // without a connection the activation mail is not taken as sent
            var closed = new LicenseServer();
            closed.Start();
            closed.Stop();
            // RegisterProgramOnline reports Unregistered instead of throwing when the host refuses
            // connections. A server started and then stopped leaves a URL with nothing listening.
            Assert.Equal(RegistrationStatus.Unregistered, await NewManager(closed.Url).RegisterProgramOnline(App, Culture, CancellationToken.None));
        }

        [Fact]
        public async Task RefusedLicenceLeavesTheLicenceDays()
        {
            var manager = NewManager(Server.Url);
            var days = PrinoTiaFacade.GetDaysUntilLicenseExpires();

            var response = await manager.ActivateLicense("BABC-12345678", App);

            Assert.Equal(LicenseStatus.NotAcceptable, response.LicenseStatus);
            // The activation path is built from the promo tag, the key and the facade's user id.
            Assert.Contains("GET /activate/PCF/BABC-12345678/" + PrinoTiaFacade.GetUserId(), Server.Requests);
            Assert.False(await manager.IsLicenseValid(App));
            // A refused licence stores nothing, so the days until expiry stay as they were.
            Assert.Equal(days, PrinoTiaFacade.GetDaysUntilLicenseExpires());

            // an activated licence without validity is stored without an end
            var store = NewLocalStore();
            // An OK response with no body is parsed, and its remaining run time is handed to the
            // store as it comes.
            store.AddLicenseInformation("PCF", "BABC-1", "id", RemoteLicenseService.ParseLicenseResponse(new RemoteEndpointLicenseResponse(HttpStatusCode.OK, null)).RemainingRunTime);
            Assert.Null(store.GetLicenseInformation("PCF").ValidUntil);
            // With no end date stored, the facade counts 0 days.
            Assert.Equal(0, PrinoTiaFacade.GetDaysUntilLicenseExpires());
        }

        [Fact]
        public async Task UnlockKeyThatDoesNotFitTheNameIsRefused()
        {
            var unlockKey = PrinoTiaVMContainer.Get<IUnlockKeyViewModel>();
            var registration = PrinoTiaVMContainer.Get<IRegistrationViewModel>();
            unlockKey.Name = "Anna";

            unlockKey.UnlockKey = "ZF-3";
            // The key does not fit the name set above. Execute must set ErrorMessage before
            // returning, because it is checked right after without waiting.
            unlockKey.UnlockCommand.Execute(null);
            Assert.NotEmpty(unlockKey.ErrorMessage);
            Assert.NotEqual(RegistrationStatus.Registered, await registration.GetRegistrationStatus(Culture));
            // No fitting key is made here: the unlock check stays in force.
        }

        /// <summary>A container view as the registration windows hold it: it shows the view model it is told of.</summary>
        private class ContainerView
        {
            public object Shown;

            /// <summary>
            /// Ignores the kind of change and keeps only the last view model it was handed.
            /// </summary>
            public void ViewModelChanged(ViewModelEventEnum change, object viewModel) => Shown = viewModel;
        }

        [Fact]
        public void ViewCreatedAgainReceivesTheViewModelChanges()
        {
            var first = new ContainerView();
            var second = new ContainerView();
            PrinoTiaVMContainer.RegisterForChanges<IRegistrationViewModel>(first.ViewModelChanged);
            PrinoTiaVMContainer.RegisterForChanges<IRegistrationViewModel>(second.ViewModelChanged);

            var registration = PrinoTiaVMContainer.Get<IRegistrationViewModel>();
            PrinoTiaVMContainer.Remove<IRegistrationViewModel>();
            PrinoTiaVMContainer.Add(registration);

            // Only the second handler received the re-added view model, and the first was never
            // called. A later RegisterForChanges for the same type therefore takes the place of
            // the earlier one.
            Assert.Same(registration, second.Shown);
            Assert.Null(first.Shown);
        }
    }
}
