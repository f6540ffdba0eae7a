/*
 * Code-behind for the main window. It navigates a Frame over a fixed list of page URIs, using the
 * frame's journal for back and forward where it can and otherwise stepping through the list with
 * the index clamped to its ends. JumpPage indexes that list by casting a PageMode to int, so the
 * list order has to follow that enum's values. Each navigation fades the frame in over one second.
 * The window also creates one SmallProgressControl on demand, wires its events to the progress
 * dialog, and shows DIP switch states.
 */
using Lanvalor.TL1_Api;
using Lanvalor.TL1_Win.ViewModels;
using Lanvalor.TL1_Win.Views;
using MahApps.Metro.Controls;
using MaterialDesignThemes.Wpf;
using NLog;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;
using System.Windows.Navigation;

namespace Lanvalor.TL1_Win.Views
{
    public partial class MainWindow
    {
        //----
        public MainWindowViewModel ViewModel { get; }

        /// <summary>
        /// Created on the first ShowSmallProgress call and reused afterwards.
        /// </summary>
        public SmallProgressControl smallProgressControl;   // dialog

        //----
        List<Uri> _uriList = new List<Uri> {
            new Uri("Views/PageTop.xaml",UriKind.Relative),
            new Uri("Views/PageMenu.xaml",UriKind.Relative),
            new Uri("Views/PageSwitcher.xaml",UriKind.Relative),
            new Uri("Views/PageLamp.xaml",UriKind.Relative),
            new Uri("Views/PageNetwork.xaml",UriKind.Relative),
            new Uri("Views/PageUpdate.xaml",UriKind.Relative),
            new Uri("Views/PageUpdateUsb.xaml",UriKind.Relative),
            new Uri("Views/PageUpdateUsb.xaml",UriKind.Relative),
            new Uri("Views/PageWirecastListner.xaml",UriKind.Relative)
        };

        NavigationService _navi;
        //----
        public MainWindow()
        {
            this.ViewModel = new MainWindowViewModel();

            // Set before InitializeComponent so resource strings read while the XAML loads use the
            // UI culture.
            Properties.Resources.Culture = System.Globalization.CultureInfo.CurrentUICulture;
            this.InitializeComponent();
            // PART_Frame exists only after InitializeComponent, so its NavigationService is
            // fetched here.
            this._navi = PART_Frame.NavigationService;
            DebugMenu2.Visibility = Visibility.Collapsed;
            DebugMenu.Visibility = Visibility.Collapsed;
            UpdateLampUSB.Visibility = Visibility.Collapsed;

        }


        //------
        void PART_Frame_Loaded(object sender, RoutedEventArgs e)
        {
            _navi.Navigate(_uriList[0]);

        }

        void prevButton_Click(object sender, RoutedEventArgs e)
        {
            if(_navi.CanGoBack)
            {
                _navi.GoBack();
            }
            else
            {
                // With no back entry, moves to the previous list entry. If the current page is not
                // in the list, FindIndex gives -1, so i becomes -2 and clamps to 0; from index 0
                // it also stays at 0.
                int i = _uriList.FindIndex(p => p == _navi.CurrentSource) - 1;
                if(i < 0)
                {
                    i = 0;
                }
                if(i >= _uriList.Count())
                {
                    i = _uriList.Count - 1;
                }
                _navi.Navigate(_uriList[i]);
            }

        }

        void nextButton_Click(object sender, RoutedEventArgs e)
        {
            if(_navi.CanGoForward)
            {
                _navi.GoForward();
            }
            else
            {
                // An unknown page gives -1 + 1 = 0, the first entry. From the last entry the index
                // clamps back to the last one.
                int i = _uriList.FindIndex(p => p == _navi.CurrentSource) + 1;
                if(i < 0)
                {
                    i = 0;
                }
                if(i >= _uriList.Count())
                {
                    i = _uriList.Count - 1;
                }
                _navi.Navigate(_uriList[i]);
            }
        }

        void PART_Frame_Navigated(object sender, NavigationEventArgs e)
        {
            DoubleAnimation d = new DoubleAnimation();
            d.From = 0;
            d.To = 1;
            d.Duration = new Duration(TimeSpan.FromMilliseconds(1000));
            // Restarts opacity at 0 on every navigation, so each page fades in over one second.
            PART_Frame.BeginAnimation(OpacityProperty, d);


        }

        public void JumpPage(PageMode index)
        {
            // Navigation, the page index, the back arrow and the footer are all updated only when
            // the requested page differs from the current one.
            int currentIndex = _uriList.FindIndex(p => p == _navi.CurrentSource);
            if (currentIndex != (int)(index))
            {
                _navi.Navigate(_uriList[(int)(index)]);
                ViewModel.CurrentPageIndex.Value = index;
                // The back arrow is hidden on index 0; the footer is hidden on Top and
                // UpdateUsbDirect.
                PrevAllow.Visibility = ((int)(index) == 0) ? Visibility.Hidden : Visibility.Visible;
                FooterStatusBar.Visibility=(PageMode.Top==index || PageMode.UpdateUsbDirect==index) ? Visibility.Hidden : Visibility.Visible; 
            }
        }

        //---------------
        public SmallProgressControl ShowSmallProgress(String message = "Please wait...", Boolean EnableCancel = true)
        {
            // Handlers are attached only on the first call. Attaching them on every call would
            // stack duplicates, including on the Cancel button.
            if (smallProgressControl == null)
            {
                smallProgressControl = new SmallProgressControl();

                smallProgressControl.EventShowProgressRing += (sender, arg) =>
                {
                    SmallProgressControlArgs s = (SmallProgressControlArgs)arg;
                    this.ProgressRingBox_Message.Text = s.Message;
                    this.ProgressRingBox.IsOpen = true;
                };

                smallProgressControl.EventCloseProgressRing += (sender, arg) =>
                {
                    this.ProgressRingBox.IsOpen = false;
                };

                smallProgressControl.EventSetProgressRingValue += (sender, arg) =>
                {
                    SmallProgressControlArgs s = (SmallProgressControlArgs)arg;
                    this.ProgressRingBox_Message.Text = s.Message;
                    this.ProgressRingBox_Value.Text = s.Value.ToString("0") + "%";
                };
                this.ProgressRingBox_Cancel.Click += (sender, e) =>
                {
                    // cts is the source made by the most recent Show call.
                    smallProgressControl.cts.Cancel();
                };
            }
            this.ProgressRingBox_Cancel.Visibility = EnableCancel ? Visibility.Visible : Visibility.Hidden;
            // Show creates a fresh token source each time, so a caller reads cts from the returned
            // control after this call to see Cancel.
            smallProgressControl.Show(message);
            return smallProgressControl;
        }


        public void SetDipPins(TallyApiDips v)
        {
            // A DIP value of 1 draws the pin at the bottom; any other value draws it at the top.
            DIPpin0.VerticalAlignment = (v.Dip0 == 1) ? VerticalAlignment.Bottom : VerticalAlignment.Top;
            DIPpin1.VerticalAlignment = (v.Dip1 == 1) ? VerticalAlignment.Bottom : VerticalAlignment.Top;
            DIPpin2.VerticalAlignment = (v.Dip2 == 1) ? VerticalAlignment.Bottom : VerticalAlignment.Top;
            DIPpin3.VerticalAlignment = (v.Dip3 == 1) ? VerticalAlignment.Bottom : VerticalAlignment.Top;
            DIPpin4.VerticalAlignment = (v.Dip4 == 1) ? VerticalAlignment.Bottom : VerticalAlignment.Top;
            DIPpin5.VerticalAlignment = (v.Dip5 == 1) ? VerticalAlignment.Bottom : VerticalAlignment.Top;
            DIPpin6.VerticalAlignment = (v.Dip6 == 1) ? VerticalAlignment.Bottom : VerticalAlignment.Top;
            DIPpin7.VerticalAlignment = (v.Dip7 == 1) ? VerticalAlignment.Bottom : VerticalAlignment.Top;
        }

    }


}
