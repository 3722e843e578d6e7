/*
 * Opens and closes chests from the player's side. Releasing E casts a ray from the screen centre
 * up to reachDistance and toggles the panel of a Chest it hits, and leaving a chest's trigger
 * closes it. Opening reloads the slots from file and closing saves them.
 */
using UnityEngine;

public class ChestOpen : MonoBehaviour {
    #region Переменные
    public Camera mainCamera;
    public int reachDistance;

    RaycastHit hit;
    Ray ray;

    Collider chest;

    float distToChest;
    #endregion

    private void Update()
    {
        if (Input.GetKeyUp(KeyCode.E))
        {
            // The screen centre serves as the aim point, so the chest must be in the middle of the
            // view.
            ray = mainCamera.ScreenPointToRay(new Vector2(Screen.width / 2, Screen.height / 2));
            if (Physics.Raycast(ray, out hit, reachDistance))
            {
                if (hit.collider.GetComponent<Chest>())
                {
                    OpenChest(hit.collider.GetComponent<Chest>());
                }
            }
        }
    }

    public void OnTriggerExit(Collider other)
    {
        // Only an open chest is closed and saved; a shut one's panel doesn't hold its contents.
        if (other.GetComponent<Chest>() && other.GetComponent<Chest>().panel.activeSelf)
        {
            OpenChest(other.GetComponent<Chest>(), false);
        }
    }
    #region Открыть сундук
    void OpenChest(Chest chest)
    {
        // Toggle: an open panel is refilled from the saved file, and a closed one is written back
        // to it.
        chest.panel.SetActive(!chest.panel.activeSelf);
        if (chest.panel.activeSelf)
        {
            chest.EmptyChest();
            chest.LoadChest();
            chest.FullChest();
        }
        else 
        {
            chest.SaveChest();
        }
    }
    /// <summary>
    /// Sets the panel state directly instead of toggling; OnTriggerExit passes false, which saves
    /// the chest.
    /// </summary>
    void OpenChest(Chest chest, bool bl)
    {
        chest.panel.SetActive(bl);
        if (chest.panel.activeSelf)
        {
            chest.EmptyChest();
            chest.LoadChest();
            chest.FullChest();
        }
        else
        {
            chest.SaveChest();
        }
    }
    #endregion
}
