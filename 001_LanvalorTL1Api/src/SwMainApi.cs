/*
 * Finds devices on the local network over UDP and sends a start command to one of them.
 * DiscoverBroadcast opens one socket per up IPv4 address of this host and merges their results,
 * while DiscoverWithIp queries a single address. Both send a find packet, wait for replies with a
 * 1000 ms timeout, and pass each datagram to ParseFindSwAck, which turns a well-formed 40-byte
 * acknowledgement into a DiscoverResult. The observables are cold: sockets open only on
 * subscription and are disposed when the sequence ends or the subscriber unsubscribes.
 */
namespace Lanvalor.TL1_Api
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Reactive.Disposables;
    using System.Reactive.Linq;
    using System.Text;
    using System.Threading;
    using System.Threading.Tasks;
    using Lanvalor.TL1_Api.Properties;
    using System.Net;
    using System.Net.Sockets;
    using System.Net.NetworkInformation;

    public static class SwMainApi
    {
        //ローカル端末の全てのネットワークインターフェクスの、全てのIPv4アドレスを列挙する
        public static IEnumerable<IPAddress> GetAllLocalIPv4Addresses()
        {
            // The query is lazy, so the interfaces are read again each time it is enumerated. The
            // second filter drops IPv6 addresses on interfaces that also support IPv4.
            return NetworkInterface.GetAllNetworkInterfaces()
                .Where(i => i.Supports(NetworkInterfaceComponent.IPv4) && i.OperationalStatus == OperationalStatus.Up)
                .SelectMany(i => i.GetIPProperties().UnicastAddresses)
                .Where(uni => uni.Address.AddressFamily == AddressFamily.InterNetwork)
                .Select(uni => uni.Address);
        }

        //ブロードキャストアドレス宛に、TallyApiFindTallyを送信し、
        //返信がきたTallyApiFindTallyAckから名前とアドレスのペアを列挙する
        public static IObservable<DiscoverResult> DiscoverBroadcast()
        {
            // Every per-address socket sends to the limited broadcast address on DiscoveryPort.
            // Each socket also binds its own address to that same port.
            var remoteEp = new IPEndPoint(IPAddress.Broadcast, InternalConfiguration_T.DiscoveryPort);
            // Merge completes only after every per-address sequence has completed. An error from
            // any one of them ends the whole sequence. With no local IPv4 address it completes at
            // once, empty.
            return Observable.Merge(
                GetAllLocalIPv4Addresses()
                .Select(uni => DiscoverOnBroadcast(remoteEp, uni, InternalConfiguration_T.DiscoveryPort))
                );
        }

        //指定のアドレス宛に、TallyApiFindTallyを送信し、
        //返信がきたTallyApiFindTallyAckから名前とアドレスのペアを列挙する
        public static IObservable<DiscoverResult> DiscoverWithIp(IPAddress address)
        {
            // The reply is read on a connected socket, so this yields at most one result.
            return DiscoverOnSinglecast(new IPEndPoint(address, InternalConfiguration_T.DiscoveryPort));
        }



        //ブロードキャストアドレス宛に、TallyApiFindTallyを送信し、
        //返信がきたTallyApiFindTallyAckから名前とアドレスのペアをマルチキャストで列挙しつづける
        private static IObservable<DiscoverResult> DiscoverOnBroadcast(IPEndPoint broadcastEp, IPAddress localAddress, int localPort)
        {
            // The async lambda runs once per subscription, and cancelToken is signaled when that
            // subscription is disposed.
            return Observable.Create<DiscoverResult>(async (observer, cancelToken) =>
            {
                // Holds the socket and every timer source made in the loop, so the finally block
                // releases them all however the method exits.
                var disposables = new CompositeDisposable();
                try
                {
                    var localEp = new IPEndPoint(localAddress, localPort);
                    // Binding to localAddress chooses the interface that sends the broadcast. If
                    // the port is already taken on that address, the constructor throws and the
                    // outer catch reports it through OnError.
                    var udpClient = new UdpClient(localEp);
                    disposables.Add(udpClient);
                    udpClient.EnableBroadcast = true;
                    udpClient.Client.SetSocketOption(SocketOptionLevel.Socket, SocketOptionName.Broadcast, true);
                    //TallyApiFindTallyを送信する
                    var sendBytes = new TallyApiFindTally().ToBytes();
                    // The 20-byte find packet (4-byte id plus 16-byte message) is sent once; the
                    // loop after it only listens.
                    await udpClient.SendAsync(sendBytes, sendBytes.Length, broadcastEp);
                    //TallyApiFindTallyAckを受信する
                    while (true)
                    {
                        //delayさせて、1000msで受信感覚を作る
                        if (cancelToken.IsCancellationRequested)
                        {
                            System.Console.WriteLine("DiscoverOnBroadcast cancelToken.IsCancellationRequested");
                            return; //受信待機中に、外部から受信キャンセルされた
                        }
                        // A fresh 1000 ms alarm is made for each receive, so the window restarts
                        // after every packet. With replies at 0.4 s and 1.2 s, both are seen, and
                        // the sequence ends about 1 s after the last packet. Each pass adds two
                        // sources that are freed only when the loop ends.
                        var cancelAlarm = new CancellationTokenSource(InternalConfiguration_T.NetworkTimeoutMsec);
                        disposables.Add(cancelAlarm);
                        var linkedCancel = CancellationTokenSource.CreateLinkedTokenSource(cancelAlarm.Token, cancelToken);
                        disposables.Add(linkedCancel);
                        try
                        {
                            // The catch below treats cancellation of this wait, whether by the
                            // alarm or by the subscriber, as the normal end, so a quiet network
                            // gives OnCompleted rather than an error.
                            var received = await udpClient.ReceiveAsync().WithCancellation(linkedCancel.Token);
                            //レスポンスが来るたびにパケットのパースを試みる
                            if (received.RemoteEndPoint.Address.Equals(localAddress))
                            {
                                continue; //ブロードキャストルーパックで自分からのメッセージを受け取ってしまった場合は無視する
                            }
                            // A datagram that is not a valid acknowledgement gives null and is
                            // dropped without ending discovery.
                            var result = ParseFindSwAck(received.Buffer, received.RemoteEndPoint);
                            if (result != null)
                            {
                                observer.OnNext(result);
                            }
                        }
                        catch (OperationCanceledException)
                        {
                            break; //受信時のキャンセル例外は正常系
                        }
                    }
                    observer.OnCompleted();
                    return;
                }
                catch (Exception ex)
                {
                    observer.OnError(ex);
                    return;
                }
                finally
                {
                    disposables.Dispose();
                }
            }
            );
        }

        //指定のアドレス宛に、TallyApiFindTallyを送信し、
        //返信がきたTallyApiFindTallyAckから名前とアドレスのペアを1つだけ返す
        private static IObservable<DiscoverResult> DiscoverOnSinglecast(IPEndPoint remoteEp)
        {
            return Observable.Create<DiscoverResult>(async (observer, cancelToken) =>
            {
                var disposables = new CompositeDisposable();
                // The socket is created unbound. Connect below fixes the remote end, so SendAsync
                // and ReceiveAsync need no endpoint.
                var udpClient = new UdpClient();
                disposables.Add(udpClient);
                try
                {
                    udpClient.Connect(remoteEp);
                    //TallyApiFindTallyを送信する
                    UdpReceiveResult received;
                    try
                    {
                        var cancelAlarm = new CancellationTokenSource(InternalConfiguration_T.NetworkTimeoutMsec);
                        disposables.Add(cancelAlarm);
                        var linkedCancel = CancellationTokenSource.CreateLinkedTokenSource(cancelAlarm.Token, cancelToken);
                        disposables.Add(linkedCancel);

                        // Unlike the broadcast path, this sends only the bare 4-byte FindTally id,
                        // without the 16-byte message.
                        var sendDiscoveryBytes = new TallyApiCommand { Cmd = TallyApiID.FindTally }.ToBytes();
                        var ret = await udpClient.SendAsync(sendDiscoveryBytes, sendDiscoveryBytes.Length).WithCancellation(linkedCancel.Token);
                        // A bare command packet is 4 bytes, the size of the uint id. Any other
                        // count ends the sequence empty without waiting for a reply.
                        if (ret != 4)
                        {
                            observer.OnCompleted();
                            return;
                        }

                        // The receive gets its own 1000 ms alarm, separate from the send's.
                        var cancelAlarm2 = new CancellationTokenSource(InternalConfiguration_T.NetworkTimeoutMsec);
                        disposables.Add(cancelAlarm2);
                        var linkedCancel2 = CancellationTokenSource.CreateLinkedTokenSource(cancelAlarm2.Token, cancelToken);
                        disposables.Add(linkedCancel2);
                        //TallyApiFindTallyAckを受信する
                        received = await udpClient.ReceiveAsync().WithCancellation(linkedCancel2.Token);
                    }
                    catch (OperationCanceledException)
                    {
                        // Cancelling either wait, by timeout or by unsubscribing, completes the
                        // sequence with no result instead of an error.
                        observer.OnCompleted();
                        return; //受信タイマアウト
                    }
                    //レスポンスが来たらパケットのパースを試みる
                    var result = ParseFindSwAck(received.Buffer, received.RemoteEndPoint);
                    if (result != null)
                    {
                        observer.OnNext(result);
                    }
                    observer.OnCompleted();
                    return;
                }
                catch (Exception ex)
                {
                    observer.OnError(ex);
                    return;
                }
                finally
                {
                    disposables.Dispose();
                }
            });
        }

        /// <summary>
        /// 送られてきたTallyApiFindTallAckをパースし、名前とアドレスのペアを返す
        /// パースに失敗したらnullを返す
        /// </summary>
        /// <param name="buf">パース対象の受信パケット</param>
        /// <param name="remoteEp">送信元IPアドレスが格納されたリモートエンドポイント</param>
        /// <returns>パースに成功したらnon-null</returns>
        private static DiscoverResult ParseFindSwAck(byte[] buf, IPEndPoint remoteEp)
        {
            // The checks run from cheapest to costliest: first the id in the first 4 bytes, then
            // the exact length, then the marshal copy.
            if (TallyApiCommand.GetApiId(buf) != TallyApiID.FindTallyAck)
            {
                return null;
            }
            // The expected length is the marshaled size of TallyApiFindTallyAck: 4 + 32 + 2 + 2 =
            // 40 bytes. A 41-byte packet is rejected here even though FromBytes alone would accept
            // it.
            if (buf.Length != new TallyApiFindTallyAck().ToBytes().Length)
            {
                return null;
            }
            var ackBody = TallyApiCommand.FromBytes<TallyApiFindTallyAck>(buf);
            if (ackBody == null)
            {
                return null;
            }
            // The name is decoded as UTF-8, and only trailing zero bytes are trimmed. A 4-byte
            // name followed by 28 zeros becomes a 4-character string. Address is taken from the
            // sender, not from the payload.
            return new DiscoverResult
            {
                TallyApiFindSwAck = ackBody,
                DisplayNameString = Encoding.UTF8.GetString(ackBody.DisplayName).TrimEnd('\0'),
                Address = remoteEp.Address,
            };
        }

        //ConnectStartを送信し、trueを返す
        public static async Task<bool> SendConnectStartAsync(string deviceIp, int _udpPort, int _localPort)
        {
            // IPAddress.Parse throws for text that is not an address, and it does so before any
            // socket is opened.
            var addr = IPAddress.Parse(deviceIp);
            // Binds the given local port on all local addresses. If that port is in use, the
            // constructor throws and nothing is sent.
            var _udpClient = new UdpClient(_localPort);
            try
            {
                var remoteEp = new IPEndPoint(addr, _udpPort);
                var sendBytes = new TallyApiCommand { Cmd = TallyApiID.ConnectStart }.ToBytes();
                await _udpClient.SendAsync(sendBytes, sendBytes.Length, remoteEp);
                // True means only that the send finished. No reply is awaited, and failures
                // surface as exceptions, never as false.
                return true;
            }
            finally
            {
                // Closing in finally frees the local port even when the send throws, so a later
                // call can bind it again.
                _udpClient.Close();
            }
        }
    }
}
