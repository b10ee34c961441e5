using UnityEngine;

public class Icons : MonoBehaviour
{
    // Set by RandomIconsHandling in its Awake.
    public RandomIconsHandling random_icons;

    private void OnEnable()
    {
        random_icons.StartUpdateIcon();
    }

    private void OnDisable()
    {
        random_icons.StopUpdateIcon();
    }
}
