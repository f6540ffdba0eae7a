/*
 * Backs the page menu. Four commands each switch the main window to one fixed page (Switcher,
 * Lamp, Network, Update). EnableEtherSwitcher follows the device state held by the main view model
 * and turns off while that state reports GPIO mode.
 */
using Lanvalor.TL1_Api;
using Lanvalor.TL1_Win.Common;
using Lanvalor.TL1_Win.Properties;
using Lanvalor.TL1_Win.Views;
using NullFX.Security;
using Reactive.Bindings;
using Reactive.Bindings.Extensions;
using System;
using System.ComponentModel.DataAnnotations;
using System.Net.Sockets;
using System.Windows.Forms;

namespace Lanvalor.TL1_Win.ViewModels
{
    class PageMenuViewModel
        : ViewModelBase
    {
        public ReactiveCommand JumpPageCommand1 { get; }
        public ReactiveCommand JumpPageCommand2 { get; }
        public ReactiveCommand JumpPageCommand3 { get; }
        public ReactiveCommand JumpPageCommand4 { get; }





        /// <summary>
        /// Starts true and stays so until a non-null state arrives through _curDips.
        /// </summary>
        public ReactiveProperty<bool> EnableEtherSwitcher { get; }

        public ReactiveProperty<TallyApiDips> _curDips { get; private set; }


        public PageMenuViewModel()
        {
            // Each command's subscription only calls JumpPage, which forwards the request to the
            // main window.
            JumpPageCommand1 = new ReactiveCommand().AttachTo(this);
            JumpPageCommand1.Subscribe(_ =>
            {
                JumpPage(PageMode.Switcher);
            });

            JumpPageCommand2 = new ReactiveCommand().AttachTo(this);
            JumpPageCommand2.Subscribe(_ =>
            {
                JumpPage(PageMode.Lamp);
            });

            JumpPageCommand3 = new ReactiveCommand().AttachTo(this);
            JumpPageCommand3.Subscribe(_ =>
            {
                JumpPage(PageMode.Network);
            });

            JumpPageCommand4 = new ReactiveCommand().AttachTo(this);
            JumpPageCommand4.Subscribe(_ =>
            {
                JumpPage(PageMode.Update);
            });

            EnableEtherSwitcher = new ReactiveProperty<bool>(true).AttachTo(this);

            // Attached, so disposing the page's view model drops its subscription to CurDips.
            _curDips = MainViewModel.CurDips.ToReactiveProperty().AttachTo(this);
            // Null values are ignored, so the flag keeps its previous value until a state arrives;
            // for example, IsGpioMode true sets it false and IsGpioMode false sets it back to
            // true.
            _curDips.Subscribe(v =>
            {
                if (v != null)
                {
                    EnableEtherSwitcher.Value = _curDips.Value.IsGpioMode ? false : true;
                }
            });
        }


    }
}
