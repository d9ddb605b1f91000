/*
 * Synchronizes a Rigidbody over Photon. The owner, or any object in offline mode, simulates
 * normally and streams its position, rotation, velocities and speed. Remote copies store the last
 * received state and, every physics step, steer toward it in one of three modes, then blend
 * rotation, angular velocity and velocity toward the received values.
 */
using UnityEngine;
using Photon;

public class RigidbodyNetwork : Photon.MonoBehaviour
{
    public enum MovePhysics { MovePosition, Lerp, Velocity }

    [Header("RigidbodyNetwork")]
    public MovePhysics movePhysics;
    protected Rigidbody _r;

    /// <summary>
    /// 0 means locally simulated; 1 means a remote copy driven by received state.
    /// </summary>
    public int typeNetwork = 0;
    public float speed = 1f;

    Quaternion correctPlayerRot = Quaternion.identity;
    Vector3 correctPlayerPos = new Vector3(0,0,0);
    Vector3 coorectVelocity = Vector3.zero;
    Vector3 coorectAngularVelocity = Vector3.zero;
    protected Vector3 deltaPos;
    
    public virtual void Awake()
    {
        _r = GetComponent<Rigidbody>();
    }

    public virtual void Start()
    {
        if (PhotonNetwork.offlineMode || photonView.isMine) { typeNetwork = 0; }
        else typeNetwork = 1;


    }

    public virtual void FixedUpdate()
    {
        // Rechecked every physics step, so a change of ownership or of offline mode takes effect
        // immediately.
        if (PhotonNetwork.offlineMode || photonView.isMine) { typeNetwork = 0; }
        else typeNetwork = 1;

        UpdateNetworkObject();
    }

    public virtual void UpdateNetworkObject()
    {
        if (typeNetwork == 0) { return; }

        // Kinematic bodies are left alone by the smoothing.
        if (_r.isKinematic) { return; }

        deltaPos = correctPlayerPos - transform.position;
        Vector3 pos;
        if (movePhysics == MovePhysics.MovePosition)
        {
            // The snap distance is send rate times speed; with 10 sends per second and speed 1, a
            // copy more than 10 units off jumps to the received position.
            if (deltaPos.magnitude > PhotonNetwork.sendRateOnSerialize * speed)
                pos = correctPlayerPos;
            else
                pos = _r.position;

            // Below the threshold, the body moves speed × fixedDeltaTime toward the target each
            // step; with speed 2 and a 0.02 s step that is 0.04 units.
            _r.MovePosition(pos + deltaPos.normalized * speed * Time.fixedDeltaTime);
        }
        else if (movePhysics == MovePhysics.Lerp)
        {
            // Lerp closes a fraction deltaTime × send rate of the gap each step; 0.02 × 10 covers
            // 20% of the remaining distance.
            if (deltaPos.magnitude > PhotonNetwork.sendRateOnSerialize * speed)
                pos = correctPlayerPos;
            else
                pos = Vector3.Lerp(_r.position, correctPlayerPos, Time.deltaTime * PhotonNetwork.sendRateOnSerialize);

            _r.position = pos;
        }
        else if (movePhysics == MovePhysics.Velocity)
        {
            if (deltaPos.magnitude > PhotonNetwork.sendRateOnSerialize * speed)
                pos = correctPlayerPos;
            else
                pos = _r.position;

            // The first term is zero unless the body snapped; the second pushes at speed along the
            // direction to the received position.
            _r.velocity = (pos - _r.position) / Time.fixedDeltaTime + deltaPos.normalized * speed;
        }

        // Blending by fixedDeltaTime × send rate eases these values toward the owner's, rather
        // than setting them outright.
        _r.rotation = Quaternion.Lerp(_r.rotation, correctPlayerRot, Time.fixedDeltaTime * PhotonNetwork.sendRateOnSerialize);
        _r.angularVelocity = Vector3.Lerp(_r.angularVelocity, coorectAngularVelocity, Time.fixedDeltaTime * PhotonNetwork.sendRateOnSerialize);
        _r.velocity = Vector3.Lerp(_r.velocity, coorectVelocity, Time.fixedDeltaTime * PhotonNetwork.sendRateOnSerialize);
    }

    public void OnPhotonSerializeView(PhotonStream stream, PhotonMessageInfo info)
    {
        if (PhotonNetwork.connected)
        {
            if (stream.isWriting)
            {

                // The values are read back in this same order (position, rotation, velocity,
                // angular velocity, speed), so any change must be made on both sides; remote
                // copies also take on the owner's speed.
                stream.SendNext(_r.position);
                stream.SendNext(_r.rotation);
                stream.SendNext(_r.velocity);
                stream.SendNext(_r.angularVelocity);
                stream.SendNext(speed);
            }
            else
            {

                this.correctPlayerPos = (Vector3)stream.ReceiveNext();
                this.correctPlayerRot = (Quaternion)stream.ReceiveNext();
                coorectVelocity = (Vector3)stream.ReceiveNext();
                coorectAngularVelocity = (Vector3)stream.ReceiveNext();
                speed = (float)stream.ReceiveNext();

            }
        }
    }
}
