/*
 * Survival stats: health, food and water start at 100. While not dead, food and water drain each
 * frame at their factors. Once either is empty, health drains at that same factor. All three are
 * clamped to 0–100 at the end of each update.
 */
using UnityEngine;

public class Information : MonoBehaviour
{
    public bool die;

    public float food_factor = 0.1f;
    public float water_factor = 0.1f;

    [SerializeField]
    public float health { get; set; }
    [SerializeField]
    public float food { get; set; }
    [SerializeField]
    public float water { get; set; }

    private void Awake()
    {
        health = 100.0f;
        food = 100.0f;
        water = 100.0f;
    }

    public void Reset()
    {
        health = 100.0f;
        food = 100.0f;
        water = 100.0f;
    }
    
    void Update()
    {
        if (!die)
        {
            food -= food_factor * Time.deltaTime;
            water -= water_factor * Time.deltaTime;
            if (water <= 0)
            {
                // With water empty and water_factor 0.1, health falls 0.1 per second; with food
                // also empty it falls 0.2.
                health -= water_factor * Time.deltaTime;
            }
            if (food <= 0)
            {
                health -= food_factor * Time.deltaTime;
            }
            food = Mathf.Clamp(food, 0, 100);
            water = Mathf.Clamp(water, 0, 100);
            health = Mathf.Clamp(health, 0, 100);
        }

    }

    /// <summary>
    /// These add rather than assign and do not clamp. Food at 90 plus 30 reads 120 until the next
    /// Update clamps it, and that clamp only happens while die is false.
    /// </summary>
    public void setHealth(float value)
    {
        health = health + value;
    }

    public void setFood(float value)
    {
        food = food + value;
    }

    public void setWater(float value)
    {
        water = water + value;
    }
}
