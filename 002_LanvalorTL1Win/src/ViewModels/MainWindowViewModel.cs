/*
 * Keeps the main window's state: status-bar strings, the current page and the one connected
 * TL1Device. ConnenctNewDevice releases any previous device, sends a connect-start command,
 * connects, and reads the station state into CurDips and CurSwitcher. The subscriptions on those
 * two properties turn the values into status-bar text. GetStationStatus refreshes the same two
 * values later and returns to the Top page on any failure. CurDips must be assigned before
 * CurSwitcher, because the CurSwitcher subscription reads CurDips.Value; both assigning methods
 * keep that order. The commands navigate through MainView or open help and the About dialog.
 */
using Lanvalor.TL1_Api;
using Lanvalor.TL1_Win.Common;
using Lanvalor.TL1_Win.Properties;
using Lanvalor.TL1_Win.Views;
using MaterialDesignThemes.Wpf;
using NLog;
using Reactive.Bindings;
using System;
using System.Reactive;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using System.Reflection;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Forms;

namespace Lanvalor.TL1_Win.ViewModels
{
    public class MainWindowViewModel : ViewModelBase
    {
        /// <summary>
        /// Guards Dispose so the managed teardown runs once; it is set only on the disposing path.
        /// </summary>
        private bool _disposed = false;
        /// <summary>
        /// Disposed last in Dispose(true), after the connection subscriptions and the connected
        /// device.
        /// </summary>
        private readonly CompositeDisposable _disposables;
        /// <summary> Connect 以下の複合Disposable </summary>
        private readonly CompositeDisposable _connectionDisposables = new CompositeDisposable();

        public ReactiveCommand HomeCommand { get; }
        public ReactiveCommand PrevCommand { get; }
        public ReactiveCommand HelpCommand { get; }
        public AsyncReactiveCommand AboutCommand { get; }
        public ReactiveCommand DebugCommand { get; }
        public ReactiveCommand DebugCommand2 { get; }
        public ReactiveCommand UpdateUsbCommand { get; }

        public ReactiveProperty<string> Status_StationID { get; }
        public ReactiveProperty<string> Status_Switcher { get; }
        public ReactiveProperty<string> Status_Wire { get; }
        public ReactiveProperty<string> Status_Mac { get; }
        public ReactiveProperty<string> Status_Seial { get; }
        public ReactiveProperty<string> Status_IP { get; }
        /// <summary>
        /// Firmware version as read from the device; it stays 0 until the first successful status
        /// read.
        /// </summary>
        public ReactiveProperty<UInt32> Status_Rev { get; }
        /// <summary>
        /// Set only by ConnenctNewDevice after Connect succeeds. It is cleared on an exception or
        /// on Dispose, and it stays assigned when the later status read returns false.
        /// </summary>
        public TL1Device ConnectedDevice { get; private set; }

        public string AppVersion { get; }

        /// <summary>
        /// 表示ページ番号
        /// </summary>
        public ReactiveProperty<PageMode> CurrentPageIndex { get; set; }

        /// <summary>
        /// 接続確認された機器のDIP情報
        /// </summary>
        public ReactiveProperty<TallyApiDips> CurDips { get; private set; }

        /// <summary>
        /// 接続確認された機器の連動機器情報
        /// </summary>
        public ReactiveProperty<TallyApiSwitcher> CurSwitcher { get; private set; }

        /// <summary>
        /// 接続確認された機器のネットワーク情報
        /// </summary>
        public ReactiveProperty<TallyApiNetwork> CurNetwork { get; private set; }
        public ReactiveCommand UpdateStateCommand { get; }

        public MainWindowViewModel()
        {
            this.HelpCommand = new ReactiveCommand().AttachTo(this);
            this.HelpCommand.Subscribe(_ => this.OnHelpCommand()).AttachTo(this);

            this.AboutCommand = new AsyncReactiveCommand().AttachTo(this);
            this.AboutCommand.Subscribe(_ => this.OnAboutCommand()).AttachTo(this);

            this.DebugCommand = new ReactiveCommand().AttachTo(this);
            this.DebugCommand.Subscribe(_ => this.OnDebugCommand()).AttachTo(this);

            this.DebugCommand2 = new ReactiveCommand().AttachTo(this);
            this.DebugCommand2.Subscribe(_ => this.OnDebugCommand2()).AttachTo(this);

            this.UpdateUsbCommand = new ReactiveCommand().AttachTo(this);
            this.UpdateUsbCommand.Subscribe(_ => this.JumpPage(PageMode.UpdateUsbDirect)).AttachTo(this);

            // Placeholder texts shown until a device's state has been read.
            this.Status_StationID = new ReactiveProperty<string>("StationID:0").AttachTo(this); 
            this.Status_Switcher = new ReactiveProperty<string>("ETH-mode LiveWedge").AttachTo(this); 
            this.Status_Wire = new ReactiveProperty<string>("Wireless").AttachTo(this); 
            this.Status_Mac = new ReactiveProperty<string>("Mac:00:00:00:00").AttachTo(this); 
            this.Status_Seial = new ReactiveProperty<string>("TL1SXXXAXXXXXX").AttachTo(this);
            this.Status_IP = new ReactiveProperty<string>("0.0.0.0").AttachTo(this);
            this.Status_Rev = new ReactiveProperty<uint>(0).AttachTo(this);
            this.CurrentPageIndex = new ReactiveProperty<PageMode>(PageMode.Top).AttachTo(this);
            this.CurDips = new ReactiveProperty<TallyApiDips>().AttachTo(this);
            this.CurSwitcher = new ReactiveProperty<TallyApiSwitcher>().AttachTo(this);
            this.CurNetwork = new ReactiveProperty<TallyApiNetwork>().AttachTo(this);

            this.HomeCommand = new ReactiveCommand().AttachTo(this);
            this.PrevCommand = new ReactiveCommand().AttachTo(this);
            _disposables = new CompositeDisposable();

            Version _version = Assembly.GetCallingAssembly().GetName().Version;
            AppVersion = string.Format("{0}.{1}.{2}", _version.Major, _version.Minor, _version.Build);

            // DIP SW が変化したら表示を更新する
            CurDips
                .Subscribe(v =>
                {
                    // The property starts out as null and passes that value on to the subscriber,
                    // so the null case is skipped.
                    if (v != null)
                    {
                        MainView.SetDipPins(v);
                        Status_StationID.Value = "StationID:" + v.StationID.ToString();
                        Status_Wire.Value = v.IsWiredMode ? "Wired" : "Wireless";
                    }
                })
                .AttachTo(this);

            CurSwitcher
                .Subscribe(v =>
                {
                    string path = "";
                    if (v != null)
                    {
                        // Reads CurDips.Value, so CurDips must already hold the new device's DIP
                        // state when CurSwitcher is set. In GPIO mode the switcher value v.Swtcher
                        // is ignored. For example, GpioType 0, GpioChannelMode 1 and GpioPolarity
                        // 0 give "GPIO-mode Type1 8ch Nor". Any nonzero field selects the second
                        // choice.
                        if (CurDips.Value.IsGpioMode)
                        {
                            // 連動先はGPIO
                            path = "GPIO-mode " + (CurDips.Value.GpioType == 0 ? "Type1" : "Type2") + " " + (CurDips.Value.GpioChannelMode == 0 ? "4ch" : "8ch") + " " + (CurDips.Value.GpioPolarity == 0 ? "Nor" : "Rev");
                        }
                        else
                        {
                            // 連動先はETH
                            switch (v.Swtcher)
                            {
                                case TallyApiSwitcher_mode.LiveWedge:   path = "ETH-mode LiveWedge";   break;
                                case TallyApiSwitcher_mode.ATEM:        path = "ETH-mode ATEM"; break;
                                case TallyApiSwitcher_mode.Tricaster:   path = "ETH-mode Tricaster"; break;
                                case TallyApiSwitcher_mode.vMix:        path = "ETH-mode vMix"; break;
                                case TallyApiSwitcher_mode.Wirecast:    path = "ETH-mode Wirecast"; break;
                                // Any switcher value outside the five listed modes is shown as
                                // "ETH-None".
                                default:                                path = "ETH-None";
                                    break;
                            }

                        }
                        Status_Switcher.Value = path;
                    }
                })
                .AttachTo(this);

            //-------------------------------------------
            // Commands
            this.HomeCommand
                .Subscribe(_ => MainView.JumpPage(PageMode.Top))
                .AttachTo(this);

            // Nothing happens on Top. From Menu or UpdateUsbDirect the command goes to Top. From
            // every other page it goes back to Menu.
            this.PrevCommand
                .Subscribe(_ => {
                    if (CurrentPageIndex.Value != PageMode.Top)
                    {
                        if ((CurrentPageIndex.Value == PageMode.Menu) || (CurrentPageIndex.Value == PageMode.UpdateUsbDirect))
                            MainView.JumpPage(PageMode.Top);
                        else 
                            MainView.JumpPage(PageMode.Menu);
                    }
                })
                .AttachTo(this);
            this.UpdateStateCommand = new ReactiveCommand().AttachTo(this);
            // The bool result is dropped; GetStationStatus reports its own failures and changes
            // the page itself.
            this.UpdateStateCommand.Subscribe(async _ => await GetStationStatus()).AttachTo(this);

        }

        /// <summary>
        /// The finalizer passes false: the managed objects may already be finalized by then.
        /// </summary>
        ~MainWindowViewModel()
        {
            // With false, Dispose does nothing, because all of its work sits inside the disposing
            // branch.
            Dispose(false);
        }

        protected virtual async void Dispose(bool disposing)
        {
            if (!_disposed)
            {
                if (disposing)
                {
                    // マネージ リソースを解放します
                    _connectionDisposables.Dispose();

                    if (ConnectedDevice != null)
                    {
                        ConnectedDevice.Dispose();
                        ConnectedDevice = null;
                    }
                    _disposables.Dispose();

                    System.Console.WriteLine("MainWindowViewModel.Disposed");
                    _disposed = true;
                }
            }
        }

        //-------------------------------------------
        // Commands

        /// <summary>
        /// Helpのオンライン項目が選択された時のハンドラ
        /// </summary>
        private void OnHelpCommand()
        {
            // Hands the help link to Process.Start, which opens it with the system's default
            // handler.
            System.Diagnostics.Process.Start(Resources.App_HelpLink);
        }

        /// <summary>
        /// Helpのバージョン情報と著作権情報を表示
        /// </summary>
        private async Task OnAboutCommand()
        {
            using (var vm = new AboutViewModel())
            {
                vm.ParentViewModel.Value = this;
                // The view model is disposed only after the dialog closes, because the await sits
                // inside the using block.
                await DialogHost.Show(new AboutDialog() { DataContext = vm }, "RootDialog");
            }
        }

        //------------------------------------------------------
        // 解放

        //-------------------------------------------
        /// <summary>
        /// DisposeManaged で使用されるオーバーライド用メソッドです。
        /// </summary>
        protected override void DisposeManaged()
        {
        }

        public async void OnDebugCommand()
        {
        }

        public async void OnDebugCommand2()
        {
            // Goes straight to the Menu page without connecting to a device.
            JumpPage(PageMode.Menu);
        }



        /// <summary>
        /// 新しい機器に接続にチャレンジする
        /// </summary>
        /// <param name="name">デバイス名</param>
        /// <param name="ipAddress">IPアドレス</param>
        /// <param name="udpport">udpポート</param>
        /// <param name="tcpport">tcpポート</param>
        public async Task<bool> ConnenctNewDevice(string name, string ipAddress, int udpport = InternalConfiguration_T.UDP_Port, int tcpport = InternalConfiguration_T.TCP_Port)
        {
            // Every attempt waits one second before the previous device is released.
            bool ret = false;
            await Task.Delay(1000);
            // The old device is released first because the new one binds the same
            // InternalConfiguration_T.LocalPort.
            if (ConnectedDevice != null)
            {
                ConnectedDevice.Dispose();
                ConnectedDevice = null;
            }

            // 機器に対して接続開始コマンドを送信する。
            await SwMainApi.SendConnectStartAsync(ipAddress, InternalConfiguration_T.ConnectPort, InternalConfiguration_T.LocalPort);
            TL1Device nextDevice = new TL1Device(name, ipAddress, udpport, tcpport, InternalConfiguration_T.LocalPort);

            // The progress dialog's token source cancels the status read. The finally block closes
            // the dialog on every path, including the early returns.
            var ctl = MainView.ShowSmallProgress("Please wait...", true);
            try
            {
                // 接続確認
                await nextDevice.Connect();
                // A failed connect shows no error message here; it only clears the connection
                // subscriptions, releases the device and returns false. ConnectedDevice stays
                // null, since the previous device was already cleared.
                if (!nextDevice.IsConnected)
                {
                    _connectionDisposables.Clear();
                    nextDevice.Dispose();
                    return false;
                }
                // Assigned before the status read, so a later read failure leaves this device
                // connected.
                ConnectedDevice = nextDevice;

                // develop modeでは強制Connect()
                if (IsDevelopModeKeyPress())
                {
                    ret = true;
                }
                else
                {
                        // 機器の設定値を取得する。
                        ret = await ConnectedDevice.GetStationStatus(TL1Device.StationStatusFlags.All, ctl.cts);
                    if(ret)
                    {
                        // DIP state goes in before the switcher, as the CurSwitcher subscription
                        // requires.
                        CurDips.Value = ConnectedDevice.State_Dips.Value;
                        CurSwitcher.Value = ConnectedDevice.State_Switcher.Value;
                        Status_IP.Value = "IP:" + ConnectedDevice.DeviceIp.ToString();
                        Status_Mac.Value = "MAC:" + ConnectedDevice.State_MacAddress.Value;
                        Status_Seial.Value = ConnectedDevice.State_SerialNumber.Value;
                        Status_Rev.Value = ConnectedDevice.State_FirmwareVersion.Value;
                    }
                }
            }
            catch (Exception e)
            {
                // Only the exception message is logged, and the user sees no dialog on this path.
                App.logger.Error("ConnectedDevice Exception" + e.Message);
                // The failed device is released, so its port is free for the next try.
                nextDevice.Dispose();
                ConnectedDevice = null;
                return false;
            }
            finally
            {
                ctl.Close();
            }
            // A status read that returned false shows the connect-failed text and returns false.
            if(!ret)
            {
                ShowErrorMessage(Resources.ErrMsg_ConnectFailed);
                return false;
            }

            return true;
        }

        private void OnSelectDeviceDialogClosing(object sender, DialogClosingEventArgs e)
        {
        }

        /// <summary>
        /// 機器からステーション・ネットワーク情報を取得します。
        /// </summary>
        /// <param name="flag"> 取得設定フラグ</param>
        public async Task<bool> GetStationStatus(TL1Device.StationStatusFlags flag = TL1Device.StationStatusFlags.All)
        {
            // Stays false unless the read succeeds. A device that is not connected, a cancelled
            // progress dialog or an exception therefore all end in the error path below.
            bool successed = false;

            // 接続確認
            if (ConnectedDevice.IsConnected)
            {
                var ctrl = MainView.ShowSmallProgress("Please wait...", true);
                try
                {
                    successed = await ConnectedDevice.GetStationStatus(flag, ctrl.cts);
                    if (successed)
                    {
                        // Only the DIP and switcher state are refreshed here; the IP, MAC, serial
                        // and revision texts keep the values from connect time.
                        CurDips.Value = ConnectedDevice.State_Dips.Value;
                        CurSwitcher.Value = ConnectedDevice.State_Switcher.Value;
                    }

                }
                catch (System.OperationCanceledException) { }
                catch (Exception e)
                {
                }
                finally
                {
                    ctrl.Close();
                }
            }
            // Every failure, including cancellation, is logged, shown in a message box and sends
            // the user back to Top.
            if (!successed)
            {
                App.logger.Error(Resources.ErrMsg_SendCommandError);
                System.Windows.Forms.MessageBox.Show(Resources.ErrMsg_SendCommandError);
                JumpPage(PageMode.Top);
            }
            return successed;
        }
    }

}
