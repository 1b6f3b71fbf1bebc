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
            AlphaStruct temp = _AlphaStructs[i];
            temp.curtime += Time.deltaTime;
            temp.changeObject.GetComponent<CanvasGroup>().alpha = Mathf.Clamp01(temp.curtime / temp.needtime);
            if (temp.curtime >= temp.needtime)
            {
                _AlphaStructs.RemoveAt(i);
            }
            else
            {
                _AlphaStructs[i] = temp;
            }
        }
    }
}
