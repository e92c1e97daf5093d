// Stand-in for the AWS SDK for Unity: the region type of namespace Amazon.

namespace Amazon
{
    /// <summary>An AWS region, known by its system name.</summary>
    public sealed class RegionEndpoint
    {
        /// <summary>Asia Pacific (Sydney).</summary>
        public static readonly RegionEndpoint APSoutheast2 = new RegionEndpoint("ap-southeast-2");

        private RegionEndpoint(string systemName)
        {
            SystemName = systemName;
        }

        /// <summary>The region's system name, e.g. "ap-southeast-2".</summary>
        public string SystemName { get; }
    }
}
