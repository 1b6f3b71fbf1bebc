using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// On the tutorial canvas: fades each entry's changeObject (with a CanvasGroup) in over needtime.
/// </summary>
public class TeachAlphaControl : MonoBehaviour
{
    public List<AlphaStruct> _AlphaStructs = new List<AlphaStruct>();

    void Update()
    {
        for (int i = _AlphaStructs.Count - 1; i >= 0; i--)
        {
            // A struct copy, written back below.
            AlphaStruct entry = _AlphaStructs[i];
            entry.curtime += Time.deltaTime;
            entry.changeObject.GetComponent<CanvasGroup>().alpha = Mathf.Clamp01(entry.curtime / entry.needtime);
            if (entry.curtime >= entry.needtime)
            {
                _AlphaStructs.RemoveAt(i);
            }
            else
            {
                _AlphaStructs[i] = entry;
            }
        }
    }
}
