/*
 * Lists devices found by a broadcast discovery and connects to the one the user picks.
 * DiscoverDeviceCommand can run only while no discovery is in progress, and it runs DiscoverDevice
 * 100 ms after it fires. DiscoverDevice clears the backing list, marks the busy notifier and
 * appends each result, and Devices mirrors that list. Selecting an item passes its name, address
 * and ports to MainViewModel.ConnenctNewDevice and, on success, switches to the menu page.
 */
using System;
using System.Collections.ObjectModel;
using System.Reactive.Disposables;
using System.Reactive.Linq;

using Reactive.Bindings;
using Reactive.Bindings.Extensions;
using Reactive.Bindings.Notifiers;

using Lanvalor.TL1_Api;
using Lanvalor.TL1_Win.Common;
using Lanvalor.TL1_Win.Views;
using System.ComponentModel.DataAnnotations;

namespace Lanvalor.TL1_Win.ViewModels {
    class PageTopViewModel : ViewModelBase {
        #region Compornent

        private bool _disposed = false;
        /// <summary>
        /// Holds the read-only collection, the discovery command and that command's subscription,
        /// so Dispose(true) releases them together.
        /// </summary>
        private readonly CompositeDisposable _disposables = new CompositeDisposable();

        #endregion

        #region Properties

        private readonly ObservableCollection<DiscoverResult> _devices = new ObservableCollection<DiscoverResult>();
        public ReadOnlyReactiveCollection<DiscoverResult> Devices { get; }
        /// <summary>
        /// ProcessStart marks the notifier busy until the returned token is disposed, and that
        /// token gates DiscoverDeviceCommand.
        /// </summary>
        private readonly BusyNotifier _discoverBusy;

        public ReactiveCommand DiscoverDeviceCommand { get; }
        public ReactiveCommand<DiscoverResult> SelectedListItemCommand { get; }

        [Required]
        [RegularExpression("^(?:(?:25[0-5]|2[0-4][0-9]|[01]?[0-9][0-9]?)\\.){3}(?:25[0-5]|2[0-4][0-9]|[01]?[0-9][0-9]?)$")]
        public ReactiveCommand UpdateUsbCommand { get; }
        #endregion

        #region Constructor / Destructor
        public PageTopViewModel() {

            this.Devices = _devices.ToReadOnlyReactiveCollection().AddTo(_disposables);
            this._discoverBusy = new BusyNotifier();

            // Inverse makes the command executable only while no discovery is running, so repeated
            // clicks cannot start overlapping broadcasts.
            this.DiscoverDeviceCommand = _discoverBusy.Inverse().ToReactiveCommand().AddTo(_disposables);
            this.DiscoverDeviceCommand
                .Delay(TimeSpan.FromMilliseconds(100))
                .Subscribe(_ => {
                    DiscoverDevice();
                    }).AddTo(_disposables);
            this.SelectedListItemCommand = new ReactiveCommand<DiscoverResult>().AddTo(_disposables);
            this.SelectedListItemCommand
                .Subscribe(async v => {
                    // A null selection is ignored.
                    if(v != null) {
                        Console.WriteLine(String.Format("selected  ip={0}, Port={1}", v.Address.ToString(), v.TallyApiFindSwAck.UdpPort));
                        // The UDP and TCP ports both come from the device's find acknowledgment,
                        // and the page changes only when the call returns true.
                        var ret = await MainViewModel.ConnenctNewDevice(v.DisplayNameString, v.Address.ToString(), v.TallyApiFindSwAck.UdpPort, v.TallyApiFindSwAck.TcpPort);
                        if (true == ret) {
                            if (true == IsDevelopModeKeyPress()) {
                                MainView.JumpPage(PageMode.Menu);
                            } else {
                                MainView.JumpPage(PageMode.Menu);
                            }
                        }
                    }
                });

            this.UpdateUsbCommand = new ReactiveCommand().AttachTo(this);
            this.UpdateUsbCommand
                .Subscribe(_ => {
                    JumpPage(PageMode.UpdateUsbDirect);
                });

        }
        ~PageTopViewModel() { this.Dispose(false); }
        public void Dispose() {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
        protected virtual void Dispose(bool disposing) {
            // Repeated Dispose calls do nothing after the first.
            if (this._disposed) return;
            // The finalizer passes false, so the subscriptions are released only by an explicit
            // Dispose.
            if (disposing) {
                this._disposables.Dispose();
            }
            this._disposed = true;
        }
        #endregion

        private void DiscoverDevice() {
            // The busy token is held until the broadcast completes or fails, which then re-enables
            // the discovery command.
            var d_disp = _discoverBusy.ProcessStart();
            // Each run starts from an empty list, so results from earlier runs are dropped.
            this._devices.Clear();
            SwMainApi.DiscoverBroadcast()
                .Subscribe((DiscoverResult d) => {
                    // Results are appended as they arrive, and duplicates are not filtered here.
                    this._devices.Add(d);
                    }
                , (System.Exception ex) => {
                    d_disp.Dispose();
                    return;
                }
                , () => {
                    d_disp.Dispose();
                    return;
                });
        }
    }
}
