/*
 * Turns touches inside TouchBox into orbit controls for a SmoothFollow camera. One-finger
 * horizontal drags rotate the camera, vertical drags change its height, and two-finger pinches
 * change its distance. oldTouchPositions remembers the previous frame's touches, and a null second
 * slot means one-finger mode, so changing the number of fingers re-seeds the state instead of
 * producing a jump. TouchActive and TouchDeactive switch all of this on and off.
 */
using UnityEngine;

public class TouchCamera : MonoBehaviour {
    private Vector2 oldTouchVector;
    private float oldTouchDistance;
    private Vector2 insidePoints;
    private bool isRotating;
    public RectTransform TouchBox;

    private Vector2?[] oldTouchPositions = {
        null,
        null
    };
    /// <summary>
    /// Damping restored whenever no finger is down; drags set it to 10 while they last.
    /// </summary>
    private float lastDampingValue = 3;
    private bool isActive = true;

  public void TouchActive()
  {
    isActive = true;
  }
  
  public void TouchDeactive()
  {
    isActive = false;
  }
	
	private void Update () {
    if(!isActive) {
      return;
    }
    
    if(!TouchBox.gameObject.activeInHierarchy) {
      return;
    }
		if(Input.touchCount == 0)
		{
			oldTouchPositions[0] = null;
			oldTouchPositions[1] = null;
			GetComponent<UnityStandardAssets.Utility.SmoothFollow>().rotationDamping = lastDampingValue;
		}
		else
		{
			if(Input.touchCount == 1)
			{
				// Seeds a fresh drag on the first one-finger frame, or right after a two-finger
				// gesture ends.
				if(oldTouchPositions[0] == null || oldTouchPositions[1] != null)
				{
					oldTouchPositions[0] = Input.GetTouch(0).position;
					oldTouchPositions[1] = null;
				}	
				else
				{
					Vector2 newTouchPosition = Input.GetTouch(0).position;
					if(RectTransformUtility.ScreenPointToLocalPointInRectangle(TouchBox,newTouchPosition,null,out insidePoints))
					{
						if(TouchBox.rect.Contains(insidePoints))
						{
							GetComponent<UnityStandardAssets.Utility.SmoothFollow>().rotationDamping = 10;
							// Every 60 pixels of horizontal drag adds 1 to RotationY.
							GetComponent<UnityStandardAssets.Utility.SmoothFollow>().RotationY += (newTouchPosition.x - oldTouchPositions[0].Value.x)/60;
						}
					}
					// Height changes by the opposite of vertical movement divided by 60, e.g.
					// dragging down 120 pixels adds 2, and the result is kept within 1 to 12.
					if(RectTransformUtility.ScreenPointToLocalPointInRectangle(TouchBox,newTouchPosition,null,out insidePoints))
					{
						if(TouchBox.rect.Contains(insidePoints))
						{
							if((GetComponent<UnityStandardAssets.Utility.SmoothFollow>().height >= 1) && (GetComponent<UnityStandardAssets.Utility.SmoothFollow>().height <= 12))
							{
								GetComponent<UnityStandardAssets.Utility.SmoothFollow>().height += (oldTouchPositions[0].Value.y - newTouchPosition.y)/60;
							}
							if(GetComponent<UnityStandardAssets.Utility.SmoothFollow>().height <= 1)
							{
								GetComponent<UnityStandardAssets.Utility.SmoothFollow>().height = 1;
							}
							else if(GetComponent<UnityStandardAssets.Utility.SmoothFollow>().height >= 12)
							{
								GetComponent<UnityStandardAssets.Utility.SmoothFollow>().height = 12;
							}
							// The previous position only advances while the finger is inside the
							// box, so a drag that leaves and re-enters measures from its last
							// inside point.
							oldTouchPositions[0] = newTouchPosition;
						}
					}
				}
			}
			else
			{
				if(oldTouchPositions[1] == null)
				{
					oldTouchPositions[0] = Input.GetTouch(0).position;
					oldTouchPositions[1] = Input.GetTouch(1).position;
					oldTouchVector = (oldTouchPositions[0] - oldTouchPositions[1]).Value;
					oldTouchDistance = oldTouchVector.magnitude;				
				}
				else
				{
					Vector2 screen = new Vector2(GetComponent<Camera>().pixelWidth,GetComponent<Camera>().pixelHeight);
					
					Vector2[] newTouchPositions = {
						Input.GetTouch(0).position,
						Input.GetTouch(1).position
					};
					Vector2 newTouchVector = newTouchPositions[0] - newTouchPositions[1];
					float newTouchDistance = newTouchVector.magnitude;
					// Only the first finger has to lie inside TouchBox for a pinch to count.
					if(RectTransformUtility.ScreenPointToLocalPointInRectangle(TouchBox,newTouchPositions[0],null,out insidePoints))
					{
						if(TouchBox.rect.Contains(insidePoints))
						{
							if((GetComponent<UnityStandardAssets.Utility.SmoothFollow>().distance >= 1.5f) && (GetComponent<UnityStandardAssets.Utility.SmoothFollow>().distance <= 15))
							{
								// Spreading the fingers 200 pixels further apart brings the camera
								// 2 units closer; the result is clamped to 1.5 to 15.
								GetComponent<UnityStandardAssets.Utility.SmoothFollow>().distance -= (newTouchDistance - oldTouchDistance)/(100);
							}
							if(GetComponent<UnityStandardAssets.Utility.SmoothFollow>().distance > 15)
							{
								GetComponent<UnityStandardAssets.Utility.SmoothFollow>().distance = 15;
							}
							if(GetComponent<UnityStandardAssets.Utility.SmoothFollow>().distance < 1.5f)
							{
								GetComponent<UnityStandardAssets.Utility.SmoothFollow>().distance = 1.5f;
							}
							oldTouchPositions[0] = newTouchPositions[0];
							oldTouchPositions[1] = newTouchPositions[1];
							oldTouchVector = newTouchVector;
							oldTouchDistance = newTouchDistance;
						}
					}
				}
			}
		}
	}
}
