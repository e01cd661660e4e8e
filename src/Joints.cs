/*
 * Builds one CustomJoint per rig name string and keeps each one both as a named field and in list.
 * InitJoints must run before any joint is used: until then every field is null and list is empty.
 * Only list is filtered afterwards, so a field can still hold a CustomJoint whose joint member is
 * null.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// The monster's rig joints, found by their scene names. Fields stay public: saved designs name them
/// by path, as in "joints.back1JNT.scale".
/// </summary>
public class Joints {

	/// <summary>
	/// The name strings passed in InitJoints do not follow one pattern: the elbow, wrist, finger
	/// and thumb names have no _JNT suffix. When changing a joint, copy its string from InitJoints
	/// rather than deriving it from the field name.
	/// </summary>
	public CustomJoint back1JNT, back2JNT, back3JNT, back4JNT, pelvisJNT,
		leftShoulderJNT, leftElbowJNT, leftWristJNT, leftFingersJNT, leftThumbJNT,
		rightShoulderJNT, rightElbowJNT, rightWristJNT, rightFingersJNT, rightFingers2JNT, rightThumbJNT,
		leftHipJNT, leftKneeJNT, leftAnkleJNT, leftFootJNT, leftToeJNT,
		rightHipJNT, rightKneeJNT, rightAnkleJNT, rightFootJNT, rightToeJNT,
		leftEyeJNT, centerEyeJNT, rightEyeJNT, leftEyeBlinkJNT, centerEyeBlinkJNT, rightEyeBlinkJNT,
		mouthAllJNT, mouthLowerLeftJNT, mouthLowerMidJNT, mouthLowerRightJNT,
		mouthUpperLeftJNT, mouthUpperMidJNT, mouthUpperRightJNT,
		CTL, JNT, Null_JNT;

	/// <summary>
	/// Each InitJoints call replaces this list instead of appending to it, so calling it twice
	/// leaves no duplicates.
	/// </summary>
	public List<CustomJoint> list = new List<CustomJoint>();

	public void InitJoints() {
		back1JNT = new CustomJoint("_Back1_JNT");
		back2JNT = new CustomJoint("_Back2_JNT");
		back3JNT = new CustomJoint("_Back3_JNT");
		back4JNT = new CustomJoint("_Back4_JNT");
		pelvisJNT = new CustomJoint("_Pelvis_JNT");
		leftShoulderJNT = new CustomJoint("_L_Shoulder_JNT");
		leftElbowJNT = new CustomJoint("_L_Elbow");
		leftWristJNT = new CustomJoint("_L_wrist");
		leftFingersJNT = new CustomJoint("_L_fingers_01");
		leftThumbJNT = new CustomJoint("_L_thumb_01");
		rightShoulderJNT = new CustomJoint("_R_Shoulder_JNT");
		rightElbowJNT = new CustomJoint("_R_Elbow");
		rightWristJNT = new CustomJoint("_R_wrist");
		rightFingersJNT = new CustomJoint("_R_fingers_01");
		rightFingers2JNT = new CustomJoint("_R_fingers_02");
		rightThumbJNT = new CustomJoint("_R_thumb_01");
		leftHipJNT = new CustomJoint("_L_Hip_JNT");
		leftKneeJNT = new CustomJoint("_L_Knee_JNT");
		leftAnkleJNT = new CustomJoint("_L_Ankle_JNT");
		leftFootJNT = new CustomJoint("_L_Foot_JNT");
		leftToeJNT = new CustomJoint("_L_Toe_JNT");
		rightHipJNT = new CustomJoint("_R_Hip_JNT");
		rightKneeJNT = new CustomJoint("_R_Knee_JNT");
		rightAnkleJNT = new CustomJoint("_R_Ankle_JNT");
		rightFootJNT = new CustomJoint("_R_Foot_JNT");
		rightToeJNT = new CustomJoint("_R_Toe_JNT");
		leftEyeJNT = new CustomJoint("_L_Eye_JNT");
		centerEyeJNT = new CustomJoint("_C_Eye_JNT");
		rightEyeJNT = new CustomJoint("_R_Eye_JNT");
		leftEyeBlinkJNT = new CustomJoint("_L_EyeBlink_JNT");
		centerEyeBlinkJNT = new CustomJoint("_C_EyeBlink_JNT");
		rightEyeBlinkJNT = new CustomJoint("_R_EyeBlink_JNT");
		mouthAllJNT = new CustomJoint("_Mouth_All_JNT");
		mouthLowerLeftJNT = new CustomJoint("_Mouth_Lower_L_JNT");
		mouthLowerMidJNT = new CustomJoint("_Mouth_Lower_Mid_JNT");
		mouthLowerRightJNT = new CustomJoint("_Mouth_Lower_R_JNT");
		mouthUpperLeftJNT = new CustomJoint("_Mouth_Upper_L_JNT");
		mouthUpperMidJNT = new CustomJoint("_Mouth_Upper_Mid_JNT");
		mouthUpperRightJNT = new CustomJoint("_Mouth_Upper_R_JNT");
		CTL = new CustomJoint("CTL");
		JNT = new CustomJoint("JNT");
		Null_JNT = new CustomJoint("Null_JNT");
		// Holds every field exactly once, in declaration order, so a loop over list reaches the
		// same joints the fields name.
		list = new List<CustomJoint> {
			back1JNT, back2JNT, back3JNT, back4JNT, pelvisJNT, leftShoulderJNT,
			leftElbowJNT, leftWristJNT, leftFingersJNT, leftThumbJNT, rightShoulderJNT, rightElbowJNT,
			rightWristJNT, rightFingersJNT, rightFingers2JNT, rightThumbJNT, leftHipJNT, leftKneeJNT,
			leftAnkleJNT, leftFootJNT, leftToeJNT, rightHipJNT, rightKneeJNT, rightAnkleJNT,
			rightFootJNT, rightToeJNT, leftEyeJNT, centerEyeJNT, rightEyeJNT, leftEyeBlinkJNT,
			centerEyeBlinkJNT, rightEyeBlinkJNT, mouthAllJNT, mouthLowerLeftJNT, mouthLowerMidJNT, mouthLowerRightJNT,
			mouthUpperLeftJNT, mouthUpperMidJNT, mouthUpperRightJNT, CTL, JNT, Null_JNT,
		};
		// Drops entries whose joint member is null, so code looping over list need not check for
		// it. For example, if Null_JNT's joint is null, list keeps the other entries while
		// Null_JNT remains reachable through its field.
		list.RemoveAll(joint => joint.joint == null);
	}
}
