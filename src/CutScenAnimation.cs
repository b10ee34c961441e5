using UnityEngine;
using UnityEngine.Playables;
using Cinemachine;

public class CutScenAnimation : MonoBehaviour
{

    public PlayableDirector playable_director;

    private bool hasEnded;

    private void OnEnable()
    {
        hasEnded = false;
    }

    // Update is called once per frame
    void Update()
    {
         // Runs once after the timeline stops playing; hasEnded is reset in OnEnable so the
         // cutscene can end again when re-enabled.
         if (playable_director.isActiveAndEnabled && playable_director.state != PlayState.Playing && !hasEnded)
        {

            Camera.main.GetComponent<CinemachineBrain>().enabled = false;
            Camera.main.farClipPlane = 250f;

            // Hides the whole cutscene hierarchy, camera tweaks included, before the UI panel
            // takes over.
            transform.root.gameObject.SetActive(false);

            UIManager.instance.activatingPanels(7);

            hasEnded = true;
        }
    }
}
