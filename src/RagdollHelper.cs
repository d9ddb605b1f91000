/*
 * Switches a character between animator-driven motion and a physics ragdoll made of its child
 * rigidbodies. FindRagdolls and SettingRigidbody are context-menu setup steps. The first collects
 * every child Rigidbody except the root's own and points a HitBox on each at the root. The second
 * enables joint collision, sets each mass to 0.5 and leaves the ragdoll off.
 */
using System.Collections.Generic;
using UnityEngine;

public class RagdollHelper : MonoBehaviour
{
    private Animator anim;
    public List<Rigidbody> rigidbodies = new List<Rigidbody>();
    void Start ()
    {
        anim = GetComponent<Animator>();
    }

    [ContextMenu("Find Ragdoll")]
    public void FindRagdolls()
    {
        foreach(Rigidbody r in transform.GetComponentsInChildren<Rigidbody>())
        {
            if(!rigidbodies.Contains(r) && r.gameObject != gameObject)
            {
                rigidbodies.Add(r);
            }
        }
        foreach (Rigidbody r in rigidbodies)
        {
            if (r.GetComponent<HitBox>())
            {
                r.GetComponent<HitBox>().SetHitBox(gameObject);
            }
            else
            {
                r.gameObject.AddComponent<HitBox>().SetHitBox(gameObject);
            }
        }
    }
    [ContextMenu("Setting Rigidbody")]
    public void SettingRigidbody()
    {
        foreach(Rigidbody r in rigidbodies)
        {
            if (r.GetComponent<CharacterJoint>())
            {
                r.GetComponent<CharacterJoint>().enableCollision = true;
            }
            r.mass = 0.5f;
        }
        OnDisableRagdoll();
    }
    [ContextMenu("Smash")]
    public void Smash()
    {
        foreach (Rigidbody r in rigidbodies)
        {
            if (r.GetComponent<HitBox>() && r.GetComponent<HitBox>().smash)
            {
                r.GetComponent<HitBox>().Smash();
            }
        }
    }
    [ContextMenu("On Enable Ragdoll")]
    public void OnEnableRagdoll()
    {
        SetActive(true);
    }
    [ContextMenu("On Disable Ragdoll")]
    public void OnDisableRagdoll()
    {
        SetActive(false);
    }
    /// <summary>
    /// The animator is touched only once Start has cached it. Ragdoll on means animator off, bodies
    /// simulated and placed on layer 18; off restores kinematic bodies on layer 9.
    /// </summary>
    public void SetActive(bool value)
    {
        if (anim != null)
        {
            anim.enabled = !value;
        }
        foreach (Rigidbody r in rigidbodies)
        {
            r.isKinematic = !value;
            if (value)
            {
                r.gameObject.layer = 18;
            }
            else
            {
                r.gameObject.layer = 9;
            }
        }
    }
    /// <summary>
    /// Pushes only the first collected body, so the list must not be empty.
    /// </summary>
    public void AddForce(Vector3 direction)
    {
        rigidbodies[0].AddForce(direction);
    }
}
