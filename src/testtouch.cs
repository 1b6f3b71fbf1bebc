/*
 * Receives pointer clicks through IPointerClickHandler but does nothing with them.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using UnityEngine.Events;
using UnityEngine.Serialization;
using DG.Tweening;
public class testtouch : MonoBehaviour, IPointerClickHandler
 {
    public void OnPointerClick(PointerEventData eventData)
    {
    }
}
