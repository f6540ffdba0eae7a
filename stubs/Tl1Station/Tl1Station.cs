// Stand-in for the tally station, a device that is not here: it answers the program's UDP
// protocol from its own state, so that tests and tries can search, connect, change settings and
// update the firmware without the hardware.
namespace Lanvalor.TL1_Station
{
    using System;
    using System.IO;
    using System.Net;
    using System.Net.Sockets;
    using System.Text;
    using System.Threading;
    using Lanvalor.TL1_Api;

    public class Tl1Station : IDisposable
    {
        private readonly object _lock = new object();
        private readonly UdpClient _discovery;
        private readonly UdpClient _broadcast;
        private readonly UdpClient _command;
        private volatile bool _closed;
        private MemoryStream _image;
        private TallyApiFirmUpdateStart _imageStart;

        public IPAddress Address { get; }
        public string Name { get; }
        public int ConnectStartCount { get; private set; }
        public TallyApiDips Dips { get; } = new TallyApiDips { Dip0 = 1, Dip3 = 1, StationID = 3, IsWiredMode = true };
        public TallyApiNetwork Network { get; private set; } = new TallyApiNetwork();
        public TallyApiSwitcher Switcher { get; private set; } = new TallyApiSwitcher { Swtcher = TallyApiSwitcher_mode.LiveWedge };
        public TallyApiLitingTest LitingTest { get; private set; } = new TallyApiLitingTest();
        public uint Revision { get; private set; } = 1;
        public byte[] MacAddress { get; } = { 0x02, 0x1A, 0x2B, 0x3C, 0x4D, 0x5E };
        public string SerialNumber { get; } = "TL1S001A000001";

        public Tl1Station(IPAddress address, string name)
        {
            Address = address;
            Name = name;
            _discovery = Bind(new IPEndPoint(address, InternalConfiguration_T.DiscoveryPort));
            _broadcast = Bind(new IPEndPoint(IPAddress.Broadcast, InternalConfiguration_T.DiscoveryPort));
            _command = Bind(new IPEndPoint(address, InternalConfiguration_T.UDP_Port));
            Listen(_discovery, _discovery);
            Listen(_broadcast, _discovery);
            Listen(_command, _command);
        }

        public void Dispose()
        {
            _closed = true;
            _discovery.Close();
            _broadcast.Close();
            _command.Close();
        }

        private static UdpClient Bind(IPEndPoint localEp)
        {
            var client = new UdpClient();
            client.Client.SetSocketOption(SocketOptionLevel.Socket, SocketOptionName.ReuseAddress, true);
            client.Client.Bind(localEp);
            return client;
        }

        //受信したパケットに、自分のアドレスのソケットから答える
        private void Listen(UdpClient from, UdpClient replyFrom)
        {
            new Thread(() =>
            {
                while (!_closed)
                {
                    try
                    {
                        var remoteEp = new IPEndPoint(IPAddress.Any, 0);
                        var buf = from.Receive(ref remoteEp);
                        TallyApiCommand reply;
                        lock (_lock)
                        {
                            reply = Answer(buf);
                        }
                        if (reply != null)
                        {
                            var bytes = reply.ToBytes();
                            replyFrom.Send(bytes, bytes.Length, remoteEp);
                        }
                    }
                    catch (SocketException)
                    {
                    }
                    catch (ObjectDisposedException)
                    {
                    }
                }
            }) { IsBackground = true }.Start();
        }

        private TallyApiCommand Answer(byte[] buf)
        {
            switch (TallyApiCommand.GetApiId(buf))
            {
                case TallyApiID.FindTally:
                    var ack = new TallyApiFindTallyAck { UdpPort = InternalConfiguration_T.UDP_Port, TcpPort = InternalConfiguration_T.TCP_Port };
                    var name = Encoding.UTF8.GetBytes(Name);
                    Array.Copy(name, ack.DisplayName, Math.Min(name.Length, ack.DisplayName.Length));
                    return ack;
                case TallyApiID.ConnectStart:
                    ConnectStartCount++;
                    return null;
                case TallyApiID.GetDips:
                    Dips.Cmd = TallyApiID.StateDips;
                    return Dips;
                case TallyApiID.GetNetwork:
                    Network.Cmd = TallyApiID.StateNetwork;
                    return Network;
                case TallyApiID.GetSwitcher:
                    Switcher.Cmd = TallyApiID.StateSwitcher;
                    return Switcher;
                case TallyApiID.GetFirmVersion:
                    return new TallyApiFirmVersion { Cmd = TallyApiID.StateFirmVersion, RevisionNo = Revision };
                case TallyApiID.GetMacAddress:
                    return new TallyApiMacAddress { Cmd = TallyApiID.StateMacAddress, MacAddress = (byte[])MacAddress.Clone() };
                case TallyApiID.GetSerialNumber:
                    var serial = new TallyApiSerialNumber { Cmd = TallyApiID.StateSerialNumber };
                    Encoding.ASCII.GetBytes(SerialNumber, 0, SerialNumber.Length, serial.SerialNumber, 0);
                    return serial;
                case TallyApiID.ChangeSwitcher:
                    Switcher = TallyApiCommand.FromBytes<TallyApiSwitcher>(buf) ?? Switcher;
                    return null;
                case TallyApiID.ChangeNetwork:
                    Network = TallyApiCommand.FromBytes<TallyApiNetwork>(buf) ?? Network;
                    return null;
                case TallyApiID.ChangeGpio:
                    var gpio = TallyApiCommand.FromBytes<TallyApiGpio>(buf);
                    if (gpio != null)
                    {
                        Dips.GpioType = gpio.GPIO_type;
                        Dips.GpioChannelMode = gpio.GPIO_channel;
                        Dips.GpioPolarity = gpio.GPIO_polarity;
                    }
                    return null;
                case TallyApiID.LitingTest:
                    LitingTest = TallyApiCommand.FromBytes<TallyApiLitingTest>(buf) ?? LitingTest;
                    return null;
                case TallyApiID.FirmUpdateStartAck:
                    //プログラムからのリセット：途中のイメージを捨てる
                    _image = null;
                    return null;
                case TallyApiID.FirmUpdateStart:
                    _imageStart = TallyApiCommand.FromBytes<TallyApiFirmUpdateStart>(buf);
                    _image = _imageStart == null ? null : new MemoryStream();
                    return new TallyApiFirmUpdateAck { Cmd = TallyApiID.FirmUpdateStartAck, Responce = _image == null ? TallyApiAck_state.failed : TallyApiAck_state.successed };
                case TallyApiID.FirmUpdate:
                    var chunk = TallyApiCommand.FromBytes<TallyApiFirmUpdate>(buf);
                    if (chunk == null || chunk.SequenceNo == 0 || chunk.Size > chunk.Buf.Length || _image == null)
                    {
                        return new TallyApiFirmUpdateAck { Cmd = TallyApiID.FirmUpdateAck, SequenceNo = chunk?.SequenceNo ?? 0, Responce = TallyApiAck_state.failed };
                    }
                    _image.Position = (chunk.SequenceNo - 1) * (long)InternalConfiguration_T.UpdatePackeSize;
                    _image.Write(chunk.Buf, 0, (int)chunk.Size);
                    return new TallyApiFirmUpdateAck { Cmd = TallyApiID.FirmUpdateAck, SequenceNo = chunk.SequenceNo, Responce = TallyApiAck_state.successed };
                case TallyApiID.FirmUpdateEnd:
                    var result = TallyApiAck_state.failed;
                    if (_image != null && _image.Length >= _imageStart.TotalSize
                        && System.IO.Hashing.Crc32.HashToUInt32(new ReadOnlySpan<byte>(_image.GetBuffer(), 0, (int)_imageStart.TotalSize)) == _imageStart.CRC)
                    {
                        Revision = _imageStart.RevisionNo;
                        result = TallyApiAck_state.successed;
                    }
                    _image = null;
                    return new TallyApiFirmUpdateAck { Cmd = TallyApiID.FirmUpdateEndAck, Responce = result };
                default:
                    return null;
            }
        }
    }
}
