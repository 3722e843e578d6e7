using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Build mode: its own camera, the build panel with category panels of BuildSlots, and the grid.
/// </summary>
public class BuildingSystem : MonoBehaviour
{
    public bool Opened;
    public Camera _mainCamera;
    public Camera MainCam;
    public GameObject buildPanel;
    public GameObject grid;
    public GameObject oldCategoryPanel;
    public Image oldCategoryButton;
    public Color pressedColor = Color.green;
    public bool pressed;
    public Image icon;
    public int rotateInt = 1;
    public Color[] typeColors;

    /// <summary>
    /// Fills every BuildSlot of the shown category panel with its piece's name, icon and colour.
    /// </summary>
    public void FillItemData()
    {
        if (!oldCategoryPanel)
            return;
        foreach (BuildSlot slot in oldCategoryPanel.GetComponentsInChildren<BuildSlot>())
        {
            slot.itemName.text = LangsList.GetWord(slot.buildItem.NameKey);
            slot.icon.sprite = slot.buildItem.icon;
            slot.rareColor.color = typeColors[(int)slot.buildItem.type];
        }
    }
}
