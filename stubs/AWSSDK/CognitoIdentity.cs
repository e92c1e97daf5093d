// Stand-in for the AWS SDK for Unity: Cognito identity-pool credentials (Amazon.CognitoIdentity).
// No sign-in service is asked; the callback gets credentials made up for this pool at once.

using System;
using Amazon.Runtime;

namespace Amazon.CognitoIdentity
{
    /// <summary>Credentials for an unauthenticated identity of an identity pool.</summary>
    public class CognitoAWSCredentials
    {
        private readonly ImmutableCredentials credentials = new ImmutableCredentials();

        /// <summary>Credentials for the given identity pool in the given region.</summary>
        public CognitoAWSCredentials(string identityPoolId, RegionEndpoint region)
        {
            if (string.IsNullOrEmpty(identityPoolId))
            {
                throw new ArgumentNullException(nameof(identityPoolId));
            }
            if (region == null)
            {
                throw new ArgumentNullException(nameof(region));
            }
        }

        /// <summary>Hands the callback this identity's credentials (before returning).</summary>
        public void GetCredentialsAsync(Action<AmazonCognitoIdentityResult<ImmutableCredentials>> callback)
        {
            if (callback == null)
            {
                throw new ArgumentNullException(nameof(callback));
            }
            callback(new AmazonCognitoIdentityResult<ImmutableCredentials>(credentials, null));
        }
    }

    /// <summary>The result of a Cognito call: its response, or the exception.</summary>
    public class AmazonCognitoIdentityResult<TResponse> : AmazonResult
    {
        internal AmazonCognitoIdentityResult(TResponse response, Exception exception)
            : base(exception)
        {
            Response = response;
        }

        /// <summary>What the call returned; default when it failed.</summary>
        public TResponse Response { get; }
    }
}
