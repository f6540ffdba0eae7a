/*
 * Talks to one TL1 unit over UDP. The constructor binds a UdpClient to the local port, Connect
 * aims it at the device address and port and raises the connected flag, and Disconnect lowers the
 * flag and closes the socket. Connect must come before any send, because the send methods throw
 * while the socket is not connected. The request/reply methods hold a one-slot semaphore, resend
 * and block on Receive until a datagram with the wanted API ID arrives. Every parsed datagram goes
 * through ParseUdpCommand, which also copies station state into the ReactiveProperty members, and
 * GetStationStatus chains those exchanges for the requested flags.
 */
using System;
using System.IO;
using System.IO.Ports;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Reactive.Linq;
using System.Reactive.Subjects;
using System.Threading;
using System.Threading.Tasks;
using Reactive.Bindings;

namespace Lanvalor.TL1_Api
{
    public class TL1Device : IDisposable
    {
        /// <summary>
        /// スタットステートを、いくつ取るか
        /// </summary>
        [Flags]
        public enum StationStatusFlags
        {
            /// <summary>
            /// Each member is a single bit, so callers can OR them together and GetStationStatus
            /// tests each one with HasFlag; All (0xFFFF) has every one of these bits set.
            /// </summary>
            Switcher = 1,
            Network = 2,
            Dips = 4,
            Version = 8,
            MacAddress = 0x10,
            SerialNumber = 0x20,
            All = 0xFFFF
        }

        private bool _disposed;
        /// <summary>
        /// Backs IsConnected and IsConnectedChanged; being a BehaviorSubject, a new subscriber gets
        /// the current value at once, starting with false.
        /// </summary>
        private readonly BehaviorSubject<bool> _isConnected;
        private readonly Random _random;
        /// <summary>
        /// Random value below SessionIdMax, fixed for this instance; MakeCmdId places it in the
        /// upper bits of each command id.
        /// </summary>
        private readonly int _sessionId;
        /// <summary>
        /// One permit, so a plain send and a whole send/retry/receive exchange never overlap on the
        /// shared socket.
        /// </summary>
        private readonly SemaphoreSlim _sendUdpLock;
        /// <summary>
        /// Not readonly because Connect swaps in a new client after Disconnect has closed the old
        /// one.
        /// </summary>
        private UdpClient _udpClient;
        private readonly Subject<TallyApiCommand> _udpSubject;
        #region 外部通信 TCP/UDP
        /// <summary>
        /// UDPで利用しているかどうか
        /// </summary>
        public bool IsConnected
        {
            // Reads the BehaviorSubject's latest value, which Connect sets to true and Disconnect
            // to false.
            get { return _isConnected.Value; }
        }
        /// <summary>
        /// UDPによる 接続/切断 が発生した場合に通知 True->接続 False->切断
        /// </summary>
        public IObservable<bool> IsConnectedChanged
        {
            // Exposed as IObservable only, so outside code can watch the flag but cannot push
            // values into it.
            get { return _isConnected; }
        }
        /// <summary>
        /// TL1の識別名
        /// </summary>
        public string Name { get; }
        /// <summary>
        /// TL1のアドレス
        /// </summary>
        public IPAddress DeviceIp { get; }
        
        /// <summary>
        /// UDPでの通信イベント
        /// </summary>
        public IObservable<TallyApiCommand> UdpCommandStream
        {
            get { return _udpSubject; }
        }
        /// <summary>
        /// UDPの送信先ポート
        /// </summary>
        public int UdpPort { get; }
        /// <summary>
        /// UDPのLocalポート
        /// </summary>
        public int LocalPort { get; }
        #endregion


        /// <summary>
        /// スイッチャーの機種
        /// </summary>
        public ReactiveProperty<TallyApiSwitcher> State_Switcher { get; }
        /// <summary>
        /// ネットワーク情報
        /// </summary>
        public ReactiveProperty<TallyApiNetwork> State_Network { get; }
        /// <summary>
        /// ディップスイッチのステート
        /// </summary>
        public ReactiveProperty<TallyApiDips> State_Dips { get; }
        /// <summary>
        /// シリアルナンバー
        /// </summary>
        public ReactiveProperty<string> State_SerialNumber { get; }
        /// <summary>
        /// MAC アドレス
        /// </summary>
        public ReactiveProperty<string> State_MacAddress { get; }
        /// <summary>
        /// ファームウェアバージョン
        /// </summary>
        public ReactiveProperty<uint> State_FirmwareVersion { get; }
        #region 生成/破棄
        public TL1Device()
        {
            this.Dispose(false);
        }

        /// <summary>
        /// The socket is bound to _localPort here, so the constructor throws if that port is
        /// already in use; the state properties start empty ("" or 0) until a reply is parsed.
        /// </summary>
        public TL1Device(string name, string deviceIp, int _udpPort, int _tcpPort, int _localPort)
        {
            Name = name;
            DeviceIp = IPAddress.Parse(deviceIp);

            _random = new Random();
            // Range is [0, SessionIdMax), as Random.Next with one argument excludes the upper
            // bound.
            _sessionId = _random.Next(InternalConfiguration_T.SessionIdMax);

            _sendUdpLock = new SemaphoreSlim(1, 1);

            _isConnected = new BehaviorSubject<bool>(false);
            LocalPort = _localPort;
            UdpPort = _udpPort;
            _udpClient = new UdpClient(LocalPort);
            _udpSubject = new Subject<TallyApiCommand>();

            State_Dips = new ReactiveProperty<TallyApiDips>();
            State_Network = new ReactiveProperty<TallyApiNetwork>();
            State_Switcher = new ReactiveProperty<TallyApiSwitcher>();
            // DistinctUntilChanged means subscribers hear about the MAC, serial and firmware
            // values only when a parsed reply differs from the current one, not on every repeated
            // reply.
            State_MacAddress = new ReactiveProperty<string>("", mode: ReactivePropertyMode.DistinctUntilChanged);
            State_SerialNumber = new ReactiveProperty<string>("", mode: ReactivePropertyMode.DistinctUntilChanged);
            State_FirmwareVersion = new ReactiveProperty<uint>(0, mode: ReactivePropertyMode.DistinctUntilChanged);
        }
        ~TL1Device()
        {
            // The finalizer passes false, and Dispose(bool) does work only when disposing is true,
            // so nothing is released on this path.
            this.Dispose(false);
        }
        /// <summary>
        /// リソースの解放
        /// </summary>
        public void Dispose()
        {
            // このインスタンスのDisposeメソッドが呼び出されました。
            this.Dispose(true);

            // GCに、このオブジェクトに対するファイナライザを呼び出さないように要求します。
            GC.SuppressFinalize(this);
        }
        /// <summary>
        /// リソースの解放をします
        /// </summary>
        /// <param name="disposing">明示的に破棄するか</param>
        protected virtual void Dispose(bool disposing)
        {
            // Dispose(bool disposing) は2度以上呼び出しても問題が無いように
            // システムリソース開放処理を行う
            // もし既に一度開放処理が呼び出されていれば何も処理しないように
            if (_disposed)
            {
                // _disposed is set only at the end of the disposing branch, so the first explicit
                // Dispose still runs the full release even if the finalizer path ran earlier.
                return;
            }

            // 2. システムリソース開放処理
            // 2-1. マネージ/アンマネージ両方のリソース開放処理実施
            if (disposing)
            {
                _udpSubject.Dispose();
                // Disconnect pushes false through _isConnected, so it has to run before
                // _isConnected is disposed; calling OnNext on a disposed subject throws.
                Disconnect();
                _isConnected.Dispose();
                _sendUdpLock.Dispose();

                State_Dips.Dispose();
                State_Network.Dispose();
                State_Switcher.Dispose();
                State_MacAddress.Dispose();
                State_SerialNumber.Dispose();
                State_FirmwareVersion.Dispose();
                _disposed = true;
            }
        }
        #endregion
        #region TL1と通信をするすべて

        /// <summary>
        /// イベントの受信をリスニングする
        /// </summary>
        /// <returns></returns>
        private IObservable<TallyApiCommand> ObserveUdp()
        {
            // In this Create overload, Rx signals cancelToken when the subscriber disposes its
            // subscription, and that is what ends the receive loop from outside.
            return Observable.Create<TallyApiCommand>(async (observer, cancelToken) =>
            {
                try
                {
                    // The loop also stops once Disconnect has set the flag to false, but only
                    // after the current receive returns.
                    while (IsConnected)
                    {
                        if (cancelToken.IsCancellationRequested)
                        {
                            return;
                        }

                        try
                        {
                            // Each datagram is turned into a command and emitted; unknown IDs come
                            // back from ParseUdpCommand as null and are emitted as null, and known
                            // state replies also update the State_ properties.
                            var res = await _udpClient.ReceiveAsync().WithCancellation(cancelToken);
                            observer.OnNext(ParseUdpCommand(res.Buffer));
                        }
                        catch (OperationCanceledException)
                        {
                            // Cancellation is a normal end, so it leaves the loop and completes
                            // the stream instead of reporting an error.
                            break;
                        }
                    }
                    observer.OnCompleted();
                }
                catch (Exception ex)
                {
                    // Any other failure, such as a receive on a socket that has been closed, ends
                    // the stream with OnError.
                    observer.OnError(ex);
                }
            });
        }
        #endregion
        #region 汎用関数
        /// <summary>
        /// 指定された長さのデータをストリームから確実に読み込む
        /// </summary>
        /// <param name="stream"></param>
        /// <param name="buf"></param>
        /// <param name="len"></param>
        /// <returns></returns>
        private static async Task<bool> ReadStream(Stream stream, byte[] buf, int len, CancellationToken cancelToken)
        {
            // Reads until exactly len bytes are in buf. For example, with len 10 and a first read
            // of 4 bytes, remain drops to 6 and the next read starts at offset 4. A len of 0
            // returns true without reading.
            int remain = len;
            try
            {
                while (remain > 0)
                {
                    if (cancelToken.IsCancellationRequested)
                        break;

                    int offset = len - remain;

                    var readsize = await stream.ReadAsync(buf, offset, remain, cancelToken);

                    // ReadAsync returning 0 means the stream ended before len bytes arrived, so
                    // the partial buffer is reported as a failure.
                    if (readsize < 1)
                        return false;    // エラーなので無効値をもどす

                    remain -= readsize;
                }
                // Reached with bytes still missing only when cancellation broke the loop.
                if (remain > 0)
                {
                    return false;
                }
                return true;
            }
            catch(TimeoutException)
            {
                return false;
            }
            catch (Exception)
            {
                // Every exception, including cancellation thrown by ReadAsync, becomes a false
                // result, so callers only ever see true or false.
                return false;
            }
        }
        #endregion
        #region API

        /// <summary>
        /// UDPのコマンドをパースするよ
        /// </summary>
        /// <param name="buf"></param>
        /// <returns></returns>
        private TallyApiCommand ParseUdpCommand(byte[] buf)
        {
            // The API ID read from the buffer picks the concrete command type; the same buffer is
            // then parsed again by FromBytes for that type.
            var id = TallyApiCommand.GetApiId(buf);
            switch (id)
            {
                // The three firmware-update acknowledgements share one payload layout.
                case TallyApiID.FirmUpdateAck:
                case TallyApiID.FirmUpdateStartAck:
                case TallyApiID.FirmUpdateEndAck:
                    return TallyApiCommand.FromBytes<TallyApiFirmUpdateAck>(buf);

                case TallyApiID.StateSwitcher:
                    var switcher = TallyApiCommand.FromBytes<TallyApiSwitcher>(buf);
                    // A null parse leaves the last known switcher state unchanged and returns null
                    // to the caller.
                    if (switcher != null)
                    {
                        State_Switcher.Value = switcher;
                    }
                    return switcher;

                case TallyApiID.StateNetwork:
                    var network = TallyApiCommand.FromBytes<TallyApiNetwork>(buf);
                    if (network != null)
                    {
                        State_Network.Value = network;
                    }
                    return network;

                case TallyApiID.StateColors:
                    return TallyApiCommand.FromBytes<TallyApiColors>(buf);

                case TallyApiID.StateDips:
                    var dips = TallyApiCommand.FromBytes<TallyApiDips>(buf);
                    if (dips != null)
                    {
                        State_Dips.Value = dips;
                    }
                    return dips;

                case TallyApiID.StateSerialNumber:
                    var serial = TallyApiCommand.FromBytes<TallyApiSerialNumber>(buf);
                    if(serial != null)
                    {
                        // GetSerialNumber is called with true, and the resulting string is what
                        // State_SerialNumber holds.
                        State_SerialNumber.Value = serial.GetSerialNumber(true);
                    }
                    return serial;

                case TallyApiID.StateMacAddress:
                    var mac = TallyApiCommand.FromBytes<TallyApiMacAddress>(buf);
                    if (mac != null)
                    {
                        // The MAC bytes are stored as a string with ":" between the parts.
                        State_MacAddress.Value = CodeTools.ByteToMacAddressString(mac.MacAddress, ":");
                    }
                    return mac;

                case TallyApiID.StateFirmVersion:
                    var ver = TallyApiCommand.FromBytes<TallyApiFirmVersion>(buf);
                    if(ver != null)
                    {
                        State_FirmwareVersion.Value = ver.RevisionNo;
                    }
                    return ver;

                case TallyApiID.StateUpdateLampUnitMode:
                    return TallyApiCommand.FromBytes<TallyApiLampUnitUpdateMode>(buf);

                case TallyApiID.CMD_HELLO_OYAJIGU:
                case TallyApiID.CMD_HELLO_KENSA:
                case TallyApiID.CMD_HELLO_SEIHIN:
                    return TallyApiCommand.FromBytes<TallyApiCommand>(buf);

                case TallyApiID.CMD_L_FREQUENCY_STATE:
                case TallyApiID.CMD_L_POWERBTN_STATE:
                case TallyApiID.CMD_L_FUNCBTN_STATE:
                case TallyApiID.CMD_L_RF_STATE:
                case TallyApiID.CMD_L_STM32_V_STATE:
                case TallyApiID.CMD_S_FREQUENCY_STATE:
                case TallyApiID.CMD_S_POWERBTN_STATE:
                case TallyApiID.CMD_S_FUNCBTN_STATE:
                case TallyApiID.CMD_S_RS485_STATE:
                case TallyApiID.CMD_S_RF_STATE:
                case TallyApiID.CMD_HELLO_CHILD_STATE:
                case TallyApiID.CMD_JIGU_GROUPID_STATE:
                case TallyApiID.CMD_ACK:
                    return TallyApiCommand.FromBytes<TallyApiSingleStatus>(buf);

                // These DIP replies are parsed as TallyApiDips but do not update State_Dips; only
                // StateDips does.
                case TallyApiID.CMD_L_DIPS_STATE:
                case TallyApiID.CMD_S_DIPS_STATE:
                    return TallyApiCommand.FromBytes<TallyApiDips>(buf);

                case TallyApiID.CMD_L_GPO_STATE:
                case TallyApiID.CMD_S_GPO_STATE:
                case TallyApiID.CMD_S_GPIO_HISIDE_STATE:
                case TallyApiID.CMD_S_GPIO_LOWSIDE_STATE:
                case TallyApiID.CMD_S_GPIO_CMOS_STATE:
                    return TallyApiCommand.FromBytes<TallyApiGpioPins>(buf);

                case TallyApiID.CMD_L_SERIAL_STATE:
                    return TallyApiCommand.FromBytes<TallyApiSerialNumber>(buf);

                case TallyApiID.CMD_L_VERSION_STATE:
                    return TallyApiCommand.FromBytes<TallyApiFirmVersion>(buf);
                // Unrecognised IDs fall through to the null return.
                default:
                    break;
            }

            return null;
        }

        /// <summary>
        /// 他デバイスとの閉じた管理コマンドを作成するよ
        /// </summary>
        /// <returns></returns>
        private int MakeCmdId()
        {
            // The session id is shifted left 16 bits and a random part below CmdIdMax is added.
            // For example, session 3 and random 5 give 0x30005. The upper bits keep the session
            // apart only while CmdIdMax is at most 65536.
            return (_sessionId << 16) + _random.Next(InternalConfiguration_T.CmdIdMax);
        }
        /// <summary>
        /// 指定のTL1と通信を接続する
        /// </summary>
        /// <returns></returns>
        public async Task Connect()
        {
            // Disconnect closed the client, which leaves it without a socket; a new one binds
            // LocalPort again.
            if (_udpClient.Client == null)
            {
                _udpClient = new UdpClient(LocalPort);
            }
            // Calling Connect twice without a Disconnect between them throws.
            if (IsConnected || _udpClient.Client.Connected)
            {
                throw new InvalidOperationException();
            }

            // On a UDP client, Connect sets the default destination used by Send(buf, len) and
            // SendAsync(buf, len), and the socket then accepts datagrams only from that endpoint.
            _udpClient.Connect(DeviceIp, UdpPort);
            _isConnected.OnNext(true);

            // The short pause runs after the flag is already true, so IsConnectedChanged
            // subscribers see the connection before this task completes.
            await Task.Delay(100);
        }
        /// <summary>
        /// 指定のTL1との通信を切断
        /// </summary>
        public void Disconnect()
        {
            // The flag goes false before the socket closes, so the ObserveUdp loop sees it false
            // once a pending receive returns.
            _isConnected.OnNext(false);
            _udpClient.Close();
        }

        /// <summary>
        /// コマンドの送信
        /// </summary>
        /// <param name="cmd"></param>
        /// <returns></returns>
        public async Task SendUdpCommand(TallyApiCommand cmd)
        {
            if (!_udpClient.Client.Connected)
            {
                throw new InvalidOperationException();
            }

            // Serialising happens outside the lock, so only the actual send is serialised against
            // other exchanges.
            var buf = cmd.ToBytes();
            await _sendUdpLock.WaitAsync();
            try
            {
                await _udpClient.SendAsync(buf, buf.Length);
            }
            finally
            {
                _sendUdpLock.Release();
            }
        }
        /// <summary>
        /// コマンドを送信し、変動を受信した扱う場合は、こっちの関数
        /// </summary>
        /// <param name="cmd"></param>
        /// <param name="wantID"></param>
        /// <returns></returns>
        public async Task<TallyApiCommand> SendUdpCommandAndReplay(TallyApiCommand cmd, TallyApiID wantID, CancellationToken cancelToken)
        {
            if (!_udpClient.Client.Connected)
            {
                throw new InvalidOperationException();
            }

            var buf = cmd.ToBytes();
            TallyApiCommand rtv = null;
            await _sendUdpLock.WaitAsync();
            try
            {
                // The blocking Receive calls below then fail with a SocketException after this
                // many milliseconds, and that starts the next attempt. The timeout stays set on
                // the socket after the call returns.
                _udpClient.Client.ReceiveTimeout = InternalConfiguration_T.ReceiveTimeoutMsec;

                // Send and Receive here are blocking, so the exchange runs on a pool thread while
                // the caller awaits, still holding the semaphore.
                rtv = await Task.Run(delegate
                {
                    int retryCount = 0;
                    IPEndPoint ep = new IPEndPoint(DeviceIp, 0);

                    // The post-increment allows exactly ReceiveTryCount attempts; with a count of
                    // 3, the values 0, 1 and 2 pass, so the command is sent three times at most.
                    while (retryCount++ < InternalConfiguration_T.ReceiveTryCount)
                    {
                        // Cancellation is checked only between operations, so a Receive already
                        // blocking still runs until data arrives or the timeout passes.
                        if (cancelToken.IsCancellationRequested)
                            break;

                        _udpClient.Send(buf, buf.Length);

                        while (true)
                        {
                            if (cancelToken.IsCancellationRequested)
                                return null;

                            try
                            {
                                // Receive overwrites ep with the sender's endpoint; the port 0
                                // given above is only a placeholder.
                                var res = _udpClient.Receive(ref ep);

                                if (!ep.Address.Equals(DeviceIp))
                                {
                                    // A datagram from another address ends this attempt and the
                                    // command is resent, if attempts remain.
                                    break;
                                }

                                // Datagrams with other IDs are skipped and the loop reads again
                                // inside the same attempt, so unrelated traffic does not use up a
                                // retry.
                                if (TallyApiCommand.GetApiId(res) == wantID)
                                {
                                    // Parsing the match also updates the matching State_ property
                                    // as a side effect.
                                    rtv = ParseUdpCommand(res);
                                    return rtv;
                                }
                            }
                            catch (SocketException)
                            {
                                // A receive timeout lands here and moves on to the next attempt.
                                break;
                            }
                            catch (Exception)
                            {
                                // Any non-socket error gives up at once with no further attempts.
                                return null;
                            }
                        }
                    }
                    return null;
                });
            }
            catch (SocketException)
            {
            }
            catch (Exception)
            {
            }
            finally
            {
                _sendUdpLock.Release();
            }

            // Null means no matching reply, cancellation, or a swallowed error; callers cannot
            // tell these apart.
            return rtv;
        }
        /// <summary>
        /// コマンドを送信し、変動を受信した扱う場合は、こっちの関数
        /// </summary>
        /// <param name="cmd"></param>
        /// <param name="wantID"></param>
        /// <returns></returns>
        public async Task<TallyApiCommand> SendUdpCommandAndReplay(TallyApiCommand cmd, TallyApiID wantID)
        {
            // This overload takes no token and can only stop when the wanted reply arrives or all
            // attempts fail, so it can block for about ReceiveTryCount times ReceiveTimeoutMsec,
            // plus any time spent skipping other datagrams.
            if (!_udpClient.Client.Connected)
            {
                throw new InvalidOperationException();
            }

            var buf = cmd.ToBytes();
            TallyApiCommand rtv = null;
            await _sendUdpLock.WaitAsync();
            try
            {
                _udpClient.Client.ReceiveTimeout = InternalConfiguration_T.ReceiveTimeoutMsec;

                rtv = await Task.Run(delegate
                {
                    int retryCount = 0;
                    IPEndPoint ep = new IPEndPoint(DeviceIp, 0);

                    while (retryCount++ < InternalConfiguration_T.ReceiveTryCount)
                    {
                        // Same sequence as the cancellable overload: send, then read until the
                        // wanted ID, a foreign sender, a timeout or another error.
                        _udpClient.Send(buf, buf.Length);

                        while (true)
                        {
                            try
                            {
                                var res = _udpClient.Receive(ref ep);

                                if (!ep.Address.Equals(DeviceIp))
                                {
                                    break;
                                }

                                if (TallyApiCommand.GetApiId(res) == wantID)
                                {
                                    rtv = ParseUdpCommand(res);
                                    return rtv;
                                }
                            }
                            catch (SocketException)
                            {
                                break;
                            }
                            catch (Exception)
                            {
                                return null;
                            }
                        }
                    }
                    return null;
                });
            }
            catch (SocketException)
            {
            }
            catch (Exception)
            {
            }
            finally
            {
                _sendUdpLock.Release();
            }

            return rtv;
        }

        /// <summary>
        /// ステータスの状態を取得してみる
        /// </summary>
        /// <returns></returns>
        public async Task<bool> GetStationStatus(StationStatusFlags flag, CancellationTokenSource cts)
        {
            bool successed = false;
            // When not connected, the method returns false without sending anything and without
            // reading cts.
            if (IsConnected)
            {

                try
                {
                    // One command object is reused, with only Cmd changed before each request.
                    TallyApiCommand cmd = new TallyApiCommand();
                    // Requests go out in this order regardless of bit order: Dips, Network,
                    // Switcher, Version, MacAddress, SerialNumber. The answers arrive through
                    // ParseUdpCommand into the State_ properties, not through the return value.
                    if (flag.HasFlag(StationStatusFlags.Dips))
                    {
                        cmd.Cmd = TallyApiID.GetDips;
                        var _res = await this.SendUdpCommandAndReplay(cmd, TallyApiID.StateDips, cts.Token);
                        // The first missing reply stops the sequence and returns the result so
                        // far. For example, with Dips|Network, a Dips reply followed by no Network
                        // reply returns true, while no reply to the first request returns false.
                        if (_res == null)
                            return successed;
                        successed = true;
                    }

                    if (flag.HasFlag(StationStatusFlags.Network))
                    {
                        cmd.Cmd = TallyApiID.GetNetwork;
                        var _res = await this.SendUdpCommandAndReplay(cmd, TallyApiID.StateNetwork, cts.Token);
                        if (_res == null)
                            return successed;
                        successed = true;
                    }

                    if (flag.HasFlag(StationStatusFlags.Switcher))
                    {
                        cmd.Cmd = TallyApiID.GetSwitcher;
                        var _res = await this.SendUdpCommandAndReplay(cmd, TallyApiID.StateSwitcher, cts.Token);
                        if (_res == null)
                            return successed;
                        successed = true;
                    }

                    if (flag.HasFlag(StationStatusFlags.Version))
                    {
                        cmd.Cmd = TallyApiID.GetFirmVersion;
                        var _res = await this.SendUdpCommandAndReplay(cmd, TallyApiID.StateFirmVersion, cts.Token);
                        if (_res == null)
                            return successed;
                        successed = true;
                    }

                    if (flag.HasFlag(StationStatusFlags.MacAddress))
                    {
                        cmd.Cmd = TallyApiID.GetMacAddress;
                        var _res = await this.SendUdpCommandAndReplay(cmd, TallyApiID.StateMacAddress, cts.Token);
                        if (_res == null)
                            return successed;
                        successed = true;
                    }

                    if (flag.HasFlag(StationStatusFlags.SerialNumber))
                    {
                        cmd.Cmd = TallyApiID.GetSerialNumber;
                        var _res = await this.SendUdpCommandAndReplay(cmd, TallyApiID.StateSerialNumber, cts.Token);
                        // As the last query, a failure here cannot skip anything, so it only
                        // decides whether successed is set.
                        if (_res != null)
                            successed = true;
                    }
                }
                catch (OperationCanceledException)
                {
                }
                catch (Exception)
                {
                }
            }
            // True means at least one requested query got its reply before the first failure,
            // cancellation or swallowed exception; a flag value with none of the tested bits also
            // returns false.
            return successed;
        }
        #endregion
    }
}
