using UnityEngine;

/// <summary>
/// Whether the device can reach the network. Init reads it again; GameProcessor calls it at start
/// and when the game comes back from the background.
/// </summary>
public class NetworkUtil : Immortal<NetworkUtil> {
	public enum NetworkState {
		Nothing,		// not checked yet
		Connecting,		// the network can be reached
		Disconnect,		// no network
	}

	[HideInInspector]
	public NetworkState netState = NetworkState.Nothing;

	public void Init() {
		if (Application.internetReachability == NetworkReachability.NotReachable) {
			netState = NetworkState.Disconnect;
		} else {
			netState = NetworkState.Connecting;
		}
	}

	// Asks again at call time, so a connection lost since the last Init is seen before a purchase.
	public bool isAvailableConnect() {
		Init();
		return netState == NetworkState.Connecting;
	}
}
