// Stand-ins for the outside assets and services that the scripts call, which are not part of this
// project and cannot be had here; each keeps only the members that the scripts (and the host) use.
using System;
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.Events;

// Cinemachine: the camera brain that the cutscenes drive.
namespace Cinemachine
{
    public class CinemachineBrain : MonoBehaviour { }
}

// EVP (Edy's Vehicle Physics): the camera that follows the car.
namespace EVP
{
    public class VehicleCameraController : MonoBehaviour
    {
        public Transform target;
    }
}

// Invector third-person controller: the player, its camera and the melee enemies.
namespace Invector.CharacterController
{
    public class vThirdPersonCamera : MonoBehaviour { }

    public class vThirdPersonController : MonoBehaviour
    {
        public float currentHealth = 100;
        public void ChangeHealth(int value) => currentHealth += value;
    }
}

namespace Invector
{
    public class vDamage
    {
        public int damageValue;
    }

    public class v_AIController : MonoBehaviour
    {
        public float currentHealth = 100;
        public UnityEvent<vDamage> onReceiveDamage = new UnityEvent<vDamage>();

        /// <summary>A hit from the player.</summary>
        public void TakeDamage(vDamage damage)
        {
            currentHealth -= damage.damageValue;
            onReceiveDamage.Invoke(damage);
        }
    }
}

// SWS (Simple Waypoint System): moves the traffic along its waypoints.
namespace SWS
{
    public class navMove : MonoBehaviour
    {
        public Transform[] waypoints;

        /// <summary>Walks the NavMeshAgent through the waypoints from the first.</summary>
        public System.Collections.IEnumerator Move()
        {
            NavMeshAgent agent = GetComponent<NavMeshAgent>();
            foreach (Transform waypoint in waypoints)
            {
                agent.SetDestination(waypoint.position);
                while (agent.remainingDistance > 0.1f) yield return null;
            }
        }
    }
}

// The minimap asset (bl_MiniMap): the map that follows its target, and the icons on it.
public class bl_MiniMap : MonoBehaviour
{
    public GameObject m_Target;
    public bool isFullScreen;
    public void ToggleSize() => isFullScreen = !isFullScreen;
}

public class bl_MiniMapItem : MonoBehaviour
{
    public bool isHidden;
    public void HideItem() => isHidden = true;
}

// GameAnalytics SDK: the events are printed instead of being sent.
namespace GameAnalyticsSDK
{
    public enum GAProgressionStatus { Undefined, Start, Complete, Fail }

    public static class GameAnalytics
    {
        public static void NewProgressionEvent(GAProgressionStatus status, string progression01, string progression02, int score) =>
            Console.WriteLine($"GameAnalytics {status} {progression01} {progression02}");
    }
}

// ConsoliAds, the ad service: no ad can be shown here, so it never raises the rewarded event by itself.
public class ConsoliAds
{
    public static readonly ConsoliAds Instance = new ConsoliAds();
    public static Action onRewardedVideoAdCompletedEvent;
    public void initialize(bool userConsent) => Console.WriteLine("ConsoliAds initialized, consent " + userConsent);
}

// Namespaces of assets that the scripts name in `using` only.
namespace UnityStandardAssets.Cameras { }
namespace BayatGames.SaveGameFree.Examples { }
