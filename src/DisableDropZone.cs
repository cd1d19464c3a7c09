/*
 * Sets this widget's left and right anchor offsets from a world x position measured against the
 * camera bounds, after zeroing the top and bottom offsets at Start.
 */
using UnityEngine;

public class DisableDropZone : MonoBehaviour {
	private UIWidget myWidget;

	void Start()
	{
		myWidget = GetComponent<UIWidget>();
		myWidget.topAnchor.absolute = 0;
		myWidget.bottomAnchor.absolute = 0;
	}

	public void SetDisableDropZone(bool isFromLeft, float xPos)
	{
		int isLeft = isFromLeft ? -1 : 1;
		// Example: bound width 10, camera x 0, xPos 2 and from left gives (500 - 200) * -1 = -300,
		// used as the right offset.
		float devicedDistance = ((CameraScroller.Instance.CameraBoundSize.x*100) / 2 + (xPos - CameraScroller.Instance.transform.position.x)*100 * isLeft) * isLeft;
		if(isFromLeft)
		{
			myWidget.leftAnchor.absolute = 0;
			myWidget.rightAnchor.absolute = (int) devicedDistance;
		}else
		{
			myWidget.rightAnchor.absolute = 0;
			myWidget.leftAnchor.absolute = (int) devicedDistance;
		}
		myWidget.UpdateAnchors();
	}
}
