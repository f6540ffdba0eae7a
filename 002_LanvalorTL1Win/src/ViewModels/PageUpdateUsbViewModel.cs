/*
 * Updates the lamp unit's firmware over USB through DfuSeDevice. The update command takes the file
 * from a dialog when Ctrl and Shift are held, and otherwise uses the bundled default.
 * OnUpdateLampUnit then checks that the file describes a lamp unit and that its CRC32 matches the
 * seed read from it, before UpdateFromLamp_USB runs the flash on a worker task. The upgrade and
 * config readers share one progress window through the _progress field, which ProgressCallback
 * writes to only while it is set; both readers set and clear that same field.
 */
using Lanvalor.TL1_Api;
using Reactive.Bindings;
using System;
using System.Diagnostics;
using System.Threading.Tasks;
using System.Reactive.Linq;
using System.Reactive;
using System.Net.Sockets;
using Lanvalor.TL1_Win.Common;
using Lanvalor.TL1_Win.Views;

namespace Lanvalor.TL1_Win.ViewModels
{
    class PageUpdateUsbViewModel
        : PageUpdateViewModelSub
    {

        public ReactiveCommand UpdateLampUnitCommand { get; }
        public ReactiveProperty<int> Percent { get; }

        /// <summary>
        /// Filled, together with Revision, by GetConfigsFromLamp_USB from the configuration read
        /// off the device.
        /// </summary>
        public ReactiveProperty<String> SerialNumber { get; }
        public ReactiveProperty<uint> Revision { get; }
        public ReactiveCommand updateusbmanulCommand { get; }

        public PageUpdateUsbViewModel()
        {
            SerialNumber = new ReactiveProperty<string>().AttachTo(this);
            Revision = new ReactiveProperty<uint>(0, ReactivePropertyMode.DistinctUntilChanged | ReactivePropertyMode.RaiseLatestValueOnSubscribe).AttachTo(this);
            Percent = new ReactiveProperty<int>(0, ReactivePropertyMode.DistinctUntilChanged | ReactivePropertyMode.RaiseLatestValueOnSubscribe).AttachTo(this);

            UpdateLampUnitCommand = new ReactiveCommand().AttachTo(this);
            UpdateLampUnitCommand.Subscribe(_ =>
            {
                bool bEdit = false;
                // Holding Ctrl and Shift switches from the bundled file to a file chosen in a
                // dialog.
                if (IsDevelopModeKeyPress())
                {
                    bEdit = true;
                }

                OnUpdateLampUnit(bEdit);
            });


            updateusbmanulCommand = new ReactiveCommand().AttachTo(this);
            updateusbmanulCommand.Subscribe(_ => OnupdateusbmanulCommand()).AttachTo(this);
        }

        void OnupdateusbmanulCommand()
        {
            Process.Start(Properties.Resources.PageUpdateUsb_ManualURL);
        }

        /// <summary>
        /// Set while a DfuSeDevice operation runs and cleared after its window closes; while it is
        /// null, ProgressCallback skips all display updates.
        /// </summary>
        private SmallProgressControl _progress;


        async void OnUpdateLampUnit(bool bFileSelect)
        {
            var filetype = FirmFileDifinitions.FileType.LampUnit;
            string filepath = string.Empty;
            string emsg = string.Empty;
            if (bFileSelect)
            {
                filepath = _selectUpgradeFile(filetype);
            }
            else
            {
                filepath = _getOroginalUpdateFile(filetype, out emsg);
            }

            // An error is shown only when a message came back; a cancelled dialog yields an empty
            // path with no message and carries on to FromFilePath.
            if(filepath == "" && emsg!=string.Empty)
            {
                ShowErrorMessage(emsg);
                return;
            }

            var ffs = FirmFileComposition.FromFilePath(filepath);
            // A null composition, or one naming another unit, stops here before any checksum work.
            if (ffs == null || ffs.unit != FirmFileDifinitions.FileType.LampUnit)
            {
                ShowErrorMessage(Properties.Resources.ErrMsg_Update_FileChecksumError);
                return;
            }

            // The CRC32 of the whole file must equal the seed taken from the file's composition.
            if (!_CheckCrc32(filepath, ffs.seed, out emsg))
            {
                ShowErrorMessage(emsg);
                return;
            }
            await UpdateFromLamp_USB(filepath);
        }

        private async Task<bool> UpdateFromLamp_USB(string filepath)
        {

            // Checked before the progress window opens, so a missing library ends with only an
            // error box.
            if (!DfuSeDevice.ExistDlls())
            {
                string emsg = Properties.Resources.ErrMsg_Update_Lamp_DllNotFound;
                ShowErrorMessage(emsg);
                return false;
            }

            var ctrl = MainView.ShowSmallProgress("Please wait...", false);
            _progress = ctrl;

            // Upgrade blocks, so it runs on a pool thread while the UI stays responsive; progress
            // reaches the window through ProgressCallback.
            DfuSeDevice.DfuSeResult rtv = await Task.Run(() =>
            {
                return DfuSeDevice.Upgrade(filepath, ProgressCallback);
            });

            // Whatever the result, the bar is forced to 100 and left visible for 400 ms before the
            // window closes.
            ctrl.SetProgressValue2(100.0);
            await Task.Delay(400);
            ctrl.Close();

            _progress = null;

            // Complete is the only success; NotFound gets its own message, and every other result
            // reports a generic failure.
            if (rtv == DfuSeDevice.DfuSeResult.Complete)
            {
                return true;
            }

            string emsg2 = "";
            if (rtv == DfuSeDevice.DfuSeResult.NotFound)
            {
                emsg2 = Properties.Resources.ErrMsg_Update_Lamp_NotFound;
            }
            else
            {
                emsg2 = Properties.Resources.ErrMsg_Update_Lamp_Failed;
            }
            ShowErrorMessage(emsg2);
            return false;
        }

        private async Task<bool> GetConfigsFromLamp_USB(string filepath)
        {

            if (!DfuSeDevice.ExistDlls())
            {
                string emsg = Properties.Resources.ErrMsg_Update_Lamp_DllNotFound;
                ShowErrorMessage(emsg);
                return false;
            }

            var ctrl = MainView.ShowSmallProgress("Please wait...", false);
            _progress = ctrl;

            DfuSeDevice.DfuSeResult rtv = await Task.Run(() =>
            {
                DfuSeDevice.DfuConfigs config;
                // The configuration is copied into SerialNumber and Revision inside the worker
                // task, before the result is checked.
                var dr= DfuSeDevice.GetConfigs(filepath,out config, ProgressCallback);
                this.SerialNumber.Value = config.SerialNumberStr();
                this.Revision.Value = config.revisionNumber;
                return dr;
            });

            ctrl.SetProgressValue2(100.0);
            await Task.Delay(400);
            ctrl.Close();

            _progress = null;

            if (rtv == DfuSeDevice.DfuSeResult.Complete)
            {
                return true;
            }

            string emsg2 = "";
            if (rtv == DfuSeDevice.DfuSeResult.NotFound)
            {
                emsg2 = Properties.Resources.ErrMsg_Update_Lamp_NotFound;
            }
            else
            {
                emsg2 = Properties.Resources.ErrMsg_Update_Lamp_GetConfigFailed;
            }
            ShowErrorMessage(emsg2);
            return false;
        }
        /// <summary>
        /// Codes for erase, upgrading and read/upload set the message text; other codes leave the
        /// text unchanged and update only the value. For example, (ERASE, 40) shows "Erase..." at
        /// 40 percent. The return value is always 0.
        /// </summary>
        private int ProgressCallback(int operationCode, int percent)
        {
            Console.WriteLine($"operationCode :{operationCode} percent={percent}.");
            if (_progress != null)
            {
                string message = string.Empty;
                switch ((DfuSeDevice.DfuSeOperation)operationCode)
                {
                    case DfuSeDevice.DfuSeOperation.DFU_OPERATION_ERASE:
                        message = "Erase...";
                        break;
                    case DfuSeDevice.DfuSeOperation.DFU_OPERATION_UPRADING:
                        message = "Upgrade...";
                        break;
                    case DfuSeDevice.DfuSeOperation.DFU_OPERATION_READ_UPLOAD:
                        message = "Loading...";
                        break;
                }

                if (message != string.Empty)
                {
                    _progress.SetProgressMessage2(message);
                }
                _progress.SetProgressValue2(percent);
            }

            return 0;
        }

    }
}
