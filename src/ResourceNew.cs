/*
 * Holds a resource's drop item, amount, icon, hit points and experience value.
 */
using UnityEngine;

public class ResourceNew : MonoBehaviour
{
    public DropIconType iconType;
    public ItemScriptableObject item;
    public int amount;
    public ResourceIs resourceIs;
    public SpriteRenderer icon;
    public int hp;
    public int xp;
}
