// Stand-in for the AWS SDK for Unity: credentials and the result of an asynchronous call (Amazon.Runtime).

using System;

namespace Amazon.Runtime
{
    /// <summary>A fixed set of AWS credentials; the scripts never read them.</summary>
    public class ImmutableCredentials
    {
    }

    /// <summary>What an asynchronous call hands its callback: the exception, or null when it worked.</summary>
    public class AmazonResult
    {
        internal AmazonResult(Exception exception)
        {
            Exception = exception;
        }

        /// <summary>Why the call failed, or null when it worked.</summary>
        public Exception Exception { get; }
    }
}
