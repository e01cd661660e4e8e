/*
 * Turns two on-screen joysticks into mouth joint offsets each frame and stores their positions on
 * MonsterObject. The left stick sets absolute positions: forward and back open or close the lower
 * lip, and sideways widens or narrows the corners. The right stick then adds up or down offsets to
 * the corners. ManageLeftJoystick must run before ManageRightJoystick, because the right stick
 * adds to positions the left stick has just reset. In the reverse order, the offsets would pile up
 * from frame to frame.
 */
using UnityEngine;

public class MouthJoysticks : MonoBehaviour
{
	public const float maxMouthOpen = -0.013f;
	public const float minMouthOpen = 0.045f;
	public const float maxMouthWide = -0.025f;
	public const float minMouthWide = 0.035f;
	public const float maxMouthUp = 0.025f;
	public const float maxMouthDown = -0.025f;
	private Vector3 screenPoint;
	private Vector3 offset;
	public GameObject okButton;
    public Joystick leftJoystick;
    public Joystick rightJoystick;
    /// <summary>
    /// This is read when the component is created, so MonsterObject.Instance must already exist by
    /// then.
    /// </summary>
    private Joints joints = MonsterObject.Instance.joints;

    public void Awake ()
    {
        // The stored X goes to local x and the stored Y to local z, matching how the values are
        // saved below.
        leftJoystick.transform.localPosition = new Vector3(MonsterObject.Instance.mouthJoystick1X,0, MonsterObject.Instance.mouthJoystick1Y);
        rightJoystick.transform.localPosition = new Vector3(MonsterObject.Instance.mouthJoystick2X,0, MonsterObject.Instance.mouthJoystick2Y);
    }
	
	private void Update()
	{
		if (this.gameObject.activeSelf)
		{
            ManageLeftJoystick();
            ManageRightJoystick();
			
			if (TouchManager.Inst.isObjectTapped(okButton.name))
			{
				SoundManager.Instance.PlaySound("ButtonPress");
				HomeGUI.Instance.OpenMenu("MouthPiecesMenu");
			}
		}
	}
    
	private void ManageLeftJoystick()
	{
        // Both sticks are clamped here, before either one is read.
        leftJoystick.UpdateJoystick();
        rightJoystick.UpdateJoystick();

        float xRatio = Mathf.Abs(leftJoystick.transform.localPosition.z)/leftJoystick.movementLimit;  //z is y in world position 
        float yRatio = Mathf.Abs(leftJoystick.transform.localPosition.x)/leftJoystick.movementLimit;
        // Pushing z forward moves the lip toward maxMouthOpen and pulling back moves it toward
        // minMouthOpen. For example, with movementLimit 0.05 and z = -0.025, xRatio is 0.5 and
        // xPosition is 0.045 * 0.5 = 0.0225.
        float xPosition = ((leftJoystick.transform.localPosition.z >= 0)? maxMouthOpen : minMouthOpen) * xRatio;  
        float yPosition = ((leftJoystick.transform.localPosition.x <= 0)? maxMouthWide : minMouthWide) * yRatio;

        // Lower joints take both the opening and the width, with the width mirrored for the right
        // side. Upper joints take only the width, and the upper middle joint stays at zero.
        joints.mouthLowerLeftJNT.position = new Vector3(xPosition, 0, yPosition);
        joints.mouthLowerMidJNT.position = new Vector3(xPosition, 0, 0);
        joints.mouthLowerRightJNT.position = new Vector3(xPosition, 0, -yPosition);

        joints.mouthUpperLeftJNT.position = new Vector3(0, 0, yPosition);
        joints.mouthUpperMidJNT.position = Vector3.zero;
        joints.mouthUpperRightJNT.position = new Vector3(0, 0, -yPosition);

        MonsterObject.Instance.mouthJoystick1X = leftJoystick.transform.localPosition.x;
        MonsterObject.Instance.mouthJoystick1Y = leftJoystick.transform.localPosition.z;
    }
	

	
	private void ManageRightJoystick() // RIGHT JOYSTICK
	{
        float mag = Mathf.Abs(rightJoystick.transform.localPosition.z) / rightJoystick.movementLimit;
        // After clamping, |x| does not exceed movementLimit, so this value runs from 1 at center
        // down to 0 at the edge. For example, with limit 0.05, x = -0.025 and z = 0.05, mag is 1
        // and the multiplier is 0.5, so leftUp is -0.0125 and rightUp is -0.025.
        float maxWideMultiplyer = 1f - Mathf.Abs(rightJoystick.transform.localPosition.x / rightJoystick.movementLimit);

        float leftUp = 0;
        float rightUp = 0;

        // When z >= 0, the corners move by maxMouthDown; otherwise they move by maxMouthUp. When x
        // < 0, the right corner gets the full offset and the left gets the reduced one; for x >= 0
        // it is the other way round.
        if (rightJoystick.transform.localPosition.z >= 0)
        {
            if (rightJoystick.transform.localPosition.x < 0)
            {
                leftUp = maxMouthDown * (maxWideMultiplyer * mag);
                rightUp = maxMouthDown * mag;
            }
            else
            {
                leftUp = maxMouthDown * mag;
                rightUp = maxMouthDown * (maxWideMultiplyer * mag);
            }
        }
        else
        {
            if (rightJoystick.transform.localPosition.x < 0)
            {
                leftUp = maxMouthUp * (maxWideMultiplyer * mag);
                rightUp = maxMouthUp * mag;
            }
            else
            {
                leftUp = maxMouthUp * mag;
                rightUp = maxMouthUp * (maxWideMultiplyer * mag);
            }
        }

		joints.mouthLowerLeftJNT.position +=  new Vector3(leftUp, 0, 0);

		joints.mouthUpperLeftJNT.position +=  new Vector3(leftUp, 0, 0);

		joints.mouthLowerRightJNT.position +=  new Vector3(rightUp, 0, 0);

		joints.mouthUpperRightJNT.position +=  new Vector3(rightUp, 0, 0);

        MonsterObject.Instance.mouthJoystick2X = rightJoystick.transform.localPosition.x;
        MonsterObject.Instance.mouthJoystick2Y = rightJoystick.transform.localPosition.z;
    }
    
	public void SetRenderQueues(int tabIndex)
	{
        leftJoystick.SetRenderQueues(tabIndex);
        rightJoystick.SetRenderQueues(tabIndex);
	}

	public void ToggleActive(bool isActive)
	{
		this.gameObject.SetActive(isActive);
	}
}
