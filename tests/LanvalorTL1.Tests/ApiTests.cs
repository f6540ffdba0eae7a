using System;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Reactive.Linq;
using System.Threading;
using System.Threading.Tasks;
using Lanvalor.TL1_Api;
using Lanvalor.TL1_Station;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Lanvalor.TL1_Api.Tests
{
    public class ApiTests
    {
        /// <summary>
        /// Any 127.x.x.x address is loopback, so the station gets an address of its own on this
        /// machine.
        /// </summary>
        private static readonly IPAddress StationIp = IPAddress.Parse("127.0.0.2");

        //MainWindowViewModel.ConnenctNewDevice と同じ順に接続する
        private static async Task<TL1Device> Connect(IPAddress address)
        {
            // ConnectStart is sent before the device is built. ConnectReadsTheWholeStationState
            // checks that the station saw it exactly once.
            await SwMainApi.SendConnectStartAsync(address.ToString(), InternalConfiguration_T.ConnectPort, InternalConfiguration_T.LocalPort);
            var device = new TL1Device("TL1", address.ToString(), InternalConfiguration_T.UDP_Port, InternalConfiguration_T.TCP_Port, InternalConfiguration_T.LocalPort);
            // This completes even where no station listens, which
            // GetStationStatusIsFalseWhereNothingAnswers relies on.
            await device.Connect();
            return device;
        }

        [Fact]
        public async Task DiscoverBroadcastFindsTheStation()
        {
            using (new Tl1Station(StationIp, "Studio A"))
            {
                // ToList waits for the sequence to complete, so DiscoverBroadcast must end on its
                // own. Assert.Single fails if any other station on the network also answers.
                var found = await SwMainApi.DiscoverBroadcast().ToList();

                var result = Assert.Single(found);
                Assert.Equal("Studio A", result.DisplayNameString);
                Assert.Equal(StationIp, result.Address);
                Assert.Equal(InternalConfiguration_T.UDP_Port, result.TallyApiFindSwAck.UdpPort);
                Assert.Equal(InternalConfiguration_T.TCP_Port, result.TallyApiFindSwAck.TcpPort);
            }
        }

        [Fact]
        public async Task DiscoverWithIpFindsTheStationAndNothingWhereNoneAnswers()
        {
            using (new Tl1Station(StationIp, "Studio B"))
            {
                var result = Assert.Single(await SwMainApi.DiscoverWithIp(StationIp).ToList());
                Assert.Equal("Studio B", result.DisplayNameString);
                Assert.Equal(StationIp, result.Address);
            }
            //答えないソケットだけがあるアドレス
            var silent = IPAddress.Parse("127.0.0.3");
            // The discovery port is bound, so the request arrives but is never answered. This
            // checks the path where nothing replies: DiscoverWithIp must give an empty list and
            // must not throw.
            using (new UdpClient(new IPEndPoint(silent, InternalConfiguration_T.DiscoveryPort)))
            {
                Assert.Empty(await SwMainApi.DiscoverWithIp(silent).ToList());
            }
        }

        [Fact]
        public async Task ConnectReadsTheWholeStationState()
        {
            // The inner using disposes the device before the station.
            using (var station = new Tl1Station(StationIp, "Studio C"))
            using (var device = await Connect(StationIp))
            {
                Assert.True(await device.GetStationStatus(TL1Device.StationStatusFlags.All, new CancellationTokenSource()));

                // The helper's single ConnectStart is the only one the station counted, so neither
                // device.Connect nor GetStationStatus sends another.
                Assert.Equal(1, station.ConnectStartCount);
                Assert.Equal(station.Dips.StationID, device.State_Dips.Value.StationID);
                Assert.Equal(station.Dips.Dip3, device.State_Dips.Value.Dip3);
                Assert.True(device.State_Dips.Value.IsWiredMode);
                Assert.NotNull(device.State_Network.Value);
                Assert.Equal(TallyApiSwitcher_mode.LiveWedge, device.State_Switcher.Value.Swtcher);
                Assert.Equal(station.Revision, device.State_FirmwareVersion.Value);
                // The station's MAC bytes 02 1A 2B 3C 4D 5E come back as hex joined by ":".
                Assert.Equal("02:1A:2B:3C:4D:5E", device.State_MacAddress.Value);
                Assert.Equal(station.SerialNumber, device.State_SerialNumber.Value);

                //切断した機器にもう一度接続できる
                device.Disconnect();
                // IsConnected is read with no await in between, so Disconnect must clear it at
                // once.
                Assert.False(device.IsConnected);
                await device.Connect();
                // Reading only the version is enough to show that the reconnected sockets carry
                // requests and answers again.
                Assert.True(await device.GetStationStatus(TL1Device.StationStatusFlags.Version, new CancellationTokenSource()));
            }
        }

        [Fact]
        public async Task GetStationStatusIsFalseWhereNothingAnswers()
        {
            using (var device = await Connect(IPAddress.Parse("127.0.0.3")))
            {
                Assert.False(await device.GetStationStatus(TL1Device.StationStatusFlags.All, new CancellationTokenSource()));
            }
        }

        [Fact]
        public async Task SettingsChangeTheStationAndAreReadBack()
        {
            using (var station = new Tl1Station(StationIp, "Studio D"))
            using (var device = await Connect(StationIp))
            {
                var cts = new CancellationTokenSource();
                // The station sends no answer to change commands, so each change is checked by
                // reading the state back afterwards.
                await device.SendUdpCommand(new TallyApiSwitcher { Cmd = TallyApiID.ChangeSwitcher, Swtcher = TallyApiSwitcher_mode.ATEM, IPAddress = CodeTools.IPAddressStrToUInt32("192.0.2.240"), PreviewLampMode = (uint)TallyApiPreviewLampMode.Disable });
                Assert.True(await device.GetStationStatus(TL1Device.StationStatusFlags.Switcher, cts));
                Assert.Equal(TallyApiSwitcher_mode.ATEM, device.State_Switcher.Value.Swtcher);
                // This is a round trip: IPAddressStrToUInt32 packs the address, the station keeps
                // the field unchanged, and Uint32ToIPAddress unpacks it.
                Assert.Equal("192.0.2.240", CodeTools.Uint32ToIPAddress(device.State_Switcher.Value.IPAddress).ToString());
                Assert.Equal((uint)TallyApiPreviewLampMode.Disable, device.State_Switcher.Value.PreviewLampMode);

                await device.SendUdpCommand(new TallyApiNetwork { Cmd = TallyApiID.ChangeNetwork, IPAddress = CodeTools.IPAddressStrToUInt32("192.0.2.10"), SubnetMask = CodeTools.IPAddressStrToUInt32("255.255.255.0"), DefaultGateway = CodeTools.IPAddressStrToUInt32("192.0.2.1") });
                Assert.True(await device.GetStationStatus(TL1Device.StationStatusFlags.Network, cts));
                Assert.Equal("192.0.2.10", CodeTools.Uint32ToIPAddress(device.State_Network.Value.IPAddress).ToString());
                Assert.Equal("255.255.255.0", CodeTools.Uint32ToIPAddress(device.State_Network.Value.SubnetMask).ToString());
                Assert.Equal("192.0.2.1", CodeTools.Uint32ToIPAddress(device.State_Network.Value.DefaultGateway).ToString());

                //DHCPはすべて0
                await device.SendUdpCommand(new TallyApiNetwork { Cmd = TallyApiID.ChangeNetwork });
                Assert.True(await device.GetStationStatus(TL1Device.StationStatusFlags.Network, cts));
                Assert.Equal(0u, device.State_Network.Value.IPAddress);

                // No Cmd is set here. The station dispatches on the id in the packet, so this
                // relies on TallyApiGpio's own default id being ChangeGpio.
                await device.SendUdpCommand(new TallyApiGpio { GPIO_type = 1, GPIO_channel = 0, GPIO_polarity = 1 });
                // The station keeps the GPIO settings in its Dips, so they are read back through
                // Dips.
                Assert.True(await device.GetStationStatus(TL1Device.StationStatusFlags.Dips, cts));
                Assert.Equal(1, device.State_Dips.Value.GpioType);
                Assert.Equal(0, device.State_Dips.Value.GpioChannelMode);
                Assert.Equal(1, device.State_Dips.Value.GpioPolarity);

                await device.SendUdpCommand(new TallyApiLitingTest { Cmd = TallyApiID.LitingTest, MainChannel = 0, SubChannel = 3 });
                // The lighting test is never reported back, so it is checked on the station object
                // instead. Both packets go through the station's single command thread, so the
                // Version answer means LitingTest was already handled.
                Assert.True(await device.GetStationStatus(TL1Device.StationStatusFlags.Version, cts));
                Assert.Equal(0, station.LitingTest.MainChannel);
                Assert.Equal(3, station.LitingTest.SubChannel);
            }
        }

        [Fact]
        public async Task StationFirmwareUpdateIsAcknowledgedAndTakesTheNewRevision()
        {
            // The loop below sends two chunks, so this relies on two chunks of UpdatePackeSize
            // covering all 1500 bytes.
            var image = Enumerable.Range(0, 1500).Select(i => (byte)i).ToArray();
            // The station hashes only the first TotalSize bytes, so the 0xFF padding of the last
            // chunk is not part of this CRC.
            var crc = System.IO.Hashing.Crc32.HashToUInt32(image);
            using (new Tl1Station(StationIp, "Studio E"))
            using (var device = await Connect(StationIp))
            {
                var cts = new CancellationTokenSource();
                //PageUpdateViewModel.SendUpdateFirm と同じ順
                await device.SendUdpCommand(new TallyApiFirmUpdateAck { Cmd = TallyApiID.FirmUpdateStartAck, SequenceNo = 1, Responce = TallyApiAck_state.failed });
                var start = new TallyApiFirmUpdateStart { Cmd = TallyApiID.FirmUpdateStart, CRC = crc, RevisionNo = 7, TotalSize = (uint)image.Length };
                var startAck = (TallyApiFirmUpdateAck)await device.SendUdpCommandAndReplay(start, TallyApiID.FirmUpdateStartAck, cts.Token);
                Assert.Equal(TallyApiAck_state.successed, startAck.Responce);

                // Sequence numbers start at 1, because the station writes chunk n at (n − 1) ×
                // UpdatePackeSize and refuses 0.
                for (uint seq = 1; seq <= 2; seq++)
                {
                    var chunk = new TallyApiFirmUpdate { Cmd = TallyApiID.FirmUpdate, SequenceNo = seq, Size = InternalConfiguration_T.UpdatePackeSize };
                    for (int i = 0; i < chunk.Buf.Length; i++)
                    {
                        // For seq 2 and i 0 this gives UpdatePackeSize, the first byte of the
                        // second chunk.
                        var pos = (int)(seq - 1) * InternalConfiguration_T.UpdatePackeSize + i;
                        chunk.Buf[i] = pos < image.Length ? image[pos] : (byte)0xff;
                    }
                    var ack = (TallyApiFirmUpdateAck)await device.SendUdpCommandAndReplay(chunk, TallyApiID.FirmUpdateAck, cts.Token);
                    Assert.Equal(seq, ack.SequenceNo);
                    Assert.Equal(TallyApiAck_state.successed, ack.Responce);
                }

                // A bare command carrying only the id ends the update. The station then compares
                // its CRC over TotalSize bytes with the CRC from the start packet.
                var endAck = (TallyApiFirmUpdateAck)await device.SendUdpCommandAndReplay(new TallyApiCommand { Cmd = TallyApiID.FirmUpdateEnd }, TallyApiID.FirmUpdateEndAck, cts.Token);
                Assert.Equal(TallyApiAck_state.successed, endAck.Responce);

                Assert.True(await device.GetStationStatus(TL1Device.StationStatusFlags.Version, cts));
                // The station took revision 7 from the start packet only after the CRC matched.
                Assert.Equal(7u, device.State_FirmwareVersion.Value);
            }
        }

        [Fact]
        public void FirmFileNamesGiveUnitRevisionAndCrc()
        {
            // The folder is ignored. 0A1B2C3D is read as hex, so the seed is 0x0A1B2C3D.
            var station = FirmFileComposition.FromFilePath("Files/TL1S_12_0A1B2C3D.bin");
            Assert.Equal(FirmFileDifinitions.FileType.StationUnit, station.unit);
            Assert.Equal(12u, station.revision);
            Assert.Equal(0x0A1B2C3Du, station.seed);

            var lamp = FirmFileComposition.FromFilePath("TL1L_3_FFFFFFFF.dfu");
            Assert.Equal(FirmFileDifinitions.FileType.LampUnit, lamp.unit);
            Assert.Equal(3u, lamp.revision);

            // A station prefix with the lamp's extension gives null rather than a lamp unit.
            Assert.Null(FirmFileComposition.FromFilePath("TL1S_3_FFFFFFFF.dfu"));
        }

        [Fact]
        public void ShippedFirmwareImagesFitTheirNames()
        {
            //_CheckCrc32 が既定のファイルを通すこと
            var files = System.IO.Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "../../../../../002_LanvalorTL1Win/src/Files");
            // Select is lazy, so the parsing and the CRC check run only when string.Join
            // enumerates the units below.
            var units = System.IO.Directory.GetFiles(files).Select(path =>
            {
                var ffs = FirmFileComposition.FromFilePath(path);
                // Each file's name must parse, and the CRC in the name must equal the CRC-32 of
                // the file's whole contents.
                Assert.Equal(ffs.seed, System.IO.Hashing.Crc32.HashToUInt32(System.IO.File.ReadAllBytes(path)));
                return ffs.unit;
            });
            // There must be exactly one image of each kind. Any extra or missing file changes this
            // string.
            Assert.Equal("LampUnit StationUnit", string.Join(" ", units.OrderBy(u => u.ToString())));
        }

        [Fact]
        public void ShortBuffersParseToNothing()
        {
            var ack = new TallyApiFirmUpdateAck { Cmd = TallyApiID.FirmUpdateAck, SequenceNo = 5 }.ToBytes();
            Assert.Equal(5u, TallyApiCommand.FromBytes<TallyApiFirmUpdateAck>(ack).SequenceNo);
            // A buffer one byte short makes FromBytes give null rather than a partial object.
            Assert.Null(TallyApiCommand.FromBytes<TallyApiFirmUpdateAck>(ack.Take(ack.Length - 1).ToArray()));
            // A three-byte buffer gives TallyApiID.Null rather than an exception.
            Assert.Equal(TallyApiID.Null, TallyApiCommand.GetApiId(new byte[3]));
        }
    }
}
