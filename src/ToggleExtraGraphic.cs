/*
 * Lets clicks on an extra graphic flip a chosen Toggle; the other pointer handlers are empty.
 * RequireComponent ensures a Graphic exists to receive pointer events.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

[RequireComponent(typeof(Graphic))]
public class ToggleExtraGraphic : MonoBehaviour, IPointerClickHandler, IPointerEnterHandler, IPointerExitHandler, IPointerDownHandler, IPointerUpHandler
{
    [SerializeField, Tooltip("Toggle that the click changes")]
    private Toggle _toggle;

    public void OnPointerClick(PointerEventData eventData)
    {
        // Assigning isOn fires the Toggle's onValueChanged event as any change would.
        _toggle.isOn = !_toggle.isOn;
    }

    public void OnPointerDown(PointerEventData eventData)
    {
    }

    public void OnPointerEnter(PointerEventData eventData)
    {
    }

    public void OnPointerExit(PointerEventData eventData)
    {
    }

    public void OnPointerUp(PointerEventData eventData)
    {
    }
}
