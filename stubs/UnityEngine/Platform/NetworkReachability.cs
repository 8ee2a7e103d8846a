// Stand-in for UnityEngine.NetworkReachability (Unity 4 engine): the kinds of connection Application.internetReachability reports.
namespace UnityEngine
{
	public enum NetworkReachability { NotReachable = 0, ReachableViaCarrierDataNetwork = 1, ReachableViaLocalAreaNetwork = 2 }
}
