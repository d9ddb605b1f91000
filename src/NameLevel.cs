/*
 * Shows a level-title banner when the level loads. For a generated level it replaces known English
 * floor names with fixed labels. For the tutorial it shows a fixed label, and otherwise it hides
 * itself. After the banner appears, a coroutine closes it through an animation.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using TORVORO.Localization;

public class NameLevel : MonoBehaviour {
    public Text nameLevel;
    // Use this for initialization
    public void Start () {
        if (Core.proceduralGenerate != null)
        {
            // The replacement is written back into the generator's nameLevel, so later readers see
            // the replaced text.
            if (Core.proceduralGenerate.nameLevel == "Floor 1")
            {
                Core.proceduralGenerate.nameLevel = "第一层";
            }
            if (Core.proceduralGenerate.nameLevel == "Floor 2")
            {
                Core.proceduralGenerate.nameLevel = "第二层";
            }
            if (Core.proceduralGenerate.nameLevel == "Floor 3")
            {
                Core.proceduralGenerate.nameLevel = "第三层";
            }
            if (Core.proceduralGenerate.nameLevel == "Floor 3 Boss")
            {
                Core.proceduralGenerate.nameLevel = "第三层 领主";
            }
            nameLevel.text = Core.proceduralGenerate.nameLevel;
            Debug.Log("CCxxx" + nameLevel.text);

            StartCoroutine(CloseNameLevel());
        }
        else
        {
            if (Core.tutorial != null)
            {
                nameLevel.text = "教程";
        
                StartCoroutine(CloseNameLevel());
            }
            else
                gameObject.SetActive(false);
        }
    }
    IEnumerator CloseNameLevel()
    {
        // The banner stays visible for one second, then the Close trigger fires on the Animator,
        // which the object must have. After two more seconds the object is deactivated, three
        // seconds in all.
        yield return new WaitForSeconds(1.0f);
        GetComponent<Animator>().SetTrigger("Close");
        yield return new WaitForSeconds(2.0f);
        this.gameObject.SetActive(false);
    }
}
