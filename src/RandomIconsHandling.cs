/*
 * Cycles random icons across the child buttons of button_parent, refreshing them every 5 seconds.
 * Awake sizes one slot per child button and wires each click to GameLinks. StartUpdateIcon fills
 * the slots, and each UpdateIcons schedules the next through the waitForUpdate coroutine until
 * StopUpdateIcon stops it. link_index records which icon_info entry each slot shows, so a click
 * opens that entry's link.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using BayatGames.SaveGameFree.Examples;

/// <summary>
/// One icon choice: the sprite drawn in a slot and the URL that Application.OpenURL receives when
/// that slot is clicked.
/// </summary>
[System.Serializable]
public class IconInfo
{
    public Sprite icon;

    public string link;
}

public class RandomIconsHandling : MonoBehaviour
{

    #region PUBLIC_VARIABLES
    public GameObject button_parent;

    public IconInfo[] icon_info;
    #endregion

    #region PRIVATE_VARIABLES

    private Image[] icon_positions;

    private Animation[] anim;

    private int[] link_index;

    private int icons_count;
    #endregion

    #region UNITY_CALLBACKS

    void Awake()
    {

        // Gives the parent's Icons component a reference back to this handler.
        button_parent.transform.GetComponent<Icons>().random_icons = this.GetComponent<RandomIconsHandling>();

        icon_positions = new Image[button_parent.transform.childCount];

        anim = new Animation[icon_positions.Length];

        link_index = new int[icon_positions.Length];

        icons_count = icon_info.Length;

        //-------------------------------------

        for (int i = 0; i < icon_positions.Length; i++)
        {
            icon_positions[i] = button_parent.transform.GetChild(i).GetComponent<Image>();

            anim[i] = icon_positions[i].GetComponent<Animation>();
           

            Button btn = button_parent.transform.GetChild(i).GetComponent<Button>();

            // The button's name is set to its slot index and parsed back on click, which is how
            // the listener maps a click to its slot.
            btn.name = i.ToString();

            btn.onClick.AddListener(() => GameLinks(System.Convert.ToInt32(btn.name)));
        }
    }

    #endregion

    #region PUBLIC_FUNCTIONS
    public void StartUpdateIcon()
    {
        // With an empty icon_info there is nothing to draw, so no cycle starts.
        if (icon_info.Length > 0)
        {
            UpdateIcons();
          
        }
    }

    public void StopUpdateIcon()
    {
        StopAllCoroutines();
    }


    /// <summary>
    /// Shows Random Icon
    /// </summary>
    IEnumerator waitForUpdate()
    {

            // Each refresh starts a new wait, so the coroutines chain one after another.
            yield return new WaitForSeconds(5f);
            
            UpdateIcons();
        
    }
    /// <summary>
    /// Clears every slot first, so DuplicationCheck compares only against slots already drawn in
    /// this pass.
    /// </summary>
    public void UpdateIcons()
    {
        //Icons Off
        for (int i = 0; i < icon_positions.Length; i++)
        {
            link_index[i] = -1;
            icon_positions[i].sprite = null;
            anim[i].Stop();
        }

        link_index[0] = -1;

        //Icons On
        for (int i = 0; i < icon_positions.Length; i++)
        {
            link_index[i] = DuplicationCheck(i);

            icon_positions[i].sprite = icon_info[link_index[i]].icon;
            anim[i].Play();
        }

        StartCoroutine(waitForUpdate());
    }
    #endregion
    #region PRIVATE_FUNCTIONS


    /// <summary>
    /// Checks if an icon has been repeated or not
    /// </summary>
    public int DuplicationCheck(int index)
    {

        bool drawing = true;
        int num = 0;

        // Slot 0 takes any icon without checking, while later slots redraw until the pick differs
        // from every earlier slot. Example: with icons_count 3 and four slots, slots 1 and 2 avoid
        // earlier picks and slot 3 accepts any draw.
        if(index == 0)
        {
            num = Random.Range(0, icons_count);
        }

        //drawing false means Don't process
        //true means continue to process

        while (drawing && index > 0)
        {
            num = Random.Range(0, icons_count);

            // Once every icon is shown, a slot may repeat one, so the scan is skipped.
            int i = index < icons_count ? index - 1 : -1;

            for (; i >= 0; i--)
            {
                if (num == link_index[i])
                {
                    i = -1;
                }
            }

            // A match leaves i at -2 and the draw is redone; none leaves it at -1.
            if (i == -1)
            {
                drawing = false;
            }
        }

        return num;

    }

    /// <summary>
    /// Opens the link of whichever icon the clicked slot shows at that moment.
    /// </summary>
    public void GameLinks(int index)
    {
        Application.OpenURL(icon_info[link_index[index]].link);
    }

    #endregion
}
