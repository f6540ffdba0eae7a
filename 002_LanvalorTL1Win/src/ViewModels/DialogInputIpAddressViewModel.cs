using Lanvalor.TL1_Win.ViewModels;
using Lanvalor.TL1_Win.Common;
using Reactive.Bindings;
using System;
using System.ComponentModel.DataAnnotations;

namespace Lanvalor.TL1_Win.ViewModels
{
    internal class DialogInputIpAddressViewModel : ViewModelBase
    {

        [RegularExpression(@"^(?:(?:25[0-5]|2[0-4][0-9]|[01]?[0-9][0-9]?)\.){3}(?:25[0-5]|2[0-4][0-9]|[01]?[0-9][0-9]?)$")]
        [Required]
        public ReactiveProperty<String> InputIpAddress { set; get; }

        public ReactiveProperty<Boolean> IsEnabledOk { get; }

        public DialogInputIpAddressViewModel()
        {
            // Starts true, so OK is enabled before any input is made.
            this.IsEnabledOk = new ReactiveProperty<Boolean>(true, ReactivePropertyMode.DistinctUntilChanged | ReactivePropertyMode.RaiseLatestValueOnSubscribe).AttachTo(this);

            this.InputIpAddress = new ReactiveProperty<String>().AttachTo(this);
            this.InputIpAddress.Subscribe(v =>
            {
                Console.WriteLine(this.InputIpAddress.Value);
            });

        }



    }
}
