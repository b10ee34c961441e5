/*
 * Holds two static flags, which keep their values across scene loads.
 */
using UnityEngine;

public class PluginsInitialization : MonoBehaviour
{
    public static bool isRewarded;

    public static bool isConsent;
}
