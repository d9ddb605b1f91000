// Stands in for Photon PUN's PhotonView.
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.ExceptionServices;
using UnityEngine;

/// <summary>
/// Identifies a networked object (viewID) and its owner. ownerId 0 is a scene or room object, owned by
/// the room and controlled by the master client.
/// </summary>
public class PhotonView : UnityEngine.MonoBehaviour
{
    public int viewID;
    public int ownerId;
    public object[] instantiationData;

    public bool isSceneView
    {
        get
        {
            return ownerId == 0;
        }
    }

    public PhotonPlayer owner
    {
        get
        {
            return PhotonNetwork.FindPlayer(ownerId);
        }
    }

    public bool isMine
    {
        get
        {
            if (PhotonNetwork.offlineMode) { return true; }
            if (isSceneView) { return PhotonNetwork.isMasterClient; }
            return ownerId == PhotonNetwork.player.ID;
        }
    }

    /// <summary>
    /// Runs the [PunRPC] methods of that name on this GameObject when the targets include this client,
    /// and records the call when it is sent in an online room for the other clients.
    /// </summary>
    public void RPC(string methodName, PhotonTargets target, params object[] parameters)
    {
        bool here = target == PhotonTargets.All || target == PhotonTargets.AllBuffered
            || (target == PhotonTargets.MasterClient && PhotonNetwork.isMasterClient);
        bool others = !(target == PhotonTargets.MasterClient && PhotonNetwork.isMasterClient);
        Send(methodName, target, null, here, others, parameters);
    }

    public void RPC(string methodName, PhotonPlayer targetPlayer, params object[] parameters)
    {
        if (targetPlayer == null)
        {
            Debug.LogError("PhotonView.RPC " + methodName + ": no target player");
            return;
        }
        bool here = targetPlayer == PhotonNetwork.player;
        Send(methodName, PhotonTargets.Others, targetPlayer, here, !here, parameters);
    }

    void Send(string methodName, PhotonTargets target, PhotonPlayer targetPlayer, bool here, bool others, object[] parameters)
    {
        if (parameters == null) { parameters = new object[0]; }
        if (others && PhotonNetwork.inRoom && !PhotonNetwork.offlineMode)
        {
            PhotonNetwork.SentRpcs.Add(new PhotonNetwork.SentRpc(this, methodName, target, targetPlayer, parameters));
        }
        if (here)
        {
            ExecuteRpc(methodName, parameters, PhotonNetwork.player);
        }
    }

    /// <summary>
    /// An RPC arriving from sender: calls every [PunRPC] method of that name on this GameObject's components
    /// (tests use it for what another player sends).
    /// </summary>
    public void ExecuteRpc(string methodName, object[] parameters, PhotonPlayer sender)
    {
        bool found = false;
        foreach (UnityEngine.MonoBehaviour mb in GetComponents<UnityEngine.MonoBehaviour>())
        {
            for (Type type = mb.GetType(); type != null && type != typeof(UnityEngine.MonoBehaviour); type = type.BaseType)
            {
                foreach (MethodInfo method in type.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (method.Name != methodName || !method.IsDefined(typeof(PunRPC), true)) { continue; }
                    ParameterInfo[] pars = method.GetParameters();
                    object[] args = parameters;
                    if (pars.Length == parameters.Length + 1 && pars[pars.Length - 1].ParameterType == typeof(PhotonMessageInfo))
                    {
                        args = new object[pars.Length];
                        Array.Copy(parameters, args, parameters.Length);
                        args[parameters.Length] = new PhotonMessageInfo(sender, Time.time, this);
                    }
                    if (pars.Length != args.Length) { continue; }
                    found = true;
                    try
                    {
                        method.Invoke(mb, args);
                    }
                    catch (TargetInvocationException e)
                    {
                        ExceptionDispatchInfo.Capture(e.InnerException).Throw();
                    }
                }
            }
        }
        if (!found)
        {
            Debug.LogError("PhotonView with ID " + viewID + " has no [PunRPC] method " + methodName + " taking " + parameters.Length + " parameters");
        }
    }

    /// <summary>
    /// A packet arriving from the view's owner (tests use it for what another player's client wrote): read
    /// through the components' OnPhotonSerializeView when this client doesn't own the view.
    /// </summary>
    public void ReceivePacket(object[] data, PhotonPlayer sender)
    {
        if (isMine)
        {
            Debug.LogError("PhotonView with ID " + viewID + " is this client's own: it reads no packet");
            return;
        }
        Serialize(new PhotonStream(false, data), sender);
    }

    internal void Serialize(PhotonStream stream, PhotonPlayer sender)
    {
        object[] args = { stream, new PhotonMessageInfo(sender, Time.time, this) };
        foreach (UnityEngine.MonoBehaviour mb in GetComponents<UnityEngine.MonoBehaviour>())
        {
            MethodInfo method = mb.GetType().GetMethod("OnPhotonSerializeView", new[] { typeof(PhotonStream), typeof(PhotonMessageInfo) });
            if (method == null) { continue; }
            try
            {
                method.Invoke(mb, args);
            }
            catch (TargetInvocationException e)
            {
                ExceptionDispatchInfo.Capture(e.InnerException).Throw();
            }
        }
    }
}
