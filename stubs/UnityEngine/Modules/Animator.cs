// Stands in for the Unity engine's Animator: parameters, layer weights and IK goals are stored; nothing animates and no animation event is raised.
using System.Collections.Generic;

namespace UnityEngine
{
    public enum HumanBodyBones
    {
        RightHand = 18
    }

    public class Animator : Behaviour
    {
        Dictionary<string, bool> bools = new Dictionary<string, bool>();
        Dictionary<string, float> floats = new Dictionary<string, float>();
        Dictionary<string, int> ints = new Dictionary<string, int>();
        List<float> layerWeights = new List<float> { 1f };
        float lookAtWeight;
        Vector3 lookAtPosition;

        public float speed { get; set; } = 1f;

        public int layerCount
        {
            get { return layerWeights.Count; }
        }

        public void SetBool(string name, bool value)
        {
            bools[name] = value;
        }

        public bool GetBool(string name)
        {
            bool value;
            return bools.TryGetValue(name, out value) && value;
        }

        // A trigger stays set: no state machine runs to consume it.
        public void SetTrigger(string name)
        {
            bools[name] = true;
        }

        public void SetFloat(string name, float value)
        {
            floats[name] = value;
        }

        public float GetFloat(string name)
        {
            float value;
            return floats.TryGetValue(name, out value) ? value : 0f;
        }

        public void SetInteger(string name, int value)
        {
            ints[name] = value;
        }

        public int GetInteger(string name)
        {
            int value;
            return ints.TryGetValue(name, out value) ? value : 0;
        }

        /// <summary>
        /// An index past the last layer adds layers of weight 0 up to that index, so layerCount
        /// grows; Unity takes its layers from the controller and does not add any.
        /// </summary>
        public void SetLayerWeight(int layerIndex, float weight)
        {
            while (layerWeights.Count <= layerIndex) layerWeights.Add(0f);
            layerWeights[layerIndex] = weight;
        }

        public float GetLayerWeight(int layerIndex)
        {
            return layerIndex < layerWeights.Count ? layerWeights[layerIndex] : 0f;
        }

        /// <summary>
        /// Only the first weight is kept; the body, head, eyes and clamp weights are ignored,
        /// whereas Unity's look-at IK uses each of them.
        /// </summary>
        public void SetLookAtWeight(float weight, float bodyWeight, float headWeight, float eyesWeight, float clampWeight)
        {
            lookAtWeight = weight;
        }

        public void SetLookAtPosition(Vector3 lookAtPosition)
        {
            this.lookAtPosition = lookAtPosition;
        }

        // No avatar is here: the bone is the descendant named after it (e.g. "RightHand", "mixamorig:RightHand"), else null.
        public Transform GetBoneTransform(HumanBodyBones humanBoneId)
        {
            return FindBone(transform, humanBoneId.ToString());
        }

        static Transform FindBone(Transform parent, string bone)
        {
            for (int i = 0; i < parent.childCount; i++)
            {
                Transform child = parent.GetChild(i);
                if (child.name.EndsWith(bone)) return child;
                Transform found = FindBone(child, bone);
                if (found != null) return found;
            }
            return null;
        }
    }
}
