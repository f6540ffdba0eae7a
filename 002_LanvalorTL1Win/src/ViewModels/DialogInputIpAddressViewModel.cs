/*
 * Backs a dialog that asks for an IPv4 address. The typed text is checked against the
 * data-annotation attributes on InputIpAddress, and the validation result drives whether OK can be
 * pressed.
 */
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
            // OK follows the attributes on InputIpAddress: enabled only for an IPv4 address.
            this.IsEnabledOk = new ReactiveProperty<Boolean>(true, ReactivePropertyMode.DistinctUntilChanged | ReactivePropertyMode.RaiseLatestValueOnSubscribe).AttachTo(this);

            // SetValidateAttribute wires those attributes into the property's validation;
            // ObserveHasErrors below reports its result.
            this.InputIpAddress = new ReactiveProperty<String>().SetValidateAttribute(() => this.InputIpAddress).AttachTo(this);
            this.InputIpAddress.ObserveHasErrors.Subscribe(e => this.IsEnabledOk.Value = !e).AttachTo(this);
            this.InputIpAddress.Subscribe(v =>
            {
                Console.WriteLine(this.InputIpAddress.Value);
            });

        }



    }
}
