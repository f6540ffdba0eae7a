namespace Lanvalor.TL1_Api
{
    using System.Net;

    /// <summary>
    /// One station found by a search: its FindTallyAck, its name and the address it answered from.
    /// </summary>
    public class DiscoverResult
    {
        public TallyApiFindTallyAck TallyApiFindSwAck { get; set; }
        public string DisplayNameString { get; set; }
        public IPAddress Address { get; set; }
    }
}
