/*
 * Shows the running program's version and offers a command that opens a link stored in the
 * resources. ParentViewModel is created empty and is set from outside.
 */
using System;
using System.Diagnostics;
using System.Reactive;
using Lanvalor.TL1_Win.Properties;
using Reactive.Bindings;
using Lanvalor.TL1_Win.Common;

namespace Lanvalor.TL1_Win.ViewModels
{
	public class AboutViewModel : DisposableBase
	{
		// ViewModel設定
		public ReactiveProperty<MainWindowViewModel> ParentViewModel { get; }

		public ReactiveProperty<String> VersionString { get; }

		public ReactiveCommand LicenseInfoCommand { get; }


		public AboutViewModel()
		{
			ParentViewModel = new ReactiveProperty<MainWindowViewModel>()
								.AttachTo(this);

			var AssemblyVersion = System.Reflection.Assembly.GetEntryAssembly().GetName().Version;

			VersionString = new ReactiveProperty<String>(String.Format("{0}.{1}.{2}", AssemblyVersion.Major, AssemblyVersion.Minor, AssemblyVersion.Build),
							ReactivePropertyMode.DistinctUntilChanged | ReactivePropertyMode.RaiseLatestValueOnSubscribe).AttachTo(this);

			LicenseInfoCommand = new ReactiveCommand().AttachTo(this);
			// The subscription is attached too, so disposing this view model stops the command
			// from opening the link.
			LicenseInfoCommand.Subscribe(_ => OnLicenseInfoCommand()).AttachTo(this);
		}

		private void OnLicenseInfoCommand()
		{
			Process.Start(Properties.Resources.About_LicenseLink);
		}
	}
}
