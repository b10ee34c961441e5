using BayatGames.SaveGameFree.Examples;
using UnityEngine;

public class GunPosChange : MonoBehaviour
{

    public GameObject default_weapon_pos;
    public float posX;
    public float posY;
    public float posZ;

    public float rotX;
    public float rotY;
    public float rotZ;


    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }


    /// <summary>
    /// Applies the configured local position and Euler rotation to the weapon holder.
    /// </summary>
    public void setPosition()
    {
        default_weapon_pos.transform.localPosition = new Vector3(posX, posY, posZ);
        default_weapon_pos.transform.localRotation = Quaternion.Euler(new Vector3(rotX, rotY, rotZ));
    }
}
