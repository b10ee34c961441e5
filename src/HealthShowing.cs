/*
 * Keeps an Image's fill in line with an Invector AI's health. OnEnable resets the fill to full and
 * subscribes to onReceiveDamage, and OnDisable unsubscribes so that re-enabling doesn't stack
 * listeners.
 */
using UnityEngine;
using UnityEngine.UI;
using Invector;

public class HealthShowing : MonoBehaviour
{
    public v_AIController ai_controller;

    private Image healthImage;

    private void OnEnable()
    {
        healthImage = GetComponent<Image>();

        ai_controller.onReceiveDamage.AddListener(ChangeHealthImage);

        healthImage.fillAmount = 1;
    }

    private void OnDisable()
    {
        ai_controller.onReceiveDamage.RemoveListener(ChangeHealthImage);
    }


    public void ChangeHealthImage(vDamage val)
    {
        // The fill is health divided by 100, so 50 health shows half a bar. At zero or below, the
        // AI's minimap item is hidden and the bar's grandparent object is destroyed.
        healthImage.fillAmount = ai_controller.currentHealth / 100;

        Debug.Log(transform.parent.parent.name);

        if (ai_controller.currentHealth <= 0)
        {
            ai_controller.GetComponent<bl_MiniMapItem>().HideItem();
            Destroy(transform.parent.parent.gameObject);
        }

    }
}
