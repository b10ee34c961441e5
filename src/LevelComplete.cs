/*
 * Completes the level through GameManager.instance.GameComplete when a Player-tagged collider
 * enters, or when LvlComp is called directly.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using BayatGames.SaveGameFree.Examples;
public class LevelComplete : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        
    }

    void OnTriggerEnter(Collider col)
    {
        if (col.CompareTag("Player"))
        {
            LvlComp();
        }
    }

    public void LvlComp()
    {
       
        GameManager.instance.GameComplete();
    }
}
