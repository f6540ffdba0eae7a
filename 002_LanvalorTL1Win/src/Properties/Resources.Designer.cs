namespace Lanvalor.TL1_Win.Properties {
    /// <summary>
    ///   ローカライズされた文字列などを検索するための、厳密に型指定されたリソース クラスです。
    /// </summary>
    // このクラスは StronglyTypedResourceBuilder によって自動生成されました
    // クラスのメンバーを変更する必要がある場合は、.ResX ファイルを変更して、
    // ビルダーを再実行するか、または VS プロジェクトをビルドし直します。
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "16.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    public class Resources {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal Resources() {
        }
        
        /// <summary>
        ///   このクラスで使用されているキャッシュされた ResourceManager インスタンスを返します。
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("Lanvalor.TL1_Win.Properties.Resources", typeof(Resources).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }
        
        /// <summary>
        ///   厳密に型指定されたこのリソース クラスを使用して、
        ///   すべての検索リソースの現在のスレッドの CurrentUICulture プロパティをオーバーライドします。
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public static global::System.Globalization.CultureInfo Culture {
            get {
                return resourceCulture;
            }
            set {
                resourceCulture = value;
            }
        }
        
        public static string About_Copyright {
            get {
                return ResourceManager.GetString("About_Copyright", resourceCulture);
            }
        }
        
        /// <summary>
        ///   本製品には、オープンソースライセンスにもとづき
        ///をご確認ください。
        ///  に類似しているローカライズされた文字列を検索します。
        /// </summary>
        public static string About_LicenseInfo {
            get {
                return ResourceManager.GetString("About_LicenseInfo", resourceCulture);
            }
        }
        
        public static string About_LicenseLink {
            get {
                return ResourceManager.GetString("About_LicenseLink", resourceCulture);
            }
        }
        
        /// <summary>
        ///   TALLY-1 Utility について
        /// </summary>
        public static string About_Title {
            get {
                return ResourceManager.GetString("About_Title", resourceCulture);
            }
        }
        
        public static string App_HelpLink {
            get {
                return ResourceManager.GetString("App_HelpLink", resourceCulture);
            }
        }
        
        /// <summary>
        ///   TALLY-1 Utility
        /// </summary>
        public static string App_Title {
            get {
                return ResourceManager.GetString("App_Title", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Cancel
        /// </summary>
        public static string Dialog_Cancel {
            get {
                return ResourceManager.GetString("Dialog_Cancel", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Station IPアドレス:
        /// </summary>
        public static string Dialog_InputIpAddress_Lavel {
            get {
                return ResourceManager.GetString("Dialog_InputIpAddress_Lavel", resourceCulture);
            }
        }
        
        /// <summary>
        ///   OK
        /// </summary>
        public static string Dialog_OK {
            get {
                return ResourceManager.GetString("Dialog_OK", resourceCulture);
            }
        }
        
        /// <summary>
        ///   すでに起動しています。
        /// </summary>
        public static string ErrMsg_AlreadyRunning {
            get {
                return ResourceManager.GetString("ErrMsg_AlreadyRunning", resourceCulture);
            }
        }
        
        /// <summary>
        ///   機器接続に失敗しました。
        ///
        ///やり直しを押すとステーション探索がやり直されます。
        ///次へを押すと以前の状態で再接続を試みます。
        ///
        ///いずれも失敗した場合以下を確認してください。
        ///
        ///・ネットワークが正しく接続されているか。
        ///・Wi-Fi ステーションが ALLJOYN ROUTER モードか
        ///・該当機器が動作中か
        ///・OSが起動中か
        ///
        ///製品マニュアルが必要な場合は右の
        /// メニュー項目のクラウドのアイコンからオンラインの公式ドキュメントへアクセスしてください。
        ///  に類似しているローカライズされた文字列を検索します。
        /// </summary>
        public static string ErrMsg_ConnectFailed {
            get {
                return ResourceManager.GetString("ErrMsg_ConnectFailed", resourceCulture);
            }
        }
        
        /// <summary>
        ///   入力フォーマットが不正です。
        /// </summary>
        public static string ErrMsg_InputIpAddress_Invalidate {
            get {
                return ResourceManager.GetString("ErrMsg_InputIpAddress_Invalidate", resourceCulture);
            }
        }
        
        /// <summary>
        ///   機器とのコマンド通信に失敗しました。
        /// </summary>
        public static string ErrMsg_SendCommandError {
            get {
                return ResourceManager.GetString("ErrMsg_SendCommandError", resourceCulture);
            }
        }
        
        /// <summary>
        ///   ファイルの読み込みチェックサムエラーです。
        /// </summary>
        public static string ErrMsg_Update_FileChecksumError {
            get {
                return ResourceManager.GetString("ErrMsg_Update_FileChecksumError", resourceCulture);
            }
        }
        
        /// <summary>
        ///   ファイルの読み込みに失敗しました。
        /// </summary>
        public static string ErrMsg_Update_FileChecksumFailed {
            get {
                return ResourceManager.GetString("ErrMsg_Update_FileChecksumFailed", resourceCulture);
            }
        }
        
        /// <summary>
        ///   ファイルの取得に失敗しました。
        /// </summary>
        public static string ErrMsg_Update_FileGetError {
            get {
                return ResourceManager.GetString("ErrMsg_Update_FileGetError", resourceCulture);
            }
        }
        
        /// <summary>
        ///   ファイルが見つかりませんでした。
        /// </summary>
        public static string ErrMsg_Update_FileNotFound {
            get {
                return ResourceManager.GetString("ErrMsg_Update_FileNotFound", resourceCulture);
            }
        }
        
        /// <summary>
        ///   dllが見つかりません。
        /// </summary>
        public static string ErrMsg_Update_Lamp_DllNotFound {
            get {
                return ResourceManager.GetString("ErrMsg_Update_Lamp_DllNotFound", resourceCulture);
            }
        }
        
        /// <summary>
        ///   TALLY-LAMPの更新に失敗しました。
        /// </summary>
        public static string ErrMsg_Update_Lamp_Failed {
            get {
                return ResourceManager.GetString("ErrMsg_Update_Lamp_Failed", resourceCulture);
            }
        }
        
        /// <summary>
        ///   TALLY-LAMPの通信設定に失敗しました。
        /// </summary>
        public static string ErrMsg_Update_Lamp_GetConfigFailed {
            get {
                return ResourceManager.GetString("ErrMsg_Update_Lamp_GetConfigFailed", resourceCulture);
            }
        }
        
        /// <summary>
        ///   TALLY-LAMPが見つかりません。
        ///
        ///・STATIONとLAMPのパルスケーブルは接続されているか。
        ///・LAMPの電源は入っているか。
        ///・すでに他の機器にLAMPが接続されていないか。
        ///
        ///を確認してから、再度お試しください。
        ///  に類似しているローカライズされた文字列を検索します。
        /// </summary>
        public static string ErrMsg_Update_Lamp_NotFound {
            get {
                return ResourceManager.GetString("ErrMsg_Update_Lamp_NotFound", resourceCulture);
            }
        }
        
        /// <summary>
        ///   TALLY-1 NET ETHERNETの更新に失敗しました。
        /// </summary>
        public static string ErrMsg_Update_Station_Failed {
            get {
                return ResourceManager.GetString("ErrMsg_Update_Station_Failed", resourceCulture);
            }
        }
        
        /// <summary>
        ///   更新用のファイル名と機種が違います。
        /// </summary>
        public static string ErrMsg_Update_WrongFileName {
            get {
                return ResourceManager.GetString("ErrMsg_Update_WrongFileName", resourceCulture);
            }
        }
        
        /// <summary>
        ///   IPアドレス・サブネットマスク・ゲートウェイサーバの組み合わせが不正です。
        /// </summary>
        public static string ErrMsg_WrongGateway {
            get {
                return ResourceManager.GetString("ErrMsg_WrongGateway", resourceCulture);
            }
        }
        
        /// <summary>
        ///   IPアドレスが不正です。
        /// </summary>
        public static string ErrMsg_WrongIpAddress {
            get {
                return ResourceManager.GetString("ErrMsg_WrongIpAddress", resourceCulture);
            }
        }
        
        /// <summary>
        ///   サブネットマスクが不正です。
        /// </summary>
        public static string ErrMsg_WrongSubnetmask {
            get {
                return ResourceManager.GetString("ErrMsg_WrongSubnetmask", resourceCulture);
            }
        }
        
        /// <summary>
        ///   ?
        /// </summary>
        public static string MainWindow_Help {
            get {
                return ResourceManager.GetString("MainWindow_Help", resourceCulture);
            }
        }
        
        /// <summary>
        ///   バージョン情報
        /// </summary>
        public static string MainWindow_HelpAbout {
            get {
                return ResourceManager.GetString("MainWindow_HelpAbout", resourceCulture);
            }
        }
        
        /// <summary>
        ///   オンラインマニュアル
        ///
        /// </summary>
        public static string MainWindow_HelpOnline {
            get {
                return ResourceManager.GetString("MainWindow_HelpOnline", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Home
        /// </summary>
        public static string MainWindowMenu_Home {
            get {
                return ResourceManager.GetString("MainWindowMenu_Home", resourceCulture);
            }
        }
        
        /// <summary>
        ///   TALLY-LAMPをUSBケーブル経由で更新
        /// </summary>
        public static string MainWindowMenu_UpdateLampUSB {
            get {
                return ResourceManager.GetString("MainWindowMenu_UpdateLampUSB", resourceCulture);
            }
        }
        
        /// <summary>
        ///   アップロードに成功しました。
        /// </summary>
        public static string Msg_Update_Station_Success {
            get {
                return ResourceManager.GetString("Msg_Update_Station_Success", resourceCulture);
            }
        }
        
        /// <summary>
        ///   すでに最新バージョンです。
        /// </summary>
        public static string Msg_Update_Station_VersionAlready {
            get {
                return ResourceManager.GetString("Msg_Update_Station_VersionAlready", resourceCulture);
            }
        }
        
        /// <summary>
        ///   上級者向け機能をご利用いただくには、BASICモードに戻る必要があります。
        ///戻りますか？
        ///  に類似しているローカライズされた文字列を検索します。
        /// </summary>
        public static string Msg_UpperVersion {
            get {
                return ResourceManager.GetString("Msg_UpperVersion", resourceCulture);
            }
        }
        
        /// <summary>
        ///   プログラム
        /// </summary>
        public static string PageLamp_PGM {
            get {
                return ResourceManager.GetString("PageLamp_PGM", resourceCulture);
            }
        }
        
        /// <summary>
        ///   プレビュー
        /// </summary>
        public static string PageLamp_PVW {
            get {
                return ResourceManager.GetString("PageLamp_PVW", resourceCulture);
            }
        }
        
        /// <summary>
        ///   TALLY-1 LAMP テスト
        /// </summary>
        public static string PageLamp_Title {
            get {
                return ResourceManager.GetString("PageLamp_Title", resourceCulture);
            }
        }
        
        /// <summary>
        ///   TALLY-1 NET ファームウェアアップデート
        /// </summary>
        public static string PageMenu_FirmwareUpdate {
            get {
                return ResourceManager.GetString("PageMenu_FirmwareUpdate", resourceCulture);
            }
        }
        
        /// <summary>
        ///   TALLY-1 NETおよびTALLY-1 LAMPのファームウェアを更新できます
        /// </summary>
        public static string PageMenu_FirmwareUpdateTT {
            get {
                return ResourceManager.GetString("PageMenu_FirmwareUpdateTT", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Wi-Fiネットワーク設定
        /// </summary>
        public static string PageMenu_NetWork {
            get {
                return ResourceManager.GetString("PageMenu_NetWork", resourceCulture);
            }
        }
        
        /// <summary>
        ///   TALLY-1 NETをWi-Fiで利用する場合のネットワーク情報を変更できます。
        /// </summary>
        public static string PageMenu_NetWorkTT {
            get {
                return ResourceManager.GetString("PageMenu_NetWorkTT", resourceCulture);
            }
        }
        
        /// <summary>
        ///   その他
        /// </summary>
        public static string PageMenu_Switcher {
            get {
                return ResourceManager.GetString("PageMenu_Switcher", resourceCulture);
            }
        }
        
        /// <summary>
        ///   プレビュー点灯・輝度調整などのスイッチャーにあわせた詳細設定を変更できます
        /// </summary>
        public static string PageMenu_SwitcherTT {
            get {
                return ResourceManager.GetString("PageMenu_SwitcherTT", resourceCulture);
            }
        }
        
        /// <summary>
        ///   TALLY-1 ランプテスト
        /// </summary>
        public static string PageMenu_TestLamps {
            get {
                return ResourceManager.GetString("PageMenu_TestLamps", resourceCulture);
            }
        }
        
        /// <summary>
        ///   TALLY-1 LAMPの点灯テスト及び明るさを確認できます。
        /// </summary>
        public static string PageMenu_TestLampsTT {
            get {
                return ResourceManager.GetString("PageMenu_TestLampsTT", resourceCulture);
            }
        }
        
        /// <summary>
        ///   BASIC
        /// </summary>
        public static string PageMenu_Title {
            get {
                return ResourceManager.GetString("PageMenu_Title", resourceCulture);
            }
        }
        
        /// <summary>
        ///   受信する(動的IP取得)
        /// </summary>
        public static string PageNetwork_DHCP {
            get {
                return ResourceManager.GetString("PageNetwork_DHCP", resourceCulture);
            }
        }
        
        /// <summary>
        ///   固定IPを設定する
        /// </summary>
        public static string PageNetwork_Fixed {
            get {
                return ResourceManager.GetString("PageNetwork_Fixed", resourceCulture);
            }
        }
        
        /// <summary>
        ///   ゲートウェイサーバ:
        /// </summary>
        public static string PageNetwork_Gateway {
            get {
                return ResourceManager.GetString("PageNetwork_Gateway", resourceCulture);
            }
        }
        
        /// <summary>
        ///   IPアドレス:
        /// </summary>
        public static string PageNetwork_IpAddress {
            get {
                return ResourceManager.GetString("PageNetwork_IpAddress", resourceCulture);
            }
        }
        
        /// <summary>
        ///   保存
        /// </summary>
        public static string PageNetwork_Save {
            get {
                return ResourceManager.GetString("PageNetwork_Save", resourceCulture);
            }
        }
        
        /// <summary>
        ///   サブネットマスク:
        /// </summary>
        public static string PageNetwork_Subnetmask {
            get {
                return ResourceManager.GetString("PageNetwork_Subnetmask", resourceCulture);
            }
        }
        
        /// <summary>
        ///   TALLY-1 NET ネットワーク設定
        /// </summary>
        public static string PageNetwork_Title {
            get {
                return ResourceManager.GetString("PageNetwork_Title", resourceCulture);
            }
        }
        
        /// <summary>
        ///   BlackmagicDesign ATEM
        /// </summary>
        public static string PageSwitcher_ATEM {
            get {
                return ResourceManager.GetString("PageSwitcher_ATEM", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Lanvalor LiveWedge
        /// </summary>
        public static string PageSwitcher_LiveWedge {
            get {
                return ResourceManager.GetString("PageSwitcher_LiveWedge", resourceCulture);
            }
        }
        
        /// <summary>
        ///   連動先のスイッチャー機種に応じて、プレビュー点灯・輝度調整の設定を行えます。
        ///STATION背面のDIPスイッチにて設定したスイッチャー機種の連動設定が表示されます。
        ///（他機種へのスイッチング不可）
        ///  に類似しているローカライズされた文字列を検索します。
        /// </summary>
        public static string PageSwitcher_Note {
            get {
                return ResourceManager.GetString("PageSwitcher_Note", resourceCulture);
            }
        }
        
        /// <summary>
        ///   プレビューLAMP非点灯
        /// </summary>
        public static string PageSwitcher_PreviewIlluminateDisable {
            get {
                return ResourceManager.GetString("PageSwitcher_PreviewIlluminateDisable", resourceCulture);
            }
        }
        
        /// <summary>
        ///   プレビューLAMP点灯
        /// </summary>
        public static string PageSwitcher_PreviewIlluminateEnable {
            get {
                return ResourceManager.GetString("PageSwitcher_PreviewIlluminateEnable", resourceCulture);
            }
        }
        
        /// <summary>
        ///   プレビュー点灯設定
        /// </summary>
        public static string PageSwitcher_PreviewIlluminateTitle {
            get {
                return ResourceManager.GetString("PageSwitcher_PreviewIlluminateTitle", resourceCulture);
            }
        }
        
        /// <summary>
        ///   連動機器
        /// </summary>
        public static string PageSwitcher_Title {
            get {
                return ResourceManager.GetString("PageSwitcher_Title", resourceCulture);
            }
        }
        
        /// <summary>
        ///   NewTek TriCaster
        /// </summary>
        public static string PageSwitcher_Tricaster {
            get {
                return ResourceManager.GetString("PageSwitcher_Tricaster", resourceCulture);
            }
        }
        
        /// <summary>
        ///   STARTEM vMix
        /// </summary>
        public static string PageSwitcher_vMix {
            get {
                return ResourceManager.GetString("PageSwitcher_vMix", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Telestream Wirecast
        /// </summary>
        public static string PageSwitcher_Wirecast {
            get {
                return ResourceManager.GetString("PageSwitcher_Wirecast", resourceCulture);
            }
        }
        
        /// <summary>
        ///   ステーションを検索しています...
        ///（3ケタのLEDディスプレイに001から順に点灯します）
        /// </summary>
        public static string PageTop_FoundLabel {
            get {
                return ResourceManager.GetString("PageTop_FoundLabel", resourceCulture);
            }
        }
        
        /// <summary>
        ///   ※ステーションが見つからない場合は、Wi-Fiルーターの設定画面にて「ALLJOYN ROUTER」モードに変更しお試しください。
        ///(ALLJOYN ROUTERモード　対応Wi-Fiルーター)
        ///　
        ///
        ///[STATION側の設定]
        ///・STATION背面のDIPスイッチ 各スイッチのOFF/ONが適切であるか
        ///・LAMPが接続されているか　または/Wired-Modeに設定されているか
        ///
        ///[ネットワーク側の設定]
        ///・Wi-Fiルーター動作モードが「ALLJOYN ROUTER」に設定されているか
        ///・Wi-Fiルータステータス画面でSTATIONのMACアドレスを確認できるか
        ///
        ///[弊社のユーティリティStationの制約]
        ///・Stationを起動直後から1分間はネットワーク機能が停止している場合があります。
        ///・Wi-Fiルーター上の複数STATIONのネットワーク切り替えがスリープ中だと「ステーションが見つかりませんでした」と誤認してしまう場合があります(確認中)
        ///
        ///
        ///ステーションが見つからない場合上記を確認してから再度お試しください。
        /// </summary>
        public static string PageTop_Note {
            get {
                return ResourceManager.GetString("PageTop_Note", resourceCulture);
            }
        }
        
        /// <summary>
        ///   ステーションを検索
        /// </summary>
        public static string PageTop_SearchStation {
            get {
                return ResourceManager.GetString("PageTop_SearchStation", resourceCulture);
            }
        }
        
        /// <summary>
        ///   アップロードにはしばらく時間がかかる場合があります。
        ///完了するまでブラウザを閉じないでください。
        ///アップロード完了後ステーションが再起動します。
        ///  に類似しているローカライズされた文字列を検索します。
        /// </summary>
        public static string PageUpdate_Comment {
            get {
                return ResourceManager.GetString("PageUpdate_Comment", resourceCulture);
            }
        }
        
        /// <summary>
        ///   ファームウェアアップロード(TALLY-1 NET)
        /// </summary>
        public static string PageUpdate_StationRevision {
            get {
                return ResourceManager.GetString("PageUpdate_StationRevision", resourceCulture);
            }
        }
        
        /// <summary>
        ///   ファームウェアアップデート
        /// </summary>
        public static string PageUpdate_Title {
            get {
                return ResourceManager.GetString("PageUpdate_Title", resourceCulture);
            }
        }
        
        /// <summary>
        ///   TALLY-1 LAMPの更新
        /// </summary>
        public static string PageUpdate_UpdateLamp {
            get {
                return ResourceManager.GetString("PageUpdate_UpdateLamp", resourceCulture);
            }
        }
        
        /// <summary>
        ///   TALLY-1 STATIONに接続しているTALLY-1 LAMPをアップデートできます。
        /// </summary>
        public static string PageUpdate_UpdateLampTT {
            get {
                return ResourceManager.GetString("PageUpdate_UpdateLampTT", resourceCulture);
            }
        }
        
        /// <summary>
        ///   TALLY-1 NETの更新
        /// </summary>
        public static string PageUpdate_UpdateStation {
            get {
                return ResourceManager.GetString("PageUpdate_UpdateStation", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Wi-Fi経由で、TALLY-1 NETをアップデートできます。
        /// </summary>
        public static string PageUpdate_UpdateStationTT {
            get {
                return ResourceManager.GetString("PageUpdate_UpdateStationTT", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Tally-1 Lampのファームウェア更新には
        ///Tally-1 LampのUSBケーブルを下記に接続してください。
        /// </summary>
        public static string PageUpdateUsb_Comment1 {
            get {
                return ResourceManager.GetString("PageUpdateUsb_Comment1", resourceCulture);
            }
        }
        
        /// <summary>
        ///   ファームウェアの更新中は電源を切らないで下さい。
        ///更新完了後はTALLY-1 LAMPが再起動します。
        ///  に類似しているローカライズされた文字列を検索します。
        /// </summary>
        public static string PageUpdateUsb_Comment2 {
            get {
                return ResourceManager.GetString("PageUpdateUsb_Comment2", resourceCulture);
            }
        }
        
        /// <summary>
        ///   ファームウェア更新を開始する
        /// </summary>
        public static string PageUpdateUsb_LampStart {
            get {
                return ResourceManager.GetString("PageUpdateUsb_LampStart", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Tally-1 Lampを接続してからボタンを押してください。
        /// </summary>
        public static string PageUpdateUsb_LampStartTT {
            get {
                return ResourceManager.GetString("PageUpdateUsb_LampStartTT", resourceCulture);
            }
        }
        
        /// <summary>
        ///   USBケーブルでUpdateしたい場合は
        /// </summary>
        public static string PageUpdateUsb_ManualComment {
            get {
                return ResourceManager.GetString("PageUpdateUsb_ManualComment", resourceCulture);
            }
        }
        
        /// <summary>
        ///   こちらをご確認下さい。
        /// </summary>
        public static string PageUpdateUsb_ManualURL {
            get {
                return ResourceManager.GetString("PageUpdateUsb_ManualURL", resourceCulture);
            }
        }
        
        /// <summary>
        ///   TALLY-1 LAMP ファームウェアアップデート
        /// </summary>
        public static string PageUpdateUsb_Title {
            get {
                return ResourceManager.GetString("PageUpdateUsb_Title", resourceCulture);
            }
        }
    }
}
