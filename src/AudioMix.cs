/*
 * Holds a set of clips and returns one chosen at random, or null when the set is empty.
 */
using UnityEngine;
[System.Serializable]
public class AudioMix
{
    public AudioClip[] shotAudio = new AudioClip[1];
    public AudioMix()
    {
        this.shotAudio = new AudioClip[0];
    }
    public AudioMix(AudioClip[] shotAudio)
    {
        this.shotAudio = shotAudio;
    }
    public int Length
    {
        get
        {
            return shotAudio.Length;
        }
    }
    public AudioClip GetClip()
    {
        if (shotAudio.Length == 0) return null;
        return shotAudio[Random.Range(0, shotAudio.Length)];
    }
    /// <summary>
    /// The copy is a new wrapper around the same array, not a copy of the clips.
    /// </summary>
    public AudioMix Clone()
    {
        return new AudioMix(shotAudio);
    }
}
