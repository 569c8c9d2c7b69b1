/*
 * Three network states: only NotReachable is given a value, 0, so ReachableViaCarrierDataNetwork
 * is 1, ReachableViaWiFiNetwork is 2, and default(NetworkStatus) is NotReachable.
 */
namespace CalreVik
{
 
    /*
     * Enum with network status
     * This enum has Three conditions of started network status
     * NotReachable, ReachableViaCarrierDataNetwork and ReachableViaWiFiNetwork
     */
    public enum NetworkStatus
    {
        NotReachable = 0,               
        /// <summary>
        /// Values come from position, so inserting a member before this one would shift the numbers
        /// of this and the next.
        /// </summary>
        ReachableViaCarrierDataNetwork, 
        ReachableViaWiFiNetwork          
    }
}
