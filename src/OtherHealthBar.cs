/*
 * Screen-space health bars that follow world objects. Update repositions every bar in hPBars each
 * frame. SetPosition projects a point above the target into screen coordinates and shows the bar
 * only near the visible area. Targets with individualHP share the single bossBar, which is neither
 * tracked nor repositioned here.
 */
using System.Collections.Generic;
using UnityEngine;

public class OtherHealthBar : MonoBehaviour
{
    public GameObject barPref;
    public GameObject needObjectPref;
    public HealthBar bossBar;

    public List<HealthBar> hPBars = new List<HealthBar>();

    void Update()
    {
        foreach (var bar in hPBars)
        {
            SetPosition(bar);
        }
    }

    public void SetPosition(HealthBar hpBar)
    {
        // The anchor is height+1 world units above the target.
        var newPosition = Camera.main.WorldToScreenPoint((hpBar.hp._transform.position) + (Vector3.up * (hpBar.height + 1)));
        bool active;

        // A 100 px margin outside the screen keeps a bar active while it is partly visible; z
        // below 0 means the point is behind the camera.
        if (newPosition.x > Screen.width + 100)
        {
            active = false;
        }
        else if (newPosition.x < -100)
        {
            active = false;
        }
        else if (newPosition.y > Screen.height + 100)
        {
            active = false;
        }
        else if (newPosition.y < -100)
        {
            active = false;
        }
        else if (newPosition.z < 0)
        {
            active = false;
        }
        else
        {
            active = true;
        }

        if (hpBar.gameObject.activeSelf != active)
        {
            hpBar.gameObject.SetActive(active);
        }

        hpBar.transform.position = newPosition;
    }

    public HealthBar AddBar(string _nameHP, IHealth _hp, float height, Color color)
    {
        if (_hp.individualHP)
        {
            bossBar.SetHealthBar(_nameHP, _hp, height, color);
            // The boss bar is reused for each such target, so a second one overwrites the first.
            return bossBar;
        }

        var go = Instantiate(barPref, transform);
        var bar = go.GetComponent<HealthBar>();
        hPBars.Add(bar);
        bar.SetHealthBar(_nameHP, _hp, height, color);
        // Positioning right away prevents a one-frame flash at the prefab's position.
        SetPosition(bar);

        return bar;
    }

    /// <summary>
    /// For bars in hPBars, Update recomputes visibility every frame, so this state lasts only until
    /// the next SetPosition.
    /// </summary>
    public void ShowBar(HealthBar bar)
    {
        if (!bar.gameObject.activeSelf)
        {
            bar.gameObject.SetActive(true);
        }
    }

    public void CloseBar(HealthBar bar)
    {
        if (bar.gameObject.activeSelf)
        {
            bar.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Untracks the bar before destroying it, so Update never touches a destroyed bar.
    /// </summary>
    public void RemoveBar(HealthBar bar)
    {
        if (bar == null)
            return;
        if (hPBars.Contains(bar))
        {
            hPBars.Remove(bar);
        }
        Destroy(bar.gameObject);
    }

    public GameObject AddNeedHealth()
    {
        return Instantiate(needObjectPref, transform);
    }
}
