/*
 * Item asset type that adds nothing to its item base class.
 */
using UnityEngine;
public class FoodItem : ItemScriptableObject
{

}
