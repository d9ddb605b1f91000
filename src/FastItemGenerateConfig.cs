/*
 * Holds a list of FastItemGenerate entries that are set on the component.
 */
using System.Collections.Generic;
using UnityEngine;

public class FastItemGenerateConfig : MonoBehaviour
{
    public List<FastItemGenerate> items = new List<FastItemGenerate>();
}
