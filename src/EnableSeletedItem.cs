/*
 * On Awake, reads the saved selection for ItemPlayerPrefName and shows it, either as the main
 * texture of the SkinnedMeshRenderer or by activating one of the Items.
 */
using UnityEngine;

public class EnableSeletedItem : MonoBehaviour {

    public bool TextureType;
    public string ItemPlayerPrefName;

    int ItemNumber;
    public GameObject[] Items;

    public Texture[] TextureItems;

    void Awake()
    {
        // The saved value plus one, or 2 when nothing is saved; for example, a stored 0 gives
        // ItemNumber 1.
        ItemNumber = PlayerPrefs.GetInt("Selected" + ItemPlayerPrefName, 1) + 1;


            print(ItemPlayerPrefName+" Selected" + PlayerPrefs.GetInt("Selected" + ItemPlayerPrefName, 0));

        if (TextureType)
        {
            gameObject.GetComponent<SkinnedMeshRenderer>().material.mainTexture = TextureItems[ItemNumber];
        }
        
        else
        {
            if (ItemNumber > 0 && ItemPlayerPrefName=="Weapon")
            {

                // Weapons index with ItemNumber - 1, so a stored 0 activates Items[0], and no
                // other weapon is deactivated here.
                Items[ItemNumber - 1].SetActive(true);
            }
            else if (ItemPlayerPrefName != "Weapon")
            {
                foreach (GameObject thing in Items)
                {

                    thing.SetActive(false);
                }

                // Non-weapon items index with ItemNumber itself, one past the stored value, after
                // every entry is hidden.
                Items[ItemNumber].SetActive(true);
            }
        }
    }
}
