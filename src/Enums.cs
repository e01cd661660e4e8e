public enum Mode
{
	/// <summary>
	/// HOME is 0, so a Mode field that is never assigned reads as HOME.
	/// </summary>
	HOME,
	EDIT,
	SHOP,
	ORDERING,
	SHARING,
	FEEDING,
	PLAY_GAME,
	PLAY_MENU,
	WELCOME
}
	
public enum MenuType
{
	MAIN_MENU,
	GALLERY,
	NORMAL,
	TOP_MENU,
	EDIT_MENU,
	EDIT_MENU_COLOR,
	MONSTER_RUNNER,
	AR,
	COINS_MENU,
}

public enum PopupType
{
	UNLOCK_MONSTER, // Could be because of sign in or a rate purchase
	UNLOCK_MONSTER_OR_VIDEO,
	PURCHASE,
	CONFIRMATION,
	FIND_IN_GALLERY,
	DELETE_OR_LOAD,
	NOTIFICATION,
	NOTIFICATION_AND_X,
	BUY_OR_RATE,
	BUY_OR_SHARE,
	SAVE_TEMP_MONSTER,
	CLEAR_ALL_PAINT,
	EARN_COINS,
	EMAIL_COLLECTOR,
	KEEP_DESIGN,
	SHOULD_EXIT_APP,
	SWEEPSTAKES,
	GPLAY,
}
 
// MonsterSet is for the Gallery. Can filter by one of these.
public enum MonsterSet
{
	/// <summary>
	/// NONE is pinned to 0, so an unset MonsterSet field holds NONE.
	/// </summary>
	NONE = 0,
	BEAST,
	HAWAIIAN,
	ICE_CREAM,
	LAVA,
	PATCH,
	SCI_FI,
	ROCKSTAR,
	BLACK_AND_WHITE,
	XMAS,
	PAINTBALL,
	EYES,
	TIKI,
	COMING_SOON,
	/// <summary>
	/// COUNT stays last because its value, 14, is the number of members before it (NONE included).
	/// New sets go above it.
	/// </summary>
	COUNT,
}

public enum CurrentState
{
	/// <summary>
	/// ANY is 0, so a CurrentState field that was never set reads as ANY.
	/// </summary>
	ANY,
	LOADING,
	HOME,
	EDIT,
	POPUP,
	BODY,
	EYES,
	FACE,
	MOUTH,
	ARMS,
	LEGS,
	HEAD,
	POSING,
	SHIRT_CUSTOM_POSING,
	SHIRT_PREMADE_POSING,
	PHONE_CASE_POSING,
	POSTCARD_POSING,
	MASK,
	OTHER,
	GALLERY,
	AR,
	ORDERING,
	SHARING,
	OPTIONS_MENU,
	PROCESSING_ORDER,
	RATE_ME,
	PAINTING,
	ZIT_POPPING,
	FARTING_SIMON,
	SLEEPING,
	EATING,
	CLEANING_PUKE,
	AD_POPUP,
}

public enum SlidingPageType
{
	CREDITS,
	DISCLAIMER,
	WARNING,
	MONSTER_RULES,
	TERMS
}
	
public enum Room {
	Home,
	Play,
	Feed,
	/// <summary>
	/// Count is not last. It is 3, and Dress, Make and Sleep take 4, 5 and 6.
	/// </summary>
	Count,
	Dress,
	Make,
	Sleep
}

// Defines which order to show up.
public enum OrderType
{
	/// <summary>
	/// Values run 0 to 4 in declaration order, so inserting a member renumbers every one after it.
	/// </summary>
	FIGURINE = 0,
	SHIRT_CUSTOM,
	SHIRT_PREMADE,
	PHONE_CASE,
	POSTCARD,
}

public enum CoverType
{
	NONE = 0,
	NEW,
	LOCKED,
	SAVED, // And unsent
}
	
public enum TutorialState
{
	/// <summary>
	/// Steps number from 0 in declaration order. Inserting a step shifts every later value, and
	/// HEY_YOU is the default.
	/// </summary>
	HEY_YOU, 			// Tutorial for the lava monster - the baby who lives in the egg. Need to get him out.
	YEAH_YOU, 			// Click the egg.
	DO_YOU_SEE_ME, 		// He reacts to click.
	PLAYING_LAVA_ANIM, 	// Playing the anim
	I_AM_TRAPPED, 		// He stops playing anim and says the speech.
	TRYING_TO_GET_OUT, 	// Try walking him out.
	CANT_ESCAPE, 		// He says the speech.
	HELP_ME,			// Dress him up.
	DEMO_TAP_MONSTER,	// Click on the body
	DONT_PUSH_ME,		// Point out the body and set a timer for dissolve.
	DEMO_SOLICIT,		// Demo tap arrow swipe left.
	PLAYING_ANGRY_ANIM, // Playing the angry anim
	TAP_TO_COME_BACK, 	// We pick him up
	NOT_GOING_ANYWHERE, // Tap to cancel -> Now We put him down.
	I_AM_TRAPPED_REMEMBER,  // Trapped again... speech.
	HELP_ME_GET_OUTTA_HERE, // Reintro to making into the monster. This time poses.
	CHANGE_MY_OUTFIT, // Make into a monster. Drag the arms out, then legs, then head.
	SHOW_LOCKED_PORTAL,
	SO_I_CAN_SNEAK,		// Drag the side portal. Take off the monster. He goes through. Exit the tread machine
	START_BY_CHANGING_SKIN, // Tells him to change.
	CHANGING_SKIN, 		// Changes skin of monster please.
	THEN_CHANGE_HEAD,		// Tells him to change more.
	CHANGING_HEAD,		// Change head of monster please.
	THEN_CHANGE_EYES,		// Tells him to change more.
	CHANGING_EYES, 		// Changes eyes of monster please.
	UNLOCKING_PORTAL, 		// Oh cool, the outfit unlocked another portal.
	OMG_PORTAL_OPENED,		// Open the portal.  He goes through.
	DEMO_TAP_MAKE_BUTTON,	// Demo tap make button.
	DEMO_EXIT_MAKE_MENU,	// Demo tap stop sign.
	BUT_WAIT,				// Stop!! Don't abandon me.
	CANT_LEAVE_FRIENDS_BEHIND,	// We need to save the starling monsters. Choose two.
	RUN_OFF_SCREEN,	// Give them outfits.
	TAP_PRE_MADE, // Pick outfit.
	STARTER_RUN_BACK_IN,	// Run back in.
	CYCLE_THROUGH_STARTERS,		// A few takes
	THEYRE_IMPRISONED,	// Oh no they're imprisoned. Tap the blue portal to jail them.
	MUST_RESCUE_THEM,  // We gotta rescue them.
	STARTER_RUN_OUT,  // Starter run out take back tap for speech. goes to dressup.
	BRING_MONSTER_BACK, // Back in speech. Cycle. Hit make button.
	GOOD_LUCK, // Good luck starling family.
	WELCOME_TO_AR,
	GYRO_HOLD_DEVICE,
	GYRO_RESET,
	GYRO_MOVE,
	GYRO_ROTATE,
	GYRO_SCALE,
	FIND_IN_OPTIONS
}

// Types of coupons available for codes.
public enum coupon {
	// Not an actual coupon. Clears the coupon.
	NONE,
	
	// Percent off adjustments for different order types.
	FIVE_PCT_OFF,
	TEN_PCT_OFF,
	TWENTY_PCT_OFF,
	THIRTY_PCT_OFF,
	
	FREE_SHIPPING,
	
	// Free monster.
	FREE_MONSTER,
	
	FREE_ALL       
}
