/*
 * Mirrors the player's unspent ability points into a label, rewriting the text only when the count
 * changes.
 */
using UnityEngine;
using UnityEngine.UI;
public class AbilityBarCount : MonoBehaviour
{
    public Text nn;
    int count;
    private void Update()
    {
        if(count != Core.pis.ability)
        {
            count = Core.pis.ability;
            nn.text = count.ToString();
        }
    }

}
