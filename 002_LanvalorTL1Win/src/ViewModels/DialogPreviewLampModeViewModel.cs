/*
 * Holds the text entered in a preview-lamp-mode dialog as one reactive property, with no
 * validation or other logic, disposed together with the view model.
 */
using Lanvalor.TL1_Win.ViewModels;
using Lanvalor.TL1_Win.Common;
using Reactive.Bindings;
using System;
using System.ComponentModel.DataAnnotations;

namespace Lanvalor.TL1_Win.ViewModels
{
    internal class DialogPreviewLampModeViewModel : ViewModelBase
    {
        public ReactiveProperty<String> InputPreviewLampMode { get; }


        public DialogPreviewLampModeViewModel()
        {
            this.InputPreviewLampMode = new ReactiveProperty<String>().AttachTo(this);
        }


    }
}
