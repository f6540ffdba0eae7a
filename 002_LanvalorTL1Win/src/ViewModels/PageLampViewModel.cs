/*
 * Drives the lamp test page. The user picks a channel and a program or preview mode, and each such
 * change sends a LitingTest command over UDP to the connected device. Clicking the selected
 * channel again clears it to 0. An auto mode steps the channel through 1 to 4 once per second
 * until it is switched off or another page is shown. A CancellationTokenSource created by
 * startAutoMode and cancelled and cleared by stopAutoMode controls that run.
 */
using Lanvalor.TL1_Api;
using Lanvalor.TL1_Win.ViewModels;
using Lanvalor.TL1_Win.Views;
using Lanvalor.TL1_Win.Common;
using Reactive.Bindings;
using System;
using System.Threading;
using System.Threading.Tasks;

namespace Lanvalor.TL1_Win.ViewModels
{
    internal class PageLampViewModel : ViewModelBase
    {
        //----
        private CancellationTokenSource tokenSource;

        //---
        public ReactiveProperty<Boolean> AutoMode { get; set; }
        public ReactiveProperty<Int32> MainChannel { get; }
        public ReactiveCommand<string> ClickChannelCommand { get; }
        public ReactiveProperty<String> TestColor { get; }
        public ReactiveProperty<Boolean> IsProgram { get; set; }
        public ReactiveProperty<Boolean> IsPreview { get; set; }

        //-----
        private async Task sendCommand()
        {
            TallyApiLitingTest cmd = new TallyApiLitingTest();
            cmd.Cmd = TallyApiID.LitingTest;

            // Preview sends the channel as SubChannel with MainChannel 0; otherwise it goes out as
            // MainChannel with SubChannel 0. For example, channel 3 in preview gives Main 0 and
            // Sub 3.
            if (IsPreview.Value == true)
            {
                cmd.MainChannel = 0;
                cmd.SubChannel = (UInt16)MainChannel.Value;
            }
            else
            {
                cmd.MainChannel = (UInt16)MainChannel.Value;
                cmd.SubChannel = 0;
            }

            // Send errors are logged and shown in a message box instead of being rethrown, so a
            // failed send does not reach the callers.
            try
            {
                await MainViewModel.ConnectedDevice.SendUdpCommand(cmd);
            }
            catch (Exception e)
            {
                App.logger.Error(e.Message);
                System.Windows.Forms.MessageBox.Show(Properties.Resources.ErrMsg_SendCommandError);
            }
        }

        //-----

        public PageLampViewModel()
        {
            //----
            this.TestColor = new ReactiveProperty<string>("Red", ReactivePropertyMode.DistinctUntilChanged | ReactivePropertyMode.RaiseLatestValueOnSubscribe).AttachTo(this);
            this.IsProgram = new ReactiveProperty<bool>(true, ReactivePropertyMode.DistinctUntilChanged | ReactivePropertyMode.RaiseLatestValueOnSubscribe).AttachTo(this);
            this.IsPreview = new ReactiveProperty<bool>(false, ReactivePropertyMode.DistinctUntilChanged | ReactivePropertyMode.RaiseLatestValueOnSubscribe).AttachTo(this);
            this.AutoMode = new ReactiveProperty<Boolean>(false, ReactivePropertyMode.DistinctUntilChanged | ReactivePropertyMode.RaiseLatestValueOnSubscribe).AttachTo(this);
            // Turning AutoMode on awaits the whole auto loop inside this handler; turning it off
            // cancels the loop. The initial false raised on subscribe calls stopAutoMode while no
            // token source exists, which does nothing.
            this.AutoMode.Subscribe(async b =>
            {
                if (b == true)
                {
                    await startAutoMode();
                }
                else
                {
                    stopAutoMode();
                }
            }).AttachTo(this);
            //----
            this.MainChannel = new ReactiveProperty<Int32>(0, ReactivePropertyMode.DistinctUntilChanged | ReactivePropertyMode.RaiseLatestValueOnSubscribe).AttachTo(this);
            this.MainChannel.Value = 0;
            this.ClickChannelCommand = new ReactiveCommand<string>().AttachTo(this);
            // Clicking the current channel toggles it off to 0, and any other number selects that
            // channel. A parameter that does not parse as an integer changes nothing and sends
            // nothing.
            this.ClickChannelCommand.Subscribe(async v =>
            {
                int newValue = 0;
                if (Int32.TryParse(v, out newValue))
                {
                    if (this.MainChannel.Value == newValue)
                    {
                        this.MainChannel.Value = 0;
                    }
                    else
                    {
                        this.MainChannel.Value = newValue;
                    }
                    await sendCommand();
                }
            }).AttachTo(this);

            // RaiseLatestValueOnSubscribe runs these two handlers immediately, so construction
            // already sends two commands, and these sends are not awaited. The colour changes only
            // when a mode turns on.
            this.IsProgram.Subscribe(v =>
            {
                if (v == true)
                {
                    this.TestColor.Value = "Red";
                }
                sendCommand();
            }).AttachTo(this);

            this.IsPreview.Subscribe(v =>
            {
                if (v == true)
                {
                    this.TestColor.Value = "Lime";
                }
                sendCommand();

            }).AttachTo(this);

            //----
            MainViewModel.CurrentPageIndex.Subscribe((PageMode x) =>
            {
                // Showing any other page ends auto mode, so the loop stops sending commands in the
                // background.
                if (x != PageMode.Lamp)
                {
                    Console.WriteLine("CurrentPageIndex Subscribe");
                    stopAutoMode();
                }
            }).AttachTo(this);
        }

        //-----
        private void stopAutoMode()
        {
            // Does nothing when no run is active, so repeated calls have no effect.
            if( tokenSource != null)
            {
                Console.WriteLine("stopAutoMode tokenSource dispose1");
                this.tokenSource.Cancel();
                this.tokenSource.Dispose();
                this.tokenSource = null;
            }

        }
        private async Task startAutoMode()
        {
            // A start while a run is active returns at once, so only one loop runs.
            if (tokenSource != null)
            {
                return;
            }
            this.tokenSource = new CancellationTokenSource();
            // The loop ends only after stopAutoMode has cleared the token source, so nothing is
            // left to clear here. Not attached for disposal: the page disposes this view model
            // while a stopped cycle may still wait out its second, and disposing an unfinished
            // Task throws.
            await AutoLampAsync(this.tokenSource.Token);
        }

        //----
        async Task<bool> AutoLampAsync(CancellationToken ct)
        {
            // Cancellation is checked only after each one-second delay, so a stop takes up to a
            // second to be seen, and nothing is sent after it. The channel steps 1, 2, 3, 4, 1…;
            // starting from 0 the first step is 1.
            while(true)
            {
                await Task.Delay(1000); // 1sec

                if (ct.IsCancellationRequested)
                {
                    return false;
                }
                Int32 i = MainChannel.Value;
                i++;
                if (i > 4)
                {
                    i = 1;
                }
                MainChannel.Value = i;
                await sendCommand();
                Console.WriteLine("a");
            }

        }

        //----
        ~PageLampViewModel()
        {
            // Finalization also cancels an auto run that is still active.
            this.stopAutoMode();
            Console.WriteLine("Destractor PageLampViewModel");
        }
    }
}
