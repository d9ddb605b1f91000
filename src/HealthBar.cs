/*
 * World-space health bar for any IHealth. SetHealthBar localizes the name, stores the health
 * source and color, and marks the bar initialized. After that, Update refreshes the text and fill
 * each frame and shows accumulated damage for two seconds.
 */
using UnityEngine;
using UnityEngine.UI;

public class HealthBar : MonoBehaviour
{
    public Text textHealth;
    public Text Name;
    public Image slider;

    public Text damageText;
    public Image info;

    public IHealth hp;

    int damage;
    public bool init = false;
    public float height;
    public float timer = 2f;
    public void SetHealthBar(string _nameHP, IHealth _hp, float height, Color color)
	{
        // Known English enemy names, including some alternate capitalizations, are replaced with
        // localized display names. Any other name is shown unchanged.
        if(_nameHP == "Raider")
		{
            _nameHP = "掠夺";
		}
        if (_nameHP == "Zombie")
        {
            _nameHP = "僵尸";
        }
        if (_nameHP == "Boomer")
        {
            _nameHP = "粉碎者";
        }
        if (_nameHP == "Splitter")
        {
            _nameHP = "呕吐僵尸";
        }
        if (_nameHP == "Spitter Boomer"|| _nameHP == "Spitter boomer")
        {
            _nameHP = "强力粉碎者";
        }
        if (_nameHP == "Tank")
        {
            _nameHP = "冲锋者";
        }
        if (_nameHP == "Zombie Boss" || _nameHP == "Zombie boss")
        {
            _nameHP = "僵尸王";
        }
        if (_nameHP == "Raider tank" || _nameHP == "Raider Tank")
        {
            _nameHP = "重装掠夺者";
        }
        if (_nameHP == "Raider Boss" || _nameHP == "Raider boss")
        {
            _nameHP = "掠夺者首领";
        }
        if (_nameHP == "Mutant")
        {
            _nameHP = "突变体";
        }
        if (_nameHP == "Mutant Tank" || _nameHP == "Mutant tank")
        {
            _nameHP = "重型突变体";
        }
        if (_nameHP == "Mutant Jumper" || _nameHP == "Mutant jumper")
        {
            _nameHP = "迅捷突变体";
        }
        if (_nameHP == "MutantSubmariner" )
        {
            _nameHP = "潜行突变体";
        }
        if (_nameHP == "Mutant Jumper High" )
        {
            _nameHP = "高级迅捷突变体";
        }
        if (_nameHP == "Boss Mutant" || _nameHP == "Boss mutant")
        {
            _nameHP = "突变体领主";
        }
        Debug.Log("xxxc2222"+ _nameHP);
        init = true;
        Name.text = _nameHP;
        hp = _hp;
        this.height = height;

        slider.color = color;
        info.color = color;
    }

    private void Update()
    {
        // Until SetHealthBar runs, hp is unassigned, so nothing is refreshed.
        if (!init) return;
        GetHealth();

        // ShowDamage sums hits, so hits of 5 and 8 show "-13". The countdown is not restarted by
        // new hits, so the label hides two seconds after the first hit of a batch.
        if (damage > 0)
        {
            damageText.gameObject.SetActive(true);
            timer -= Time.deltaTime;
            if (timer <= 0)
            {
                damage = 0;
                timer = 2f;
                damageText.gameObject.SetActive(false);
            }
            // This still runs after a reset, leaving the hidden label reading "-0".
            damageText.text = "-" + damage;
        }
    }

    /// <summary>
    /// Writes through to the shared IHealth before refreshing the display.
    /// </summary>
    public void SetHealth(float health)
    {
        hp.health = health;
        GetHealth();
    }

    public void GetHealth()
    {
        // Skips refreshing when either global manager is absent.
        if (Core.gameManager == null || Core.player == null) return;
        textHealth.text = ((int)hp.health).ToString();
        // Fill is health over max, e.g. 30 / 120 = 0.25.
        slider.fillAmount = (hp.health / hp.maxHealth);
    }

    public void ShowDamage(int damage)
    {
        this.damage += damage;
    }
}
