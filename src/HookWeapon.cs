/*
 * Hook projectile. StartHook enables its collider and runs Move. Move first flies the hook,
 * unparented and linked to the hand by a line, toward the target point, then reels it back,
 * re-parents it to the hand and resets it. A Player touched during the trip is pulled through
 * Player.StartHook, damaged with the owner as attacker, and released through StopHooking when the
 * hook is back. MayAttack lets callers check whether a distance is within range.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class HookWeapon : MonoBehaviour
{
    public Transform hand;
    Vector3 startPos;
    Vector3 endPos;

    public Count distanceAttack;
    public Count damage = new Count(5, 10);
    public float speedMove = 5f;
    public bool onAttack = false;
    LineRenderer lineRenderer;

    IDamage owner;

    public AudioMix hookThrow;
    public AudioMix hook;

    bool hooked = false;

    Player player;

    // Start is called before the first frame update
    public void Start()
    {
        hooked = false;
        lineRenderer = GetComponent<LineRenderer>();
        lineRenderer.enabled = false;
        // Rest position relative to the hand parent, restored when the hook returns.
        startPos = transform.localPosition;
    }

    public void StartHook(Vector3 point, IDamage owner)
    {
        onAttack = true;
        GetComponent<Collider>().enabled = true;
        endPos = point;
        this.owner = owner;
        StartCoroutine(Move());

        Core.sound.PlayOneShot(hookThrow);
    }

    IEnumerator MoveHook()
    {
        transform.SetParent(null);
        lineRenderer.enabled = true;

        while ((transform.position - endPos).magnitude > 0.5f)
        {
            // LookRotation of position minus endPos turns the hook to face away from the target
            // point.
            Rotation(transform.position - endPos, 2f);
            // Each frame covers a fraction of the remaining distance: at speed 5 and 0.02 s frames
            // that is 10%. The motion slows near the end, and the loop stops within 0.5 units.
            transform.position = Vector3.Lerp(transform.position, endPos, Time.deltaTime * speedMove);
            lineRenderer.SetPositions(new Vector3[] { transform.position, hand.position });
            yield return null;
        }
    }

    IEnumerator Move()
    {
        // Waiting on the nested coroutine makes the reel-back start only after the outward flight
        // ends.
        yield return StartCoroutine(MoveHook());
        while ((transform.position - hand.position).magnitude > 0.5f)
        {
            transform.position = Vector3.Lerp(transform.position, hand.position, Time.deltaTime * speedMove);
            lineRenderer.SetPositions(new Vector3[] { transform.position, hand.position });
            yield return null;
        }
        transform.SetParent(hand);

        transform.localPosition = startPos;
        transform.rotation = Quaternion.identity;
        hooked = false;
        GetComponent<Collider>().enabled = false;
        lineRenderer.enabled = false;
        onAttack = false;
        // Releases the stored player once the hook is back in the hand.
        if (player != null)
        {
            player.StopHooking();
        }
    }

    public bool MayAttack(float magn)
    {
        // Both bounds are inclusive: with min 2 and max 10, distances of 2 and 10 both qualify.
        if (magn >= distanceAttack.min && magn <= distanceAttack.max)
        {
            return true;
        }
        return false;
    }

    public void Rotation(Vector3 vector, float speed = 2f)
    {
        Quaternion rotation = Quaternion.LookRotation(vector);
        transform.rotation = Quaternion.Slerp(transform.rotation, rotation, Time.deltaTime * speed);
    }



    /// <summary>
    /// The collider stays enabled for the outward flight and the reel-back, so a Player entering it
    /// on the way back is also hooked and damaged.
    /// </summary>
    public void OnTriggerEnter(Collider other)
    {
        if (other.GetComponent<Player>())
        {
            Core.sound.PlayOneShot(hook);
            player = other.GetComponent<Player>();
            player.StartHook(transform, speedMove);
            player.DamageMessage(damage.GetCount(), owner);
            hooked = true;
        }
    }
}
