/*
 * Each tap that isTouched reports while isTouching does not moves to the next of three fixed lists
 * of texture resource paths, wrapping around at the end. The chosen list's paths are then applied,
 * in order, to the menu's items through UsefulFunctions.SetNewTexture.
 */
using UnityEngine;
using System.Collections.Generic;

public class LoadingTest : MonoBehaviour
{

    /// <summary>
    /// Incremented before use, so the first tap applies list2, then list3, then list1, and the
    /// cycle repeats.
    /// </summary>
    int index = 0;

    #region LISTS
    /// <summary>
    /// Each list holds ten paths; menu item i receives entry i of the current list.
    /// </summary>
    List<string> list1 = new List<string>
    {
        "_Project/Textures/gui/HomeMenu/EditMenu/MenuItems/ArmsMenu/iPhone_Arms__BW_Hand",
        "_Project/Textures/gui/HomeMenu/EditMenu/MenuItems/ArmsMenu/iPhone_Arms_EM",
        "_Project/Textures/gui/HomeMenu/EditMenu/MenuItems/ArmsMenu/iPhone_Arms_GunAndWatch",
        "_Project/Textures/gui/HomeMenu/EditMenu/MenuItems/ArmsMenu/iPhone_Arms_HawaiianArms",
        "_Project/Textures/gui/HomeMenu/EditMenu/MenuItems/ArmsMenu/iPhone_Arms_PB_Gun",
        "_Project/Textures/gui/HomeMenu/EditMenu/MenuItems/ArmsMenu/iPhone_Arms_RS_Bracelet",
        "_Project/Textures/gui/HomeMenu/EditMenu/MenuItems/ArmsMenu/iPhone_Arms_Tear",
        "_Project/Textures/gui/HomeMenu/EditMenu/MenuItems/ArmsMenu/iPhone_Arms_Yeti",
        "_Project/Textures/gui/HomeMenu/EditMenu/MenuItems/ArmsMenu/iPhone_Enhance_Arms_HandNails_Button",
        "_Project/Textures/gui/HomeMenu/EditMenu/MenuItems/ArmsMenu/iPhone_Enhance_Arms_HandWeapon_Button"
    };

    List<string> list2 = new List<string>
    {
        "_Project/Textures/gui/HomeMenu/EditMenu/MenuItems/BodyMenu/iPhone_Body_Color",
        "_Project/Textures/gui/HomeMenu/EditMenu/MenuItems/BodyMenu/iPhone_Body_Height",
        "_Project/Textures/gui/HomeMenu/EditMenu/MenuItems/BodyMenu/iPhone_Body_Items",
        "_Project/Textures/gui/HomeMenu/EditMenu/MenuItems/BodyMenu/iPhone_Body_ItemsColor",
        "_Project/Textures/gui/HomeMenu/EditMenu/MenuItems/BodyMenu/iPhone_Body_Tex_04",
        "_Project/Textures/gui/HomeMenu/EditMenu/MenuItems/BodyMenu/iPhone_Body_Tex_05",
        "_Project/Textures/gui/HomeMenu/EditMenu/MenuItems/BodyMenu/iPhone_Body_Tex_06",
        "_Project/Textures/gui/HomeMenu/EditMenu/MenuItems/BodyMenu/iPhone_Body_Tex_07_SciFi",
        "_Project/Textures/gui/HomeMenu/EditMenu/MenuItems/BodyMenu/iPhone_Body_Tex_08_RockStar",
        "_Project/Textures/gui/HomeMenu/EditMenu/MenuItems/BodyMenu/iPhone_Body_Tex_09_BlackWhite"
    };

    List<string> list3 = new List<string>
    {
		"_Project/Textures/gui/HomeMenu/EditMenu/MenuItems/FaceMenu/iPhone_Enhance_Face_AviatorGlasses_Button",
		"_Project/Textures/gui/HomeMenu/EditMenu/MenuItems/FaceMenu/iPhone_Enhance_Face_GreenGlasses_Button",
		"_Project/Textures/gui/HomeMenu/EditMenu/MenuItems/FaceMenu/iPhone_Enhance_Face_PinkGlasses_Button",
		"_Project/Textures/gui/HomeMenu/EditMenu/MenuItems/FaceMenu/iPhone_Enhance_Face_PurpleGlasses_Button",
		"_Project/Textures/gui/HomeMenu/EditMenu/MenuItems/FaceMenu/iPhone_Eye_Color",
        "_Project/Textures/gui/HomeMenu/EditMenu/MenuItems/FaceMenu/iPhone_Eye_Items",
        "_Project/Textures/gui/HomeMenu/EditMenu/MenuItems/FaceMenu/iPhone_Eye_Shape",
        "_Project/Textures/gui/HomeMenu/EditMenu/MenuItems/FaceMenu/iPhone_Eye_Texture",
        "_Project/Textures/gui/HomeMenu/EditMenu/MenuItems/FaceMenu/iPhone_Eyes_BeastEyes",
        "_Project/Textures/gui/HomeMenu/EditMenu/MenuItems/FaceMenu/iPhone_Eyes_BW_Eyes"
    };
    #endregion

    /// <summary>
    /// Filled in Start in the order list1, list2, list3, which sets the cycle order.
    /// </summary>
    List<List<string>> lists = new List<List<string>>();

    public MenuController menu;

    void Start()
    {
        lists.Add(list1);
        lists.Add(list2);
        lists.Add(list3);
        index = 0;
    }

    void Update()
    {
        if (TouchManager.Inst.isTouched() && !TouchManager.Inst.isTouching())
        {
            index++;

            // Wraps back to the first list after the last one.
            if (index >= lists.Count)
            {
                index = 0;
            }

            // Index into the current list, advanced once per menu item, so the menu may have at
            // most ten items before the lookup runs past the list.
            int count = 0;
            foreach (MenuListing menuItem in menu.menuItems)
            {
                UsefulFunctions.SetNewTexture(menuItem.gameObject, lists[index][count]);
                count++;
            }
        }
    }
}
