/*
 * Look-at IK for the player's Animator. Update eases the look weight toward 1 while the player
 * holds a weapon object and toward 0 otherwise. OnAnimatorIK applies that weight toward targetPos.
 */
using UnityEngine;

public class IKAIM : MonoBehaviour
{
    float handWeight;
    public float handSpeed;
    public float lookIKWeight;

    public float eyesWeight;
    public float headWeight;
    public float bodyWeight;
    public float clampWeight;

    public Transform targetPos;

    Player player;
    Animator anim;

    // Start is called before the first frame update
    void Start()
    {
        player = GetComponent<Player>();
        anim = GetComponent<Animator>();
    }

    private void Update()
    {
        float target = player.weapon.weaponObj == null ? 0 : 1;

        // Using deltaTime times handSpeed as the lerp factor gives a frame-rate-scaled easing
        // rather than an instant switch.
        lookIKWeight = Mathf.Lerp(lookIKWeight, target, Time.deltaTime * handSpeed);
    }

    private void OnAnimatorIK(int layerIndex)
    {
        anim.SetLookAtWeight(lookIKWeight, bodyWeight, headWeight, eyesWeight, clampWeight);
        anim.SetLookAtPosition(targetPos.position);
    }
}
