/*
 * On Awake, leaves active only the child cutscene whose index equals MianMenu.levelNo and disables
 * every other child.
 */
using UnityEngine;

public class CutSceneManager : MonoBehaviour
{



    private void Awake()
    {
        for (int i = 0; i < transform.childCount; i++)
        {
            if (i == MianMenu.levelNo)
                transform.GetChild(i).gameObject.SetActive(true);
            else
                transform.GetChild(i).gameObject.SetActive(false);
        }
    }

}
