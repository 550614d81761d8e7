/*
 * Hosts the application's main window and draws its own chrome. The constructor builds the
 * title-bar commands, then waits for the bootstrap-completed event before it resolves shared
 * services, registers global commands, binds the tabs to the visuals manager and reads the debug
 * flags. Placement is restored from settings in OnSourceInitialized and saved in OnClosed.
 * OnClosing asks about open tabs first, then asks the closing voters and the run-status service,
 * in that order. Resize rectangles, a rounded window region rebuilt on each size change and a
 * WM_GETMINMAXINFO hook handle sizing and shape, and an external data lifecycle process is
 * launched and tracked.
 */
using FendeVel.Framework.Logging;
using FendeVel.Framework.Views.Help;
using FendeVel.ProDesigner.Properties;
using FendeVel.Unity.Common;
using FendeVel.Unity.Common.Commands;
using FendeVel.Unity.Common.Events;
using FendeVel.Unity.Common.Miscellaneous;
using FendeVel.Unity.Common.Miscellaneous.ApplicationClosingVoter;
using FendeVel.Unity.Common.Miscellaneous.Win32Interop;
using FendeVel.Unity.Common.Services;
using FendeVel.Unity.Common.Services.Job;
using FendeVel.Unity.Common.Views.AboutDialog;
using FendeVel.Unity.Common.Views.Message;
using FendeVel.Unity.Common.Visuals;
using Microsoft.Practices.Composite.Events;
using Microsoft.Practices.Unity;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using System.Reflection;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Interop;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.Windows.Shapes;
using Color = System.Windows.Media.Color;

namespace FendeVel.ProDesigner
	{
	public partial class Shell : Window
		{
		#region Constructors

		/// <summary>
		/// Only window-local setup happens here; anything that needs services registered during
		/// bootstrap waits for HandleBootstrapCompleted.
		/// </summary>
		public Shell( IUnityContainer container, IEventAggregator aggregator )
			{
			InitializeComponent();

			Container = container;

			// The subscription must exist before bootstrap finishes, or command registration and
			// tab binding would never run.
			aggregator.GetEvent<BootstrapCompletedEvent>().Subscribe( HandleBootstrapCompleted );

			_aggregator = aggregator;

			// Restore starts disabled because the window starts in the normal state;
			// OnStateChanged keeps these enabled flags in step with WindowState afterwards.
			RestoreCommand = new VisualCommand( ExecuteRestore, Properties.Resources.ShellRestoreText, CreateIcon( "WindowRestore.png" ), Properties.Resources.ShellRestoreToolTip ) { IsEnabled = false };
			MinimizeCommand = new VisualCommand( ExecuteMinimize, Properties.Resources.ShellMinimizeText, CreateIcon( "WindowMinimize.png" ), Properties.Resources.ShellMinimizeToolTip ) { IsEnabled = true };
			MaximizeCommand = new VisualCommand( ExecuteMaximize, Properties.Resources.ShellMaximizeText, CreateIcon( "WindowMaximize.png" ), Properties.Resources.ShellMaximizeToolTip ) { IsEnabled = true };
			CloseCommand = new VisualCommand( ExecuteClose, Properties.Resources.ShellCloseText, CreateIcon( "WindowClose.png" ), Properties.Resources.ShellCloseToolTip, new KeyGesture( Key.F4, ModifierKeys.Alt ) ) { IsEnabled = true };

			// The title bar binds to the four command properties through this data context.
			_TitleBar.DataContext = this;

			// Set default titles
			IApplicationInformationService applicationInformation = container.Resolve<IApplicationInformationService>();
			TitleContent = new ShellTitleContent { Company = applicationInformation.CompanyName, NameAndVersion = applicationInformation.ApplicationName + " " + applicationInformation.ShortVersion };
			Title = applicationInformation.LongApplicationName;

			// The icon button is hidden by default, so its context menu is unreachable until a
			// caller sets IconVisibility.
			IconVisibility = Visibility.Collapsed;
			}

		#endregion // Constructors

		#region Public Properties

		public VisualCommand RestoreCommand { get; private set; }
		public VisualCommand MinimizeCommand { get; private set; }
		public VisualCommand MaximizeCommand { get; private set; }
		public VisualCommand CloseCommand { get; private set; }

		#endregion // Public Properties

		#region Protected Methods

		/// <summary>
		/// Passes straight through to the content border, so the value lives on that element and
		/// not on this window.
		/// </summary>
		protected Brush WindowContentBackground
			{
			get
				{
				return _WindowContentBorder.Background;
				}
			set
				{
				_WindowContentBorder.Background = value;
				}
			}

		#endregion Protected Methods

		#region Private Methods

		/// <summary>
		/// Loads the image from the images folder of the Unity.Common assembly; a path missing from
		/// that assembly fails when the command is constructed.
		/// </summary>
		private ImageSource CreateIcon( string relativePath )
			{
			return BitmapFrame.Create( new Uri( @"pack://application:,,,/Unity.Common;component/images/" + relativePath ) );
			}

		/// <summary>
		/// Runs once bootstrap has published its event, because the container only holds these
		/// services from then on.
		/// </summary>
		private void HandleBootstrapCompleted( object p )
			{
			// Get command manager
			ICommands commands = Container.Resolve<ICommands>();

			// Register commands
			commands.Exit.RegisterCommand( new DelegateCommand( ExecuteExit ) { IsEnabled = true } );
			commands.ApplicationHelp.RegisterCommand( new DelegateCommand( ExecuteApplicationHelp ) { IsEnabled = true } );
			commands.DataLifeCycle.RegisterCommand( new DelegateCommand( ExecuteDataLifeCycle ) { IsEnabled = true } );
			commands.About.RegisterCommand( new DelegateCommand( ExecuteAbout ) { IsEnabled = true } );

			// Register key bindings
			commands.AddKeyBinding( this, commands.Refresh );

			// The tabs are the visuals manager's frames, so OnClosing's count and selection agree
			tabsMain.ItemsSource = Container.Resolve<IVisualsManager>().Visuals;

			// Set debug flag
			IDebugData debugData = Container.Resolve<IDebugData>();
			// Until this runs, both flags are false and the debug overrides below log nothing.
			_debug = debugData.IsEnabled;
			_debugFocus = debugData.IsFocusDebuggingEnabled;

			//Register Dialog Service
			Container.RegisterInstance<IDialogAccessService>( Container.Resolve<DialogAccessService>() );

			// The setting is kept by the lifecycle process's exit handler, so a nonzero exit on
			// the last run relaunches it at this startup.
			if( Unity.Common.Properties.Settings.Default.IsEnableDataLifecycle )
				{
				ExecuteDataLifeCycle();
				}
			}

		private void ExecuteExit()
			{
			Close();
			}

		/// <summary>
		/// Sets the book and the start page before Show so the presenter opens on that page.
		/// </summary>
		private void ExecuteApplicationHelp()
			{
			IHelpPresenter helpPresenter = Container.Resolve<IHelpPresenter>();
			helpPresenter.Book = HelpBooks.ProductionCD;
			helpPresenter.File = @"_Cover_dfUnity.html";
			helpPresenter.Show();
			}

		/// <summary>
		/// Reuses a single Process object: it is configured on first use and started again after
		/// each exit.
		/// </summary>
		private void ExecuteDataLifeCycle()
			{
			if( _dataLifeCycle == null )
				{
				ConfigureDataLifeCycle();
				}

			// A running instance is brought to the front instead of started twice; if it has
			// exited, the code falls through and restarts it.
			if( _dataLifeCycleShown && !_dataLifeCycle.HasExited )
				{
				User32.SetForegroundWindow( _dataLifeCycle.MainWindowHandle );

				return;
				}

			// Set the arguments based on menu item state since I can't figure out how to bind the menu item to the settings
			_dataLifeCycle.StartInfo.Arguments = Unity.Common.Properties.Settings.Default.IsEnableDataLifecycle ? "1" : "0";

			// A failed start is only logged and leaves _dataLifeCycleShown as it was, so the next
			// call tries again.
			try
				{
				_dataLifeCycle.Start();

				_dataLifeCycleShown = true;
				}
			catch( Exception ex )
				{
				log.Error( ex );
				}
			}

		/// <summary>
		/// Called once from ExecuteDataLifeCycle; the handlers attached here stay on the same
		/// Process object for later restarts.
		/// </summary>
		private void ConfigureDataLifeCycle()
			{
			_dataLifeCycle = new Process();
			_dataLifeCycle.StartInfo.FileName = "DataLifeCycle.exe";
			// The executable is looked up beside the entry assembly, not in the current directory.
			_dataLifeCycle.StartInfo.WorkingDirectory = System.IO.Path.GetDirectoryName( Assembly.GetEntryAssembly().Location );
			// Without this, the Process class does not raise Exited and the setting below would
			// never be updated.
			_dataLifeCycle.EnableRaisingEvents = true;

			_dataLifeCycle.Exited += delegate( object sender, EventArgs e )
			{
				// Exit code 0 clears the auto-launch setting and any other code sets it; Save runs
				// only when the value actually changes.
				if( _dataLifeCycle.ExitCode == 0 )
					{
					if( Unity.Common.Properties.Settings.Default.IsEnableDataLifecycle )
						{
						Unity.Common.Properties.Settings.Default.IsEnableDataLifecycle = false;
						Unity.Common.Properties.Settings.Default.Save();
						}
					}
				else
					{
					if( !Unity.Common.Properties.Settings.Default.IsEnableDataLifecycle )
						{
						Unity.Common.Properties.Settings.Default.IsEnableDataLifecycle = true;
						Unity.Common.Properties.Settings.Default.Save();
						}
					}
			};

			// Make sure data lifecycle is closed
			Application.Current.Exit += delegate( object sender, ExitEventArgs e )
			{
				// CloseMainWindow only asks the process to close its main window; the process may
				// still keep running.
				if( _dataLifeCycleShown && !_dataLifeCycle.HasExited )
					{
					_dataLifeCycle.CloseMainWindow();
					}
				};

			}

		/// <summary>
		/// The presenter gets the application information before Show so the dialog can fill in its
		/// fields.
		/// </summary>
		private void ExecuteAbout()
			{
			IApplicationInformationService ai = Container.Resolve<IApplicationInformationService>();

			IAboutDialogPresenter ad = Container.Resolve<IAboutDialogPresenter>();
			ad.SetApplicationInfo( ai );

			ad.Show();
			}

		#endregion // Private Methods

		#region Private Properties

		IUnityContainer Container { get; set; }

		#endregion // Private Properties

		#region Event Handler Overrides

		/// <summary>
		/// Runs once the window handle exists, which both the message hook and the position
		/// clamping below need.
		/// </summary>
		protected override void OnSourceInitialized( EventArgs e )
			{
			base.OnSourceInitialized( e );

			var src = HwndSource.FromHwnd( new WindowInteropHelper( this ).Handle );
			// Every message for this window now passes through WindowProc, which acts only on
			// WM_GETMINMAXINFO.
			src.AddHook( WindowProc );

			// Only want the dimensions that the window wants to be, and don't want the window resizing itself on us.
			// Also, we were having an issue with the default startup position overriding what we restored & set to
			SizeToContent = System.Windows.SizeToContent.Manual;

			// Get the UI values
			double left = Settings.Default.ShellLeft;
			double top = Settings.Default.ShellTop;
			double width = Settings.Default.ShellWidth;
			double height = Settings.Default.ShellHeight;

			// Negative saved values mean no stored placement. With a work area of 1920x1040 at
			// (0,0), the defaults are left 100, top 100, width 1720 and height 840.
			if( left < 0 )
				{
				left = SystemParameters.WorkArea.Left + 100;
				}

			if( top < 0 )
				{
				top = SystemParameters.WorkArea.Top + 100;
				}

			if( width < 0 )
				{
				width = SystemParameters.WorkArea.Width - 200;
				}

			if( height < 0 )
				{
				height = SystemParameters.WorkArea.Height - 200;
				}

			// Verify width and height don't exceed our available workspace
			Width = Math.Min( width, SystemParameters.WorkArea.Width );
			Height = Math.Min( height, SystemParameters.WorkArea.Height );

			// Verify left and top don't exceed our visible areas
			Left = Math.Max( Math.Min( left, SystemParameters.VirtualScreenLeft + SystemParameters.VirtualScreenWidth - Width ), SystemParameters.VirtualScreenLeft );
			// Left and top are clamped so that the whole window fits inside the virtual screen.
			// For example, a saved top of 2000 with height 840 on one 1080-high screen gives
			// min(2000, 240) = 240.
			Top = Math.Max( Math.Min( top, SystemParameters.VirtualScreenTop + SystemParameters.VirtualScreenHeight - Height ), SystemParameters.VirtualScreenTop );

			// Maximizing comes after the normal bounds are set, so restoring later returns to
			// those bounds.
			if( Settings.Default.ShellMaximized )
				{
				WindowState = WindowState.Maximized;
				}
			}

		/// <summary>
		/// Each stage runs only while e.Cancel is still false, so one refusal stops the later
		/// checks.
		/// </summary>
		protected override void OnClosing( CancelEventArgs e )
			{
			base.OnClosing( e );

			IVisualsManager visualsManager = Container.Resolve<IVisualsManager>();
			// With no open tabs, the prompt is skipped and only the voters and the run-status
			// service decide.
			if( visualsManager.Visuals.Count > 0 )
				{
				// Prompt the user because they have tabs open. (There may be a better center window location)
				bool isHomeFolderActive = tabsMain.SelectedIndex == 0;

				// Set prompt values
				IApplicationInformationService applicationInformation = Container.Resolve<IApplicationInformationService>();
				IMessagePresenter messagePresenter = Container.Resolve<IMessagePresenter>();
				messagePresenter.Owner = this;
				messagePresenter.Title = applicationInformation.LongApplicationName;
				messagePresenter.Text = isHomeFolderActive ? Properties.Resources.ShellCloseAllPrompt : Properties.Resources.ShellCloseAllOrCurrentPrompt;
				IList<object> buttons = new List<object>();
				buttons.Add( Properties.Resources.ShellCloseAllTabsText );
				if( !isHomeFolderActive )
					{
					buttons.Add( Properties.Resources.ShellCloseCurrentTabText );
					}
				buttons.Add( Properties.Resources.ShellCancelText );
				messagePresenter.ButtonsContents = buttons;
				// Index 0 is always "close all tabs", so pressing the default button tries to
				// close everything.
				messagePresenter.DefaultButton = 0;

				// Show the message box
				int result = messagePresenter.Show();
				// Results are button indexes. With the home tab active the buttons are [close all,
				// cancel], so 1 means cancel, which is why the close-current branch also checks
				// !isHomeFolderActive.
				if( result == 0 )
					{
					// Try to close all the tabs
					e.Cancel = !visualsManager.CloseAllVisuals();
					}
				else if( !isHomeFolderActive && result == 1 )
					{
					// Close current tab
					IVisualFrameView currentVisualFrame = tabsMain.SelectedItem as IVisualFrameView;
					if( currentVisualFrame != null )
						{
						currentVisualFrame.Close();
						}
					e.Cancel = true; // The user only wanted to close the current tab, so keep the app open.
					}
				else
					{
					// Cancel closing
					e.Cancel = true;
					}
				}

			// Only check for other closing conditions if we are the ones closing
			if( !e.Cancel )
				{
				// Registered voters may refuse the close; a false from CanApplicationClose keeps
				// the window open.
				IApplicationClosingVoterManager manager = Container.Resolve<IApplicationClosingVoterManager>();
				e.Cancel = !manager.CanApplicationClose();
				}

			// Provide an opportunity for other parts of the app to cancel closing (such as Repository Run-Status etc)
			if( !e.Cancel )
				{
				// This check runs only after the tabs and the voters have allowed the close.
				IRunStatusManagerService svc = Container.Resolve<IRunStatusManagerService>();
				e.Cancel = !svc.CanClose();
				}
			}

		/// <summary>
		/// Runs only for a close that was not cancelled, so placement is saved once on real
		/// shutdown.
		/// </summary>
		protected override void OnClosed( System.EventArgs e )
			{
			base.OnClosed( e );

			// Save UI values
			Settings.Default.ShellMaximized = WindowState == WindowState.Maximized;
			// The maximized flag is read first because this line resets the state; the bounds
			// saved below are read after the reset.
			WindowState = WindowState.Normal;
			Settings.Default.ShellLeft = Left;
			Settings.Default.ShellTop = Top;
			Settings.Default.ShellWidth = Width;
			Settings.Default.ShellHeight = Height;
			// Saving persists the values that OnSourceInitialized reads at the next start.
			Settings.Default.Save();
			}

		private void ExecuteRestore()
			{
			WindowState = WindowState.Normal;
			}

		private void ExecuteMinimize()
			{
			WindowState = WindowState.Minimized;
			}

		private void ExecuteMaximize()
			{
			WindowState = WindowState.Maximized;
			}

		private void ExecuteClose()
			{
			Close();
			}

		#endregion Event Handler Overrides

		#region Shell Properties

		public Visibility IconVisibility { get { return iconButton.Visibility; } set { iconButton.Visibility = value; } }
		public Visibility MinimizeVisibility { get { return MinimizeCommand.Visibility; } set { MinimizeCommand.Visibility = value; } }
		public Visibility MaximizeVisibility { get { return MaximizeCommand.Visibility; } set { MaximizeCommand.Visibility = value; RestoreCommand.Visibility = value; } }

		#endregion // Shell Properties

		#region Window Properties

		public object TitleContent { get { return _TitleContent.Content; } set { _TitleContent.Content = value; } }

		#endregion // Window Properties

		#region Window Overrides (Activate, StateChanged)

		/// <summary>
		/// Hides Window.Activate rather than overriding it, so calls made through a Window
		/// reference skip the restore-from-minimized step.
		/// </summary>
		public new bool Activate()
			{
			// Restore minimized window (which is useful to call after backing up from a dialog you displayed)
			if( WindowState == WindowState.Minimized )
				{
				WindowState = WindowState.Normal;
				}

			return base.Activate();
			}

		/// <summary>
		/// Minimized leaves the chrome unchanged; only the maximized and normal states restyle it.
		/// </summary>
		protected override void OnStateChanged( System.EventArgs e )
			{
			// Don't want to record minimized as the "user set size" since it can break some scenarios where an application recalls the values.
			if( WindowState != WindowState.Minimized )
				{
				_previousState = WindowState;
				}

			base.OnStateChanged( e );

			// Maximized removes the corner radius, which makes OnSizeChanged build a plain
			// rectangular region, and hides the resize rectangles and the maximize button.
			if( WindowState == WindowState.Maximized )
				{
				RestoreCommand.IsEnabled = true;
				MaximizeCommand.IsEnabled = false;
				_BorderRectangle.RadiusX = 0;
				_BorderRectangle.RadiusY = 0;
				resizingGrid.Visibility = Visibility.Collapsed;
				_MaximizeButton.Visibility = Visibility.Collapsed;
				_RestoreButton.Visibility = Visibility.Visible;
				}
			else if( WindowState == WindowState.Normal )
				{
				// Normal puts back CornerRadius and the resize rectangles, and swaps the restore
				// button back to the maximize button.
				RestoreCommand.IsEnabled = false;
				MaximizeCommand.IsEnabled = true;
				_BorderRectangle.RadiusX = CornerRadius;
				_BorderRectangle.RadiusY = CornerRadius;
				resizingGrid.Visibility = Visibility.Visible;
				_MaximizeButton.Visibility = Visibility.Visible;
				_RestoreButton.Visibility = Visibility.Collapsed;
				}
			}

		#endregion // Window Overrides (Activate, StateChanged)

		#region Debug Overrides

		/// <summary>
		/// Both focus handlers log only when focus debugging was enabled at bootstrap.
		/// </summary>
		protected override void OnGotKeyboardFocus( KeyboardFocusChangedEventArgs e )
			{
			base.OnGotKeyboardFocus( e );

			if( _debugFocus )
				{
				log.Debug( "focus(m):got:old=" + e.OldFocus + ",new=" + e.NewFocus );
				}
			}

		protected override void OnLostKeyboardFocus( KeyboardFocusChangedEventArgs e )
			{
			base.OnLostKeyboardFocus( e );

			if( _debugFocus )
				{
				log.Debug( "focus(m):lost:old=" + e.OldFocus + ",new=" + e.NewFocus );
				}
			}
			
		/// <summary>
		/// Debug dumps run only while the debug flag is set, on a left click.
		/// </summary>
		protected override void OnMouseLeftButtonDown( MouseButtonEventArgs e )
			{
			base.OnMouseLeftButtonDown( e );

			if( !_debug || e.ChangedButton != MouseButton.Left )
				{
				return;
				}

			// Alt+Ctrl is tested first, so Alt+Ctrl+Shift lists the active elements instead of the
			// selection providers.
			if( ( Keyboard.Modifiers & ModifierKeys.Alt ) != 0 && ( Keyboard.Modifiers & ModifierKeys.Control ) != 0 )
				{
				log.Debug( "---------- Active Elements ----------" );

				foreach( object fe in ActivationManager.Instance.ActiveElements )
					{
					log.Debug( fe );
					}
				}

			else if( ( Keyboard.Modifiers & ModifierKeys.Alt ) != 0 && ( Keyboard.Modifiers & ModifierKeys.Shift ) != 0 )
				{
				log.Debug( "---------- Active Selection Providers ----------" );

				// Only elements that implement ISelectionProvider are logged, each followed by its
				// selected items indented.
				foreach( DependencyObject fe in ActivationManager.Instance.ActiveElements )
					{
					ISelectionProvider sp = fe as ISelectionProvider;
					if( sp != null )
						{
						log.Debug( sp );

						foreach( object selection in sp.SelectedItems )
							{
							log.Debug( "   " + selection );
							}
						}
					}
				}
			}
		#endregion // Debug Overrides

		#region UI Events

		/// <summary>
		/// A double-click toggles between maximized and normal; a single click starts a drag.
		/// </summary>
		private void TitleBar_MouseLeftButtonDown( object sender, MouseButtonEventArgs e )
			{
			if( e.ClickCount == 2 )
				{
				// Toggle Maximize using this command instead of an indeterminate toggle
				if( MaximizeVisibility == Visibility.Visible )
					{
					// Hiding the maximize button disables this toggle too, because
					// MaximizeVisibility is checked first.
					WindowState = WindowState == WindowState.Normal ? WindowState.Maximized : WindowState.Normal;
					}
				}
			else
				{
				// Do not DragMove when we are clicking on the icon we will be opening a contextmenu
				if( e.OriginalSource != iconButton )
					{
					// Presses on the icon button are excluded so that its click can open the
					// context menu instead of dragging the window.
					DragMove();
					}
				}
			}

		/// <summary>
		/// Shared by the three resize handlers below; it is set only while a resize rectangle holds
		/// mouse capture.
		/// </summary>
		bool isResizing = false;
		/// <summary>
		/// Capturing the mouse keeps move events arriving after the pointer leaves the thin edge
		/// rectangle.
		/// </summary>
		private void ResizeMouseLeftButtonDown( object sender, MouseButtonEventArgs e )
			{
			isResizing = true;
			((Rectangle)sender).CaptureMouse();
			}

		private void ResizeMouseLeftButtonUp( object sender, MouseButtonEventArgs e )
			{
			((Rectangle)sender).ReleaseMouseCapture();
			isResizing = false;
			}

		/// <summary>
		/// Mouse positions are relative to this window, which is what the ResizeFrom methods
		/// expect.
		/// </summary>
		private void ResizeMouseMove( object sender, MouseEventArgs e )
			{
			if( !isResizing )
				return;

			Rectangle r = (Rectangle)sender;
			if( r == null )
				{
				return;
				}

			Point mousePosition = e.GetPosition( this );

			// The case labels must match the rectangle names in the markup; a corner applies both
			// of its edge resizes, and an unknown name does nothing.
			switch( r.Name )
				{
				case "top":
					ResizeFromTop( mousePosition );
					break;
				case "bottom":
					ResizeFromBottom( mousePosition );
					break;
				case "left":
					ResizeFromLeft( mousePosition );
					break;
				case "right":
					ResizeFromRight( mousePosition );
					break;
				case "topLeft":
					ResizeFromTop( mousePosition );
					ResizeFromLeft( mousePosition );
					break;
				case "topRight":
					ResizeFromTop( mousePosition );
					ResizeFromRight( mousePosition );
					break;
				case "bottomLeft":
					ResizeFromBottom( mousePosition );
					ResizeFromLeft( mousePosition );
					break;
				case "bottomRight":
					ResizeFromBottom( mousePosition );
					ResizeFromRight( mousePosition );
					break;
				}
			}

		/// <summary>
		/// Example: with an actual height of 600 and the mouse 10 units above the window (Y = -10),
		/// the new height is 610 and the top moves to the pointer.
		/// </summary>
		private void ResizeFromTop( Point mousePosition )
			{
			double newHeight = this.ActualHeight - mousePosition.Y;
			// A size equal to MinHeight is rejected because the lower bound is strict, while
			// MaxHeight itself is allowed.
			if( newHeight <= MaxHeight && newHeight > MinHeight )
				{
				this.Height = newHeight;

				var transform = PresentationSource.FromVisual( this ).CompositionTarget.TransformToDevice;
				var mouseOnScreen = this.PointToScreen( mousePosition );
				// PointToScreen returns device pixels, so dividing by the DPI scale M22 turns the
				// value back into the logical units that Top uses.
				this.Top = mouseOnScreen.Y / transform.M22;
				}
			}

		/// <summary>
		/// The window's top stays fixed, so the pointer's Y inside the window becomes the new
		/// height.
		/// </summary>
		private void ResizeFromBottom( Point mousePosition )
			{
			double newHeight = mousePosition.Y;
			if( newHeight <= MaxHeight && newHeight > MinHeight )
				{
				this.Height = newHeight;
				}
			}

		/// <summary>
		/// Mirrors ResizeFromTop along X, scaling the screen position by M11.
		/// </summary>
		private void ResizeFromLeft( Point mousePosition )
			{
			double newWidth = this.ActualWidth - mousePosition.X;
			if( newWidth <= MaxWidth && newWidth > MinWidth )
				{
				this.Width = newWidth;

				var transform = PresentationSource.FromVisual( this ).CompositionTarget.TransformToDevice;
				// To get the real position
				var mouseOnScreen = this.PointToScreen( mousePosition );
				this.Left = mouseOnScreen.X / transform.M11;
				}
			}

		/// <summary>
		/// The left edge stays fixed, so the pointer's X becomes the new width.
		/// </summary>
		private void ResizeFromRight( Point mousePosition )
			{
			double newWidth = mousePosition.X;
			if( newWidth <= MaxWidth && newWidth > MinWidth )
				{
				this.Width = newWidth;
				}
			}

		// This will automatically resize if the shell is resized.
		private void OnSizeChanged( object sender, SizeChangedEventArgs e )
			{
			// A scale of 1 is used when the window has no presentation source yet.
			double m11 = 1;
			double m22 = 1;

			// Get the DPI for the main monitor
			var presentationSource = PresentationSource.FromVisual( this );
			if( presentationSource != null )
				{
				var mainWindowTransform = presentationSource.CompositionTarget.TransformToDevice;
				m11 = mainWindowTransform.M11;
				m22 = mainWindowTransform.M22;
				}

			// DPI-scaled numbers
			// Real area of window
			Int32 newWidth = (Int32)( e.NewSize.Width * m11 );
			Int32 newHeight = (Int32)( e.NewSize.Height * m22 );

			Int32 outerWidth = (Int32)( _BorderRectangle.RadiusX * m11 );
			Int32 outerHeight = (Int32)( _BorderRectangle.RadiusY * m22 );

			// + 1 if we need to cover any extra pixels
			Int32 ellipseWidth = outerWidth * 2 + ( outerWidth == 0 ? 0 : 1 );
			// Example at 125% scaling: an 800x600 window with radius 4 gives 1000x750 pixels,
			// outer 5 and ellipse 11, so the region is (0,0,1001,751) with 11x11 corners. With a
			// radius of 0 the region is rectangular.
			Int32 ellipseHeight = outerHeight * 2 + ( outerHeight == 0 ? 0 : 1 );

			// Create an rounded rect region based on the physical dimmensions (without radius) by + 1 to fill it in
			IntPtr objRegion = GDI32.CreateRoundRectRgn( 0, 0, newWidth + 1, newHeight + 1, ellipseWidth, ellipseHeight );
			var wih = new WindowInteropHelper( this );
			User32.SetWindowRgn( wih.Handle, objRegion, true );
			}

		/// <summary>
		/// Returns zero for every message; only WM_GETMINMAXINFO is marked handled, so all other
		/// messages still reach the default handling.
		/// </summary>
		private static IntPtr WindowProc( IntPtr hwnd, int msg, IntPtr wParam, IntPtr lParam, ref bool handled )
			{
			if( msg == User32.WM_GETMINMAXINFO )
				{
				WmGetMinMaxInfo( hwnd, lParam );
				handled = true;
				}

			return IntPtr.Zero;
			}

		/// <summary>
		/// Rewrites the MINMAXINFO that the message points to, so that a maximized window fills the
		/// work area of the monitor it is on.
		/// </summary>
		private static void WmGetMinMaxInfo( IntPtr hwnd, IntPtr lParam )
			{
			User32.MINMAXINFO mmi = (User32.MINMAXINFO)System.Runtime.InteropServices.Marshal.PtrToStructure( lParam, typeof( User32.MINMAXINFO ) );

			// Adjust the maximized size and position to fit the work area of the correct monitor
			int MONITOR_DEFAULTTONEAREST = 0x00000002;
			IntPtr monitor = User32.MonitorFromWindow( hwnd, MONITOR_DEFAULTTONEAREST );

			// If no monitor is found, the structure is written back unchanged.
			if( monitor != IntPtr.Zero )
				{
				User32.MONITORINFO monitorInfo = new User32.MONITORINFO();
				User32.GetMonitorInfo( monitor, monitorInfo );

				User32.RECT rcWorkArea = monitorInfo.rcWork;
				User32.RECT rcMonitorArea = monitorInfo.rcMonitor;

				User32.RECT rcTaskBar = TaskBarHelper.GetTaskbarRectangle();
				IntPtr handleTaskBarMonitor = User32.MonitorFromRect( ref rcTaskBar, MONITOR_DEFAULTTONEAREST );

				// When the taskbar auto-hides on this monitor, the work area is pulled in by 2
				// pixels on the taskbar's edge.
				if( TaskBarHelper.IsTaskbarAutoHide() && monitor == handleTaskBarMonitor )
					{
					switch( TaskBarHelper.GetTaskbarEdge() )
						{
						case Shell32.AppBarEdge.Left:
							rcWorkArea.left += 2;
							break;

						case Shell32.AppBarEdge.Top:
							rcWorkArea.top += 2;
							break;

						case Shell32.AppBarEdge.Right:
							rcWorkArea.right -= 2;
							break;

						case Shell32.AppBarEdge.Buttom:
							rcWorkArea.bottom -= 2;
							break;
						}
					}

				// Position is relative to the monitor's origin. Example: a monitor and work area
				// both starting at (1920,0) give (0,0), and a work area 1920 wide and 1040 high
				// gives that size.
				mmi.ptMaxPosition.x = Math.Abs( rcWorkArea.left - rcMonitorArea.left );
				mmi.ptMaxPosition.y = Math.Abs( rcWorkArea.top - rcMonitorArea.top );
				mmi.ptMaxSize.x = Math.Abs( rcWorkArea.right - rcWorkArea.left );
				mmi.ptMaxSize.y = Math.Abs( rcWorkArea.bottom - rcWorkArea.top );
				}

			// The changed values take effect only once they are copied back into the message's
			// buffer.
			System.Runtime.InteropServices.Marshal.StructureToPtr( mmi, lParam, true );
			}

		/// <summary>
		/// The context menu's data context is set to this window on each left click, before the
		/// menu opens.
		/// </summary>
		private void iconButton_Click( object sender, MouseButtonEventArgs e )
			{
			// Open the menu
			iconButton.ContextMenu.DataContext = this;
			iconButton.ContextMenu.IsOpen = true;
			}

		/// <summary>
		/// Closing the menu and marking the event handled stops the default opening path, so the
		/// menu opens only through the click handler above.
		/// </summary>
		private void iconButton_ContextMenuOpening( object sender, ContextMenuEventArgs e )
			{
			// This is a toggle event, we need to programatically close the menu just like the original.
			iconButton.ContextMenu.IsOpen = false;

			// Cancel oopening the context menu because we have already opened it.
			e.Handled = true;
			}
		
		// Fire Module Activated Events
		void MainTabsSelectionChanged( object sender, SelectionChangedEventArgs e )
			{
			// Only the first added and the first removed tab are reported; a side with no items
			// reports null.
			ModuleSelectionEventArgs args = new ModuleSelectionEventArgs
			{
				ActiveModule = e.AddedItems.Count > 0 ? e.AddedItems[0] : null,
				DeactiveModule = e.RemovedItems.Count > 0 ? e.RemovedItems[0] : null
			};

			// Nothing is published when the change carries neither an added nor a removed tab.
			if( args.ActiveModule != null || args.DeactiveModule != null )
				{
				_aggregator.GetEvent<ModuleSelectionEvent>().Publish( args );
				}
			}

		/// <summary>
		/// Same double-click and drag behavior as the title bar, without the icon exception.
		/// </summary>
		private void Rectangle_MouseLeftButtonDown( object sender, MouseButtonEventArgs e )
			{
			if( e.ClickCount == 2 )
				{
				if( MaximizeVisibility == Visibility.Visible )
					{
					WindowState = WindowState == WindowState.Normal ? WindowState.Maximized : WindowState.Normal;
					}
				}
			else
				{
				DragMove();
				}
			}

		#endregion // UI Events

		#region Private Fields
		/// <summary>
		/// Corner radius used in the normal state; OnSizeChanged scales it into the window region's
		/// ellipse size.
		/// </summary>
		public const double CornerRadius = 4;

		bool _debug;
		bool _debugFocus;

		IEventAggregator _aggregator;
		Process _dataLifeCycle;
		/// <summary>
		/// Set after the first successful start and never cleared, so after that the HasExited
		/// check decides whether the process is still running.
		/// </summary>
		bool _dataLifeCycleShown;
		WindowState _previousState;
		/// <summary>
		/// The logger is named after the namespace of this class.
		/// </summary>
		private static readonly ILog log = LogManager.GetLogger( MethodInfo.GetCurrentMethod().DeclaringType.Namespace );
		#endregion // Private Fields
		}
	}
