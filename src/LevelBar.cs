/*
 * Shows the player's level, rewriting the text only when the level changes. The bar fills with
 * score over scoreNextLevel, so 150 of 600 fills a quarter.
 */
using UnityEngine;
using UnityEngine.UI;

public class LevelBar : MonoBehaviour
{
    public Text text;
    public Image slider;

    private int level;
    private void Update()
    {
        if (Core.pis == null) return;
        if(level != Core.pis.level && text != null)
		{
            level = Core.pis.level.Value;
            text.text = level.ToString();
        }
        slider.fillAmount = ((float)Core.pis.score.Value / (float)Core.pis.scoreNextLevel);
    }
}
