/*
 * On each left mouse press not over UI, casts a ray from the main camera up to 10 units. On a hit,
 * it plays the touch sound and spawns the particle one unit along +z from the hit point.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.EventSystems;

public class TouchEvent : MonoBehaviour
{

    public GameObject particle;
    private RaycastHit hit;

    void Update()
    {
        if (Input.GetMouseButtonDown(0))
        {
            if (IsPointerOverUIObject())
            {
                return;
            }
            Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
            if (Physics.Raycast(ray, out hit, 10f ))
            {
                SoundManager.Instance.SoundTouchEffect();
                Instantiate(particle, hit.point + Vector3.forward, transform.rotation);
            }
        }
    }

    private bool IsPointerOverUIObject()
    {
        PointerEventData eventDataCurrentPosition = new PointerEventData(EventSystem.current);
        eventDataCurrentPosition.position = new Vector2(Input.mousePosition.x, Input.mousePosition.y);
        List<RaycastResult> results = new List<RaycastResult>();
        EventSystem.current.RaycastAll(eventDataCurrentPosition, results);
        // Any UI element under the pointer, found through the EventSystem raycasters, blocks the
        // world raycast.
        return results.Count > 0;
    }
}
