using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Resources;
using System.Runtime.ExceptionServices;
using System.Threading;
using System.Windows;
using System.Windows.Interop;
using System.Windows.Threading;
using FendeVel.Unity.Common;
using FendeVel.Unity.Common.Events;
using FendeVel.Unity.Common.Services;
using FendeVel.Unity.Common.Views.Message;
using FendeVel.Unity.Common.Views.ViewValue;
using FendeVel.Unity.DotNetCurVer;
using FendeVel.Unity.DotNetBlueFusion;
using FendeVel.Unity.Common.Miscellaneous;
using FendeVel.Unity.Common.Objects;
using FendeVel.Framework.Logging;
using FendeVel.Unity.DataAccess;

using Microsoft.Practices.Composite.Events;
using Microsoft.Practices.EnterpriseLibrary.ExceptionHandling;

namespace FendeVel.ProDesigner
{
    /// <summary>
    /// Interaction logic for App.xaml
    /// </summary>
    public partial class App : Application
    {
        /// <summary>
        /// Assigned only by the static constructor when runtime startup succeeds, so it stays null
        /// after a failure. Every use must sit behind a check of s_DFCurVerStartupSuccessful.
        /// </summary>
        private static readonly ILog log = null;
        /// <summary>
        /// Set once in the static constructor. The constructor, OnStartup and OnExit each branch on
        /// it, so a failed startup skips all engine, cache and container work.
        /// </summary>
        private static bool s_DFCurVerStartupSuccessful = true;
        private static string s_DFCurVerErrorMessage = null;

        private Bootstrapper bootstrapper;
        private SplashScreen _splashScreen;



        /// <summary>
        /// Runs before the instance constructor, so the native runtime is up before any instance
        /// code. A failure is recorded rather than thrown, so the constructor can report it in a
        /// dialog.
        /// </summary>
        static App()
        {
            // Make sure COM will work    ... This creates the STAThread COM agent 
            new HwndSource(new HwndSourceParameters());

            // DFCurVerStartup
            s_DFCurVerStartupSuccessful = DFCurVer.StartupApplication(false, ref s_DFCurVerErrorMessage);
            if (s_DFCurVerStartupSuccessful == false)
            {
                // Guarantees the failure dialog never shows an empty message.
                if (string.IsNullOrEmpty(s_DFCurVerErrorMessage) == true)
                {
                    s_DFCurVerErrorMessage = FendeVel.ProDesigner.Properties.Resources.AppErrorMessageDefaultMsg;
                }
            }
            else
            {
                // Create a log4net object for this class
                log = LogManager.GetLogger(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Namespace);
                log.Debug("Starting DM Studio");
            }
        }
        public string AssemblyTitle
        {
            get
            {
                // Get all Title attributes on this assembly
                object[] attributes = Assembly.GetExecutingAssembly().GetCustomAttributes(typeof(AssemblyTitleAttribute), false);
                // If there is at least one Title attribute
                if (attributes.Length > 0)
                {
                    // Select the first one
                    AssemblyTitleAttribute titleAttribute = (AssemblyTitleAttribute)attributes[0];
                    // If it is not an empty string, return it
                    if (!string.IsNullOrEmpty(titleAttribute.Title))
                        return titleAttribute.Title;
                }
                // If there was no Title attribute, or if the Title attribute was the empty string, return the .exe name
                return System.IO.Path.GetFileNameWithoutExtension(Assembly.GetExecutingAssembly().CodeBase);
            }
        }
        public App()
        {
            // If our startup above did not succeed then fail fast
            if (s_DFCurVerStartupSuccessful == false)
            {
                // Exits with code -1; OnExit shows the failure. The return skips engine and cache
                // startup; OnStartup and OnExit check the flag again.
                Current.Shutdown(-1);
                return;
            }

            log.Debug("App constructor starting");

            // Change the console window title 
            try
            {
                // Change the console window title 
                Console.Title = AssemblyTitle ?? Console.Title;
            }
            catch (Exception)
            {
                // Some unit tests will not have a console attached
                // So swallow any exceptions about changing the title to Console.Title
            }

            // Create our SplashScreen
            _splashScreen = new SplashScreen("Splash.png");

            // Show our SplashScreen
            _splashScreen.Show(false);


            //
            // Startup the blue fusion engine - only do this once    ... also uses the DFUnityCurVer configuration
            //

            log.Debug("Blue fusion starting");

            bool success;
            // Engine and cache failures are only logged as warnings; startup carries on
            // regardless.
            UnityBlueFusionSingleton.Startup(out success);
            if (success == true)
            {
                log.Debug("BlueFusion startup successful");
            }
            else
            {
                log.Warn("BlueFusion startup not successful");
            }


            // Cache
            success = DFConnCacheSingleton.Startup();
            if(success == true)
            {
                log.Debug("DFConnectionCache startup successful");
            }
            else
            {
                log.Warn("DFConnectionCache startup not successful");
            }


            // Setup the unhandled exception stuff
            string catchExceptionsSetting = DFCurVer.ReadUserConfigSetting("BASE", "CATCHEXCEPTIONS");

            // A missing or empty setting counts as YES. Any other value, including "yes" since the
            // comparison is case-sensitive, leaves both handlers unregistered and unhandled
            // exceptions get default WPF behaviour.
            if (string.IsNullOrEmpty(catchExceptionsSetting) == true || catchExceptionsSetting == "YES")
            {       
                DispatcherUnhandledException += new DispatcherUnhandledExceptionEventHandler(App_DispatcherUnhandledExceptionEventHandler);
                AppDomain.CurrentDomain.UnhandledException += new UnhandledExceptionEventHandler(App_UnhandledExceptionEventHandler);
            }

            log.Debug("App constructor complete");
        }

        /// <summary>
        /// Handler for the event that fires when an exception occurs on the UI thread
        /// </summary>
        private void App_DispatcherUnhandledExceptionEventHandler(object sender, DispatcherUnhandledExceptionEventArgs e)
        {
            log.Error("UI Thread Exception: ", e.Exception);

            try
            {
                // HandleException returns true when the policy recommends a rethrow, so the
                // exception counts as handled only when it returns false.
                e.Handled = !ExceptionPolicy.HandleException(e.Exception, "Global Exception Policy");
            }
            catch (Exception ex)
            {
                log.Error("Exception in ExceptionPolicy code:", ex);
                // A failing policy is treated as unhandled so the user still sees the dialog.
                e.Handled = false;
            }


            //
            // if the exception is handled, dont do anytihng? (like rethrow).  Let the app continue execution.
            //
            if (e.Handled == true)
            {
                return;
            }

            //
            // The exception was NOT handled, prompt the user that an exception has occurred.
            //

            string msg = string.Format(FendeVel.ProDesigner.Properties.Resources.AppExceptionMessage, e.Exception.Message);
            string title = FendeVel.ProDesigner.Properties.Resources.AppExceptionTitle;

            bool showMsgBox = true;

            // Attempt the use the IMessageHelper service to show the exception message
            if (bootstrapper != null && bootstrapper.Container != null)
            {
                try
                {
                    IMessagePresenter msgHelper = bootstrapper.Container.Resolve<IMessagePresenter>();

                    // Order matters: the check below treats a result of 1 as the second entry,
                    // Details.
                    msgHelper.ButtonsContents = new List<object> { FendeVel.ProDesigner.Properties.Resources.AppOKButtonText, FendeVel.ProDesigner.Properties.Resources.AppDetailsButtonText };
                    msgHelper.Text = msg;
                    msgHelper.Title = title;
                    msgHelper.SystemIcon = MessageBoxImage.Error;

                    int modalResult = msgHelper.Show();

                    if (modalResult == 1)
                    {
                        IViewValueDialogPresenter dialogPresenter = bootstrapper.Container.Resolve<IViewValueDialogPresenter>();

                        dialogPresenter.Value = e.Exception.ToString();
                        dialogPresenter.Title = FendeVel.ProDesigner.Properties.Resources.AppDetailsTitle;
                        dialogPresenter.Show();
                    }

                    // Reached only if the presenter showed without throwing; otherwise the
                    // fallback MessageBox is used.
                    showMsgBox = false;
                }
                catch (Exception ex)
                {
                    log.Error("An exception occurrred while trying to display the exception occurred message:", ex);
                }
            }


            // If we still need to show the message then show it now using a plain WPF MessageBox
            if (showMsgBox == true)
            {
                MessageBox.Show(msg, title, MessageBoxButton.OK, MessageBoxImage.Error);
            }

            // We are going to handle this exception no matter what since an other this no point to letting it bubble up
            e.Handled = true;
        }



        /// <summary>
        /// Handler for handling executions that occur on a background thread
        /// </summary>
        private static void App_UnhandledExceptionEventHandler(object sender, UnhandledExceptionEventArgs args)
        {
            Exception exception = (Exception)args.ExceptionObject;

            log.Error("Background Thread Exception: ", exception);

            // Quick hack to filter out annoying errors (if any exist?)
            string msg = "An error occurred on the background thread";
            // Skips a second log line for the fixed message thrown below when it comes back
            // through this handler.
            if (exception.Message.Equals(msg) == false)
            {
                log.Error("BG Thread Exception: " + exception.Message);
            }


            // From a background thread, the exception is marshalled to the UI thread and rethrown
            // there so the dispatcher handler shows the dialog. Invoke is synchronous, so this
            // thread waits until that finishes.
            if (Application.Current.Dispatcher.CheckAccess() == false)
            {
                Application.Current.Dispatcher.Invoke(DispatcherPriority.Normal, new Action<Exception>(WorkerThreadException), exception);
            }
            else
            {
                // Already on the UI thread: throws an exception carrying the fixed message, which
                // the check above recognises.
                throw new Exception(msg);
            }
        }



        /// <summary>
        /// Rethrows and exception that occurred on a background thread
        /// </summary>
        /// <param name="ex"></param>
        private static void WorkerThreadException(Exception ex)
        {
            ExceptionDispatchInfo.Capture(ex).Throw();
        }



        protected override void OnStartup(StartupEventArgs e)
        {
            // If our startup above did not succeed then fail fast
            if (s_DFCurVerStartupSuccessful == false)
            {
                // Nothing is started; OnExit shows the startup failure message.
                return;
            }


            log.Debug("DMStudio started");


            // Get the command lines
            string[] cmdLines = Environment.GetCommandLineArgs();

            // Parse the command arguments for any language or culture directives
            for (int i = 0; i < cmdLines.Length; i++)
            {
                // Needs a following argument; a trailing "-culture" is ignored. If it appears more
                // than once, the last one wins. An unknown name is logged and leaves the culture as
                // it was. It is set before the bootstrapper runs so modules load their strings in
                // this culture, and it applies only to the UI thread.
                if (cmdLines[i].Equals("-culture") == true && (i + 1) < cmdLines.Length)
                {
                    // We have a match for culture, set it up to continue checking

                    // Set the current language and culture for the string tables
                    CultureInfo currentCultureInfo;
                    try
                    {
                        currentCultureInfo = new CultureInfo(cmdLines[i + 1]);
                    }
                    catch (CultureNotFoundException)
                    {
                        log.Warn("Unknown culture: " + cmdLines[i + 1]);
                        continue;
                    }
                    Thread.CurrentThread.CurrentCulture = currentCultureInfo;
                    Thread.CurrentThread.CurrentUICulture = currentCultureInfo;

                    log.Info("Culture set to: " + cmdLines[i + 1]);
                }
            }

            // Walk the resources
            WalkDictionary(Resources);


            // Start the shell
            base.OnStartup(e);

            // Until this is assigned, the dispatcher exception handler cannot resolve its dialogs.
            bootstrapper = new Bootstrapper();
            bootstrapper.Run();

            log.Debug("DMStudio bootstrap complete");

            // Now that the shell is loaded, close the splash screen.
            _splashScreen.Close(new TimeSpan(0));

            // The shell is already visibile, it just gets activated by the code above.
            // For some reason if we dont call Show() here then any event handlers on 
            // MainWindow will not fire.  Like the Closing event handler in the 
            // ModelingDocumentViewModule will not get fired.
            System.Windows.Application.Current.MainWindow.Show();


            //
            // Choreography
            //       

            // Get the event aggregator
            IEventAggregator eventAggregator = bootstrapper.Container.Resolve<IEventAggregator>();

            // Publish our startcompleted event
            BootstrapCompletedEvent completedEvent = eventAggregator.GetEvent<BootstrapCompletedEvent>();
            if (completedEvent != null)
            {
                // Published before repositories load, recent items refresh and command-line files
                // open, so subscribers run first.
                completedEvent.Publish(null);
            }
            
            // Get boststrap subscribers to load repositories 
            IRepositoryService repositoryService = bootstrapper.Container.Resolve<IRepositoryService>();
            repositoryService.LoadRepositories();

            // Get services to refresh recent items
            IRecentItemsService recentItemService = bootstrapper.Container.Resolve<IRecentItemsService>();
            recentItemService.RefreshItems ();

            // Loop through all the files on the command line and open them, the first arg is the executable
            // Index 0 is the executable. Every other argument, including "-culture" and its value,
            // is offered as a path; those that resolve to no entity are skipped.
            for (int i = 1; i < cmdLines.Length; ++i)
            {
                // Attemp to open the file
                IFoldersService folderService = bootstrapper.Container.Resolve<IFoldersService>();
                IRepositoryEntity entity = folderService.GetEntityByFilePath(cmdLines[i]);
                if (entity != null)
                {
                    // Fire our event to open the entity
                    OpenEntityEvent openEvent = eventAggregator.GetEvent<OpenEntityEvent>();
                    if (openEvent != null)
                    {
                        openEvent.Publish(entity);
                    }
                }
            }
        }
        /// <summary>
        /// Walks the resource dictionaries that are loaded into the App object
        /// </summary>
        /// <param name="resources"></param>
        private static void WalkDictionary(ResourceDictionary resources)
        {
            foreach (DictionaryEntry dicEntry in resources)
            {
            }
            foreach (ResourceDictionary resDic in resources.MergedDictionaries)
            {
                WalkDictionary(resDic);
            }
        }
        protected override void OnExit(ExitEventArgs e)
        {
            // If the DFCurVerStartup failed then display a message
            if (s_DFCurVerStartupSuccessful == false)
            {
                // The caption is the formatted resource with the entry assembly's product name.
                MessageBox.Show(s_DFCurVerErrorMessage, string.Format(FendeVel.ProDesigner.Properties.Resources.AppErrorMessageCaption, FileVersionInfo.GetVersionInfo(Assembly.GetEntryAssembly().Location).ProductName), MessageBoxButton.OK, MessageBoxImage.Error);
            }
            else
            {
                //
                // BlueFusionEngine Cleanup
                //
                if (UnityBlueFusionSingleton.Shutdown() == true)
                {
                    log.Debug("BlueFusion shutdown successful");
                }
                else
                {
                    log.Warn("BlueFusion shutdown not successful");
                }


                // Cache
                if (DFConnCacheSingleton.Shutdown() == true)
                {
                    log.Debug("DFConnectionCache shutdown successful");
                }
                else
                {
                    log.Warn("DFConnectionCache shutdown not successful");
                }


                log.Debug("DMStudio exiting");
            }

            // Raises the Exit event while the container and runtime are still alive.
            base.OnExit(e);


            // Release the container and shut down only if our startup succeeded
            if (s_DFCurVerStartupSuccessful == true)
            {
                if (bootstrapper != null && bootstrapper.Container != null)
                {
                    bootstrapper.Container.Dispose();
                }
                // Runs last, after the container is disposed, because the runtime was started
                // first in the static constructor.
                DFCurVer.ShutdownApplication();
            }
        }
    }
}
