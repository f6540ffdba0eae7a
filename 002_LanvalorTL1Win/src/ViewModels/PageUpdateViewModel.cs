/*
 * Drives the firmware update page for a network-connected device. The station command refuses to
 * rerun when the device already reports the revision named in the settings, unless Ctrl and Shift
 * are held to choose a file by dialog. OnUpdateStationUnit then resolves the file, checks its unit
 * type and CRC32, and hands it to SendUpdateFirm. SendUpdateFirm streams the file to the device
 * over UDP as numbered fixed-size packets, each acknowledged before the next is sent. The lamp
 * command runs the same file checks, the USB command moves to the USB update page, and failures
 * are reported in message boxes.
 */
using Lanvalor.TL1_Api;
using Lanvalor.TL1_Win.Common;
using Lanvalor.TL1_Win.Views;
using Reactive.Bindings;
using System;
using System.Reactive;
using System.Reactive.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Forms;

namespace Lanvalor.TL1_Win.ViewModels
{
    class PageUpdateViewModel
        : PageUpdateViewModelSub
    {
        public ReactiveCommand UpdateStationUnitCommand { get; }
        public ReactiveCommand UpdateLampUnitCommand { get; }
        public ReactiveCommand UpdateLampUnitUSBCommand { get; }

        /// <summary>
        /// Stays null when the page is built without a connected device.
        /// </summary>
        public ReactiveProperty<uint> State_Rev { get; }

        public PageUpdateViewModel()
        {
            UpdateStationUnitCommand = new ReactiveCommand().AttachTo(this);
            UpdateStationUnitCommand.Subscribe(_ =>
            {
                bool bEdit = false;
                if (IsDevelopModeKeyPress())
                {
                    bEdit = true;
                }
                else if (State_Rev.Value == Properties.Settings.Default.StationRevision)
                {
                    // Reached only without Ctrl+Shift: when the device already reports the
                    // revision set in Settings.StationRevision, the update is refused with a
                    // notice.
                    System.Windows.Forms.MessageBox.Show(Properties.Resources.Msg_Update_Station_VersionAlready);
                    return;
                }
                OnUpdateStationUnit(bEdit);
            });

            UpdateLampUnitCommand = new ReactiveCommand().AttachTo(this);
            UpdateLampUnitCommand.Subscribe(_ =>
            {
                bool bEdit = false;
                if (IsDevelopModeKeyPress())
                {
                    bEdit = true;
                }

                OnUpdateLampUnit(bEdit);
            });

            UpdateLampUnitUSBCommand = new ReactiveCommand().AttachTo(this);
            UpdateLampUnitUSBCommand.Subscribe(_ =>
            {
                // The USB path lives on its own page, so this command only navigates.
                JumpPage(PageMode.UpdateUsb);
            });

            // Bound whenever a device is connected; reading ConnectedDevice here would fail
            // without one.
            if (MainViewModel.ConnectedDevice != null)
            {
                State_Rev = MainViewModel.ConnectedDevice.State_FirmwareVersion.ToReactiveProperty().AttachTo(this);
            }
        }

        #region User Method

        private async Task<bool> SendUpdateFirm(string filePath, FirmFileComposition ffs)
        {
            // Without a device nothing is sent, and the update counts as failed.
            if (MainViewModel.ConnectedDevice == null) { return false; }

            //アップデートスタート受付
            var updatecmd = new TallyApiFirmUpdateAck
            {
                Cmd = TallyApiID.FirmUpdateStartAck,
                SequenceNo = 1,
                Responce = TallyApiAck_state.failed,
            };

            // This acknowledgement-type message, marked failed with sequence 1, is sent once
            // without awaiting a reply, ahead of the start command.
            await MainViewModel.ConnectedDevice.SendUdpCommand(updatecmd);

            TallyApiCommand res = null;

            //プログレス表示ON。
            SmallProgressControl ctrl = MainView.ShowSmallProgress("Please wait...", true);
            bool successed = false;
            // The progress window's cancellation source supplies the token for every awaited reply
            // and for the user-cancel check in the packet loop.
            try
            {
                //ファイルを開く
                using (System.IO.FileStream fs = new System.IO.FileStream(filePath, System.IO.FileMode.Open, System.IO.FileAccess.Read))
                {
                    //全体のサイズ
                    long sizeall = fs.Length;
                    //1回のパケットサイズ
                    int packsize = InternalConfiguration_T.UpdatePackeSize;
                    int seq = 1;
                    long sum = 0;

                    // The do/while(false) block runs once; each break skips the rest of the
                    // transfer and goes straight to the end notification, so FirmUpdateEnd is sent
                    // on success and on failure alike.
                    do
                    {
                        //Updateの∨開始を通知
                        var cmdstart = new TallyApiFirmUpdateStart
                        {
                            Cmd = TallyApiID.FirmUpdateStart,

                            CRC = ffs.seed,
                            RevisionNo = ffs.revision,
                            TotalSize = (uint)sizeall,
                            UnitKind = (uint)ffs.unit,
                        };


                        // The start command announces the seed, revision and unit kind from the
                        // composition and the whole file size from the open stream.
                        res = await MainViewModel.ConnectedDevice.SendUdpCommandAndReplay(cmdstart,
                        TallyApiID.FirmUpdateStartAck, ctrl.cts.Token);
                        // A missing reply or any non-success acknowledgement abandons the transfer
                        // before any data is sent, leaving successed false.
                        if (res == null || ((TallyApiFirmUpdateAck)res).Responce != TallyApiAck_state.successed)
                        {
                            break; //NACK
                        }

                        while (true)
                        {
                            var cmd = new TallyApiFirmUpdate
                            {
                                Cmd = TallyApiID.FirmUpdate,
                                Buf = new byte[packsize],
                            };
                            //ファイルから読み込む。
                            int len = await fs.ReadAsync(cmd.Buf, 0, packsize);
                            // Reaching the end of the file is the only way successed becomes true.
                            if (len <= 0)
                            {
                                successed = true;
                                break;
                            }
                            sum += len;

                            // A short final chunk is padded with 0xFF, so every packet carries
                            // exactly packsize bytes. For example, with packsize 1024 a 2500-byte
                            // file goes out as 1024, 1024, and 452 data bytes plus 572 padding
                            // bytes, numbered 1 to 3, with progress at 40.96, 81.92 and 100
                            // percent.
                            if (packsize > len)
                            {
                                for (int i = len; i < packsize; i++)
                                {
                                    cmd.Buf[i] = 0xff;
                                }
                            }

                            cmd.Size = (uint)packsize;
                            cmd.SequenceNo = (uint)seq++;

                            //プログレス設定
                            ctrl.SetProgressValue2((double)sum / sizeall * 100.0);

                            // Cancellation is checked after the progress update but before the
                            // packet is sent, and it leaves successed false.
                            if (ctrl.cts.IsCancellationRequested)
                            {
                                break; //UserCancel
                            }

                            //送信して返信を待つ
                            res = await MainViewModel.ConnectedDevice.SendUdpCommandAndReplay(cmd,
                            TallyApiID.FirmUpdateAck, ctrl.cts.Token);
                            if (res == null)
                            {
                                break; //NACK
                            }

                            var stateCmd = (TallyApiFirmUpdateAck)res;
                            // The acknowledgement must echo this packet's sequence number and
                            // report success; otherwise the transfer stops.
                            if (stateCmd.SequenceNo != cmd.SequenceNo ||
                                stateCmd.Responce != TallyApiAck_state.successed)
                                break; //NACK
                        }
                    } while (false);

                    if (successed) { ctrl.SetProgressValue2(100.0); }

                    //アップデート終了を通知して処理を待つ
                    var cmdend = new TallyApiCommand()
                    {
                        Cmd = TallyApiID.FirmUpdateEnd,
                    };

                    // A missing or unsuccessful end acknowledgement turns a completed transfer
                    // into a failure, so true is returned only when every packet and the end were
                    // acknowledged.
                    res = await MainViewModel.ConnectedDevice.SendUdpCommandAndReplay(cmdend,
                        TallyApiID.FirmUpdateEndAck, ctrl.cts.Token);
                    if (res == null)
                    {
                        successed = false;
                    }
                    else if (((TallyApiFirmUpdateAck)res).Responce != TallyApiAck_state.successed)
                    {
                        successed = false;
                    }
                }
            }
            catch (OperationCanceledException e)
            {
                // A cancellation is only written to the console; successed keeps whatever value it
                // had when the exception arose.
                Console.WriteLine(e.Message);
            }
            catch (Exception e)
            {
                // Any other error, including a file that cannot be opened, is logged and reported
                // in a message box.
                App.logger.Error(e.Message);
                System.Windows.Forms.MessageBox.Show(Properties.Resources.ErrMsg_SendCommandError);
            }
            finally
            {
                // The progress window closes on every exit path.
                ctrl.Close();
            }

            return successed;
        }
    

        /// <summary>
        /// Resolves the station firmware file, rejects files that name another unit or fail the
        /// CRC32 check, then sends the file; success shows a notice and returns to the top page.
        /// </summary>
        private async void OnUpdateStationUnit(bool bFileSelect)
        {
            var filetype = FirmFileDifinitions.FileType.StationUnit;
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

            // A cancelled dialog leaves no message, so it passes this check, and the empty path is
            // left to FromFilePath.
            if (filepath == "" && emsg != string.Empty)
            {
                ShowErrorMessage(emsg);
                return;
            }

            var ffs = FirmFileComposition.FromFilePath(filepath);
            if (ffs == null || ffs.unit != FirmFileDifinitions.FileType.StationUnit)
            {
                ShowErrorMessage(Properties.Resources.ErrMsg_Update_WrongFileName);
                return;
            }

            if (!_CheckCrc32(filepath, ffs.seed, out emsg))
            {
                ShowErrorMessage(emsg);
                return;
            }

            // Any false result from SendUpdateFirm, including a user cancel during the packet
            // loop, ends in the generic station failure message.
            if (!await SendUpdateFirm(filepath, ffs))
            {
                ShowErrorMessage(Properties.Resources.ErrMsg_Update_Station_Failed);
            }
            else
            {
                ShowMessage(Properties.Resources.Msg_Update_Station_Success);
                this.JumpPage(PageMode.Top);
            }

        }

        /// <summary>
        /// Runs the same file resolution, unit-type and CRC32 checks as the station path, for a
        /// lamp-unit file.
        /// </summary>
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

            if (filepath == "" && emsg != string.Empty)
            {
                ShowErrorMessage(emsg);
                return;
            }

            var ffs = FirmFileComposition.FromFilePath(filepath);
            if (ffs == null || ffs.unit != FirmFileDifinitions.FileType.LampUnit)
            {
                ShowErrorMessage(Properties.Resources.ErrMsg_Update_WrongFileName);
                return;
            }

            if (!_CheckCrc32(filepath, ffs.seed, out emsg))
            {
                ShowErrorMessage(emsg);
                return;
            }
            await Task.Delay(100);
        }
        #endregion
    }
}
