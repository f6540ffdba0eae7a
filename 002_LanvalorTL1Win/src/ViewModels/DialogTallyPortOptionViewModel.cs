/*
 * Holds the checked state of six GPI tally-port options for a dialog, each a reactive boolean that
 * starts false and is disposed with the view model. No property is linked to another here, so this
 * class does not keep pairs such as OC and CMOS, or CH4 and CH8, exclusive.
 */
using Lanvalor.TL1_Win.ViewModels;
using Lanvalor.TL1_Win.Common;
using Reactive.Bindings;
using System;
using System.ComponentModel.DataAnnotations;

namespace Lanvalor.TL1_Win.ViewModels
{
    internal class DialogTallyPortOptionViewModel : ViewModelBase
    {

        public ReactiveProperty<Boolean> IsGpiOption_OC { get; }
        public ReactiveProperty<Boolean> IsGpiOption_CMOS { get; }
        public ReactiveProperty<Boolean> IsGpiOption_CH4 { get; }
        public ReactiveProperty<Boolean> IsGpiOption_CH8 { get; }
        /// <summary>
        /// ON_Normal and ON_Revers are independent flags as well, and both can be true at once.
        /// </summary>
        public ReactiveProperty<Boolean> IsGpiOption_ON_Normal { get; }
        public ReactiveProperty<Boolean> IsGpiOption_ON_Revers { get; }

        public DialogTallyPortOptionViewModel()
        {
            // DistinctUntilChanged drops notifications when the same value is set again.
            // RaiseLatestValueOnSubscribe hands each new subscriber the current value at once.
            this.IsGpiOption_OC = new ReactiveProperty<Boolean>(false, ReactivePropertyMode.DistinctUntilChanged | ReactivePropertyMode.RaiseLatestValueOnSubscribe).AttachTo(this);
            this.IsGpiOption_CMOS = new ReactiveProperty<Boolean>(false, ReactivePropertyMode.DistinctUntilChanged | ReactivePropertyMode.RaiseLatestValueOnSubscribe).AttachTo(this);
            this.IsGpiOption_CH4 = new ReactiveProperty<Boolean>(false, ReactivePropertyMode.DistinctUntilChanged | ReactivePropertyMode.RaiseLatestValueOnSubscribe).AttachTo(this);
            this.IsGpiOption_CH8 = new ReactiveProperty<Boolean>(false, ReactivePropertyMode.DistinctUntilChanged | ReactivePropertyMode.RaiseLatestValueOnSubscribe).AttachTo(this);
            this.IsGpiOption_ON_Normal = new ReactiveProperty<Boolean>(false, ReactivePropertyMode.DistinctUntilChanged | ReactivePropertyMode.RaiseLatestValueOnSubscribe).AttachTo(this);
            this.IsGpiOption_ON_Revers = new ReactiveProperty<Boolean>(false, ReactivePropertyMode.DistinctUntilChanged | ReactivePropertyMode.RaiseLatestValueOnSubscribe).AttachTo(this);

        }

    }
}
