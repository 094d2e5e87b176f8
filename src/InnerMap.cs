/*
 * Gives minimap code the usable radius of the map from this Image's RectTransform, which is
 * fetched once and cached.
 */
using UnityEngine;
using UnityEngine.UI;

[AddComponentMenu("MiniMap/Inner map")]
[RequireComponent(typeof(Image))]
public class InnerMap : MonoBehaviour
{
    private RectTransform _innerMapRect;

    public RectTransform InnerMapRect
    {
        get
        {
            if (!_innerMapRect) { _innerMapRect = GetComponent<RectTransform>(); }
            return _innerMapRect;
        }
    }

    public float getMapRadius()
    {
        Vector3[] localCorners = new Vector3[4];
        InnerMapRect.GetLocalCorners(localCorners);
        // Corner 0 is bottom-left relative to the pivot; a 200x150 rect with a centred pivot gives
        // (-100,-75), so the radius is 75.
        return (Mathf.Abs(localCorners[0].x) < Mathf.Abs(localCorners[0].y))
            ? Mathf.Abs(localCorners[0].x) : Mathf.Abs(localCorners[0].y);
    }
}
