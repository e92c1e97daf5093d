using UnityEngine;

namespace UnityBase
{
    /// <summary>
    /// Wraps Unity's reachability check. It reports whether a network route exists, not whether the
    /// server can be reached.
    /// </summary>
    public static class NetworkUtilities
    {
        /// <summary>
        /// Check current internet connection.
        /// </summary>
        /// <returns>Returns true if connected to the internet</returns>
        public static bool CheckConnection()
        {
            switch(Application.internetReachability)
            {
                // Only carrier data and local area networks count as connected. Any other value
                // falls to the default and returns false.
                case NetworkReachability.NotReachable: //No Connection
                    Debug.Log("No Internet Connection");
                    return false;
                case NetworkReachability.ReachableViaCarrierDataNetwork: //Data connection
                case NetworkReachability.ReachableViaLocalAreaNetwork: //Wifi connection
                    Debug.Log("Internet Connection");
                    return true;
                default:
                    return false;
            }
        }
    }
}
