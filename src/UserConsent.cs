/*
 * Shows a consent panel until the player accepts, stores acceptance in PlayerPrefs, and starts
 * ConsoliAds once consent exists. Both the Ok button and a launch with stored consent deactivate
 * the object, and OnDisable then loads scene build index 1 after LoadingWaitTime seconds.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class UserConsent : MonoBehaviour
{
    public StudioPrivacyPolicy Policy;
    [Range(0, 10)]
    public float LoadingWaitTime = 5f;

    private void OnEnable()
    {
        // GetInt returns 0 when the key is missing, so the panel shows on first run.
        if (PlayerPrefs.GetInt("UserConsent") == 0)
        {
            gameObject.SetActive(true);
        }
        else
        {
            // Deactivating here fires OnDisable, which queues the scene load.
            gameObject.SetActive(false);
            ConsoliAds.Instance.initialize(true);
        }
    }

    private void OnDisable()
    {
        Invoke("LoadMainScene", LoadingWaitTime);
    }

    private void LoadMainScene()
    {
        SceneManager.LoadScene(1);
    }

    private void OpenLinks(StudioPrivacyPolicy _policy)
    {
        string url = string.Empty;

        // A Policy value not listed here leaves url empty.
        switch (_policy)
        {
            case StudioPrivacyPolicy.ObroLix:
                url = "http://www.studio-one.example/privacypolicy.html";
                break;
            case StudioPrivacyPolicy.NordaVio:
                url = "http://www.studio-two.example/privacypolicy.html";
                break;
            case StudioPrivacyPolicy.RaltaZo:
                url = "http://www.studio-three.example/privacypolicy.html";
                break;
            case StudioPrivacyPolicy.Valmefen:
                url = "http://www.studio-four.example/privacypolicy.html";
                break;
        }

        Application.OpenURL(url);
    }

    //Helper functions for buttons
    public void PrivacyPolicy()
    {
        OpenLinks(Policy);
    }

    public void Ok()
    {
        PluginsInitialization.isConsent = true;
        ConsoliAds.Instance.initialize(true);
        gameObject.SetActive(false);
        PlayerPrefs.SetInt("UserConsent", 1);
    }
}
