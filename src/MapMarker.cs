/*
 * Puts the assigned markerSprite into markerImage when SetMarkerImage is called.
 */
using UnityEngine;
using UnityEngine.UI;

public class MapMarker : MonoBehaviour
{
    public Sprite markerSprite;
    public Image markerImage;

    public void SetMarkerImage()
    {
        markerImage.sprite = markerSprite;
    }
}
