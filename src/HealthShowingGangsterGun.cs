using UnityEngine;
using UnityEngine.UI;

public class HealthShowingGangsterGun : MonoBehaviour
{

    public GangsterAiWithGun gangster;
    private Image healthImage;


    // Start is called before the first frame update
    void Start()
    {
        healthImage = GetComponent<Image>();

        gangster.healthChange.AddListener(ChangeHealthImage);
    }

    public void ChangeHealthImage()
    {

        // Fill assumes 100 maximum health; the event fires after DecreaseHealth subtracts, so the
        // bar shows the new value.
        healthImage.fillAmount = gangster.health / 100;

        if (gangster.health <= 0)
        {
            gangster.GetComponent<bl_MiniMapItem>().HideItem();
            Destroy(transform.parent.parent.gameObject);
        }
    }
}
