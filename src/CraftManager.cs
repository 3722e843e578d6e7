/*
 * Runs a crafting panel. Releasing the pointer over a CraftSlot selects its recipe and fills in
 * the resource rows, icon, name, description, level and total amount. The plus and minus buttons
 * change a batch multiplier. The craft button removes resources from the inventory and adds the
 * crafted item. CraftButtonsColor is the shared refresh step: it recounts the held resources,
 * stores in can the count that CraftButton checks, and colours the buttons. The CPTurn overloads
 * open and close the panel, and they also close chat and move the graphy sorting layer.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class CraftManager : MonoBehaviour, IPointerDownHandler, IPointerUpHandler
{
    public Inventory inv;
    /// <summary>
    /// Stays null until a slot is clicked; CraftButtonsColor hides the craft, plus and minus
    /// buttons while it is null.
    /// </summary>
    CraftScriptableObject SelectCraft;
    CraftScriptableObject oldCraft;
    public Color toolsC;
    public Color clothesC;
    public Color medicalC;
    public Color foodC;
    public Color otherC;
    public GameObject CraftPanel;
    public GameObject itemsPanelForCraft;
    public GameObject SelectPanel;
    public GameObject oldPanel;
    public Image itemsPanel;
    public Image ItemIcon;
    public Text ItemName;
    public Text ItemDescription;
    public Text RequiredLvl;
    public Text CraftAmount; //колличество крафтингов.
    public Image craft;
    public Image plus;
    public Image minus;
    /// <summary>
    /// Batch multiplier, kept at 1 or more by MinusOneButton.
    /// </summary>
    public int craftAmt = 1;

    public bool opened;

    /// <summary>
    /// Number of resources held in enough quantity for the current batch, set by CraftButtonsColor
    /// and read by CraftButton.
    /// </summary>
    public int can;
    void Start()
    {
        // The panel starts hidden, which matches opened being false.
        CraftPanel.SetActive(false);        
    }

    // Update is called once per frame
    public void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            // Escape always closes the panel, and CPTurn(false) also closes chat.
            CPTurn(false);
        }
    }
    #region Click
    public void OnPointerDown(PointerEventData eventData)
    {
    }
    public void OnPointerUp(PointerEventData eventData)
    {
        // Releases that land on nothing, or on an object without a CraftSlot, leave the selection
        // unchanged.
        if (eventData.pointerCurrentRaycast.gameObject == null) return;
        if (eventData.pointerCurrentRaycast.gameObject.GetComponent<CraftSlot>() == null) return;

        // Clicking the recipe already shown keeps the batch size and counts the held amounts
        // again; picking another recipe resets the batch to 1.
        if (oldCraft)
        {
            if (oldCraft != eventData.pointerCurrentRaycast.gameObject.GetComponent<CraftSlot>().itemInSlot)
                craftAmt = 1;
        }
        SelectCraft = eventData.pointerCurrentRaycast.gameObject.GetComponent<CraftSlot>().itemInSlot;
        // Every row is hidden first, so no rows are left over from a previous recipe that had more
        // resources.
        for (int i = 0; i < itemsPanelForCraft.transform.childCount; i++)
        {
            itemsPanelForCraft.transform.GetChild(i).gameObject.SetActive(false);
        }
        for (int i = 0; i < SelectCraft.craftResources.Count; i++)
        {
            // Row i shows craftResources[i], so the panel needs at least as many children as the
            // recipe has resources.
            GameObject row = itemsPanelForCraft.transform.GetChild(i).gameObject;
            row.SetActive(true);
            // Child 0 holds the name, child 1 the icon, and the first child of child 2 the
            // required amount.
            row.transform.GetChild(0).GetComponent<Text>().text = LangsList.GetWord(SelectCraft.craftResources[i].craftObject.name_key);
            row.transform.GetChild(1).GetComponent<Image>().sprite = SelectCraft.craftResources[i].craftObject.icon;
            row.transform.GetChild(2).GetChild(0).GetComponent<Text>().text = SelectCraft.craftResources[i].amount.ToString();
        }
        ItemIcon.sprite = SelectCraft.craftedItem.icon;
        ItemName.text = LangsList.GetWord(SelectCraft.craftedItem.name_key);
        ItemDescription.text = LangsList.GetWord(SelectCraft.craftedItem.descr_key);

        RequiredLvl.text = LangsList.GetWord("_requiredLVL") + SelectCraft.requiredLvl.ToString();

        // The shown total is batches times yield, for example 2 batches of a recipe yielding 3
        // shows 6.
        CraftAmount.text = LangsList.GetWord("_amountCraft") + (craftAmt * SelectCraft.craftAmount).ToString();

        oldCraft = SelectCraft;

        CraftButtonsColor();
    }
    #endregion
    public void CraftButton()
    {
        if (!SelectCraft) return;
        // can comes from the last CraftButtonsColor call, so the check uses the counts from that
        // refresh.
        if (can < SelectCraft.craftResources.Count) return;
        if (inv.lvl < SelectCraft.requiredLvl) return;
        int taken = 0;
        for (int i = 0; i < itemsPanelForCraft.transform.childCount; i++)
        {
            // Active rows are those filled by OnPointerUp, so index i lines up with
            // craftResources[i].
            if (itemsPanelForCraft.transform.GetChild(i).gameObject.activeSelf)
            {
                if (SelectCraft.craftResources[i].amountinplayer - SelectCraft.craftResources[i].amount * craftAmt < 0)
                    break;
                inv.RemoveItems(SelectCraft.craftResources[i].craftObject, SelectCraft.craftResources[i].amount * craftAmt);
                taken++;
            }
        }
        // The item is added only when every resource row was removed.
        if (taken >= SelectCraft.craftResources.Count)
        {
            inv.AddItem(SelectCraft.craftedItem, SelectCraft.craftAmount * craftAmt);
        }



        // Recounts the held amounts after the removals and updates the button colours.
        CraftButtonsColor();
    }

    public void CraftPanelManager(GameObject go)
    {

        if (oldPanel)
        {
            oldPanel.SetActive(false);
        }

        SelectPanel = go;
        SelectPanel.SetActive(true);


        // The colour is chosen by the panel's name, and any name not listed gets otherC.
        itemsPanel.color = SelectPanel.name == "ToolsPanel" ? toolsC : SelectPanel.name == "ClothesPanel" ? clothesC : SelectPanel.name == "MedicalPanel" ? medicalC : SelectPanel.name == "FoodPanel" ? foodC : otherC;

        oldPanel = SelectPanel;
    }
    public void CPTurn(bool open)
    {
        inv.chatManager.ChatTurn(false);
        // Open puts the graphy layer at 0; closed moves it to 30000.
        inv.graphy.sortingOrder = open ? 0 : 30000;//Вывод слоя графика

        opened = open; //Открыт/закрыт крафтинг
        CraftPanel.SetActive(open); //Показать/скрыть самму панель крафтинга

        CraftButtonsColor();
    }
    public void CPTurn()
    {
        inv.chatManager.ChatTurn(false);

        // The toggle does nothing while either of the inventory's other opened flags is set.
        if (inv.s.opened || inv.isOpened)
        {
            return;
        }
        opened = !opened; //Открыт/закрыт крафтинг

        inv.graphy.sortingOrder = opened ? 0 : 30000;//Вывод слоя графика

        CraftPanel.SetActive(opened); //Показать/скрыть самму панель крафтинга

        CraftButtonsColor();
    }
    public void MinusOneButton()//При нажатии - MinusOne
    {
        // The multiplier never drops below 1.
        if (craftAmt < 2) return;
        craftAmt--;
        CraftAmount.text = LangsList.GetWord("_amountCraft") + (craftAmt * SelectCraft.craftAmount).ToString();
        CraftButtonsColor();
    }
    public void PlusOneButton()//При нажатии - PlusOne
    {
        // The next batch must stay within max, e.g. max 10 and craftAmount 3 allows craftAmt up to 3.
        if (SelectCraft.craftAmount * (craftAmt + 1) > SelectCraft.craftedItem.max) return;
        craftAmt++;
        CraftAmount.text = LangsList.GetWord("_amountCraft") + (craftAmt * SelectCraft.craftAmount).ToString();
        CraftButtonsColor();
    }
    void CraftButtonsColor()
    {
        // The count is reset here because the loop below only increments it.
        can = 0;
        craft.gameObject.SetActive(SelectCraft);
        plus.gameObject.SetActive(SelectCraft);
        minus.gameObject.SetActive(SelectCraft);

        if (!SelectCraft) return;

        for (int i = 0; i < SelectCraft.craftResources.Count; i++)
        {
            // Held amounts are counted here, across all stacks, for every click, craft and opening of
            // the panel, so they follow the inventory without reselecting.
            SelectCraft.craftResources[i].amountinplayer = inv.FindItemInPocket(SelectCraft.craftResources[i].craftObject);
            if (SelectCraft.craftResources[i].amountinplayer >= SelectCraft.craftResources[i].amount * craftAmt)
            {
                can++;
            }
        }
        // Green needs every resource and a player level of at least requiredLvl.
        craft.color = can >= SelectCraft.craftResources.Count && SelectCraft.requiredLvl <= inv.lvl ? Color.green : Color.red;
        // Green means another batch still fits under max. For example, with yield 3, craftAmt 3
        // and max 10, 9 ≤ 7 fails and the button turns red, which agrees with PlusOneButton
        // refusing 12.
        plus.color = SelectCraft.craftAmount * craftAmt <= SelectCraft.craftedItem.max - SelectCraft.craftAmount ? Color.green : Color.red;
        minus.color = craftAmt > 1 ? Color.green : Color.red;

    }
}
