/*
 * Each frame writes the player's food and water as whole numbers, turning each label red at 20 or
 * below and white above 20.
 */
using UnityEngine;
using UnityEngine.UI;

public class InformationBar : MonoBehaviour
{
    public Text water;
    public Text food;
    public Color red = Color.red;
    /// <summary>
    /// These flags make the colour assignments happen only when a value crosses the threshold, not
    /// every frame.
    /// </summary>
    private bool showFood;
    private bool showWater;

    void Update()
    {
        // The cast truncates, so 20.9 shows as 20 and already counts as low.
        int val = (int)Core.pis.food.Value;
        food.text = val.ToString();
        if (val <= 20 && !showFood)
        {
            food.color = red;
            showFood = true;
        }
        if (val > 20 && showFood)
        {
            food.color = Color.white;
            showFood = false;
        }

        int wval = (int)Core.pis.water.Value;
        water.text = wval.ToString();
        if (wval <= 20 && !showWater)
        {
            water.color = red;
            showWater = true;
        }
        if (wval > 20 && showWater)
        {
            water.color = Color.white;
            showWater = false;
        }
    }
}
