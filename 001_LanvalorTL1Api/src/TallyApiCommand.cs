/*
 * Describes the binary packets exchanged with devices, plus shared constants for ports, buffer
 * sizes and timeouts. Every packet class derives from TallyApiCommand, whose uint Cmd forms the
 * first 4 bytes. Each class uses sequential layout with 1-byte packing, so subclass fields follow
 * with no padding. ToBytes and FromBytes copy between these objects and byte arrays through
 * unmanaged memory via the interop marshaler. GetApiId reads the id from a raw buffer so a
 * receiver can pick which class to decode. Arrays declared with MarshalAs SizeConst give each
 * packet type one fixed length.
 */
namespace Lanvalor.TL1_Api
{
    using System;
    using StructLayout = System.Runtime.InteropServices.StructLayoutAttribute;
    using LayoutKind = System.Runtime.InteropServices.LayoutKind;
    using Marshal = System.Runtime.InteropServices.Marshal;
    using MarshalAs = System.Runtime.InteropServices.MarshalAsAttribute;
    using UnmanagedType = System.Runtime.InteropServices.UnmanagedType;

    /// <summary>
    /// Backed by uint, so each value is exactly the 4-byte id that begins every packet; the numbers
    /// are what goes on the wire, and changing one changes what is sent. Null (0) is also what
    /// GetApiId returns for a buffer too short to hold an id. Requests and replies mostly sit next
    /// to each other, such as FindTally 1 and FindTallyAck 2.
    /// </summary>
    public enum TallyApiID : uint
    {
        Null = 0,

        FindTally = 1,
        FindTallyAck = 2,

        SayHello = 3,
        LitingTest = 4,

        StateCondition = 5,

        ChangeSwitcher = 6,
        GetSwitcher = 7,
        StateSwitcher = 8,

        ChangeNetwork = 9,
        GetNetwork = 10,
        StateNetwork = 11,

        ChangeColors = 12,
        GetColors = 13,
        StateColors = 14,

        GetDips = 15,
        StateDips = 16,

        ChangeGpio = 17,

        /// <summary>
        /// The groups start at separate round numbers (100, 200, 1000, 2000, 3000), so ids in
        /// different groups stay apart.
        /// </summary>
        GetFirmVersion = 100,
        StateFirmVersion = 101,
        FirmUpdate = 102,
        FirmUpdateAck = 103,
        FirmUpdateStart = 104,
        FirmUpdateStartAck = 105,
        FirmUpdateEnd = 106,
        FirmUpdateEndAck = 107,
        SetLampUnitUpdateMode = 108,
        GetLampUnitUpdateMode = 109,
        StateUpdateLampUnitMode = 110,

        GetMacAddress = 200,
        StateMacAddress = 201,
        SetMacAddress = 202,
        GetSerialNumber = 203,
        StateSerialNumber = 204,
        SetSerialNumber = 205,

        /// <summary>
        /// SendConnectStartAsync sends this id as a bare 4-byte packet.
        /// </summary>
        ConnectStart = 206,

        /////////////////////////////////////////////////////
        // CMD_S
        /////////////////////////////////////////////////////
        CMD_S_ALL_CLEAR = 1000,
        CMD_S_GND_GET = 1001,
        CMD_S_GND_STATE = 1002,
        CMD_S_READYLED_ON = 1003,
        CMD_S_READYLED_OFF = 1004,
        CMD_S_USBPW_ON = 1005,
        CMD_S_VOLTAGE_GET = 1006,
        CMD_S_VOLTAGE_STATE = 1007,
        CMD_S_WRITE_START = 1008,
        CMD_S_WRITE_END = 1009,
        CMD_S_FREQUENCY_GET = 1010,
        CMD_S_FREQUENCY_STATE = 1011,
        CMD_S_POWERBTN_READY = 1012,
        CMD_S_POWERBTN_GET = 1013,
        CMD_S_POWERBTN_STATE = 1014,
        CMD_S_FUNCBTN_READY = 1015,
        CMD_S_FUNCBTN_GET = 1016,
        CMD_S_FUNCBTN_STATE = 1017,
        CMD_S_DIPS_GET = 1018,
        CMD_S_DIPS_STATE = 1019,
        CMD_S_RS485_GET = 1020,
        CMD_S_RS485_STATE = 1021,
        CMD_S_RF_GET = 1022,
        CMD_S_RF_STATE = 1023,
        CMD_S_GPIO_OD_READY = 1024,
        CMD_S_GPIO_OD_GET = 1025,
        CMD_S_GPIO_OD_STATE = 1026,
        CMD_S_GPIO_CMOS_READY = 1027,
        CMD_S_GPIO_CMOS_GET = 1028,
        CMD_S_GPIO_CMOS_STATE = 1029,
        CMD_S_GPIO_HISIDE_READY = 1030,
        CMD_S_GPIO_HISIDE_GET = 1031,
        CMD_S_GPIO_HISIDE_STATE = 1032,
        CMD_S_GPIO_LOWSIDE_READY = 1033,
        CMD_S_GPIO_LOWSIDE_GET = 1034,
        CMD_S_GPIO_LOWSIDE_STATE = 1035,
        CMD_S_STATUS_LEDS_ON = 1036,
        CMD_S_STATUS_LEDS_OFF = 1037,
        CMD_S_USBPW_OFF = 1038,
        CMD_S_GPO_GET = 1039,
        CMD_S_GPO_STATE = 1040,
        CMD_S_GPO_READY = 1041,

        /////////////////////////////////////////////////////

        /////////////////////////////////////////////////////
        // CMD_L
        /////////////////////////////////////////////////////
        CMD_L_ALL_CLEAR = 2000,             //全部クリア
        CMD_L_GND_GET = 2001,               //GNDボタン通知要求
        CMD_L_GND_STATE = 2002,             //GNDボタン通知応答
        CMD_L_READYLED_ON = 2003,           //READYLED点灯
        CMD_L_READYLED_OFF = 2004,          //READYLED消灯
        CMD_L_USBPW_ON = 2005,              //USB給電を点灯
        CMD_L_VOLTAGE_GET = 2006,           //USB給電検知要求 	D5V Valty以外は未使用
        CMD_L_VOLTAGE_STATE = 2007,         //USB給電検知応答
        CMD_L_BATTELY_GET = 2008,           //バッテリー状態取得要求
        CMD_L_BATTELY_STATE = 2009,         //バッテリー状態取得応答
        CMD_L_BATTELY_VSYS_GET = 2010, //VSYSバッテリー状態取得要求
        CMD_L_BATTELY_VSYS_STATE = 2011, //VSYSバッテリー状態取得応答
        CMD_L_FIRM_WRITE_READY = 2012, //ファームの書込みの準備します

        CMD_L_USB_HELLO = 2013,             //UDP通信できた応答 タリーランプから親送る
        CMD_L_FREQUENCY_GET = 2014,         //周波数要求 	無線あり Valty以外は未使用
        CMD_L_FREQUENCY_STATE = 2015,       //周波数応答
        CMD_L_POWERBTN_READY = 2016,        //パワーボタンをクリア
        CMD_L_POWERBTN_GET = 2017,          //パワーボタン検知要求
        CMD_L_POWERBTN_STATE = 2018,        //パワーボタン検知応答
        CMD_L_FUNCBTN_READY = 2019,         //ファンクションボタンのクリア
        CMD_L_FUNCBTN_GET = 2020,           //ファンクションボタン検知要求
        CMD_L_FUNCBTN_STATE = 2021,         //ファンクションボタン検知応答
        CMD_L_DIPS_GET = 2022,              //ディップスイッチ取得要求        SWは1-3、PASOCONは1-2
        CMD_L_DIPS_STATE = 2023,            //ディップスイッチ取得応答        SWは1-3、PASOCONは1-2
        CMD_L_RS485_GET = 2024,             //RS485ポート検知要求
        CMD_L_RS485_STATE = 2025,           //RS485ポート検知応答
        CMD_L_RF_GET = 2026,                //無線の状態確認要求
        CMD_L_RF_STATE = 2027,              //無線の状態確認応答
        CMD_L_GPO_READY = 2028,             //GPO設定要求
        CMD_L_GPO_GET = 2029,               //GPO制御要求
        CMD_L_GPO_STATE = 2030,             //GPO制御応答

        CMD_L_USBPW_OFF = 2031,             //USB給電消灯

        CMD_L_BUTTERY_ON = 2032,            //バッテリー給電開始。ModeA,B,C
        CMD_L_STM32_V_GET = 2033,           //STM32の電圧の計測をスタート	ModeA,B
        CMD_L_STM32_V_STATE = 2034,         //STM32の電圧を返す応答
        CMD_L_POWER_ON = 2035,              //電源供給を開始する。ModeA
        CMD_L_POWER_OFF = 2036,             //電源を遮断する。ModeA
        CMD_L_BUTTERY_OFF = 2037,           //ModeA,B
        CMD_L_STATUS_LEDS_ON = 2038,        //ステータスLED点灯
        CMD_L_STATUS_LEDS_OFF = 2039,       //ステータスLED消灯
        CMD_L_TALLY_LEDS_ON = 2040,         //タリーLED点灯
        CMD_L_TALLY_LEDS_OFF = 2041,        //タリーLED消灯
        CMD_L_HELLO_GET = 2042,             //接続確認要求
        CMD_L_HELLO_STATE = 2043,           //接続確認応答
        CMD_L_SERIAL_SET = 2044,            // Serial No セット
        CMD_L_SERIAL_GET = 2045,            //　SerialNo の取得要求
        CMD_L_SERIAL_STATE = 2046,          // SerialNo の結果
        CMD_L_DEVICE_OFF = 2047,            //デバイスをOFFにする
        CMD_L_WRITE_START = 2048,           //起動開始
        CMD_L_WRITE_END = 2049,             //起動終了
        CMD_L_SELF_POWER_OFF = 2050,        //自分のデバイスの電源を遮断する
        CMD_L_VERSION_GET = 2051,           //自分のデバイスのバージョン取得要求
        CMD_L_VERSION_STATE = 2052,         //自分のデバイスのバージョン応答
        /////////////////////////////////////////////////////

        /////////////////////////////////////////////////////
        //子機共通 親機が使用するコマンド
        /////////////////////////////////////////////////////
        CMD_HELLO = 3000,                   //3000:接続可能な子機を探す
        CMD_HELLO_SHIRO_JIGU = 3001,        //3001:接続可能な子機を探す response 使用しないです。
        CMD_HELLO_OYAJIGU = 3002,           //3002:接続可能な子機を探す response
        CMD_HELLO_KENSA = 3003,             //使用する予定がない
        CMD_HELLO_SEIHIN = 3004,            //使用する予定がない
        CMD_HELLO_CHILD = 3005,             //使用する予定がない
        CMD_HELLO_CHILD_STATE = 3006,       //使用する予定がない

        CMD_S_GROUPID_SET = 3007,           //冶具の親のグループID割り当て
        CMD_L_GROUPID_SET = 3008,           //冶具の子機のグループIDをセットする。３機目いない子機がない場合は255でセットすします。

        CMD_JIGU_GROUPID_SET = 3009,        //冶具１、冶具２、冶具３のグループID割り当て
        CMD_JIGU_GROUPID_GET = 3010,        //冶具１、冶具２、冶具３のグループIDを取る
        CMD_JIGU_GROUPID_STATE = 3011,      //冶具１、冶具２、冶具３のグループIDを取るの応答

        CMD_JIGU_BTN_CLEAR_GET = 3012,      //冶具１、冶具２、冶具３のクリアボタンを取る
        CMD_JIGU_BTN_CLEAR_STATE = 3013,    //冶具１、冶具２、冶具３のクリアボタンを取るの応答

        CMD_JIGU_BTN_START_GET = 3014,      //冶具１、冶具２、冶具３のスタートボタンを取る
        CMD_JIGU_BTN_START_STATE = 3015,    //冶具１、冶具２、冶具３のスタートボタンを取るの応答
        CMD_JIGU_BTN_STOP_GET = 3016,       //冶具１、冶具２、冶具３のストップボタンを取る
        CMD_JIGU_BTN_STOP_STATE = 3017,     //冶具１、冶具２、冶具３のストップボタンを取るの応答
        CMD_JIGU_BTN_UP = 3018,             //冶具１、冶具２、冶具３のボタンを上げる


        CMD_JIGU_LED_READY = 3019,         //冶具１、冶具２、冶具３のLED制御　赤
        CMD_JIGU_LED_BUSY = 3020,           //冶具１、冶具２、冶具３のLED制御　黄色
        CMD_JIGU_LED_OK = 3021,             //冶具１、冶具２、冶具３のLED制御　緑
        CMD_JIGU_LED_NG = 3022,             //冶具１、冶具２、冶具３のLED制御　赤

        CMD_JIGU_BTN_GET = 3023,            //冶具１、冶具２、冶具３のボタンを取る
        CMD_JIGU_BTN_STATE = 3024,          //冶具１、冶具２、冶具３のボタンを取るの応答
        
        /////////////////////////////////////////////////////

        CMD_ACK = 9999,
    }



    //ファーム更新や初期化処理時などに
    //0...成功/common/equal.h
    //1...失敗
    //で返すとき使う
    public enum TallyApiAck_state : uint
    {
        /// <summary>
        /// Being uint-backed, this marshals as 4 bytes. In TallyApiFirmUpdateAck the Responce field
        /// therefore starts at offset 8, right after SequenceNo.
        /// </summary>
        successed = 0,
        failed = 1,
    }

    //スイッチャーモードを指定するとき使う
    public enum TallyApiSwitcher_mode : uint
    {
        /// <summary>
        /// Values are implicit, counting from 0 in declaration order, so inserting a member shifts
        /// every later value. The uint backing makes TallyApiSwitcher.Swtcher a 4-byte field.
        /// </summary>
        nothing,///< スイッチャー未使用。/**/
        LiveWedge,///< LVWを使用するとき指定/**/
        ATEM,///< ATEMを使用するとき指定/**/
        Tricaster,///< Tricasterを使用するとき指定/**/
        vMix,///< vMixを使用するとき指定/**/
        Wirecast,///< Wirecastを使用するとき指定/**/
    }

    /// <summary>
    /// ファイヤーウォール：通信ポートを開けるのに使用
    /// </summary>
    public static class InternalConfiguration_T
    {
        /// <summary>
        /// Discovery, connect and local ports share one number. DiscoverOnBroadcast binds each
        /// local address to DiscoveryPort and also sends to that port.
        /// </summary>
        public const int DiscoveryPort = 8889;
        public const int ConnectPort = 8889;
        public const int LocalPort = 8889;
        public const int TCP_Port = 8890;
        public const int UDP_Port = 8890;
        /// <summary>
        /// The 1000 ms receive windows used in discovery.
        /// </summary>
        public const int NetworkTimeoutMsec = 1000;
        public const int PathMax = 1024;
        public const int DeviceIdLength = 23;
        public const int SessionIdMax = 65536;
        public const int CmdIdMax = 65536;
        public const int DisplayNameLength = 32;
        public const string DiscoceryMessage = "LanvalorFlexTally";
        /// <summary>
        /// The discovery text is 17 characters but this buffer holds 16 bytes. TallyApiFindTally
        /// therefore sends only its first 16 bytes, with no terminating zero.
        /// </summary>
        public const int DiscoceryMessageBufferLength = 16;
        /// <summary>
        /// This fixes the length of TallyApiFirmUpdate.Buf, so every update packet marshals to 4 +
        /// 4 + 4 + 1024 = 1036 bytes.
        /// </summary>
        public const int UpdatePackeSize = 1024;
        public const string ConfirmationMessage = "LanvalorFlexTally";
        public const int ConfirmationMessageBufferLength = 16;
        public const int ReceiveTimeoutMsec = 2000;    //受信したのち、応答を待つ時間(msec):2000
        public const int ReceiveTryCount = 3;      //接続時の通信リトライ（応答が時間以内に来なかった時）の回数
    }

    //チュートリアルの時つかう
    public enum WirelessFrequency_type : Byte
    {
        /// <summary>
        /// Byte-backed, so these values occupy a single byte if marshaled.
        /// </summary>
        F315 = 0,
        F433 = 1,
    }

    public enum JiguVoltageState
    {
        /// <summary>
        /// No underlying type is given, so these are int values. The explicit numbers keep each
        /// value fixed even if members are reordered.
        /// </summary>
        Usb5V = 0, // USB5V
        D5V = 1, //D5V
        D3V3 = 2, //D3V3
        RF3V3 = 3, //RF3V3
        ISO5V = 4, //ISO5V
        VSYS = 5, //VSYS
    }

    public enum JiguLVattelyState      
    {
        /// <summary>
        /// Also int-backed with explicit values, counting from 0 like JiguVoltageState.
        /// </summary>
        DmA = 0, //DMが5.7V以下であれば0[A]
        DmV = 1, //端子DMの電圧[V]
        VBAT = 2, //端子VBATの電圧[V]
        VSYS = 3, //端子VSYSの電圧[V]
    }

    //パケットの先頭。コマンドだけのパケットとしても使う
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public class TallyApiCommand
    {
        /// <summary>
        /// The only field of the base class. Since TallyApiID is uint, a packet of this exact type
        /// is 4 bytes and every subclass's own fields begin at offset 4.
        /// </summary>
        public TallyApiID Cmd;

        //パケットのバイト列に変換する
        public byte[] ToBytes()
        {
            // SizeOf uses the runtime type, so calling this on a subclass serializes the whole
            // derived layout. For example, TallyApiFindTally yields 4 + 16 = 20 bytes.
            var size = Marshal.SizeOf(GetType());
            var buf = new byte[size];
            var ptr = Marshal.AllocHGlobal(size);
            try
            {
                // fDeleteOld is false because the block was just allocated and holds nothing to
                // release. Fields are written in host byte order.
                Marshal.StructureToPtr(this, ptr, false);
                Marshal.Copy(ptr, buf, 0, size);
            }
            finally
            {
                Marshal.FreeHGlobal(ptr);
            }
            return buf;
        }

        //受信したバイト列からパケットを作る。長さが足りなければnull
        public static T FromBytes<T>(byte[] buf) where T : TallyApiCommand
        {
            // The size comes from T, not from the buffer. Longer buffers are accepted, and only
            // their first size bytes are read.
            var size = Marshal.SizeOf(typeof(T));
            if (buf == null || buf.Length < size)
            {
                return null;
            }
            var ptr = Marshal.AllocHGlobal(size);
            try
            {
                Marshal.Copy(buf, 0, ptr, size);
                // The marshaler builds a new T and fills every field from the copied bytes,
                // including Cmd, so the id in the buffer wins over any constructor default.
                return (T)Marshal.PtrToStructure(ptr, typeof(T));
            }
            finally
            {
                Marshal.FreeHGlobal(ptr);
            }
        }

        //受信したバイト列のコマンドを返す。長さが足りなければNull
        public static TallyApiID GetApiId(byte[] buf)
        {
            // Fewer than 4 bytes cannot hold an id, so Null is returned instead of letting
            // BitConverter throw.
            if (buf == null || buf.Length < sizeof(uint))
            {
                return TallyApiID.Null;
            }
            // Reads in host byte order, and any uint is cast without checking that it is a
            // declared member. On a little-endian host, the bytes 02 00 00 00 give FindTallyAck.
            return (TallyApiID)BitConverter.ToUInt32(buf, 0);
        }
    }

    /// <summary>
    /// Marshals to 4 + 16 = 20 bytes.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public class TallyApiFindTally : TallyApiCommand
    {
        //16バイトに入る分だけ送る
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = InternalConfiguration_T.DiscoceryMessageBufferLength)]
        public byte[] DiscoceryMessage = new byte[InternalConfiguration_T.DiscoceryMessageBufferLength];

        public TallyApiFindTally()
        {
            Cmd = TallyApiID.FindTally;
            var message = System.Text.Encoding.ASCII.GetBytes(InternalConfiguration_T.DiscoceryMessage);
            // Math.Min keeps the copy within both arrays. Any unused tail of the 16-byte buffer
            // stays zero, and longer text is cut at 16 bytes.
            Array.Copy(message, DiscoceryMessage, Math.Min(message.Length, DiscoceryMessage.Length));
        }
    }

    /// <summary>
    /// Marshals to 40 bytes: DisplayName at offsets 4 to 35, UdpPort at 36, and TcpPort at 38.
    /// ParseFindSwAck requires exactly this length.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public class TallyApiFindTallyAck : TallyApiCommand
    {
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = InternalConfiguration_T.DisplayNameLength)]
        public byte[] DisplayName = new byte[InternalConfiguration_T.DisplayNameLength];
        public UInt16 UdpPort;
        public UInt16 TcpPort;

        /// <summary>
        /// Sets Cmd so that a new instance is already a correctly tagged acknowledgement when
        /// serialized.
        /// </summary>
        public TallyApiFindTallyAck()
        {
            Cmd = TallyApiID.FindTallyAck;
        }
    }

    /// <summary>
    /// Marshals to 16 bytes. No constructor sets Cmd, so it stays Null (0) unless the caller
    /// assigns it.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public class TallyApiSwitcher : TallyApiCommand
    {
        public TallyApiSwitcher_mode Swtcher;
        public UInt32 IPAddress;
        public UInt32 PreviewLampMode;
    }

    /// <summary>
    /// Marshals to 4 + 4 × 4 = 20 bytes. As with TallyApiSwitcher, Cmd must be assigned by the
    /// caller.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public class TallyApiNetwork : TallyApiCommand
    {
        //0はDHCP
        public UInt32 IPAddress;
        public UInt32 SubnetMask;
        public UInt32 DefaultGateway;
        public UInt32 DNSServer;
    }

    /// <summary>
    /// No fields beyond Cmd, so this marshals to the same 4 bytes as a bare command.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public class TallyApiColors : TallyApiCommand
    {
    }

    /// <summary>
    /// Marshals to 18 bytes: the 4-byte id, eight dip bytes, StationID, two one-byte bools and
    /// three GPIO bytes.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public class TallyApiDips : TallyApiCommand
    {
        public byte Dip0;
        public byte Dip1;
        public byte Dip2;
        public byte Dip3;
        public byte Dip4;
        public byte Dip5;
        public byte Dip6;
        public byte Dip7;
        public byte StationID;
        /// <summary>
        /// Without U1, a bool marshals as a 4-byte value. That would grow the packet and shift
        /// GpioType and every later field by 3 bytes.
        /// </summary>
        [MarshalAs(UnmanagedType.U1)]
        public bool IsWiredMode;
        [MarshalAs(UnmanagedType.U1)]
        public bool IsGpioMode;
        public byte GpioType;
        public byte GpioChannelMode;
        public byte GpioPolarity;
    }

    /// <summary>
    /// Marshals to 4 + 16 = 20 bytes.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public class TallyApiSerialNumber : TallyApiCommand
    {
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 16)]
        public byte[] SerialNumber = new byte[16];

        //ASCIIのシリアルナンバー。trueで後ろのNULを取る
        public string GetSerialNumber(bool trim)
        {
            // ASCII decoding turns any byte above 0x7F into '?'. Trimming removes only trailing
            // zero bytes, so bytes "AB" plus fourteen zeros give "AB", while a zero inside the
            // text is kept.
            var str = System.Text.Encoding.ASCII.GetString(SerialNumber);
            return trim ? str.TrimEnd('\0') : str;
        }
    }

    /// <summary>
    /// Marshals to 4 + 6 = 10 bytes.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public class TallyApiMacAddress : TallyApiCommand
    {
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 6)]
        public byte[] MacAddress = new byte[6];
    }

    /// <summary>
    /// Marshals to 8 bytes.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public class TallyApiFirmVersion : TallyApiCommand
    {
        public UInt32 RevisionNo;
    }

    /// <summary>
    /// Marshals to 20 bytes, with the four uint fields in declared order after the id.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public class TallyApiFirmUpdateStart : TallyApiCommand
    {
        public UInt32 CRC;
        public UInt32 RevisionNo;
        public UInt32 TotalSize;
        public UInt32 UnitKind;
    }

    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public class TallyApiFirmUpdate : TallyApiCommand
    {
        public UInt32 SequenceNo;
        public UInt32 Size;
        /// <summary>
        /// Buf always travels as the full 1024 bytes, whatever Size holds.
        /// </summary>
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = InternalConfiguration_T.UpdatePackeSize)]
        public byte[] Buf = new byte[InternalConfiguration_T.UpdatePackeSize];
    }

    /// <summary>
    /// Marshals to 12 bytes.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public class TallyApiFirmUpdateAck : TallyApiCommand
    {
        public UInt32 SequenceNo;
        public TallyApiAck_state Responce;
    }

    /// <summary>
    /// Carries only Cmd, so it marshals to 4 bytes.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public class TallyApiLampUnitUpdateMode : TallyApiCommand
    {
    }

    /// <summary>
    /// Marshals to 4 + 2 + 2 = 8 bytes.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public class TallyApiLitingTest : TallyApiCommand
    {
        public UInt16 MainChannel;
        public UInt16 SubChannel;
    }

    /// <summary>
    /// Marshals to 4 + 3 = 7 bytes.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public class TallyApiGpio : TallyApiCommand
    {
        public byte GPIO_type;
        public byte GPIO_channel;
        public byte GPIO_polarity;

        /// <summary>
        /// Along with TallyApiFindTally and TallyApiFindTallyAck, this is one of the three shown
        /// packet classes whose constructor presets Cmd.
        /// </summary>
        public TallyApiGpio()
        {
            Cmd = TallyApiID.ChangeGpio;
        }
    }

    /// <summary>
    /// GeneralStatus is byte-backed, so Status takes one byte and the packet marshals to 5 bytes.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public class TallyApiSingleStatus : TallyApiCommand
    {
        public GeneralStatus Status;
    }

    /// <summary>
    /// Carries only Cmd, so it marshals to 4 bytes.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public class TallyApiGpioPins : TallyApiCommand
    {
    }
}
