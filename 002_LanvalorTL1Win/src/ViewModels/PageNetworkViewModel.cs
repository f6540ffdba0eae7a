/*
 * A view model for a device network settings page. It mirrors the connected device's network state
 * into DHCP/fixed radio flags and three address text fields. When the set command fires, it
 * validates the fields, builds a change-network message and sends it over UDP. A progress window
 * is shown during the send and is closed whatever the outcome. Afterwards the page returns to the
 * top page in every case except a failed validation.
 */
using Lanvalor.TL1_Api;
using Lanvalor.TL1_Win.Common;
using Lanvalor.TL1_Win.Views;
using Reactive.Bindings;
using Reactive.Bindings.Extensions;
using System;
using System.ComponentModel.DataAnnotations;
using System.Reactive.Linq;
using System.Windows.Forms;

namespace Lanvalor.TL1_Win.ViewModels {
	class PageNetworkViewModel : ViewModelBase {
		/// <summary>設定送信コマンド</summary>
		public ReactiveCommand                  SetCommand { get; }
		/// <summary>DHCPラジオボタン</summary>
		public ReactiveProperty<bool>           IsNetwork_Dhcp { get; }
		/// <summary>固定オプションラジオボタン</summary>
		public ReactiveProperty<bool>           IsNetwork_Fixed { get; }
		/// <summary>IPアドレス値</summary>
		[Required]
		[RegularExpression(@"^(?:(?:25[0-5]|2[0-4][0-9]|[01]?[0-9][0-9]?)\.){3}(?:25[0-5]|2[0-4][0-9]|[01]?[0-9][0-9]?)$")]
		public ReactiveProperty<string>         Fixed_IpAddress{ get; }
		/// <summary>サブネットマスク値</summary>
		[Required]
		[RegularExpression(@"^(?:(?:25[0-5]|2[0-4][0-9]|[01]?[0-9][0-9]?)\.){3}(?:25[0-5]|2[0-4][0-9]|[01]?[0-9][0-9]?)$")]
		public ReactiveProperty<string>         Fixed_SubnetMask { get; }
		/// <summary>ゲートウェイ値</summary>
		[Required]
		[RegularExpression(@"^(?:(?:25[0-5]|2[0-4][0-9]|[01]?[0-9][0-9]?)\.){3}(?:25[0-5]|2[0-4][0-9]|[01]?[0-9][0-9]?)$")]
		public ReactiveProperty<string>         Fixed_DefaultGateway { get; }
		/// <summary>Networkの現在値</summary>
		public ReactiveProperty<TallyApiNetwork>	_curNetwork { get; private set; }


		/// <summary>
		/// コンストラクタ
		/// </summary>
		public PageNetworkViewModel() {

			SetCommand = new ReactiveCommand().AttachTo(this);
			// Each execution runs SendCommand; being async void, the command does not wait for the
			// send to finish.
			SetCommand.Subscribe(_ => SendCommand()).AttachTo(this);

			IsNetwork_Dhcp = new ReactiveProperty<bool>(false).AttachTo(this);
			IsNetwork_Fixed = new ReactiveProperty<bool>(false).AttachTo(this);
			Fixed_IpAddress = new ReactiveProperty<string>("").AttachTo(this);
			// Default mask used until the device reports a fixed address.
			Fixed_SubnetMask = new ReactiveProperty<string>("255.255.255.0").AttachTo(this);
			Fixed_DefaultGateway = new ReactiveProperty<string>("").AttachTo(this);

			// Reads MainViewModel.ConnectedDevice at construction, so it must be non-null by then;
			// each new state value reaches the subscription below.
			_curNetwork = MainViewModel.ConnectedDevice.State_Network.ToReactiveProperty().AttachTo(this);

			_curNetwork.Subscribe(v => {
				if( v != null ) {
					// An address of 0 or all ones means no fixed address, so DHCP is selected and
					// the text fields keep their previous contents.
					if( v.IPAddress == 0 || v.IPAddress == 0xffffffff ) {
						IsNetwork_Dhcp.Value = true;
						IsNetwork_Fixed.Value = false;
					} else {
						IsNetwork_Dhcp.Value = false;
						IsNetwork_Fixed.Value = true;

						Fixed_IpAddress.Value = CodeTools.Uint32ToIPAddress(v.IPAddress).ToString();
						Fixed_SubnetMask.Value = CodeTools.Uint32ToIPAddress(v.SubnetMask).ToString();
						Fixed_DefaultGateway.Value = CodeTools.Uint32ToIPAddress(v.DefaultGateway).ToString();
					}
				}
			});
		}


		/// <summary>
		/// 設定変更の送信
		/// </summary>
		async void SendCommand() {

			// 入力チェック
			if( IsNetwork_Dhcp.Value == false ) {
				System.Net.IPAddress address;
				// Only TryParse gates the send here, not the RegularExpression attributes; the
				// first field that fails shows its own message and stops the send.
				if( !System.Net.IPAddress.TryParse( Fixed_IpAddress.Value, out address ) ) {
					MessageBox.Show( Properties.Resources.ErrMsg_WrongIpAddress );
					return;
				}
				if( !System.Net.IPAddress.TryParse( Fixed_SubnetMask.Value, out address ) ) {
					MessageBox.Show( Properties.Resources.ErrMsg_WrongSubnetmask );
					return;
				}
				if( !System.Net.IPAddress.TryParse( Fixed_DefaultGateway.Value, out address ) ) {
					MessageBox.Show( Properties.Resources.ErrMsg_WrongGateway );
					return;
				}
			}

			// Opened before the try so the finally block can always close it.
			var spctrl = MainView.ShowSmallProgress( "Please wait...", true );
			bool rtv = false;
			try {
				// 送信データ作成
				TallyApiNetwork send_value = new TallyApiNetwork();
				send_value.Cmd = TallyApiID.ChangeNetwork;

				if( IsNetwork_Dhcp.Value == true ) {
					// A DHCP request sends all four addresses as zero, the same value the state
					// handler reads as DHCP.
					send_value.IPAddress = 0;
					send_value.SubnetMask = 0;
					send_value.DefaultGateway = 0;
					send_value.DNSServer = 0;
				} else {
					send_value.IPAddress = CodeTools.IPAddressStrToUInt32( Fixed_IpAddress.Value );
					send_value.SubnetMask = CodeTools.IPAddressStrToUInt32( Fixed_SubnetMask.Value );
					send_value.DefaultGateway = CodeTools.IPAddressStrToUInt32( Fixed_DefaultGateway.Value );
					// The DNS server is sent as zero in both modes.
					send_value.DNSServer = 0;
				}

				// 送信
				await MainViewModel.ConnectedDevice.SendUdpCommand( send_value );
				// Reached only if the awaited send completes without throwing.
				rtv = true;
			} catch(Exception exp) {
				App.logger.Error( exp.Message );
			} finally {
				spctrl.Close();
			}
			
			// After an exception, the log gets the exception message and then this generic error
			// as well.
			if(rtv == false ) {
				App.logger.Error( Properties.Resources.ErrMsg_SendCommandError );
				MessageBox.Show( Properties.Resources.ErrMsg_SendCommandError );
			}

			// 最上部へ遷移
			JumpPage( PageMode.Top );
		}
	}
}
