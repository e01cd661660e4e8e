/*
 * Makes a mesh draggable as a joystick knob. Dragging moves it under the cursor at the screen
 * depth it had when pressed. UpdateJoystick clamps it to a circle of radius movementLimit in the
 * local x-z plane and pins its height.
 */
using UnityEngine;

[RequireComponent(typeof(MeshCollider))]
public class Joystick : MonoBehaviour
{
	private Vector3 _screenPoint;
	private bool canDrag;
	
	public float movementLimit;

	void Start()
	{
        renderer.material.renderQueue ++;
	}

	void OnMouseDown()
	{
		_screenPoint = Camera.main.WorldToScreenPoint(gameObject.transform.position);
	}

	void OnMouseDrag()
	{
		if (canDrag)
		{
			Vector3 cursorPoint = new Vector3(Input.mousePosition.x, Input.mousePosition.y, _screenPoint.z);
			Vector3 cursorPosition = Camera.main.ScreenToWorldPoint(cursorPoint);
			HomeGUI.changedMonster = true;
			transform.position = cursorPosition;
		}
		// canDrag is recomputed after each move against a square of plus or minus movementLimit
		// and starts false. Once the knob is outside that square, drag frames stop moving it until
		// something else, such as UpdateJoystick, brings it back inside.
		canDrag = (transform.localPosition.x > -movementLimit && transform.localPosition.x < movementLimit && transform.localPosition.z < movementLimit && transform.localPosition.z > -movementLimit);
	}

	public void UpdateJoystick()
	{
		Vector3 newCenter = new Vector3(transform.localPosition.x, 0, transform.localPosition.z);

		// With movementLimit 1, an offset of (3, 4) has magnitude 5 and is scaled to (0.6, 0.8).
		if (newCenter.magnitude > movementLimit)
		{
			newCenter = newCenter.normalized*movementLimit;
			transform.localPosition = new Vector3(newCenter.x,0.01f, newCenter.z);
		}

		transform.localPosition = new Vector3(transform.localPosition.x,
		                                      0.03f,
		                                      transform.localPosition.z);
	}
	
	public void SetRenderQueues(int tabIndex)
	{
		transform.parent.renderer.material.renderQueue = 3005 + 10 * tabIndex;
		renderer.material.renderQueue = 3006 + 10 * tabIndex;
	}
}
