using UnityEngine;

public class MianMenu : MonoBehaviour
{
    // The level that the game scene plays.
    public static int levelNo;
}
