/*
 * startGame begins play: it shows the minimap's parent object, enables the minimap marker on every
 * police car, initializes GameManager for the current level and opens UI panel 0.
 */
using UnityEngine;

public class MyFade : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        
    }



    public void startGame()
    {

        GameManager.instance.miniMap.transform.parent.gameObject.SetActive(true);
        for (int i = 0; i < GameManager.instance.policeCarContainer.transform.childCount; i++)
        {
            GameManager.instance.policeCarContainer.transform.GetChild(i).GetComponent<bl_MiniMapItem>().enabled = true;
        }

        GameManager.instance.InitiatingGameManager();

        UIManager.instance.activatingPanels(0);
    }
}
