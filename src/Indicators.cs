using UnityEngine;

/// <summary>
/// Health, food and water of the player; Stopped pauses the world while the player is not in play.
/// </summary>
public class Indicators : MonoBehaviour
{
    public bool Stopped;
    public float MaxHealth = 100;
    public float MaxFood = 100;
    public float MaxWater = 100;
    public float healthAmount = 100;
    public float foodAmount = 100;
    public float waterAmount = 100;

    public void ChangeHealthAmount(float value)
    {
        healthAmount = Mathf.Clamp(healthAmount + value, 0, MaxHealth);
    }

    public void ChangeFoodAmount(float value)
    {
        foodAmount = Mathf.Clamp(foodAmount + value, 0, MaxFood);
    }

    public void ChangeWaterAmount(float value)
    {
        waterAmount = Mathf.Clamp(waterAmount + value, 0, MaxWater);
    }
}
