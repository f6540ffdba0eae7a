/*
 * Lets the user choose which video switcher the connected tally device follows, along with that
 * switcher's network address, the preview lamp mode and the GPIO port options, and sends each
 * confirmed choice to the device over UDP. Each bound command opens a modal dialog in the
 * "RootDialog" host, checks what the user entered, updates the reactive properties, and then calls
 * SendCommand or SendCommand_GPIO. SelectedMode drives the IsSelectedMode_* flags that the view
 * shows. _curSwitcher follows MainViewModel.CurSwitcher, so switcher state coming from the device
 * fills in the mode, the active address and the lamp flags. The GPIO settings are held only in
 * three private bytes here and are never read back from _curSwitcher.
 */
using System;
using System.Net;
using System.Reactive.Linq;
using System.Reactive.Subjects;
using System.Windows;
using System.Windows.Controls;
using Lanvalor.TL1_Api;
using Lanvalor.TL1_Win.Common;
using Lanvalor.TL1_Win.Views;
using MaterialDesignThemes.Wpf;
using Reactive.Bindings;
using Reactive.Bindings.Extensions;
using Reactive.Bindings.Interactivity;


namespace Lanvalor.TL1_Win.ViewModels
{
    /// <summary>
    /// Owns every subscription and reactive object it creates through AttachTo(this), so disposing
    /// the view model tears all of them down together.
    /// </summary>
    class PageSwitcherViewModel : ViewModelBase
    {
        /// <summary>
        /// One command per button in the view. Each handler either sends right away (LiveWedge) or
        /// first collects input through a dialog.
        /// </summary>
        public ReactiveCommand SelectCommand_LiveWedge { get; }
        public ReactiveCommand SelectCommand_Atem { get; }
        public ReactiveCommand SelectCommand_Tricaster { get; }
        public ReactiveCommand SelectCommand_vMix { get; }
        public ReactiveCommand SelectCommand_Wirecast { get; }
        public ReactiveCommand SelectCommand_GPIO { get; }
        public ReactiveCommand SelectCommand_PreviewLampMode { get; }

        /// <summary>
        /// The mode committed on this page. It changes only after the user confirms a dialog, or
        /// when the device reports its state through _curSwitcher.
        /// </summary>
        public ReactiveProperty<TallyApiSwitcher_mode> SelectedMode { get; }
        public ReactiveProperty<bool> IsSelectedMode_LiveWedge { get; }
        public ReactiveProperty<bool> IsSelectedMode_Atem { get; }
        public ReactiveProperty<bool> IsSelectedMode_Tricaster { get; }
        public ReactiveProperty<bool> IsSelectedMode_vMix { get; }
        public ReactiveProperty<bool> IsSelectedMode_Wirecast { get; }
        public ReactiveProperty<bool> IsSelectedMode_GPIO { get; }

        /// <summary>
        /// Each switcher keeps its own address string, so moving from one mode to another and back
        /// still offers the last address entered for that switcher.
        /// </summary>
        public ReactiveProperty<string> AtemIpAddress { get; }
        public ReactiveProperty<string> TricasterIpAddress { get; }
        public ReactiveProperty<string> vMixIpAddress { get; }
        public ReactiveProperty<string> WirecastIpAddress { get; }
        public ReactiveProperty<string> GPIO_Option { get; }
        public ReactiveProperty<TallyApiPreviewLampMode> SelectedPreviewLampMode { get; }
        public ReactiveProperty<bool> IsPreviewIllumi_Enable { get; }
        public ReactiveProperty<bool> IsPreviewIllumi_Disable { get; }

        /// <summary>
        /// Each byte holds 0 or 1 and maps onto a pair of dialog options: type 0 is OC and 1 is
        /// CMOS, channel 0 is CH4 and 1 is CH8, polarity 0 is normal and 1 is reversed. All three
        /// start at 0.
        /// </summary>
        private byte _GPIO_type = 0;
        private byte _GPIO_channel = 0;
        private byte _GPIO_polarity = 0;

        /// <summary>
        /// Local mirror of the device-reported switcher state. A null value means nothing has been
        /// reported yet.
        /// </summary>
        public ReactiveProperty<TallyApiSwitcher> _curSwitcher { get; private set; }

        public PageSwitcherViewModel()
        {
            // LiveWedge needs no address, so its command sets the mode and sends straight away
            // without a dialog.
            SelectCommand_LiveWedge = new ReactiveCommand().AttachTo(this);
            SelectCommand_LiveWedge.Subscribe(_ =>
            {
                SelectedMode.Value = TallyApiSwitcher_mode.LiveWedge;
                SendCommand();
            }).AttachTo(this);

            SelectCommand_Atem = new ReactiveCommand().AttachTo(this);
            SelectCommand_Atem.Subscribe(_ => OnSelectAtem()).AttachTo(this);

            SelectCommand_Tricaster = new ReactiveCommand().AttachTo(this);
            SelectCommand_Tricaster.Subscribe(_ => OnSelectTricaster()).AttachTo(this);

            SelectCommand_vMix = new ReactiveCommand().AttachTo(this);
            SelectCommand_vMix.Subscribe(_ => OnSelectvMix()).AttachTo(this);

            SelectCommand_Wirecast = new ReactiveCommand().AttachTo(this);
            SelectCommand_Wirecast.Subscribe(_ => OnSelectWirecast()).AttachTo(this);

            SelectCommand_GPIO = new ReactiveCommand().AttachTo(this);
            SelectCommand_GPIO.Subscribe(_ => OnSelectGPIO()).AttachTo(this);

            SelectCommand_PreviewLampMode = new ReactiveCommand().AttachTo(this);
            SelectCommand_PreviewLampMode.Subscribe(_ => OnSelectPreviewLampMode()).AttachTo(this);

            // DistinctUntilChanged stops the view from being notified when a flag is set to the
            // value it already holds. RaiseLatestValueOnSubscribe gives new subscribers the
            // current value.
            IsSelectedMode_LiveWedge = new ReactiveProperty<bool>(false, ReactivePropertyMode.DistinctUntilChanged | ReactivePropertyMode.RaiseLatestValueOnSubscribe).AttachTo(this);
            IsSelectedMode_Atem = new ReactiveProperty<bool>(false, ReactivePropertyMode.DistinctUntilChanged | ReactivePropertyMode.RaiseLatestValueOnSubscribe).AttachTo(this);
            IsSelectedMode_Tricaster = new ReactiveProperty<bool>(false, ReactivePropertyMode.DistinctUntilChanged | ReactivePropertyMode.RaiseLatestValueOnSubscribe).AttachTo(this);
            IsSelectedMode_vMix = new ReactiveProperty<bool>(false, ReactivePropertyMode.DistinctUntilChanged | ReactivePropertyMode.RaiseLatestValueOnSubscribe).AttachTo(this);
            IsSelectedMode_Wirecast = new ReactiveProperty<bool>(false, ReactivePropertyMode.DistinctUntilChanged | ReactivePropertyMode.RaiseLatestValueOnSubscribe).AttachTo(this);
            IsSelectedMode_GPIO = new ReactiveProperty<bool>(false, ReactivePropertyMode.DistinctUntilChanged | ReactivePropertyMode.RaiseLatestValueOnSubscribe).AttachTo(this);
            SelectedMode = new ReactiveProperty<TallyApiSwitcher_mode>(TallyApiSwitcher_mode.LiveWedge, ReactivePropertyMode.DistinctUntilChanged | ReactivePropertyMode.RaiseLatestValueOnSubscribe).AttachTo(this);
            // SelectedMode replays its latest value on subscribe, so this handler runs at once
            // with LiveWedge and sets that flag true and the others false before the view binds.
            SelectedMode.Subscribe(v =>
            {
                IsSelectedMode_LiveWedge.Value = (v == TallyApiSwitcher_mode.LiveWedge) ? true : false;
                IsSelectedMode_Atem.Value = (v == TallyApiSwitcher_mode.ATEM) ? true : false;
                IsSelectedMode_Tricaster.Value = (v == TallyApiSwitcher_mode.Tricaster) ? true : false;
                IsSelectedMode_vMix.Value = (v == TallyApiSwitcher_mode.vMix) ? true : false;
                IsSelectedMode_Wirecast.Value = (v == TallyApiSwitcher_mode.Wirecast) ? true : false;
            });

            // These initial addresses are what the dialogs show until the user confirms a value or
            // the device reports one.
            AtemIpAddress = new ReactiveProperty<string>("192.168.10.240", ReactivePropertyMode.DistinctUntilChanged | ReactivePropertyMode.RaiseLatestValueOnSubscribe).AttachTo(this);
            TricasterIpAddress = new ReactiveProperty<string>("192.168.1.240", ReactivePropertyMode.DistinctUntilChanged | ReactivePropertyMode.RaiseLatestValueOnSubscribe).AttachTo(this);
            vMixIpAddress = new ReactiveProperty<string>("192.168.0.3", ReactivePropertyMode.DistinctUntilChanged | ReactivePropertyMode.RaiseLatestValueOnSubscribe).AttachTo(this);
            WirecastIpAddress = new ReactiveProperty<string>("192.168.0.10", ReactivePropertyMode.DistinctUntilChanged | ReactivePropertyMode.RaiseLatestValueOnSubscribe).AttachTo(this);
            GPIO_Option = new ReactiveProperty<string>().AttachTo(this);

            // Starts as Enable, but both lamp flags start false, so the view shows neither option
            // until _curSwitcher delivers a non-null state.
            SelectedPreviewLampMode = new ReactiveProperty<TallyApiPreviewLampMode>(TallyApiPreviewLampMode.Enable).AttachTo(this);
            IsPreviewIllumi_Enable = new ReactiveProperty<bool>(false, ReactivePropertyMode.DistinctUntilChanged | ReactivePropertyMode.RaiseLatestValueOnSubscribe).AttachTo(this);
            IsPreviewIllumi_Disable = new ReactiveProperty<bool>(false, ReactivePropertyMode.DistinctUntilChanged | ReactivePropertyMode.RaiseLatestValueOnSubscribe).AttachTo(this);

            // Starts from null and keeps in step with MainViewModel.CurSwitcher. Because of
            // RaiseLatestValueOnSubscribe, the subscription below sees the current value
            // immediately.
            _curSwitcher = MainViewModel.CurSwitcher.ToReactiveProperty(null, ReactivePropertyMode.DistinctUntilChanged | ReactivePropertyMode.RaiseLatestValueOnSubscribe).AttachTo(this);
            _curSwitcher.Subscribe(v =>
            {
                // Null is skipped, so the default address and mode values stay in place until real
                // state arrives.
                if (v != null)
                {
                    // Setting the mode here only updates the UI flags. Nothing is sent back to the
                    // device, because sending happens only in the command handlers.
                    SelectedMode.Value = v.Swtcher;

                    if (v.Swtcher == TallyApiSwitcher_mode.ATEM)
                    {
                        // Only the reported switcher's address field is overwritten from the uint
                        // form. The other switchers keep whatever address they already had.
                        AtemIpAddress.Value = CodeTools.Uint32ToIPAddress(v.IPAddress).ToString();
                    }
                    else if (v.Swtcher == TallyApiSwitcher_mode.Tricaster)
                    {
                        TricasterIpAddress.Value = CodeTools.Uint32ToIPAddress(v.IPAddress).ToString();
                    }
                    else if (v.Swtcher == TallyApiSwitcher_mode.vMix)
                    {
                        vMixIpAddress.Value = CodeTools.Uint32ToIPAddress(v.IPAddress).ToString();
                    }
                    else if (v.Swtcher == TallyApiSwitcher_mode.Wirecast)
                    {
                        WirecastIpAddress.Value = CodeTools.Uint32ToIPAddress(v.IPAddress).ToString();
                    }

                    // A reported value of 0 means Enable, and any nonzero value means Disable.
                    // Both radio flags are set together so exactly one of them is true.
                    if (v.PreviewLampMode == 0)
                    {
                        SelectedPreviewLampMode.Value = TallyApiPreviewLampMode.Enable;

                        IsPreviewIllumi_Enable.Value = true;
                        IsPreviewIllumi_Disable.Value = false;
                    }
                    else
                    {
                        SelectedPreviewLampMode.Value = TallyApiPreviewLampMode.Disable;

                        IsPreviewIllumi_Enable.Value = false;
                        IsPreviewIllumi_Disable.Value = true;
                    }
                }
            });
        }

        /// <summary>
        /// Shows the current ATEM address in an editable dialog. After confirmation the address is
        /// parsed, stored in normalised form, the mode is switched and the command is sent.
        /// </summary>
        private async void OnSelectAtem()
        {
            // The dialog view model is disposed when this block ends, which is after the awaited
            // dialog has closed.
            using (var vm = new DialogInputIpAddressViewModel())
            {
                var dlg = new DialogInputIpAddress{DataContext = vm};

                dlg.Input.Text = AtemIpAddress.Value;
                // DialogHost.Show returns an object. Casting with "as bool?" turns any non-bool
                // result into null, so only an explicit true carries on and a cancel changes
                // nothing.
                var ret = await DialogHost.Show(dlg, "RootDialog") as bool?;
                if (ret != true)
                {
                    return;
                }
                IPAddress addr;
                // Text that does not parse leaves every property as it was and sends nothing.
                if (!IPAddress.TryParse(dlg.Input.Text, out addr))
                {
                    System.Windows.Forms.MessageBox.Show(Properties.Resources.ErrMsg_InputIpAddress_Invalidate);
                    return;
                }

                // Writing back addr.ToString() stores the canonical form of whatever parsed, so
                // SendCommand later converts a well-formed string.
                AtemIpAddress.Value = addr.ToString();

                // The address has to be stored before SendCommand runs, because SendCommand reads
                // both SelectedMode and the matching address property.
                SelectedMode.Value = TallyApiSwitcher_mode.ATEM;
                SendCommand();
            }
        }

        /// <summary>
        /// Same flow as OnSelectAtem, but it uses TricasterIpAddress and the Tricaster mode.
        /// </summary>
        private async void OnSelectTricaster()
        {
            using (var vm = new DialogInputIpAddressViewModel())
            {
                var dlg = new DialogInputIpAddress { DataContext = vm };

                dlg.Input.Text = TricasterIpAddress.Value;
                var ret = await DialogHost.Show(dlg, "RootDialog") as bool?;
                if (ret != true)
                {
                    return;
                }
                IPAddress addr;
                if (!IPAddress.TryParse(dlg.Input.Text, out addr))
                {
                    System.Windows.Forms.MessageBox.Show(Properties.Resources.ErrMsg_InputIpAddress_Invalidate);
                    return;
                }

                TricasterIpAddress.Value = addr.ToString();

                SelectedMode.Value = TallyApiSwitcher_mode.Tricaster;
                SendCommand();
            }
        }

        /// <summary>
        /// Same flow as OnSelectAtem, but it uses vMixIpAddress and the vMix mode.
        /// </summary>
        private async void OnSelectvMix()
        {
            using (var vm = new DialogInputIpAddressViewModel())
            {
                var dlg = new DialogInputIpAddress { DataContext = vm };

                dlg.Input.Text = vMixIpAddress.Value;
                var ret = await DialogHost.Show(dlg, "RootDialog") as bool?;
                if (ret != true)
                {
                    return;
                }
                IPAddress addr;
                if (!IPAddress.TryParse(dlg.Input.Text, out addr))
                {
                    System.Windows.Forms.MessageBox.Show(Properties.Resources.ErrMsg_InputIpAddress_Invalidate);
                    return;
                }

                vMixIpAddress.Value = addr.ToString();

                SelectedMode.Value = TallyApiSwitcher_mode.vMix;
                SendCommand();
            }
        }

        /// <summary>
        /// Same flow as OnSelectAtem, but it uses WirecastIpAddress and the Wirecast mode.
        /// </summary>
        private async void OnSelectWirecast()
        {
            using (var vm = new DialogInputIpAddressViewModel())
            {
                var dlg = new DialogInputIpAddress { DataContext = vm };

                dlg.Input.Text = WirecastIpAddress.Value;
                var ret = await DialogHost.Show(dlg, "RootDialog") as bool?;
                if (ret != true)
                {
                    return;
                }
                IPAddress addr;
                if (!IPAddress.TryParse(dlg.Input.Text, out addr))
                {
                    System.Windows.Forms.MessageBox.Show(Properties.Resources.ErrMsg_InputIpAddress_Invalidate);
                    return;
                }

                WirecastIpAddress.Value = addr.ToString();

                SelectedMode.Value = TallyApiSwitcher_mode.Wirecast;
                SendCommand();
            }
        }

        /// <summary>
        /// Runs after the view has already toggled the IsPreviewIllumi_* flags. It compares the
        /// toggled flag with the committed SelectedPreviewLampMode to decide whether the user asked
        /// for a change.
        /// </summary>
        private async void OnSelectPreviewLampMode()
        {
            using (var vm = new DialogPreviewLampModeViewModel())
            {
                var dlg = new DialogPreviewLampMode { DataContext = vm };

                // If the Enable flag is true and Enable is already committed, nothing changed, so
                // it returns without a dialog. The Disable branch below does the same check for
                // Disable.
                if (IsPreviewIllumi_Enable.Value == true)
                {
                    if(SelectedPreviewLampMode.Value == TallyApiPreviewLampMode.Enable)
                    {
                        return;
                    }
                    else
                    {
                        // The dialog text names the state being switched to, taken from the flag's
                        // current value.
                        dlg.Input.Text = Properties.Resources.PageSwitcher_PreviewIlluminateEnable;
                    }
                }
                else
                {
                    if (SelectedPreviewLampMode.Value == TallyApiPreviewLampMode.Disable)
                    {
                        return;
                    }
                    else
                    {
                        dlg.Input.Text = Properties.Resources.PageSwitcher_PreviewIlluminateDisable;
                    }
                }

                var ret = await DialogHost.Show(dlg, "RootDialog") as bool?;
                if (ret != true)
                {
                    // On cancel, inverting both flags puts back the toggle that was in place
                    // before. For example, Enable=true and Disable=false become Enable=false and
                    // Disable=true again.
                    IsPreviewIllumi_Enable.Value = !IsPreviewIllumi_Enable.Value;
                    IsPreviewIllumi_Disable.Value = !IsPreviewIllumi_Disable.Value;
                    return;
                }

                // After confirmation, the flag the view set becomes the committed lamp mode that
                // SendCommand will send.
                if (IsPreviewIllumi_Enable.Value == true)
                {
                    SelectedPreviewLampMode.Value = TallyApiPreviewLampMode.Enable;
                }
                else
                {
                    SelectedPreviewLampMode.Value = TallyApiPreviewLampMode.Disable;
                }
                SendCommand();
            }
        }

        /// <summary>
        /// Fills the dialog's option pairs from the three GPIO bytes. If the user confirms, it
        /// reads them back into the bytes and sends a GPIO command. A cancel leaves the bytes
        /// unchanged.
        /// </summary>
        private async void OnSelectGPIO()
        {
            using (var vm = new DialogTallyPortOptionViewModel())
            {
                // Each byte sets two mutually exclusive options. A byte of 0 checks the first
                // option of the pair, and any other value checks the second.
                vm.IsGpiOption_OC.Value = (_GPIO_type == 0) ? true : false;
                vm.IsGpiOption_CMOS.Value = (_GPIO_type != 0) ? true : false;
                vm.IsGpiOption_CH4.Value = (_GPIO_channel == 0) ? true : false;
                vm.IsGpiOption_CH8.Value = (_GPIO_channel != 0) ? true : false;
                vm.IsGpiOption_ON_Normal.Value = (_GPIO_polarity == 0) ? true : false;
                vm.IsGpiOption_ON_Revers.Value = (_GPIO_polarity != 0) ? true : false;

                var dlg = new DialogTallyPortOption { DataContext = vm };

                var ret = await DialogHost.Show(dlg, "RootDialog") as bool?;
                if (ret != true)
                {
                    return;
                }

                // Converts back to 0 or 1 from the first option of each pair only. The second
                // option is true whenever the first is false.
                _GPIO_type = (vm.IsGpiOption_OC.Value == true) ? (byte)0 : (byte)1;
                _GPIO_channel = (vm.IsGpiOption_CH4.Value == true) ? (byte)0 : (byte)1;
                _GPIO_polarity = (vm.IsGpiOption_ON_Normal.Value == true) ? (byte)0 : (byte)1;

                SendCommand_GPIO();
            }
        }

        /// <summary>
        /// Builds a ChangeSwitcher command from the committed mode, that mode's address and the
        /// lamp mode, then sends it. Failures are reported to the user, and no exception leaves
        /// this async void method.
        /// </summary>
        private async void SendCommand()
        {
            var command = new TallyApiSwitcher();
            command.Cmd = TallyApiID.ChangeSwitcher;
            command.Swtcher = SelectedMode.Value;
            // Modes that have no case in the switch below, such as LiveWedge, send an address of
            // 0.
            command.IPAddress = 0;


            switch (SelectedMode.Value)
            {
                case TallyApiSwitcher_mode.ATEM:
                    command.IPAddress = CodeTools.IPAddressStrToUInt32(AtemIpAddress.Value);
                    break;
                case TallyApiSwitcher_mode.Tricaster:
                    command.IPAddress = CodeTools.IPAddressStrToUInt32(TricasterIpAddress.Value);
                    break;
                case TallyApiSwitcher_mode.vMix:
                    command.IPAddress = CodeTools.IPAddressStrToUInt32(vMixIpAddress.Value);
                    break;
                case TallyApiSwitcher_mode.Wirecast:
                    command.IPAddress = CodeTools.IPAddressStrToUInt32(WirecastIpAddress.Value);
                    break;
            }

            // The lamp mode is sent as the enum's underlying value, which is the same uint that
            // _curSwitcher reads back as PreviewLampMode.
            command.PreviewLampMode = (UInt32)SelectedPreviewLampMode.Value;

            try
            {
                // The status request runs only after the send has completed. If the send throws,
                // no status is requested.
                await MainViewModel.ConnectedDevice.SendUdpCommand(command);
                await MainViewModel.GetStationStatus(TL1Device.StationStatusFlags.Switcher);
            }
            catch (Exception ex)
            {
                // The exception text goes to the log. The user sees only the generic send-error
                // message, and the page properties keep their new values.
                App.logger.Error(Properties.Resources.ErrMsg_SendCommandError + ex.Message);
                System.Windows.Forms.MessageBox.Show(Properties.Resources.ErrMsg_SendCommandError);
                return;
            }
            return;
        }

        /// <summary>
        /// Packs the three GPIO bytes into a TallyApiGpio command and sends it. Afterwards it
        /// requests the Switcher section of the station status, as SendCommand does, and handles
        /// errors the same way.
        /// </summary>
        private async void SendCommand_GPIO()
        {
            var command = new TallyApiGpio();

            command.GPIO_type = _GPIO_type;
            command.GPIO_channel = _GPIO_channel;
            command.GPIO_polarity = _GPIO_polarity;

            try
            {
                await MainViewModel.ConnectedDevice.SendUdpCommand(command);
                await MainViewModel.GetStationStatus(TL1Device.StationStatusFlags.Switcher);
            }
            catch (Exception ex)
            {
                App.logger.Error(Properties.Resources.ErrMsg_SendCommandError + ex.Message);
                System.Windows.Forms.MessageBox.Show(Properties.Resources.ErrMsg_SendCommandError);
                return;
            }
            return;
        }
    }
}
