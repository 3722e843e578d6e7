/*
 * UI references for showing one build block's name, icon and rarity colour.
 */
using UnityEngine;
using UnityEngine.UI;

public class BuildSlot : MonoBehaviour
{
    public BuildScriptableObject buildItem;
    public Text itemName;
    public Image icon;
    public Image rareColor;
}
