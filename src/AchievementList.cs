/// <summary>
/// Holds achievement ID strings as public static fields, so other code can refer to an achievement
/// by field name instead of repeating its text; every value shares the ACHIEVEMENT_ID_ prefix.
/// </summary>
public class AchievementList
{
	/// <summary>
	/// These fields are static but neither const nor readonly, so any code can reassign an ID at
	/// runtime and every later reader sees the new value.
	/// </summary>
	public static string
	Tickler = "ACHIEVEMENT_ID_TICKLER",
	Munchies = "ACHIEVEMENT_ID_MUNCHIES",
	Player = "ACHIEVEMENT_ID_PLAYER",
	Upset = "ACHIEVEMENT_ID_UPSET",
	AllMighty = "ACHIEVEMENT_ID_ALL_MIGHTY",
	FamilyTree = "ACHIEVEMENT_ID_FAMILY_TREE",
	CameraMan = "ACHIEVEMENT_ID_CAMERA_MAN",
	Director = "ACHIEVEMENT_ID_DIRECTOR",
	SocialBee = "ACHIEVEMENT_ID_SOCIAL_BEE",
	Memories = "ACHIEVEMENT_ID_MEMORIES",
	Lunchtime = "ACHIEVEMENT_ID_LUNCHTIME",
	BrainTraining = "ACHIEVEMENT_ID_BRAIN_TRAINING",
	FingerPainting = "ACHIEVEMENT_ID_FINGER_PAINTING",
	BestFriend = "ACHIEVEMENT_ID_BEST_FRIEND",
	KingDiva = "ACHIEVEMENT_ID_KING_DIVA",
	DontTouchTheRedButton = "ACHIEVEMENT_ID_DONT_TOUCH_THE_RED_BUTTON",
	TemptingAintIt = "ACHIEVEMENT_ID_TEMPTING_AINT_IT",
	Automator = "ACHIEVEMENT_ID_AUTOMATOR";
	/// <summary>
	/// A second group of seven IDs, declared the same way as the first eighteen.
	/// </summary>
	public static string
	Oops = "ACHIEVEMENT_ID_OOPS",
	SuchACharacter = "ACHIEVEMENT_ID_SUCH_A_CHARACTER",
	SleeypHead = "ACHIEVEMENT_ID_SLEEPY_HEAD",
	IsThisThingOn = "ACHIEVEMENT_ID_IS_THIS_THING_ON",
	AllOfThem = "ACHIEVEMENT_ID_ALL_OF_THEM",
	Professor = "ACHIEVEMENT_ID_PROFESSOR",
	Photographer = "ACHIEVEMENT_ID_PHOTOGRAPHER";
}
