using UnityEngine;

public class OnlineBox : MonoBehaviour, IUsable
{
    Outline outline;

    public bool CombineWithOther
    {
        get;
        set;
    }

    public void Start()
    {
        outline = GetComponent<Outline>();
        outline.enabled = false;
    }

    public void Show(bool value)
    {
    }

    private void Update()
    {
        FindPlayer();
    }

    public void FindPlayer()
    {
    }

    public void Use()
    {
    }
}
