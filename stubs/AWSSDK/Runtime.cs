// Stand-in for the AWS SDK for Unity: credentials and the result of an asynchronous call (Amazon.Runtime).

using System;

namespace Amazon.Runtime
{
    /// <summary>A fixed set of AWS credentials.</summary>
    public class ImmutableCredentials
    {
        internal ImmutableCredentials(string accessKey, string secretKey, string token)
        {
            AccessKey = accessKey;
            SecretKey = secretKey;
            Token = token;
        }

        /// <summary>The access key id.</summary>
        public string AccessKey { get; }

        /// <summary>The secret access key.</summary>
        public string SecretKey { get; }

        /// <summary>The session token.</summary>
        public string Token { get; }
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
