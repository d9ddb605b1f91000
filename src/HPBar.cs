/*
 * Per-frame HUD for the local player read from Core.pis. It shows health as text and bar fill,
 * swaps colors at the 20-health threshold, and toggles the ability, low-food and low-water
 * indicators.
 */
using UnityEngine;
using UnityEngine.UI;

public class HPBar : MonoBehaviour
{
    public Text text;
    public Image slider;
    public Image up_text;
    int health;
    //UI
    public GameObject abilityShow;
    public GameObject foodShow;
    public GameObject waterShow;
    //颜色隔线
    bool showRed = false;
    public Color red = Color.red;
    public Color green = Color.green;
    private void Update()
    {
        if (Core.pis == null) return;
        // Health is truncated first, so 57.9 displays as 57.
        health = (int)Core.pis.health;
        text.text = health.ToString();
        slider.fillAmount = (health / Core.pis.maxHealth.Value);

        // showRed remembers the current color, so colors are only reassigned on crossing the
        // threshold: 20 or below turns red, 21 or above turns green.
        if (health <= 20 && showRed == false)
        {
            slider.color = red;
            up_text.color = red;
            showRed = true;
        }

        if (health > 20 && showRed == true)
        {
            slider.color = green;
            up_text.color = green;
            showRed = false;
        }

        //Ability
        if (Core.pis.ability > 0)
        {
            // The ability indicator shows while ability is above zero; SetActive is only called
            // when visibility actually changes.
            if (!abilityShow.activeSelf)
            {
                abilityShow.SetActive(true);
            }
        }
        else
        {
            if (abilityShow.activeSelf)
            {
                abilityShow.SetActive(false);
            }
        }

        //Food
        if (Core.pis.food <= 20)
        {
            // Food and water warnings each appear at 20 or below and hide above it.
            if (!foodShow.activeSelf)
            {
                foodShow.SetActive(true);
            }
        }
        else
        {
            if (foodShow.activeSelf)
            {
                foodShow.SetActive(false);
            }
        }

        //Water
        if (Core.pis.water <= 20)
        {
            if (!waterShow.activeSelf)
            {
                waterShow.SetActive(true);
            }
        }
        else
        {
            if (waterShow.activeSelf)
            {
                waterShow.SetActive(false);
            }
        }

    }
}
