/*
 * Tracks whether the device has a network route, as a flag other scripts read through the static
 * Instance. Awake publishes the instance, Start takes a first reading, and callers refresh it with
 * CheckConnection.
 */
using UnityEngine;

public class InternetStats : MonoBehaviour
{
    public static InternetStats Instance;

    string m_ReachabilityText;

    public bool Online;

    void Awake()
    {
        Instance = this;
    }

    // Use this for initialization
    void Start()
    {
        CheckConnection();
    }

    /// <summary>
    /// Reachability only tells whether a route exists, not that a server answers; the three cases
    /// cover every NetworkReachability value.
    /// </summary>
    public void CheckConnection()
    {
        if (Application.internetReachability == NetworkReachability.NotReachable)
        {
            m_ReachabilityText = "Not Reachable.";
            Online = false;

        }
        else if (Application.internetReachability == NetworkReachability.ReachableViaCarrierDataNetwork)
        {
            m_ReachabilityText = "Reachable via carrier data network.";
            Online = true;
        }
        else if (Application.internetReachability == NetworkReachability.ReachableViaLocalAreaNetwork)
        {
            m_ReachabilityText = "Reachable via Local Area Network.";
            Online = true;
        }
    }
}
