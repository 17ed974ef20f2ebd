/*
 * On start, has any existing AdsManager show ads for loc.
 */
using UnityEngine;

public class AdsRunAtStart : MonoBehaviour
{
    public Location loc;
    // Use this for initialization
    void Start ()
    {
        if (AdsManager.Instance)
            AdsManager.Instance.ShowAds(loc);
    }
}
