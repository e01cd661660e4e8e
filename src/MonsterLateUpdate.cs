/*
 * Reshapes the monster's rig every frame after animation has posed it, so its changes sit on top
 * of the animated joints. It reads shared state from singletons such as MonsterAnimator,
 * MonsterObject, TempVariables and Feeding. In a fixed order it then applies slider limb scales, a
 * sleep tilt, a mouth blend between talking and a posed offset, eye resets, shadow placement and
 * size, part-specific fixes and footstep sounds. Last come the hunger-driven and flag-driven body
 * shapes. Two blend percentages and two foot flags carry over between frames; everything else is
 * rebuilt from stored joint values or the current pose.
 */
using UnityEngine;

public class MonsterLateUpdate : MonoBehaviour 
{
    /// <summary>
    /// Blend weight from 0 to 1 between the talk-driven mouth and the stored posed offset; it moves
    /// by 7 per second, so a full change takes about 0.14 s.
    /// </summary>
    private float mouthDeformPercent = 0;
    /// <summary>
    /// Rises by Time.deltaTime while the animation is FallingAsleep or Sleeping and falls
    /// otherwise, clamped to 0..1, so a full change takes one second.
    /// </summary>
    private float sleepDeformPercent = 0;

    public float leftArmOffset = 0;
    public float rightArmOffset = 0;
    public float leftLegOffset = 0;
    public float rightLegOffset = 0;

    /// <summary>
    /// Remember whether each foot has been lifted above the step threshold, so a footstep sound
    /// plays once per landing instead of on every frame the foot is low.
    /// </summary>
    private bool isLeftFootUp = false;
    private bool isRightFootUp = false;

    public float differentX = 0.02f;

    /// <summary>
    /// Each flag adds one extra body shape near the end of LateUpdate, scaled by that frame's
    /// hungerPercent; more than one can be on, and later shapes overwrite or add to earlier ones on
    /// shared joints.
    /// </summary>
    public bool makeFat = false; //FAT - belly sticks out more, strange squash and shape, belly button was affected too
    public bool makeBuff = false;
    public bool makeTall = false;
    public bool makeBaby = false;
    public bool makeSkinny = false;

    public GameObject scaleJoint;

    /// <summary>
    /// Runs after Update and after animation evaluation, so every joint write below either replaces
    /// the pose the animator set this frame or, where it uses +=, builds on it.
    /// </summary>
    void LateUpdate()
    {
        // Cached animation name used for the mouth and footstep checks below.
        string currentAnim = MonsterAnimator.Instance.currentAnim;

        Joints joints = MonsterObject.Instance.joints;
        Sliders sliders = MonsterObject.Instance.sliders;

        //	thickness
        joints.rightShoulderJNT.joint.transform.localScale = new Vector3(joints.rightShoulderJNT.scale.x + sliders.armLength.sliderValue, joints.rightShoulderJNT.scale.y, joints.rightShoulderJNT.scale.z);
        // Each limb or eye scale is rebuilt from the joint's stored scale plus a slider value, so
        // it never accumulates between frames, and a slider value of 0 leaves the stored scale.
        // Shoulders grow along x with arm length, hips along y with leg length, eyes shrink along
        // x as body height rises, and ankles grow evenly with leg thickness.
        joints.leftShoulderJNT.joint.transform.localScale = new Vector3(joints.leftShoulderJNT.scale.x + sliders.armLength.sliderValue, joints.leftShoulderJNT.scale.y, joints.leftShoulderJNT.scale.z);
        joints.leftHipJNT.joint.transform.localScale = new Vector3(joints.leftHipJNT.scale.x, joints.leftHipJNT.scale.y + sliders.legLength.sliderValue, joints.leftHipJNT.scale.z);
        joints.rightHipJNT.joint.transform.localScale = new Vector3(joints.rightHipJNT.scale.x, joints.rightHipJNT.scale.y + sliders.legLength.sliderValue, joints.rightHipJNT.scale.z);
        joints.leftEyeJNT.joint.transform.localScale = new Vector3(joints.leftEyeJNT.scale.x - sliders.bodyHeight.sliderValue, joints.leftEyeJNT.scale.y, joints.leftEyeJNT.scale.z);
        joints.rightEyeJNT.joint.transform.localScale = new Vector3(joints.rightEyeJNT.scale.x - sliders.bodyHeight.sliderValue, joints.rightEyeJNT.scale.y, joints.rightEyeJNT.scale.z);
        joints.leftAnkleJNT.joint.transform.localScale = new Vector3(joints.leftAnkleJNT.scale.x + sliders.legThickness.sliderValue, joints.leftAnkleJNT.scale.y + sliders.legThickness.sliderValue, joints.leftAnkleJNT.scale.z + sliders.legThickness.sliderValue);
        joints.rightAnkleJNT.joint.transform.localScale = new Vector3(joints.rightAnkleJNT.scale.x + sliders.legThickness.sliderValue, joints.rightAnkleJNT.scale.y + sliders.legThickness.sliderValue, joints.rightAnkleJNT.scale.z + sliders.legThickness.sliderValue);

        // Sleep Float Amount
        sleepDeformPercent = Mathf.Clamp(sleepDeformPercent + (MonsterAnimator.Instance.currentAnim == "FallingAsleep" || MonsterAnimator.Instance.currentAnim == "Sleeping" ? Time.deltaTime : -Time.deltaTime), 0.0f, 1.0f);

        // Tilts the upper back by 4 degrees when awake and up to 27 degrees at full sleep, only
        // while the tiki mask piece is shown; halfway through falling asleep, sleepDeformPercent
        // 0.5 gives 4 + 11.5 = 15.5 degrees.
        if (MonsterObject.Instance.pieces.tikiMask.gameObject.activeSelf)
        {
            joints.back4JNT.joint.transform.localEulerAngles -= new Vector3(4f + 23f * sleepDeformPercent, 0.0f, 0.0f);
        }

        // These idle and pose animations push the mouth toward its posed offset; every other
        // animation, and Idle while talking, pulls it back toward the talk-driven shape.
        if (        (currentAnim == "Idle" && TempVariables.Instance.isTalking == false)
                ||  currentAnim == "TPose_Idle"
                ||  currentAnim == "TPose_Transition"
                || (currentAnim == "Pose1")
                || (currentAnim == "Pose2")
                || (currentAnim == "Pose3")
            )
        {
            if (mouthDeformPercent < 1.0f)
            {
                // At 60 frames per second, a deltaTime of about 0.0167 adds about 0.117 per frame,
                // so the blend reaches 1 in roughly nine frames.
                mouthDeformPercent = Mathf.Clamp(mouthDeformPercent + Time.deltaTime * 7f, 0.0f, 1.0f);
            }
        }
        else
        {
            if (mouthDeformPercent > 0.0f)
            {
                mouthDeformPercent = Mathf.Clamp(mouthDeformPercent - Time.deltaTime * 7f, 0.0f, 1.0f);
            }
        }

        // Talking only drives the mouth on the home screen or during the tutorial; otherwise the
        // posed offset is added onto the animated position.
        if (TempVariables.Instance.isTalking && ((TempVariables.Instance.currentState == CurrentState.HOME) || TempVariables.tutorialActive))
        {
            // Lower lip joints open along local x by talkOpenAmount, faded out as the posed offset
            // fades in; with mouthDeformPercent 0.25 the result is start + 0.75 of the talk offset
            // + 0.25 of the posed offset.
            joints.mouthLowerMidJNT.joint.transform.localPosition =
                joints.mouthLowerMidJNT.startPosition + new Vector3(TempVariables.Instance.talkOpenAmount, 0.0f, 0.0f) * (1.0f - mouthDeformPercent) + joints.mouthLowerMidJNT.position * mouthDeformPercent;
            joints.mouthLowerLeftJNT.joint.transform.localPosition =
                joints.mouthLowerLeftJNT.startPosition + new Vector3(TempVariables.Instance.talkOpenAmount, 0.0f, 0.0f) * (1.0f - mouthDeformPercent) + joints.mouthLowerLeftJNT.position * mouthDeformPercent;
            joints.mouthLowerRightJNT.joint.transform.localPosition =
                joints.mouthLowerRightJNT.startPosition + new Vector3(TempVariables.Instance.talkOpenAmount, 0.0f, 0.0f) * (1.0f - mouthDeformPercent) + joints.mouthLowerRightJNT.position * mouthDeformPercent;

            // Upper lip joints do not open with talk and only take their share of the posed
            // offset.
            joints.mouthUpperMidJNT.joint.transform.localPosition =
                joints.mouthUpperMidJNT.startPosition + joints.mouthUpperMidJNT.position * mouthDeformPercent;
            joints.mouthUpperLeftJNT.joint.transform.localPosition =
                joints.mouthUpperLeftJNT.startPosition + joints.mouthUpperLeftJNT.position * mouthDeformPercent;
            joints.mouthUpperRightJNT.joint.transform.localPosition =
                joints.mouthUpperRightJNT.startPosition + joints.mouthUpperRightJNT.position * mouthDeformPercent;
        }
        else
        {
            // Outside talk, the offset is added to whatever position the animation set this frame,
            // so at a blend of 0 the animated mouth is left as is.
            joints.mouthLowerMidJNT.joint.transform.localPosition += joints.mouthLowerMidJNT.position * mouthDeformPercent;
            joints.mouthLowerLeftJNT.joint.transform.localPosition += joints.mouthLowerLeftJNT.position * mouthDeformPercent;
            joints.mouthLowerRightJNT.joint.transform.localPosition += joints.mouthLowerRightJNT.position * mouthDeformPercent;

            joints.mouthUpperMidJNT.joint.transform.localPosition += joints.mouthUpperMidJNT.position * mouthDeformPercent;
            joints.mouthUpperLeftJNT.joint.transform.localPosition += joints.mouthUpperLeftJNT.position * mouthDeformPercent;
            joints.mouthUpperRightJNT.joint.transform.localPosition += joints.mouthUpperRightJNT.position * mouthDeformPercent;
        }

        // Eye and blink joints end the frame at their stored scale and at unit scale, whatever
        // earlier steps set.
        joints.centerEyeJNT.joint.transform.localScale = joints.centerEyeJNT.scale;
        joints.leftEyeJNT.joint.transform.localScale = joints.leftEyeJNT.scale;
        joints.rightEyeJNT.joint.transform.localScale = joints.rightEyeJNT.scale;

        joints.leftEyeBlinkJNT.joint.transform.localScale = Vector3.one;
        joints.centerEyeBlinkJNT.joint.transform.localScale = Vector3.one;
        joints.rightEyeBlinkJNT.joint.transform.localScale = Vector3.one;

        // If position relative to the parent...
        GameObject prnt = null;
        // Shadow placement works in the space of the monster's parent; with no parent, prnt stays
        // null and is passed to the UsefulFunctions helpers as null.
        if (MonsterObject.Instance.mainMonster.transform.parent != null)
        {
            prnt = MonsterObject.Instance.mainMonster.transform.parent.gameObject;
        }

        Vector3 nullPosRel = UsefulFunctions.GetLocalPositionRelativeTo(MonsterObject.Instance.joints.Null_JNT.joint.transform.position, prnt); 
        // In AR, sharing and the posing states, when there is no AR GUI or it is in gyro mode, the
        // shadow sits at the height of monsterAll. In every other case it sits at a fixed height
        // of -shadowHeight. Both follow the Null joint on x and z, with a 0.025 shift on z.
        if((TempVariables.Instance.currentState == CurrentState.AR || 
            TempVariables.Instance.currentState == CurrentState.SHARING ||
            TempVariables.Instance.currentState == CurrentState.SHIRT_CUSTOM_POSING ||
            TempVariables.Instance.currentState == CurrentState.PHONE_CASE_POSING ||
            TempVariables.Instance.currentState == CurrentState.POSTCARD_POSING) && 
               (ARGUI.Instance == null || (ARGUI.Instance != null && ARGUI.Instance.IsInGyroMode())) )
        {
            Vector3 monsterPosRel = UsefulFunctions.GetLocalPositionRelativeTo(MonsterObject.Instance.monsterAll.transform.position, prnt);
            UsefulFunctions.SetLocalPositionRelativeTo(MonsterObject.Instance.shadow, new Vector3(nullPosRel.x, monsterPosRel.y, nullPosRel.z - 0.025f), prnt);
        }
        else
        {
            UsefulFunctions.SetLocalPositionRelativeTo(MonsterObject.Instance.shadow, new Vector3( nullPosRel.x, -TempVariables.Instance.shadowHeight, nullPosRel.z - 0.025f), prnt);
        }

        //We are just gonna use the Musc_Null as a reference. Better performance and more consistent!
        Vector3 localPos = MonsterObject.Instance.mainMonster.transform.InverseTransformPoint(joints.Null_JNT.joint.transform.position);
        // Shadow shrinks linearly as the Null joint rises above the monster's origin: local y 0
        // gives 1.5, y 0.4 gives 0.75, y 0.8 gives 0, and higher values go negative; AR then takes
        // 90 percent of that.
        float localShadowScale = 1.5f * ((0.8f - localPos.y) / 0.8f);
        if (TempVariables.Instance.currentState.Equals(CurrentState.AR))
            localShadowScale *= 0.9f;

        MonsterObject.Instance.shadow.transform.localScale = new Vector3(localShadowScale, localShadowScale, localShadowScale);

        // fix scifi arms missing fingers
        if (MonsterObject.Instance.activeArmsIndex > 0)
        {
            // activeArmsIndex 0 means no arms piece is selected, so index n maps to pieces.arms[n
            // - 1]. Sci-fi arms hide the left fingers and thumb by scaling them to zero.
            if (MonsterObject.Instance.pieces.arms[MonsterObject.Instance.activeArmsIndex - 1] == MonsterObject.Instance.pieces.scifiArms)
            {
                joints.leftFingersJNT.joint.transform.localScale = Vector3.zero;
                joints.leftThumbJNT.joint.transform.localScale = Vector3.zero;
            }
            else if (MonsterObject.Instance.pieces.arms[MonsterObject.Instance.activeArmsIndex - 1] == MonsterObject.Instance.pieces.paintballArms &&
                    MonsterAnimator.Instance.currentAnim != "Rockstar")
            {
                // Paintball arms turn the right wrist 45 degrees about its local x on top of the
                // animated rotation, except in the Rockstar animation.
                joints.rightWristJNT.joint.transform.Rotate(new Vector3(45.0f, 0f, 0f));
            }
        }

        // Resets JNT
        joints.JNT.joint.transform.localPosition = new Vector3(0.0f, 0.0f, 0.0f);
        // JNT is put back to the origin first, so the sandal offset below only holds while sandals
        // are the active legs piece, using the same index - 1 mapping as the arms.
        if (MonsterObject.Instance.activeLegsIndex > 0)
        {
            if (MonsterObject.Instance.pieces.legs[MonsterObject.Instance.activeLegsIndex - 1] == MonsterObject.Instance.pieces.sandals)
            {
                joints.JNT.joint.transform.localPosition = new Vector3(0.0f, 0.0124f, 0.0f); // Positive Y for making the JNT go UP to make the sandal go DOWN
            }
        }

        // Skip All of this Random Shit Below Because We Are in a Animation Right Now
        if (MonsterObject.Instance.mainMonster.activeSelf && MonsterObject.Instance.monsterAll.activeSelf &&
            currentAnim != "WalkInSad" && 
            currentAnim != "WalkInMad" && 
            currentAnim != "WalkOut" && 
            currentAnim != "WalkInBounce" && 
            currentAnim != "WalkOutBounceIn" 
            )          
        {
            // Footsteps are checked only while the monster is visible and not in a walk-in or
            // walk-out animation.
            GameObject parent = null;
            if (MonsterObject.Instance.mainMonster.transform.parent != null)
            {
                parent = MonsterObject.Instance.mainMonster.transform.parent.gameObject;
            }

            // Foot height in the parent's space is divided by the monster's y scale, so the
            // thresholds hold for any monster size.
            float leftFootRelPos = UsefulFunctions.GetLocalPositionRelativeTo(joints.leftFootJNT.joint, parent).y / MonsterObject.Instance.mainMonster.transform.localScale.y;
            // Two thresholds give hysteresis: a foot counts as up above 0.005 and as landed below
            // 0.004, and between them its flag is kept, so small jitter near one value does not
            // retrigger the sound.
            if (leftFootRelPos > 0.005f)
            {
                isLeftFootUp = true;
            }
            else if (leftFootRelPos < 0.004f)
            {
                // Plays only on the frame the foot lands after being up, then clears the flag
                // until the foot is lifted again.
                if (isLeftFootUp)
                {
                    SoundManager.Instance.PlaySound("foot1");
                    isLeftFootUp = false;
                }
            }

            // Same check as the left foot, with its own flag and sound.
            float rightFootRelPos = UsefulFunctions.GetLocalPositionRelativeTo(joints.rightFootJNT.joint, parent).y / MonsterObject.Instance.mainMonster.transform.localScale.y;
            if (rightFootRelPos > 0.005f)
            {
                isRightFootUp = true;
            }
            else if (rightFootRelPos < 0.004f)
            {
                if (isRightFootUp)
                {

                    SoundManager.Instance.PlaySound("foot2");
                    isRightFootUp = false;
                }
            }
        }

        // Keep on Changing the X-Axis Back2JNT
        joints.back2JNT.joint.transform.localPosition = new Vector3(joints.back2JNT.startPosition.x , joints.back2JNT.joint.transform.localPosition.y, joints.back2JNT.joint.transform.localPosition.z);

        // RESET All values to None
        float hungerPercent = 1.0f;
        // hungerPercent stays 1.0 while the MakeMenu is open. Otherwise it becomes Feeding's raw
        // value, and only above fatThreshold outside the Make room is it remapped to 0..1, so the
        // flag shapes below scale by whichever value is left.
        bool addDeformations = true;
        // Set only by the automatic fat branch, so makeFat does not apply the same shape twice in
        // one frame.
        bool fatApplied = false;

        // Only Addddddddddddd Additional Modifications When We Are Not Making the Monster Rn
        if (HomeGUI.Instance && HomeGUI.Instance.activeMenu && HomeGUI.Instance.activeMenu.name == "MakeMenu")
                addDeformations = false;

        // Below skinnyThreshold, and between the two thresholds, nothing is changed here; only the
        // fat branch writes joints.
        if(addDeformations)
        {
            // Set Hunger Value to be the Hungry Percentage
            hungerPercent = Feeding.inst.hungerPercent;
            // Don't Modify Anything if Hungry or Monster Mouth is Moving Up and Down (Dont want weird shit Happening,
            // plus if the monster is DEAD, we dont to make it fat)
            if (hungerPercent < Feeding.inst.skinnyThreshold)
            {
                
            } // If Hunger is Healthy...
            else if(hungerPercent > Feeding.inst.fatThreshold)
            {
                // Only Apply After Making the Monster
                if (TopMenu.inst != null && TopMenu.inst.GetRoom() != Room.Make)
                {
                    // Grab the Amount of "Fat We have to Apply, Btw Only Possibles Ways of Fat is from eating BURGERS"
                    // We Do this by recalulcating the Hunger Value relative to the fatlevel threshold. Eg. FatThreshold of 0.95 then
                    // eating burgers will allow the monster to reach 100% so 0.95 - 0.97 hunger value will be batted into 0.00-1.00 value (0.95 + 0.02 / (1 - 0.95 = 0.05) = 40% fat level (Of course 2 burgers)
                    hungerPercent = ((hungerPercent - Feeding.inst.fatThreshold) / (1f - Feeding.inst.fatThreshold));
                    fatApplied = true;

                


                    // the monster's stomach should get bigger, following changes should occur:

                    // 1. body's x scale gets bigger
                    float fat = hungerPercent * 0.6f;
                    // Tracing the 40 percent case: fat = 0.24 and firstBackScale = 1.12; back3
                    // gets 1.048 / 1.12, about 0.936, so dividing by firstBackScale offsets most
                    // of back1's growth. The pelvis gets 1.24, and each hip 1 / 1.24, about 0.806,
                    // plus 0.04 on x and z.
                    float firstBackScale = 1 + fat / 2;
                    joints.back1JNT.joint.transform.localScale = new Vector3(firstBackScale, firstBackScale, firstBackScale);

                    // Because the SHOULDER are at the "end"/"nano" of the monster it will scale the opposite direction, AKA Left will go the Right and Right will go the left
                    // 2. shoulders curl forward with weird shape
                    joints.rightShoulderJNT.joint.transform.localPosition += new Vector3(0, 0, hungerPercent * 0.008f);
                    // These add to the animated shoulder positions, in opposite z directions, up
                    // to 0.008 at a full fat level.
                    joints.leftShoulderJNT.joint.transform.localPosition += new Vector3(0, 0, hungerPercent * -0.008f);

                    // 3. belly button gets smaller
                    joints.back3JNT.joint.transform.localScale = new Vector3((1 + fat / 5) / firstBackScale, (1 + fat / 5) / firstBackScale, (1 + fat / 5) / firstBackScale);

                    // 4. pelvis gets bigger
                    joints.pelvisJNT.joint.transform.localScale = new Vector3(1 + fat, 1 + fat, 1 + fat);

                    // 5. thigh gets smaller, and under thigh gets bigger
                    joints.leftHipJNT.joint.transform.localScale = new Vector3(1 / (1 + fat), 1 / (1 + fat), 1 / (1 + fat));
                    // Hips take the inverse of the pelvis factor 1 + fat and are then widened by
                    // 0.1 times the fat level on x and z.
                    joints.rightHipJNT.joint.transform.localScale = new Vector3(1 / (1 + fat), 1 / (1 + fat), 1 / (1 + fat));
                    joints.leftHipJNT.joint.transform.localScale += new Vector3(hungerPercent * .1f, 0, hungerPercent * .1f);
                    joints.rightHipJNT.joint.transform.localScale += new Vector3(hungerPercent * .1f, 0, hungerPercent * .1f);

                    // 6. leg gets pushed further in
                    joints.leftToeJNT.joint.transform.localPosition += new Vector3(0, hungerPercent * -.1f, 0);
                    // Toes move down local y by up to 0.1 at a full fat level.
                    joints.rightToeJNT.joint.transform.localPosition += new Vector3(0, hungerPercent * -.1f, 0);

                }
            }
        }

        // This repeats the hunger fat shape using the current hungerPercent, unless the automatic
        // fat branch already applied it this frame.
        if (makeFat && !fatApplied)
        {
            // 1. body's x scale gets bigger
            float fat = hungerPercent * 0.6f;
            // Same steps and numbers as the automatic branch, but driven by the unmapped
            // hungerPercent: 1.0 in the MakeMenu, otherwise Feeding's raw value. For example, a
            // raw value of 0.5 gives fat 0.3 and a back1 scale of 1.15.
            float firstBackScale = 1 + fat / 2;
            joints.back1JNT.joint.transform.localScale = new Vector3(firstBackScale, firstBackScale, firstBackScale);

            // 2. shoulders curl forward with weird shape
            joints.rightShoulderJNT.joint.transform.localPosition += new Vector3(0, 0, hungerPercent * 0.008f);
            joints.leftShoulderJNT.joint.transform.localPosition += new Vector3(0, 0, hungerPercent * -0.008f);

            // 3. belly button gets smaller
            joints.back3JNT.joint.transform.localScale = new Vector3((1 + fat / 5) / firstBackScale, (1 + fat / 5) / firstBackScale, (1 + fat / 5) / firstBackScale);

            // 4. pelvis gets bigger
            joints.pelvisJNT.joint.transform.localScale = new Vector3(1 + fat, 1 + fat, 1 + fat);

            // 5. thigh gets smaller, and under thigh gets bigger
            joints.leftHipJNT.joint.transform.localScale = new Vector3(1 / (1 + fat), 1 / (1 + fat), 1 / (1 + fat));
            joints.rightHipJNT.joint.transform.localScale = new Vector3(1 / (1 + fat), 1 / (1 + fat), 1 / (1 + fat));
            joints.leftHipJNT.joint.transform.localScale += new Vector3(hungerPercent * .1f, 0, hungerPercent * .1f);
            joints.rightHipJNT.joint.transform.localScale += new Vector3(hungerPercent * .1f, 0, hungerPercent * .1f);

            // 6. leg gets pushed further in
            joints.leftToeJNT.joint.transform.localPosition += new Vector3(0, hungerPercent * -.1f, 0);
            joints.rightToeJNT.joint.transform.localPosition += new Vector3(0, hungerPercent * -.1f, 0);

        }

        if (makeBuff)
        {
            // Thickens the upper arms by adding up to 0.4 on each elbow's y and z, then gives each
            // wrist the inverse of its elbow scale so the product of the two stays 1; elbow y 1.4
            // gives wrist y about 0.714.
            joints.rightElbowJNT.joint.transform.localScale += new Vector3 (0, hungerPercent * .4f, hungerPercent * .4f);
            joints.leftElbowJNT.joint.transform.localScale += new Vector3 (0, hungerPercent * .4f, hungerPercent * .4f);
            joints.rightWristJNT.joint.transform.localScale = new Vector3 (1/joints.rightElbowJNT.joint.transform.localScale.x, 1/joints.rightElbowJNT.joint.transform.localScale.y, 1/joints.rightElbowJNT.joint.transform.localScale.z);
            joints.leftWristJNT.joint.transform.localScale = new Vector3 (1/joints.leftElbowJNT.joint.transform.localScale.x, 1/joints.leftElbowJNT.joint.transform.localScale.y, 1/joints.leftElbowJNT.joint.transform.localScale.z);
            // Elbows also shift along local x by up to -0.006.
            joints.leftElbowJNT.joint.transform.localPosition += new Vector3(hungerPercent * -.006f, 0, 0);
            joints.rightElbowJNT.joint.transform.localPosition += new Vector3(hungerPercent * -.006f, 0, 0);

            //other side
            float localY_leftFoot = joints.leftFootJNT.joint.transform.position.y;
            // The left foot's world height was taken just before the knees grow by up to 0.1 per
            // axis.
            joints.leftKneeJNT.joint.transform.localScale += new Vector3(hungerPercent * .1f, hungerPercent * .1f, hungerPercent * .1f);
            joints.rightKneeJNT.joint.transform.localScale += new Vector3(hungerPercent * .1f, hungerPercent * .1f, hungerPercent * .1f);
            // Unity updates world positions as soon as a local transform changes, so reading the
            // foot again sees the grown knees, and the difference raises Null_JNT by what the foot
            // dropped, keeping the feet at their height.
            joints.Null_JNT.joint.transform.localPosition += new Vector3(0, localY_leftFoot - joints.leftFootJNT.joint.transform.position.y, 0);     
        }

        if (makeTall)
        {
            // Stretches back1 along x by up to 0.35, then sets back3 to its inverse so the product
            // of the two stays 1 on every axis; hungerPercent 1 gives back1 x 1.35 and back3 x
            // about 0.741.
            joints.back1JNT.joint.transform.localScale += new Vector3(hungerPercent * .35f, 0, 0);
            joints.back3JNT.joint.transform.localScale = new Vector3(1/joints.back1JNT.joint.transform.localScale.x, 1/joints.back1JNT.joint.transform.localScale.y, 1/joints.back1JNT.joint.transform.localScale.z);
            // At full value the pelvis and elbows shift by -0.008 on local x, and the knees by
            // 0.008 on local y, left up and right down.
            joints.pelvisJNT.joint.transform.localPosition += new Vector3(hungerPercent * -.008f, 0, 0);
            joints.leftKneeJNT.joint.transform.localPosition += new Vector3(0, hungerPercent * .008f, 0);
            joints.rightKneeJNT.joint.transform.localPosition += new Vector3(0, hungerPercent * -.008f, 0);
            joints.leftElbowJNT.joint.transform.localPosition += new Vector3(hungerPercent * -.008f, 0, 0);
            joints.rightElbowJNT.joint.transform.localPosition += new Vector3(hungerPercent * -.008f, 0, 0);     
        }

        if (makeBaby)
        {
            // Subtracts 0.5 from each shoulder and hip axis at hungerPercent 1, so a scale of 1
            // becomes 0.5; the hips use the same foot-height correction as makeBuff.
            joints.leftShoulderJNT.joint.transform.localScale += new Vector3 (hungerPercent * -.5f, hungerPercent * -.5f, hungerPercent * -.5f);
            joints.rightShoulderJNT.joint.transform.localScale += new Vector3 (hungerPercent * -.5f, hungerPercent * -.5f, hungerPercent * -.5f);

            //floor thing
            float localY_leftFoot = joints.leftFootJNT.joint.transform.position.y;
            joints.leftHipJNT.joint.transform.localScale += new Vector3 (hungerPercent * -.5f, hungerPercent * -.5f, hungerPercent * -.5f);
            joints.rightHipJNT.joint.transform.localScale += new Vector3 (hungerPercent * -.5f, hungerPercent * -.5f, hungerPercent * -.5f);
            joints.Null_JNT.joint.transform.localPosition += new Vector3(0, localY_leftFoot - joints.leftFootJNT.joint.transform.position.y, 0);
        }

        if (makeSkinny)
        {
            // With hungerPercent 1, skinny is 0.6 and firstBackScale 0.8, so back1 narrows to 0.8
            // on y and z, back3 gets 0.88 / 0.8 = 1.1 on those axes, and the pelvis drops to 0.6
            // on every axis.
            float skinny = hungerPercent * 0.6f;
            float firstBackScale = 1 - skinny / 3;

            joints.back1JNT.joint.transform.localScale = new Vector3(1, firstBackScale, firstBackScale);

            joints.back3JNT.joint.transform.localScale = new Vector3(1, (1 - skinny/5) / firstBackScale , (1 - skinny/5) / firstBackScale);
            joints.pelvisJNT.joint.transform.localScale = new Vector3(1 - skinny/1.5f, 1 - skinny/1.5f, 1 - skinny/1.5f);
          
            // Hips start at the inverse of the pelvis scale, 1 / 0.6 or about 1.667 at full value,
            // then lose 0.3 on x and z to about 1.367, with the foot-height correction taken
            // across that change.
            joints.leftHipJNT.joint.transform.localScale = new Vector3(1 / joints.pelvisJNT.joint.transform.localScale.x, 1 / joints.pelvisJNT.joint.transform.localScale.y, 1 / joints.pelvisJNT.joint.transform.localScale.z);
            joints.rightHipJNT.joint.transform.localScale = new Vector3(1 / joints.pelvisJNT.joint.transform.localScale.x, 1 / joints.pelvisJNT.joint.transform.localScale.y, 1 / joints.pelvisJNT.joint.transform.localScale.z);

            //floor thing
            float localY_leftFoot = joints.leftFootJNT.joint.transform.position.y;
            joints.leftHipJNT.joint.transform.localScale -= new Vector3(.3f * hungerPercent, 0, .3f * hungerPercent);
            joints.rightHipJNT.joint.transform.localScale -= new Vector3(.3f * hungerPercent, 0, .3f * hungerPercent);
            joints.Null_JNT.joint.transform.localPosition += new Vector3(0, localY_leftFoot - joints.leftFootJNT.joint.transform.position.y, 0);
            // Subtracting a negative offset raises the toes by up to 0.1 on local y, the opposite
            // of the fat shape.
            joints.leftToeJNT.joint.transform.localPosition -= new Vector3(0, hungerPercent * -.1f, 0);
            joints.rightToeJNT.joint.transform.localPosition -= new Vector3(0, hungerPercent * -.1f, 0);

            //other side
            joints.rightElbowJNT.joint.transform.localScale -= new Vector3 (0, hungerPercent * .2f, hungerPercent * .2f);
            joints.leftElbowJNT.joint.transform.localScale -= new Vector3 (0, hungerPercent * .2f, hungerPercent * .2f);
            // Elbows lost up to 0.2 on y and z just above; the wrists take the inverse so each
            // elbow-wrist product stays 1. The elbows then shift by +0.006 on local x, the reverse
            // of makeBuff.
            joints.rightWristJNT.joint.transform.localScale = new Vector3 (1/joints.rightElbowJNT.joint.transform.localScale.x, 1/joints.rightElbowJNT.joint.transform.localScale.y, 1/joints.rightElbowJNT.joint.transform.localScale.z);
            joints.leftWristJNT.joint.transform.localScale = new Vector3 (1/joints.leftElbowJNT.joint.transform.localScale.x, 1/joints.leftElbowJNT.joint.transform.localScale.y, 1/joints.leftElbowJNT.joint.transform.localScale.z);
            joints.leftElbowJNT.joint.transform.localPosition -= new Vector3(hungerPercent * -.006f, 0, 0);
            joints.rightElbowJNT.joint.transform.localPosition -= new Vector3(hungerPercent * -.006f, 0, 0);       
        }


        // The puke fountain is briefly parented to the upper mid mouth joint to place it at a
        // fixed local offset and angle, then unparented. Unity keeps the world pose when the
        // parent is cleared, so it sits at the mouth this frame without following the rig
        // afterwards.
        if (MonsterAnimator.Instance.pukeFountain != null)
        {
            // Puke Fountain
            MonsterAnimator.Instance.pukeFountain.transform.parent = MonsterObject.Instance.joints.mouthUpperMidJNT.joint.transform;
            MonsterAnimator.Instance.pukeFountain.transform.localPosition = new Vector3(0.020f, 0.015f, 0.0f);
            MonsterAnimator.Instance.pukeFountain.transform.localEulerAngles = new Vector3(90.0f, 180.0f, 180.0f);
            MonsterAnimator.Instance.pukeFountain.transform.parent = null;
        }
    }

    /// <summary>
    /// Gives a joint a world-space scale times the body's x scale. Detached from its parent with
    /// identity rotation, its localScale is its world scale. Restoring the rotation and reparenting
    /// lets Unity keep that world scale by recomputing the local one. Needs
    /// MonsterObject.Instance.body to be set.
    /// </summary>
    void SetWorldScale(CustomJoint myJoint, Vector3 worldScale)
    {
       // First, save our current parent
       Transform parentReference = myJoint.joint.transform.parent;

       // Next, save our current rotation (We need to reset that too)
       Quaternion startingRotation = myJoint.joint.transform.rotation;

       // Then parent to the world
       myJoint.joint.transform.parent = null;

       // Reset our rotation,
       // We do this because even calculating the local scales our rotation will shrunk down a tad!
       // Causing certain local scale to not be same as the one we want it to be set it. By rotating it to plain old Quaternion.Identity
       myJoint.joint.transform.rotation = Quaternion.Euler(Vector3.zero);
       
       // Set the joint's scale to the parameters scale
       myJoint.joint.transform.localScale = worldScale * (MonsterObject.Instance.body.transform.localScale.x);

       // Retrieve our roation
       myJoint.joint.transform.rotation = startingRotation;
       
       // Parent our joint back to its parent
       myJoint.joint.transform.parent = parentReference;

    }
}
