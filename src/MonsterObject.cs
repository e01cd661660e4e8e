/*
 * Keeps the single monster shown in the scene and everything that defines its design: piece
 * choices, hues, joint tweaks and slider values. Awake finds the model's GameObjects by name, and
 * Start initializes pieces, joints and sliders, waits for MonsterAnimator, then loads the temp
 * design. Designs are saved as text lines of the form "type;field.path;value" written by
 * reflection. Loading walks the same field paths, then ApplyLoadedMonster shows the chosen pieces
 * and reapplies skin, eyes and hues. Save slots are numbered files under path, where slot 0 is the
 * temp file, and deleting a slot renumbers the later files and menu entries. The class also builds
 * a print-design string in PlayerPrefs, switches joint colliders between body modes, and exports
 * the design's textures as hue-baked JPGs.
 */
using UnityEngine;
using System.Collections;
using System.IO;
using System.Collections.Generic;
using System;

public class MonsterObject : MonoBehaviour
{
	#region Variables
	/// <summary>
	/// Offset into MenuController.Instance.menuItems where saved slots begin: slot n sits at index
	/// 14 + n, so slot 1 is menuItems[15], right after the built-in entries.
	/// </summary>
	private const int defaultNumberOfMonsters = 15; //15 monsters already exist in the monster builder
	/// <summary>
	/// Assigned in Awake. Other code, and this class itself (Instance.pieces, Instance.shadow),
	/// reach the live monster through this field, so a second instance would replace the first.
	/// </summary>
	[HideInInspector] public static MonsterObject Instance;

	//monster pieces
	public GameObject monsterExport = null;
	/// <summary>
	/// Assigned in the Inspector rather than found by name. It survives scene loads and is the root
	/// that GenerateExport scales and toggles.
	/// </summary>
	public GameObject monsterExportContainer = null;

	/// <summary>
	/// These references are filled in Awake by GameObject.Find, which only returns active objects,
	/// so each named object must be active when Awake runs.
	/// </summary>
	[HideInInspector] public GameObject mainMonster = null;
	[HideInInspector] public GameObject monsterAll = null;
	[HideInInspector] public GameObject monsterManager = null;
	[HideInInspector] public GameObject focusPoint = null;
	[HideInInspector] public GameObject shadow = null;
	[HideInInspector] public GameObject body = null;
	[HideInInspector] public GameObject backGuitar = null;
	[HideInInspector] public GameObject smashGuitar = null;
	[HideInInspector] public GameObject handRock = null;
	[HideInInspector] public GameObject groundRock1 = null;
	[HideInInspector] public GameObject groundRock2 = null;
	[HideInInspector] public GameObject groundRock3 = null;
	[HideInInspector] public GameObject fly = null;
	[HideInInspector] public GameObject iceCreamTaste = null;
	[HideInInspector] public GameObject tongue = null;
	[HideInInspector] public GameObject snowball = null;

	//monster customization vars
	[HideInInspector] public int activeSkinIndex;
	/// <summary>
	/// Apart from activeSkinIndex and activeEyesIndex, which index skinTextures and eyeTextures
	/// directly, these indices are 1-based into their piece lists, and 0 means no piece.
	/// ApplyLoadedMonster, SetHue and the print and export code all read entry index - 1.
	/// </summary>
	[HideInInspector] public int activeArmsIndex;
	[HideInInspector] public int activeEyesIndex;
	[HideInInspector] public int activeFaceIndex;
	[HideInInspector] public int activeHeadIndex;
	[HideInInspector] public int activeMaskIndex;
	[HideInInspector] public int activeLegsIndex;
	[HideInInspector] public int activeOthersIndex;
	[HideInInspector] public int activeMouthIndex;

	/// <summary>
	/// Hues are stored as fractions from 0 to 1. SetHue multiplies by 360 when writing the shader's
	/// _HueShift, so 0.25 becomes 90 degrees.
	/// </summary>
	[HideInInspector] public float bodyHue;
	[HideInInspector] public float paintSize;
	[HideInInspector] public float armsHue;
	[HideInInspector] public float faceHue;
	[HideInInspector] public float headHue;
	[HideInInspector] public float maskHue;
	[HideInInspector] public float legsHue;
	[HideInInspector] public float othersHue;
	/// <summary>
	/// The four mouth joystick values are saved in the design file and reset to 0 by
	/// CreateNewMonster.
	/// </summary>
	[HideInInspector] public float mouthJoystick1X;
	[HideInInspector] public float mouthJoystick1Y;
	[HideInInspector] public float mouthJoystick2X;
	[HideInInspector] public float mouthJoystick2Y;
	/// <summary>
	/// Written as the "Pose" line of the print-design string.
	/// </summary>
	[HideInInspector] public int poseIndex = 1;

	/// <summary>
	/// Declaring this field hides the inherited Object.name, so inside this class name is the
	/// monster's display name, not the GameObject's name.
	/// </summary>
	[HideInInspector] public string name;
	[HideInInspector] public string description;
	[HideInInspector] public string shirtSize = string.Empty;
	[HideInInspector] public string shirtColor = string.Empty;
	[HideInInspector] public bool usingCustomTexture = false;
	[HideInInspector] public int caseSize = 2;

	[HideInInspector] public Pieces pieces = new Pieces(); //all of the pieces for the monster (each head, arm, leg, etc.)
	[HideInInspector] public Joints joints = new Joints(); //all of the joints for the monster (shoulders, elbows, legs, etc.)
	[HideInInspector] public Sliders sliders = new Sliders(); //all of the wiggly parts of the monster slider bars

	/// <summary>
	/// Set in Awake to the persistent data path plus "/". Save, load and delete build file names by
	/// plain concatenation onto it, so it must end with the separator.
	/// </summary>
	[HideInInspector] public string path = string.Empty;
	[HideInInspector] public int currentSaveFileIndex = 0; //index of the current save file being loaded/saved (0 is temp file)
	/// <summary>
	/// LoadMonster maps 0 to tempMonster.txt and any other value n to monsterDesign{n}.txt.
	/// </summary>
	private int loadingIndex = 0; //used for designating which save file to load
	[HideInInspector] public int currentMainMenuIndex = 0; //used to determine which state to go to after returning from the monster mugshot screen

	/// <summary>
	/// Name of the texture last bound to the body's _PaintTex. Comparing against it lets Awake and
	/// SetSkinTexture skip rereading CustomTexture0.png from disk when it is already bound.
	/// </summary>
	private string loadedPaintTexture = string.Empty;

	[HideInInspector] public Vector3 testVector = Vector3.zero;

	/// <summary>
	/// Saved with the design. CreateNewMonster and the random path leave it unchanged.
	/// </summary>
	public int bodyType = 0; //0-normal, 1-gyroscope

	public Texture2D fireHornTexture;
	public Texture2D fireRockHornTexture;
	public GameObject hornRocks;

	/// <summary>
	/// Decoded paint image. The old texture is destroyed before a new one is created so repeated
	/// loads do not pile up Texture2D objects.
	/// </summary>
	public Texture2D customTexture = null;
	/// <summary>
	/// Hand-off between GenerateHueTexture, which fills it, and ConvertToJPGAndSave, which encodes,
	/// destroys and clears it.
	/// </summary>
	private Texture2D toJPGTex = null;

	/// <summary>
	/// Cleared by GenerateExportOld before each texture and set by ConvertToJPGAndSave when the
	/// file is written, so only one texture is encoded at a time.
	/// </summary>
	private bool readyForNextTexture = true;

	#endregion

	#region Monster Initialization Functions
	/// <summary>
	/// Runs before Start, so every reference it finds is ready for piece init and loading. If a
	/// named prop such as "Guitar2" is not found, the SetActive(false) call after it throws and the
	/// rest of Awake does not run.
	/// </summary>
	private void Awake()
	{
		// Initialize
		Instance = this;
		activeSkinIndex = 1;
		usingCustomTexture = false;
		mainMonster = GameObject.Find("monster");
		// DontDestroyOnLoad keeps the monster, the manager, the export container and the focus
		// point alive across scene loads. The other objects found here are not passed to it.
		DontDestroyOnLoad(mainMonster);
		monsterManager = GameObject.Find("_MonsterManager");
		DontDestroyOnLoad(monsterManager);
		DontDestroyOnLoad(monsterExportContainer);
		focusPoint = GameObject.Find("FocusPoint");
		DontDestroyOnLoad(focusPoint);
		shadow = GameObject.Find("Shadow_Plane");
		monsterAll = GameObject.Find("MonsterAll");
		body = GameObject.Find("Monster_Body");

		backGuitar = GameObject.Find("Guitar");
		smashGuitar = GameObject.Find("Guitar2");
		// Props start hidden here. Other code shows them through these public fields.
		smashGuitar.SetActive(false);
		handRock = GameObject.Find("Rock_02");
		handRock.SetActive(false);
		groundRock1 = GameObject.Find("Rock_04");
		groundRock1.SetActive(false);
		groundRock2 = GameObject.Find("Rock_03");
		groundRock2.SetActive(false);
		groundRock3 = GameObject.Find("Rock_01");
		groundRock3.SetActive(false);

		tongue = GameObject.Find("_Tongue");
		tongue.SetActive(false);
		snowball = GameObject.Find("_pSphere3");
		snowball.SetActive(false);

		fly = GameObject.Find("Fly");
		fly.SetActive(false);
		iceCreamTaste = GameObject.Find("IceCream_Scoop");
		iceCreamTaste.SetActive(false);

		poseIndex = 1;

		// Every save, load and delete path in this class starts from this prefix.
		path = Application.persistentDataPath + "/";
		currentMainMenuIndex = 0;

		//current save file
		currentSaveFileIndex = PlayerPrefs.GetInt("currentSaveFileIndex", 0);

		// Binds the paint layer. With custom paint on, CustomTexture0.png is decoded into a new
		// texture (LoadImage resizes it to the image) and set as _PaintTex. If the file is gone,
		// the clear texture is used and the flag is dropped. SetSkinTexture repeats this logic.
		if(usingCustomTexture){
			string paintFilename = "CustomTexture0.png";
			string imagePath = Path.Combine(Application.persistentDataPath, paintFilename);

			// Skips the disk read when this file is already the bound paint texture.
			if(loadedPaintTexture != paintFilename){
				if (File.Exists(imagePath)){
					var fileData = File.ReadAllBytes(imagePath);
					Destroy(customTexture);
					customTexture = new Texture2D(1024, 1024);
					customTexture.LoadImage(fileData);
					body.renderer.sharedMaterial.SetTexture("_PaintTex", customTexture);
					loadedPaintTexture = paintFilename;
				}
				else{
					// A missing paint file turns custom paint off, so later saves record
					// usingCustomTexture as false.
					body.renderer.sharedMaterial.SetTexture("_PaintTex", Resources.Load("_Project/Textures/FX/clearTex") as Texture2D);
					loadedPaintTexture = "clearTex.png";
					usingCustomTexture = false;
				}
			}
		}
		else{
			body.renderer.sharedMaterial.SetTexture("_PaintTex", Resources.Load("_Project/Textures/FX/clearTex") as Texture2D);
			loadedPaintTexture = "clearTex.png";
		}
	}

	/// <summary>
	/// Runs as a coroutine. Pieces, joints and sliders must be initialized before TryToLoadMonster,
	/// because ApplyLoadedMonster indexes their lists.
	/// </summary>
	IEnumerator Start()
	{
		pieces.InitPieces();
		joints.InitJoints();
		// sliders is replaced with a fresh object before InitSliders, discarding the
		// field-initializer instance.
		sliders = new Sliders();
		sliders.InitSliders();
		
		// Yields one frame per pass until MonsterAnimator has set its Instance, logging on every
		// frame it waits.
		while(MonsterAnimator.Instance == null)
		{
			Debug.Log("Waiting for animations to be set up");
			yield return null;
		}

		MonsterAnimator.Instance.InitPersonalAnims();

		// Slot 0 is tempMonster.txt. If that file is missing, LoadMonster builds a default monster
		// with CreateNewMonster instead.
		TryToLoadMonster(0);
		
		// Normal mode gives the arms, back and feet sphere colliders and leaves the pelvis without
		// one.
		SetBodyCollisions("Normal");
	}
	#endregion

	#region Create New Monster
	/// <summary>
	/// Resets to the default design: random name and description, face 4, every other index and hue
	/// 0, joint scale one and offset zero, all pieces hidden, and sliders re-initialized.
	/// ApplyLoadedMonster then shows the result, so face 4 (pieces.face[3]) is the only piece
	/// visible on a fresh monster.
	/// </summary>
	public void CreateNewMonster()
	{
		currentMainMenuIndex = 0;

		pieces.eyesFull.gameObject.SetActive(true);
		name = GetRandomName();
		description = GetRandomDescription();

		activeSkinIndex = 0;
		usingCustomTexture = false;
		activeArmsIndex = 0;
		// Face index 4 resolves to pieces.face[3], because non-skin indices are 1-based.
		activeFaceIndex = 4;
		activeHeadIndex = 0;
		activeMaskIndex = 0;
		activeLegsIndex = 0;
		activeOthersIndex = 0;
		activeMouthIndex = 0;
		activeEyesIndex = 0;

		bodyHue = 0;
		armsHue = 0;
		faceHue = 0;
		headHue = 0;
		maskHue = 0;
		legsHue = 0;
		othersHue = 0;
		mouthJoystick1X = 0;
		mouthJoystick1Y = 0;
		mouthJoystick2X = 0;
		mouthJoystick2Y = 0;

		// These joint values are what WriteAllVariables saves as scale and position, so resetting
		// them clears the previous design's eye sizes and mouth offsets.
		foreach (CustomJoint joint in joints.list){
			joint.scale = Vector3.one;
			joint.position = Vector3.zero;
		}

		// Tracks the last non-null piece name so a missing entry can be placed in the log.
		// Consecutive gaps add "+" each time, so two nulls after "Arm_A" log "Arm_A" and then
		// "Arm_A+".
		string prevObjName = "objectZero";
		foreach (Piece piece in pieces.list){
			if(piece.gameObject != null){
				piece.gameObject.SetActive(false);
				prevObjName = piece.gameObject.name;
			}
			else{
				print("The object after " + prevObjName + " is missing");
				prevObjName += "+";
			}
		}

		// Slider values return to their initial state. The three eye sliders are saved in the
		// design.
		sliders.InitSliders();

		// Writes _HueShift 0 to the body's shared material and the body-linked pieces.
		SetHue("body", bodyHue);

		//fix hue for pieces
		foreach (Piece piece in pieces.head){
			// Every piece in each list, including hidden ones, gets the hue held in headHue, which
			// is 0 at this point. This clears shifts left by an earlier design before any of those
			// pieces are shown again.
			UsefulFunctions.SetHueOnObjectMaterials(piece.gameObject, headHue); 
		}

		foreach (Piece piece in pieces.mask){
			UsefulFunctions.SetHueOnObjectMaterials(piece.gameObject, headHue); 
		}

		foreach (Piece piece in pieces.face){
			UsefulFunctions.SetHueOnObjectMaterials(piece.gameObject, headHue); 
		}

		foreach (Piece piece in pieces.arms){
			UsefulFunctions.SetHueOnObjectMaterials(piece.gameObject, headHue); 
		}
		
		foreach (Piece piece in pieces.legs){
			UsefulFunctions.SetHueOnObjectMaterials(piece.gameObject, headHue); 
		}
		
		foreach (Piece piece in pieces.others){
			UsefulFunctions.SetHueOnObjectMaterials(piece.gameObject, headHue); 
		}

		// Applies the defaults set above: hides everything, then shows only face 4, and sets skin
		// slot 0, eye textures and zero hues.
		ApplyLoadedMonster();
		if(EyeBlinking.Instance != null)
			EyeBlinking.Instance.OpenEyes();
	}

	/// <summary>
	/// Returns true when the rolled piece is locked, and returns the index through activeIndex.
	/// COMING_SOON pieces are always rerolled, and locked pieces are rerolled when
	/// allowLockedPieces is false. The list must hold at least one acceptable entry, or the loop
	/// never ends.
	/// </summary>
	private bool GetNewPiece(List<Piece> list, out int activeIndex, bool allowLockedPieces){
		MonsterSet monsterSet = MonsterSet.NONE;
		bool keepLooping = false;
		bool pieceIsNotUnlocked = false;
		// Skin and eye textures are indexed directly, with slot 0 as a real texture. Other lists are
		// indexed from 1, where 0 means none, so the item is at activeIndex - 1.
		bool indexedDirectly = list == pieces.skinTextures || list == pieces.eyeTextures;
		
		do{
			// Range(int, int) excludes its upper bound. Lists indexed directly roll 1..Count-1, so
			// index 0 is never rolled and Count must be at least 2; lists indexed from 1 roll
			// 1..Count, so their last piece can be chosen.
			activeIndex = UnityEngine.Random.Range(1, indexedDirectly ? list.Count : list.Count + 1);
			keepLooping = false;
			if(indexedDirectly)
				monsterSet = list[activeIndex].monsterSet;
			else
				monsterSet = list[activeIndex - 1].monsterSet;
			// Locking is decided per MonsterSet through UnlockManager, not per piece, so every
			// piece in a locked set counts as locked.
			pieceIsNotUnlocked = !UnlockManager.Inst.IsUnlocked((MonsterSet)monsterSet);
			
			//keep looping if the piece is locked and we're skipping locked pieces or the piece is labelled "coming soon"
			if((pieceIsNotUnlocked && allowLockedPieces == false) || monsterSet == MonsterSet.COMING_SOON){
				keepLooping = true;
			}
		}
		while(keepLooping);

		// The value returned is the lock state of the piece finally accepted, not of any piece
		// that was rerolled.
		if(pieceIsNotUnlocked){
			return true;
		}
		return false;
	}

	/// <summary>
	/// Starts from CreateNewMonster so anything not rolled below keeps its default. On a one-in-six
	/// roll, a whole set's starter-menu button is highlighted and no pieces are rolled. Otherwise
	/// each category is rolled and hues are randomized. A design with no locked part is saved to
	/// the temp slot.
	/// </summary>
	private void CreateRandomMonsterSequence(){
		CreateNewMonster();

		activeSkinIndex = 0;
		usingCustomTexture = false;

		bool lockedPart = false;

		// Range(0, 6) returns 0 to 5, so this branch is taken on one roll in six.
		if(UnityEngine.Random.Range(0, 6) == 1){
			// Range(1, 12) yields 1 to 11, which are cast to MonsterSet values.
			MonsterSet randomlyChosenMonsterSet = (MonsterSet)UnityEngine.Random.Range(1, 12);
			lockedPart = !UnlockManager.Inst.IsUnlocked(randomlyChosenMonsterSet);
			// Every starter-menu item whose set matches the rolled set gets highlighted, not just
			// the first one.
			MenuController starterMenu = HomeGUI.Instance.GetMenuControllerByName("StarterMenu");
			foreach(MenuListing item in starterMenu.menuItems){
				if(item.monsterSet == randomlyChosenMonsterSet){
					MenuButtonManager.Instance.HighlightButton(item);
				}
			}
			// setToUnlock is cleared on both branches.
			UnlockManager.Inst.setToUnlock = MonsterSet.NONE;
		}
		else{
			UnlockManager.Inst.setToUnlock = MonsterSet.NONE;
			bool allowLockedPieces = true; //applies to skin textures only
			lockedPart = false;
			// Passing allowLockedPieces && !lockedPart means that once one category returns a
			// locked piece, every later category must roll unlocked ones. A random monster
			// therefore has at most one locked part, and if skin comes up locked, arms through
			// eyes are all unlocked.
			if(GetNewPiece(pieces.skinTextures, out activeSkinIndex, (allowLockedPieces && !lockedPart))) { lockedPart = true; }
			if(GetNewPiece(pieces.arms, out activeArmsIndex, (allowLockedPieces && !lockedPart))) { lockedPart = true; }
			if(GetNewPiece(pieces.face, out activeFaceIndex, (allowLockedPieces && !lockedPart))) { lockedPart = true; }
			if(GetNewPiece(pieces.head, out activeHeadIndex, (allowLockedPieces && !lockedPart))) { lockedPart = true; }
			if(GetNewPiece(pieces.legs, out activeLegsIndex, (allowLockedPieces && !lockedPart))) { lockedPart = true; }
			if(GetNewPiece(pieces.mouth, out activeMouthIndex, (allowLockedPieces && !lockedPart))) { lockedPart = true; }
			if(GetNewPiece(pieces.eyeTextures, out activeEyesIndex, (allowLockedPieces && !lockedPart))) { lockedPart = true; }
			// Mask and others are never randomized, and 0 means no piece.
			activeMaskIndex = 0;
			activeOthersIndex = 0;

			// Range(0, 100) / 100 gives 0.00 to 0.99 in steps of 0.01. For example, 37 gives 0.37,
			// which SetHue turns into 133.2 degrees.
			bodyHue = ((float)UnityEngine.Random.Range(0, 100)) / 100;
			armsHue = ((float)UnityEngine.Random.Range(0, 100)) / 100;
			faceHue = ((float)UnityEngine.Random.Range(0, 100)) / 100;
			headHue = ((float)UnityEngine.Random.Range(0, 100)) / 100;
			maskHue = ((float)UnityEngine.Random.Range(0, 100)) / 100;
			legsHue = ((float)UnityEngine.Random.Range(0, 100)) / 100;
			othersHue = ((float)UnityEngine.Random.Range(0, 100)) / 100;

			ApplyLoadedMonster();
		}

		// A locked result shows the lock and is not saved. An unlocked one turns the lock off and
		// overwrites tempMonster.txt through TryToSaveMonster(true, false).
		if(lockedPart){
			MenuButtonManager.Instance.TurnLockOn();
		}
		else{
			MenuButtonManager.Instance.TurnLockOff();
			TryToSaveMonster(true, false);
		}

		HomeGUI.Instance.SetMonsterNameText(name);
		HomeGUI.Instance.homeDescription.text = description;
		// Stored on HomeGUI so TryToSaveMonster refuses saves while this locked design is showing.
		HomeGUI.Instance.isLockedRandomMonster = lockedPart;

		// Joint sphere colliders are disabled for a locked monster and enabled otherwise.
		ToggleBodyCollisions(!lockedPart);

		MonsterAnimator.Instance.VibrateDevice();

		MonsterAnimator.Instance.PlayAnim("DizzyEnd", true);
		GameplayCamera.Instance.ShakeCamera(0.005f, 0.25f);
		ParticleManager.Inst.CreateParticleSystem(ParticleManager.Inst.RandomExplosion1, 0.5f, Vector3.zero);
		// The second explosion is placed at the shadow plane and rotated 90 degrees about X.
		ParticleSystem particlesSystem = ParticleManager.Inst.CreateParticleSystem(ParticleManager.Inst.RandomExplosion2, 0.5f, Instance.shadow.transform.position);
		particlesSystem.transform.localEulerAngles = new Vector3(90, 0, 0);
		
		if(!lockedPart){
			// Set only when the random design was saved, which is the unlocked case.
			PlayerPrefs.SetString("IsRandomlyCreatedMonster", "true");
		}

		HomeGUI.Instance.CheckToDisplayXmasScene();
	}

	/// <summary>
	/// Entry point for random creation. The whole sequence runs synchronously in
	/// CreateRandomMonsterSequence.
	/// </summary>
	public void CreateRandomMonster(bool generatePopup)
	{
		CreateRandomMonsterSequence();
	}

	//names for random monster!
	private string GetRandomName()
	{
		List<string> names = new List<string>
		{
            "Levi", "Clayton", "Mike", "Tim", "Bobby",
            "Big Evil", "Hill Billy", "Mamdouh", "Jerome", "Cyril",
            "Dean", "Matt", "Zach", "Vic", "Sophia", "Didier", "Elf"
        };
		
		// Range(int, int) excludes its upper bound, so every index from 0 to Count - 1 can be
		// picked with equal chance.
		return names[UnityEngine.Random.Range(0, names.Count)];
	}

	private string GetRandomDescription()
	{
		List<string> descriptions = new List<string>
		{
			"Smells like a rotting banana",
			"Strongly dislikes dolphins",
			"Doesn't play well with others",
			"Nominated for a Grammy",
			"Not wearing pants",
			"Sold his soul to Walmart"
		};
		
		// Same selection as GetRandomName, over the description list.
		return descriptions[UnityEngine.Random.Range(0, descriptions.Count)];
	}
	#endregion

	#region Loading
	/// <summary>
	/// Returns whether the design loaded. On failure, currentSaveFileIndex drops to 0 so later
	/// saves go to the temp file. On success with a nonzero slot, that slot becomes current. On
	/// success with 0, the current slot is left as it was.
	/// </summary>
	public bool TryToLoadMonster(int saveFileIndex)
	{
		if(EyeBlinking.Instance != null) EyeBlinking.Instance.OpenEyes();
		
		//temporarily save values in case load fails, which would set the saveFileIndex to 0 (temp save file)
		loadingIndex = saveFileIndex;

		if(!LoadMonster())
		{
			currentSaveFileIndex = 0;
			return false;
		}
		else if(saveFileIndex != 0)
		{
			currentSaveFileIndex = saveFileIndex;
		}
		return true;
	}

	/// <summary>
	/// Reads the file chosen by loadingIndex line by line. The first section's type tag is not
	/// read; the parse is chosen by the runtime type of the field's current value. For example,
	/// "vector3;joints.leftEyeJNT.scale;1;1.2;1" walks joints, then leftEyeJNT, and sets scale to
	/// (1, 1.2, 1). Any exception returns false, and fields set before the failure keep their new
	/// values.
	/// </summary>
	public bool LoadMonster()
	{
		StreamReader sr = null;
		try{
			//get the file location
			string tempPath = path + "monsterDesign" + loadingIndex.ToString() + ".txt";
			if(loadingIndex == 0)
			{
				tempPath = path + "tempMonster.txt";
			}

			//see if the file exists
			if(File.Exists(tempPath))
			{
				//open and read the file line by line
				sr = new StreamReader(tempPath);
				bool EndOfFile = false;
				do{
					string line = sr.ReadLine();
					if(line == null)
					{
						EndOfFile = true;
						break;
					}
					else
					{
						//for each line, in format: dataType;variableName;varValue, split based on the ;
						string[] lineSections = line.Split(';');
						if(lineSections.Length > 0)
						{
							//access the correct variable from variable name
							object objField = this;
							// A dotted path such as "sliders.leftEye.sliderValue" is resolved one
							// field at a time, starting from this object.
							string[] fieldName = lineSections[1].Split('.');
							int curIndex = 0;
							foreach(string fieldSection in fieldName)
							{
								// Every segment except the last is dereferenced, leaving objField
								// on the object that owns the final field, so SetValue can write
								// into it.
								if(curIndex < fieldName.Length - 1)
								{
									objField = objField.GetType().GetField(fieldSection).GetValue(objField);
								}
								curIndex++;
							}
							// A name or description containing ';' was split into extra sections.
							// These are joined back into section 2, so "string;name;Big;Bad"
							// restores "Big;Bad".
							if(fieldName[0] == "name" || fieldName[0] == "description")
							{
								if(lineSections.Length > 3)
								{
									for(int idx = 3; idx < lineSections.Length; idx++)
									{
										lineSections[2] += ";" + lineSections[idx];
									}
								}
							}

							//then set that variables value based on the type
							string type = objField.GetType().GetField(fieldName[fieldName.Length - 1]).GetValue(objField).GetType().ToString();

							switch(type)
							{
							case "System.Single":
							case "System.Double":
							case "System.Float":
								// float.Parse here and ToString in WriteVariable both use the
								// current culture, so a file round-trips when it is written and
								// read under the same culture.
								objField.GetType().GetField(fieldName[fieldName.Length - 1]).SetValue(objField, float.Parse(lineSections[2]));
								break;
								
							case "System.Boolean":
								// bool.Parse accepts the "True" and "False" that bool.ToString
								// writes.
								objField.GetType().GetField(fieldName[fieldName.Length - 1]).SetValue(objField, bool.Parse(lineSections[2]));
								break;
								
							case "System.Int32":
								objField.GetType().GetField(fieldName[fieldName.Length - 1]).SetValue(objField, int.Parse(lineSections[2]));
								break;
								
							case "System.String":
								objField.GetType().GetField(fieldName[fieldName.Length - 1]).SetValue(objField, lineSections[2]);
								break;
								
							// Sections 2 to 4 hold x, y and z in the order WriteVariable writes
							// them.
							case "UnityEngine.Vector3":
								objField.GetType().GetField(fieldName[fieldName.Length - 1]).SetValue(objField,
									new Vector3(float.Parse(lineSections[2]),
									            float.Parse(lineSections[3]), 
									            float.Parse(lineSections[4]))
									           );
								break;
								
							// Fields of other types are left unchanged, without logging.
							default:
								break;
							}
						}
					}
				}
				while(EndOfFile == false);
				sr.Close();
				// Values only reach the model here. Until this call, the fields hold the loaded
				// numbers while the scene still shows the old design.
				ApplyLoadedMonster();
				if(EyeBlinking.Instance != null) EyeBlinking.Instance.OpenEyes();
				if(HomeGUI.Instance != null) {
					HomeGUI.Instance.SetMonsterNameText(name);
					if(HomeGUI.Instance.homeDescription != null)
					HomeGUI.Instance.homeDescription.text = UsefulFunctions.GetWrappedText(description, 42);
					HomeGUI.Instance.CheckToDisplayXmasScene();
				}
			}
			else
			{
				// A missing file is not an error path: a default monster is built and shown, and
				// false tells TryToLoadMonster to fall back to slot 0.
				Debug.Log("Missing " + tempPath);
				CreateNewMonster();
				if (HomeGUI.Instance != null){
					HomeGUI.Instance.SetMonsterNameText(name);
					if(HomeGUI.Instance.homeDescription != null)
						HomeGUI.Instance.homeDescription.text = UsefulFunctions.GetWrappedText(description, 42);
					HomeGUI.Instance.CheckToDisplayXmasScene();
				}
				return false;
			}
		}
		catch
		{
			// The reader is closed on failure. The model and UI are not refreshed, so they keep
			// showing the previous design.
			if(sr != null) sr.Close();
			Debug.Log("Loading failed");
			return false;
		}
		return true;
	}
	#endregion

	#region Saving
	//base save monster for most buttons
	public void TryToSaveMonster(bool saveTemp, bool presentMugshot)
	{
		// Nothing is written while a locked random monster is displayed. A temp save uses slot 0.
		// A real save asks GetNextSaveIndex for a new slot and persists that choice.
		if(!HomeGUI.Instance.isLockedRandomMonster){
			// The slot index is updated before the storage check, so it changes even when the save
			// is refused for lack of space.
			currentSaveFileIndex = (saveTemp ? 0 : GetNextSaveIndex(currentSaveFileIndex, true));
			
			if(TempVariables.enoughSpaceToSave == true)
			{
				SaveMonster(saveTemp, presentMugshot);
			}
			else if(TempVariables.enoughSpaceToSave == false && TempVariables.tutorialActive == false)
			{
				PopupManager.Inst.LaunchPopup("Not enough storage.  Free some space on your device.", 22, PopupType.NOTIFICATION);
				PopupManager.Inst.prevState = CurrentState.HOME;
			}
		}
	}

	//monster save file(save files) logic
	public int GetNextSaveIndex(int startIndex, bool reset)
	{
		// Returns the count of files whose name contains "monsterDesign", plus one, as the next
		// slot. Once that passes maxSaveFiles, slots are reused in turn from PlayerPrefs
		// "nextOverwriteIndex". startIndex only matters when it is negative: then it is returned
		// unchanged and nothing is scanned.
		int curSaveFileIndex = startIndex;
		if(curSaveFileIndex >= 0)
		{
			DirectoryInfo dir = new DirectoryInfo(path);
			FileInfo[] info = dir.GetFiles("*.*");

			int count = 0;
			for(int i = 0; i < info.Length; i++)
			{
				if(info[i].Name.Contains("monsterDesign"))
				{
					count++;
				}
			}
			curSaveFileIndex = count + 1;
			// Worked case with a limit of 10: when 10 design files exist, the count gives 11, so
			// the stored overwrite index is used (say 1) and 2 is stored. When the stored value is
			// 10, 10 is used and the stored value wraps to 1.
			if(curSaveFileIndex > TempVariables.maxSaveFiles)
			{
				int nextOverwriteIndex = PlayerPrefs.GetInt("nextOverwriteIndex", 1);
				curSaveFileIndex = nextOverwriteIndex;
				nextOverwriteIndex++;
				if(nextOverwriteIndex > TempVariables.maxSaveFiles)
				{
					nextOverwriteIndex = 1;
				}
				// With reset false, the slot is computed but neither PlayerPrefs key changes, so
				// the call can preview the next slot.
				if(reset)
				{
					PlayerPrefs.SetInt("nextOverwriteIndex", nextOverwriteIndex);
				}
			}
			if(reset)
			{
				PlayerPrefs.SetInt("currentSaveFileIndex", curSaveFileIndex);
			}
		}
		return curSaveFileIndex;
	}

	/// <summary>
	/// Writes the design to the temp file or to monsterDesign{currentSaveFileIndex}.txt. The slot
	/// index must already be set, which TryToSaveMonster does.
	/// </summary>
	public void SaveMonster(bool saveTemp, bool presentMugshot)
	{
		//get filename and create a file there
		string filename = path + (saveTemp ? "tempMonster.txt" : "monsterDesign" + currentSaveFileIndex.ToString() + ".txt");
		
		// The StreamWriter path constructor creates the file or overwrites an existing one, so
		// saving again to a slot replaces it.
		StreamWriter sw = new StreamWriter(filename);
		
		//write all of the usable variables
		WriteAllVariables(sw);
		sw.Close();

		//if we're saving a "real" file, then also save the temp file and the monster mugshot
		if(saveTemp == false)
		{
			//copy to temp file
			string tempPath = path + "tempMonster.txt";
			// File.Copy without the overwrite flag throws when the target exists, so the old temp
			// file is deleted first. After a real save, the temp file mirrors the saved slot.
			if (File.Exists(tempPath)){
				File.Delete(tempPath);
			}
			File.Copy(filename, tempPath);

			//save the monster mugshot
			ScreenshotTaker.Instance.toSaveMugshot = true;
			ScreenshotTaker.Instance.presentMugshot = presentMugshot;

			Achievements.IncrementAchievement(AchievementList.FamilyTree, 1);
		}
		// CustomTexture0.png is the working paint image. A real save copies it to
		// CustomTexture{slot}.png, the file DeleteCurrentSaveFile removes and renumbers with the
		// slot.
		string paintedSkinFilename = Path.Combine(Application.persistentDataPath, "CustomTexture0.png");
		if(File.Exists(paintedSkinFilename)){
			if(saveTemp == false){
				string savedMonsterPaintedSkinFilename = Path.Combine(Application.persistentDataPath, "CustomTexture" + this.currentSaveFileIndex + ".png");
				if (File.Exists(savedMonsterPaintedSkinFilename)){
					File.Delete(savedMonsterPaintedSkinFilename);
				}
				File.Copy(paintedSkinFilename, savedMonsterPaintedSkinFilename);
			}
			if(currentSaveFileIndex > 0 && saveTemp == false){
				TempVariables.Instance.changedCustomPaintedSkin = false;
			}
		}
	}
	#endregion

	/// <summary>
	/// Defines everything a design file contains. A field not listed here is not saved, and
	/// LoadMonster restores only the paths it finds, so a new persistent field needs a line here
	/// and a type LoadMonster can parse.
	/// </summary>
	private void WriteAllVariables(StreamWriter sw)
	{
		//write every variable, add new lines for each new variable
		WriteVariable(sw, "name");
		WriteVariable(sw, "description");
		
		WriteVariable(sw, "bodyType");
		WriteVariable(sw, "usingCustomTexture");
		
		WriteVariable(sw, "activeSkinIndex");
		WriteVariable(sw, "activeArmsIndex");
		WriteVariable(sw, "activeEyesIndex");
		WriteVariable(sw, "activeFaceIndex");
		WriteVariable(sw, "activeHeadIndex");
		WriteVariable(sw, "activeMaskIndex");
		WriteVariable(sw, "activeLegsIndex");
		WriteVariable(sw, "activeOthersIndex");
		WriteVariable(sw, "activeMouthIndex");
		
		WriteVariable(sw, "bodyHue");
		WriteVariable(sw, "armsHue");
		WriteVariable(sw, "faceHue");
		WriteVariable(sw, "headHue");
		WriteVariable(sw, "maskHue");
		WriteVariable(sw, "legsHue");
		WriteVariable(sw, "othersHue");

		WriteVariable(sw, "mouthJoystick1X");
		WriteVariable(sw, "mouthJoystick1Y");
		WriteVariable(sw, "mouthJoystick2X");
		WriteVariable(sw, "mouthJoystick2Y");
		
		WriteVariable(sw, "currentMainMenuIndex");
		
		//access each individual piece and call writeVariable for it
        WriteVariable(sw, "joints.back1JNT.scale");
		WriteVariable(sw, "joints.back2JNT.scale");
		WriteVariable(sw, "joints.back3JNT.scale");
		WriteVariable(sw, "joints.leftShoulderJNT.scale");
		WriteVariable(sw, "joints.leftElbowJNT.scale");
		WriteVariable(sw, "joints.leftWristJNT.scale");
		WriteVariable(sw, "joints.leftFingersJNT.scale");
		WriteVariable(sw, "joints.leftThumbJNT.scale");
		WriteVariable(sw, "joints.leftHipJNT.scale");
		WriteVariable(sw, "joints.leftKneeJNT.scale");
		WriteVariable(sw, "joints.leftFootJNT.scale");
		WriteVariable(sw, "joints.leftAnkleJNT.scale");
		WriteVariable(sw, "joints.pelvisJNT.scale");
		WriteVariable(sw, "joints.rightHipJNT.scale");
		WriteVariable(sw, "joints.rightKneeJNT.scale");
		WriteVariable(sw, "joints.rightFootJNT.scale");
		WriteVariable(sw, "joints.rightAnkleJNT.scale");
		WriteVariable(sw, "joints.rightShoulderJNT.scale");
		WriteVariable(sw, "joints.rightElbowJNT.scale");
		WriteVariable(sw, "joints.rightWristJNT.scale");
        WriteVariable(sw, "joints.rightFingersJNT.scale");
		WriteVariable(sw, "joints.rightThumbJNT.scale");
		
		WriteVariable(sw, "joints.leftEyeJNT.scale");
		WriteVariable(sw, "joints.centerEyeJNT.scale");
		WriteVariable(sw, "joints.rightEyeJNT.scale");
		WriteVariable(sw, "joints.mouthLowerMidJNT.position");
		WriteVariable(sw, "joints.mouthLowerLeftJNT.position");
		WriteVariable(sw, "joints.mouthLowerRightJNT.position");
		WriteVariable(sw, "joints.mouthUpperMidJNT.position");
		WriteVariable(sw, "joints.mouthUpperRightJNT.position");
		WriteVariable(sw, "joints.mouthUpperLeftJNT.position");

		WriteVariable(sw, "sliders.rightEye.sliderValue");
		WriteVariable(sw, "sliders.centerEye.sliderValue");
		WriteVariable(sw, "sliders.leftEye.sliderValue");
	}
	
	/// <summary>
	/// Resolves the dotted path on this object, including the last segment, then tags the value by
	/// its runtime type. For example, a bodyHue of 0.37 is written as "float;bodyHue;0.37".
	/// </summary>
	private void WriteVariable(StreamWriter sw, string variableName)
	{
		//access the correct variable
		string type = "string";
		string value = string.Empty;
		object objField = this;
		string[] fieldName = variableName.Split('.');
		foreach(string fieldSection in fieldName)
		{
			try
			{
				// A failed segment is logged, and the walk goes on from the last value it reached.
				objField = objField.GetType().GetField(fieldSection).GetValue(objField);
			}
			catch
			{
				Debug.Log("Variable \"" + variableName + "\" is invalid");
			}
		}

		// A null value writes no line, so loading that file leaves the field at whatever it held
		// before.
		if(objField != null)
		{
			//get the end variable and its data type
			string typeName = objField.GetType().ToString();
			// Vector3 is replaced below with its three components. Every other type uses its
			// ToString text.
			value = objField.ToString();

			switch(typeName)
			{
			case "System.Single":
			case "System.Double":
			case "System.Float":
				type = "float";
				break;
				
			case "System.Boolean":
				type = "bool";
				break;
				
			case "System.Int32":
				type = "int";
				break;
				
			case "System.String":
				type = "string";
				break;
				
			case "UnityEngine.Vector3":
				type = "vector3";
				Vector3 castVector = (Vector3)objField;
				// The three components are split by ';', which LoadMonster reads as sections 2 to
				// 4.
				value = castVector.x + ";" + castVector.y + ";" + castVector.z;
				break;
				
			default:
				Debug.Log("Missing parser for type: " + typeName);
				break;
			}

			//figure out what the data type is
			//write it out with correct formatting
			sw.Write(type + ";" + variableName + ";" + value + "\n");
		}
		else
		{
			Debug.Log("No variable named: " + objField);
		}
	}
	
	#region Print Design

	// recursively add a pieces renders to list
	string GetTexturesInPiece(GameObject gameObject, List<string> prevTextureNames)
	{
		string textures = string.Empty; // string stored as "TextureHue,textName,textHue"

		// Walks only active objects. An inactive object stops the walk for its whole subtree.
		// prevTextureNames is shared through the recursion, so each texture name is listed once,
		// with the hue of the first material found depth-first.
		if(gameObject.activeSelf)
		{
			if(gameObject.renderer != null)
			{
				var mats = gameObject.renderer.sharedMaterials;
				foreach(Material material in mats)
				{
					if(material.mainTexture != null)
					{
						bool addToPrints = true;

						foreach(string prevTextureName in prevTextureNames)
						{
							if(prevTextureName == material.mainTexture.name)
							{
								addToPrints = false;
								break;
							}
						}

						if(addToPrints)
						{
							var texture = material.mainTexture;
							float currentHue = 0;

							// Materials without a _HueShift property are listed with hue 0.
							if(material.HasProperty("_HueShift"))
								currentHue = material.GetFloat("_HueShift");

							textures += "TextureHue," + texture.name + "," + currentHue + "\n";
							prevTextureNames.Add(material.mainTexture.name);
						}
					}
				}
			}

			// recurse through children
			foreach (Transform child in gameObject.transform)
			{
				textures += GetTexturesInPiece(child.gameObject, prevTextureNames);
			}
		}
		return textures;
	}

	/// <summary>
	/// Prepends four payment lines to the stored print string. It must run after
	/// SavePrintDesignString, and each extra call prepends the lines again.
	/// </summary>
	public void CombinePrintDesignWithPaymentInfo(){
		string designString = "PaymentStatus," + PlayerPrefs.GetString("paymentStatus") + "\n";
		designString += "PaymentType," + PlayerPrefs.GetString("paymentType") + "\n";
		designString += "PaymentPayID," + PlayerPrefs.GetString("paymentPayID") + "\n";
		designString += "PaymentAppID," + PlayerPrefs.GetString("paymentAppID") + "\n";
		PlayerPrefs.SetString("PrintDesignString", designString + PlayerPrefs.GetString("PrintDesignString"));
	}
	
	// create a printed design string of the current monster and store to PlayerPrefs
	public void SavePrintDesignString()
	{
        //head
        string designString = "MonsterDesign - " + DateTime.Now + "\n";
        // Builds a line-per-field, comma-separated record: order and shipping data, contact fields
        // read from PlayerPrefs, design text, textures, pieces, eye scales, mouth positions and
        // pose. The result replaces PrintDesignString.
        designString += "OrderInfo," + OrderManager.inst.GetOrderDescription() + "\n";
		designString += "ShippingMethod," + TempVariables.Instance.shippingMethod + "\n";

		designString += "FirstName," + PlayerPrefs.GetString("FirstName") + "\n";
        designString += "LastName," + PlayerPrefs.GetString("LastName") + "\n";
        designString += "Country," + PlayerPrefs.GetString("Country") + "\n";
        designString += "Address1," + PlayerPrefs.GetString("Address1") + "\n";
        designString += "Address2," + PlayerPrefs.GetString("Address2") + "\n";
        // Address3 is always written with an empty value.
        designString += "Address3," + "\n";
        designString += "City," + PlayerPrefs.GetString("City") + "\n";
        designString += "Area," + PlayerPrefs.GetString("State") + "\n";
        designString += "PostalCode," + PlayerPrefs.GetString("Zipcode") + "\n";
        designString += "PhoneNumber," + PlayerPrefs.GetString("PhoneNumber") + "\n";
		designString += "Email," + PlayerPrefs.GetString("Email") + "\n";
		designString += "Language," + Application.systemLanguage.ToString() + "\n";
        designString += "Name," + name + "\n";
        designString += "Description," + description + "\n";
        designString += "UsingPaintTexture," + usingCustomTexture.ToString() + "\n";
        // Skin and eye textures are indexed directly, not index - 1. The other piece lines use
        // index - 1.
        designString += "SetTexture,body," + pieces.skinTextures[activeSkinIndex].texture.name + "\n";
        designString += "SetTexture,eyes," + pieces.eyeTextures[activeEyesIndex].texture.name + "\n";
        // Adds every texture in use on the active part of the monster hierarchy, with its current
        // hue shift.
        designString += GetTexturesInPiece(this.monsterAll, new List<string>());
        designString += "Piece,_ALL\n";


		if(activeArmsIndex > 0) { designString += "Piece," + pieces.arms[activeArmsIndex - 1].gameObject.name + "\n"; }
		if(activeFaceIndex > 0) { designString += "Piece," + pieces.face[activeFaceIndex - 1].gameObject.name + "\n"; }
		if(activeHeadIndex > 0) { designString += "Piece," + pieces.head[activeHeadIndex - 1].gameObject.name + "\n"; }
		if(activeMaskIndex > 0) { designString += "Piece," + pieces.mask[activeMaskIndex - 1].gameObject.name + "\n"; }
		if(activeLegsIndex > 0) { designString += "Piece," + pieces.legs[activeLegsIndex - 1].gameObject.name + "\n"; }
		if(activeMouthIndex > 0) { designString += "Piece," + pieces.mouth[activeMouthIndex - 1].gameObject.name + "\n"; }
		if(activeOthersIndex > 0) { designString += "Piece," + pieces.others[activeOthersIndex - 1].gameObject.name + "\n"; }

		//Scale up eyes to compensate for head shrinking in 3D print
		if (activeFaceIndex > 0) {
			// Collects every object under the active face, including the face itself.
			List<GameObject> prefabObjects = UsefulFunctions.GetAllGameObjectsInFamilyTree(pieces.face[activeFaceIndex - 1].gameObject, true);
			foreach (GameObject obj in prefabObjects) {
				if (obj.GetComponent<SkinnedMeshRenderer>() != null) {
					Transform rootBone = (obj.GetComponent("SkinnedMeshRenderer") as SkinnedMeshRenderer).rootBone;
					// lossyScale is the world scale, so it includes parent scaling and joint scale
					// edits as well as the bone's own scale.
					if(rootBone.name == "L_eye 1" || rootBone.name == "C_Eye" || rootBone.name == "R_eye 1") {
						designString += "LossyScale," + obj.name + "," + rootBone.lossyScale.x + "," + rootBone.lossyScale.y + "," + rootBone.lossyScale.z + "\n";
					}
				}
				
			}
		}

		//mouth positions        
		Vector3 trans = 
            joints.mouthLowerLeftJNT.joint.transform.localPosition 
            + joints.mouthLowerLeftJNT.position;
		// Each mouth line is the joint's local position plus the saved offset. A local position of
		// (0, 0.1, 0) plus an offset of (0.01, 0, 0) writes "0.01,0.1,0".
		designString += "Position," + joints.mouthLowerLeftJNT.joint.name + "," 
            + trans.x + "," + trans.y + "," + trans.z + "\n";
		
		trans = 
            joints.mouthLowerMidJNT.joint.transform.localPosition 
            + joints.mouthLowerMidJNT.position;
		designString += "Position," + joints.mouthLowerMidJNT.joint.name + "," 
            + trans.x + "," + trans.y + "," + trans.z + "\n";
		
		trans = 
            joints.mouthLowerRightJNT.joint.transform.localPosition 
            + joints.mouthLowerRightJNT.position;
		designString += "Position," + joints.mouthLowerRightJNT.joint.name + "," 
            + trans.x + "," + trans.y + "," + trans.z + "\n";
		
		trans = 
            joints.mouthUpperLeftJNT.joint.transform.localPosition 
            + joints.mouthUpperLeftJNT.position;
		designString += "Position," + joints.mouthUpperLeftJNT.joint.name + "," 
            + trans.x + "," + trans.y + "," + trans.z + "\n";
		
		trans = 
            joints.mouthUpperMidJNT.joint.transform.localPosition 
            + joints.mouthUpperMidJNT.position;
		designString += "Position," + joints.mouthUpperMidJNT.joint.name + "," 
            + trans.x + "," + trans.y + "," + trans.z + "\n";
		
		trans = 
            joints.mouthUpperRightJNT.joint.transform.localPosition 
            + joints.mouthUpperRightJNT.position;
		designString += "Position," + joints.mouthUpperRightJNT.joint.name + "," 
            + trans.x + "," + trans.y + "," + trans.z + "\n";

        designString += "Pose," + poseIndex + "\n";
		
		// Overwrites any earlier print string, including payment lines added by
		// CombinePrintDesignWithPaymentInfo.
		PlayerPrefs.SetString("PrintDesignString",designString);
		
		// The working paint file is copied to CustomTexturePrint.png. The existing copy is deleted
		// first because File.Copy will not overwrite.
		if(usingCustomTexture)
		{
			string imagePath = Path.Combine(Application.persistentDataPath, "CustomTexture");
			
			if (File.Exists(imagePath + "0.png"))
			{
				if(File.Exists(imagePath + "Print.png"))
				{
					File.Delete(imagePath + "Print.png");
				}
				File.Copy(imagePath + "0.png", imagePath + "Print.png");
			}
		}
	}
	#endregion

	#region Monster File Helper Functions
	//delete the currently selected save file
	public void DeleteCurrentSaveFile()
	{
		// Only real slots (greater than 0) can be deleted. The slot's design, mugshot and paint
		// files are removed, the later files are renumbered to close the gap, and HomeGUI's
		// previous index and the menu list are shifted to match.
		if(currentSaveFileIndex > 0)
		{
			//move around all the monster files after the deleted one
			DirectoryInfo dir = new DirectoryInfo(path);
			if(File.Exists(path + "monsterDesign" + currentSaveFileIndex + ".txt"))
			{
				File.Delete(path + "monsterDesign" + currentSaveFileIndex + ".txt");
			}
			if(File.Exists(path + "SavedMonster" + currentSaveFileIndex + ".jpg"))
			{
				File.Delete(path + "SavedMonster" + currentSaveFileIndex + ".jpg");
			}
			if(File.Exists(path + "SavedMonster" + currentSaveFileIndex + ".png"))
			{
				File.Delete(path + "SavedMonster" + currentSaveFileIndex + ".png");
			}
			if(File.Exists(path + "CustomTexture" + currentSaveFileIndex + ".png"))
			{
				File.Delete(path + "CustomTexture" + currentSaveFileIndex + ".png");
			}
			// The directory is scanned after the deletes, so the deleted slot is not counted.
			FileInfo[] info = dir.GetFiles("*.*");
			
			List<FileInfo> fileList = new List<FileInfo>();
			for(int i = 0; i < info.Length; i++)
			{
				if(info[i].Name.Contains("monsterDesign"))
				{
					fileList.Add(info[i]);
				}
			}
			
			if(fileList.Count > 0)
			{
				int curNumber = 0;
				// Each pass moves the smallest slot number above curNumber to curNumber + 1. After
				// deleting 3 from slots 1, 2, 3, 4 and 5, the passes map 1 to 1, 2 to 2, 4 to 3
				// and 5 to 4, and the loop stops when curNumber reaches the four remaining files.
				do
				{
					// 10000 is the search ceiling. If no higher slot exists, it stays 10000, the
					// File.Exists checks fail, and nothing moves in that pass.
					int nextUseableSaveNumber = 10000;
					fileList = new List<FileInfo>();
					// The directory is rescanned on each pass because the previous pass renamed
					// files.
					info = dir.GetFiles("*.*");
					
					for(int i = 0; i < info.Length; i++)
					{
						if(info[i].Name.Contains("monsterDesign"))
						{
							fileList.Add(info[i]);
						}
					}

					for(int i = 0; i < fileList.Count; i++)
					{
						string tempString = fileList[i].Name;
						tempString = tempString.Replace("monsterDesign", string.Empty);
						tempString = tempString.Replace(".txt", string.Empty);
						// Every file name containing "monsterDesign" must reduce to a plain
						// integer once the prefix and ".txt" are removed, or int.Parse throws.
						int tempNum = int.Parse(tempString);
						
						if(tempNum > curNumber && tempNum < nextUseableSaveNumber)
						{
							nextUseableSaveNumber = tempNum;
						}
					}
					curNumber = curNumber + 1;

					if(File.Exists(path + "monsterDesign" 
					               + nextUseableSaveNumber + ".txt"))
					{
						File.Move(path + "monsterDesign" + nextUseableSaveNumber + ".txt", 
						          path + "monsterDesign" + curNumber + ".txt");
					}
					if(File.Exists(path + "SavedMonster" 
					               + nextUseableSaveNumber + ".jpg"))
					{
						File.Move(path + "SavedMonster" + nextUseableSaveNumber + ".jpg", 
						          path + "SavedMonster" + curNumber + ".jpg");
					}
					if(File.Exists(path + "SavedMonster" + nextUseableSaveNumber + ".png"))
					{
						File.Move(path + "SavedMonster" + nextUseableSaveNumber + ".png", 
						          path + "SavedMonster" + curNumber + ".png");
					}
					if(File.Exists(path + "CustomTexture" + nextUseableSaveNumber + ".png"))
					{
						File.Move(path + "CustomTexture" + nextUseableSaveNumber + ".png", 
						          path + "CustomTexture" + curNumber + ".png");
					}

				}
				while (curNumber < fileList.Count);
			}


			//adjust the save file index appropriately
			if(HomeGUI.Instance.prevSaveIndex > currentSaveFileIndex)
			{
				// prevSaveIndex follows the renumbering: a slot above the deleted one moves down
				// by one, and the deleted slot itself becomes -1. A shift that lands on 0 also
				// becomes -1 rather than pointing at the temp slot.
				HomeGUI.Instance.prevSaveIndex -= 1;
				if(HomeGUI.Instance.prevSaveIndex == 0) {HomeGUI.Instance.prevSaveIndex = -1;}
			}
			else if(HomeGUI.Instance.prevSaveIndex == currentSaveFileIndex)
			{
				HomeGUI.Instance.prevSaveIndex = -1;
			}

			// Selection moves to the previous slot. Deleting 3 selects 2, and deleting 1 selects
			// 0, the temp file.
			currentSaveFileIndex -= 1;
			PlayerPrefs.SetInt("currentSaveFileIndex", currentSaveFileIndex);
			Debug.Log(currentSaveFileIndex);
			// After the decrement, index 15 + currentSaveFileIndex equals 14 + the deleted slot,
			// which is the deleted slot's menu entry. Deleting 3 removes menuItems[17].
			Destroy(MenuController.Instance.menuItems[defaultNumberOfMonsters + currentSaveFileIndex].gameObject);
			MenuController.Instance.menuItems.RemoveAt(defaultNumberOfMonsters + currentSaveFileIndex);

			// Entries after the removed one are named with their slot numbers, which are
			// decremented to match the renamed files. These names must parse as integers.
			for(int i = defaultNumberOfMonsters + currentSaveFileIndex; i < MenuController.Instance.menuItems.Count; i++)
			{
				MenuController.Instance.menuItems[i].name = (
					int.Parse(MenuController.Instance.menuItems[i].name) - 1).ToString();
			}
			// MenuController.Awake is called directly so the controller rebuilds its state from
			// the shortened list.
			MenuController.Instance.Awake();

			// With exactly 15 items left, the last entry's material color is set to clear.
			// Otherwise the menu snaps to the entry of the newly selected slot.
			if(MenuController.Instance.menuItems.Count == 15)
			{
				MenuController.Instance.menuItems[MenuController.Instance.menuItems.Count - 1].gameObject.renderer.material.color = Color.clear;
			}
			else
			{
				MenuController.Instance.SnapToItem(defaultNumberOfMonsters + currentSaveFileIndex, true);
			}
		}
	}
	#endregion

	#region Monster Setup Functions
	/// <summary>
	/// Makes the scene match the fields: hides every piece in pieces.list, shows the chosen one per
	/// category, then reapplies skin, eye textures and every hue. Every load and every creation
	/// path ends here.
	/// </summary>
	private void ApplyLoadedMonster()
	{
		//set active pieces and size(if necessary)
		foreach(Piece piece in pieces.list)
		{
			piece.gameObject.SetActive(false);
		}

		if(activeHeadIndex > 0)
		{
			pieces.head[activeHeadIndex - 1].gameObject.SetActive(true);
		}
		if(activeMaskIndex > 0)
		{
			pieces.mask[activeMaskIndex - 1].gameObject.SetActive(true);
		}
		if(activeFaceIndex > 0)
		{
			pieces.face[activeFaceIndex - 1].gameObject.SetActive(true);
		}
		if(activeMouthIndex > 0)
		{
			pieces.mouth[activeMouthIndex - 1].gameObject.SetActive(true);
		}
		if(activeArmsIndex > 0)
		{
			pieces.arms[activeArmsIndex - 1].gameObject.SetActive(true);
		}
		if(activeLegsIndex > 0)
		{
			pieces.legs[activeLegsIndex - 1].gameObject.SetActive(true);
		}
		if(activeOthersIndex > 0)
		{
			pieces.others[activeOthersIndex - 1].gameObject.SetActive(true);
		}

		//set skin and eyes
		SetSkinTexture(activeSkinIndex, true);
		// Each eye object, together with its direct children, receives the texture selected by
		// activeEyesIndex.
		for(int i = 0; i < Instance.pieces.eyes.Count; i++)
		{
			ChangeEyeTexture(Instance.pieces.eyes[i].gameObject);
		}

		//set hues
		SetHue("body", bodyHue);
		SetHue("head", headHue);
		SetHue("mask", maskHue);
		SetHue("face", faceHue);
		SetHue("arms", armsHue);
		SetHue("legs", legsHue);
		SetHue("others", othersHue);
	}
	#endregion

	#region Monster Customization Functions
	/// <summary>
	/// Stores the fraction, then writes _HueShift as value × 360 degrees on shared materials, which
	/// every renderer using those materials follows. A value of 0.5 shifts by 180. The body hue
	/// also drives the rocks and EM body trees and fixed material slots on several pieces.
	/// </summary>
	public void SetHue(string huePart, float hueValue)
	{
		switch(huePart)
		{
		case "body":
			this.bodyHue = hueValue;
			body.renderer.sharedMaterial.SetFloat("_HueShift", bodyHue * 360);

			foreach(GameObject obj in UsefulFunctions.GetAllGameObjectsInFamilyTree(pieces.rocks.gameObject, true)){
				if(obj.renderer){
					for(int i = 0; i < obj.renderer.sharedMaterials.Length; i++){
						obj.renderer.sharedMaterials[i].SetFloat("_HueShift", hueValue * 360);
					}
				}
			}

			foreach(GameObject obj in UsefulFunctions.GetAllGameObjectsInFamilyTree(pieces.emBody.gameObject, true)){
				if(obj.renderer){
					for(int i = 0; i < obj.renderer.sharedMaterials.Length; i++){
						obj.renderer.sharedMaterials[i].SetFloat("_HueShift", hueValue * 360);
					}
				}
			}

			// The slot numbers match SetSkinTexture: slot 0 for the ears and emEyes, slot 1 for
			// arm fluff, the sci-fi brain and rock horns.
			pieces.beastEars.gameObject.renderer.sharedMaterials[0].SetFloat("_HueShift", hueValue * 360);
			pieces.armFluff.gameObject.renderer.sharedMaterials[1].SetFloat("_HueShift", bodyHue * 360);
			pieces.scifiBrain.gameObject.renderer.sharedMaterials[1].SetFloat("_HueShift", bodyHue * 360);
			pieces.emEyes.gameObject.renderer.sharedMaterials[0].SetFloat("_HueShift", bodyHue * 360);
			pieces.rockHorns.gameObject.renderer.sharedMaterials[1].SetFloat("_HueShift", bodyHue * 360);
			break;
		// Only stored. No material is changed.
		case "paintSize":
			this.paintSize = hueValue;
			break;
		case "head":
			this.headHue = hueValue;
			if(activeHeadIndex > 0)
				UsefulFunctions.SetHueOnObjectMaterials(pieces.head[activeHeadIndex - 1].gameObject, headHue);
			break;
		case "mask":
			this.maskHue = hueValue;
			if(activeMaskIndex > 0)
				UsefulFunctions.SetHueOnObjectMaterials(pieces.mask[activeMaskIndex - 1].gameObject, maskHue);
			break;
		case "face":
			this.faceHue = hueValue;
			if(activeFaceIndex > 0)
				UsefulFunctions.SetHueOnObjectMaterials(pieces.face[activeFaceIndex - 1].gameObject, faceHue);
			break;
		case "arms":
			this.armsHue = hueValue;
			if(activeArmsIndex > 0)
			{
				// Arm fluff's material slot 1 follows the body hue set in the body case, so an
				// arms hue is not applied over it.
				if(pieces.arms[activeArmsIndex - 1] != pieces.armFluff)
				{
					UsefulFunctions.SetHueOnObjectMaterials(pieces.arms[activeArmsIndex - 1].gameObject, armsHue);
				}
			}
			break;
		case "legs":
			this.legsHue = hueValue;
			if(activeLegsIndex > 0)
				UsefulFunctions.SetHueOnObjectMaterials(pieces.legs[activeLegsIndex - 1].gameObject, legsHue);
			break;
		case "others":
			this.othersHue = hueValue;
			if(activeOthersIndex > 0)
			{
				string objName = pieces.others[activeOthersIndex - 1].gameObject.name;
				// Objects named Rocks and EM_Body take their hue from the body case, so the others
				// hue skips them.
				if(objName != "Rocks" && objName != "EM_Body")
				{
					UsefulFunctions.SetHueOnObjectMaterials(pieces.others[activeOthersIndex - 1].gameObject, othersHue);
				}
			}
			break;
		default:
			break;
		}
	}

	/// <summary>
	/// Sets the selected eye texture on the object's own SkinnedMeshRenderer and on those of its
	/// direct children only. Materials named EyeX_Mat, or containing Eye_X_tex or EyePatchTex, keep
	/// their own texture. Changes go to shared materials.
	/// </summary>
	public void ChangeEyeTexture(GameObject eyes)
	{
		if(eyes.GetComponent<SkinnedMeshRenderer>() != null)
		{
			string tempName = eyes.GetComponent<SkinnedMeshRenderer>().sharedMaterial.name;
			if(tempName != "EyeX_Mat" && 
			   !tempName.Contains("Eye_X_tex") && 
			   !tempName.Contains("EyePatchTex"))
			{
				eyes.GetComponent<SkinnedMeshRenderer>().sharedMaterial.mainTexture 
					= pieces.eyeTextures[activeEyesIndex].texture;
			}
		}
		foreach(Transform child in eyes.transform)
		{
			if(child.GetComponent<SkinnedMeshRenderer>() != null)
			{
				string tempName = child.GetComponent<SkinnedMeshRenderer>().sharedMaterial.name;
				if(tempName != "EyeX_Mat" && !tempName.Contains("Eye_X_tex") && !tempName.Contains("EyePatchTex"))
				{
					child.GetComponent<SkinnedMeshRenderer>().sharedMaterial.mainTexture 
					= pieces.eyeTextures[activeEyesIndex].texture;
				}
			}
		}
	}

	public void AdjustMonsterHeightPlane()
	{
		// Height is the leg-length slider × 0.06, so a slider value of 0.5 lifts the monster to y
		// = 0.03. X and z are kept.
		mainMonster.transform.position = new Vector3(mainMonster.transform.position.x, sliders.legLength.sliderValue * 0.06f, mainMonster.transform.position.z);
	}

	/// <summary>
	/// An index outside 1 to Count - 1 becomes 0; with 8 skins, an index of 8 or -1 selects skin 0.
	/// The paint layer, main texture and grey tint are set on the body, then copied to the
	/// skin-follower pieces and the rocks. With isUnlocked false, the visuals change but
	/// activeSkinIndex does not.
	/// </summary>
	public void SetSkinTexture(int textureIndex, bool isUnlocked)
	{
		//clear existing paint
		if(textureIndex <= 0 || textureIndex > pieces.skinTextures.Count - 1){
			textureIndex = 0;
		}

		if(usingCustomTexture){
				string paintFilename = "CustomTexture0.png";
				string imagePath = Path.Combine(Application.persistentDataPath, paintFilename);

				if(loadedPaintTexture != paintFilename){
					if (File.Exists(imagePath)){
						var fileData = File.ReadAllBytes(imagePath);
						Destroy(customTexture);
						customTexture = new Texture2D(1024, 1024);
						customTexture.LoadImage(fileData);
						body.renderer.sharedMaterial.SetTexture("_PaintTex", customTexture);
						loadedPaintTexture = paintFilename;
					}
					else{
						body.renderer.sharedMaterial.SetTexture("_PaintTex", Resources.Load("_Project/Textures/FX/clearTex") as Texture2D);
						loadedPaintTexture = "clearTex.png";
						usingCustomTexture = false;
					}
				}
			}
		else{
			body.renderer.sharedMaterial.SetTexture("_PaintTex", Resources.Load("_Project/Textures/FX/clearTex") as Texture2D);
			loadedPaintTexture = "clearTex.png";
		}
		
		//change skin
		body.renderer.sharedMaterial.mainTexture 
            = pieces.skinTextures[textureIndex].texture;
		// A fixed mid-grey tint. The follower pieces below copy this color along with the texture.
		body.renderer.sharedMaterial.color = new Color(0.46f, 0.46f, 0.46f);
        
        //color all monster pieces the same as they body color
        List<Piece> changeSkinPieces = new List<Piece>{
			pieces.armFluff, pieces.scifiBrain, pieces.rockHorns,
			pieces.emBody, pieces.emLegs, pieces.emArms, pieces.emHead,
			pieces.beastEars, pieces.emEyes
        };
        
        foreach(Piece piece in changeSkinPieces)
        {
	        var prefabObjects = UsefulFunctions.GetAllGameObjectsInFamilyTree(piece.gameObject, true);
	        
			foreach(var obj in prefabObjects)
			{
				if(obj.renderer)
				{
					// EM parts, ears and emEyes switch to slot 0 just below. The other followers
					// keep slot 1.
					int materialIndex = 1; //start index at 1 so we don't change eyes
					if(piece == pieces.emBody
					   || piece == pieces.beastEars || piece == pieces.emArms ||
					   piece == pieces.emLegs || piece == pieces.emHead ||
					   piece == pieces.emEyes) {
						materialIndex = 0;
					}

					// These assignments write into shared materials, so every renderer using them
					// shows the body's skin.
					obj.renderer.sharedMaterials[materialIndex].color = 
						body.renderer.sharedMaterial.color;
					obj.renderer.sharedMaterials[materialIndex].mainTexture = 
						body.renderer.sharedMaterial.mainTexture;
				}
			}
		}

		foreach(var obj in UsefulFunctions.GetAllGameObjectsInFamilyTree(pieces.rocks.gameObject, true))
		{
			if(obj.renderer)
			{
				// The rock texture goes to the shared material. The color goes through
				// renderer.material, which in Unity gives each renderer its own material copy.
				obj.renderer.sharedMaterial.mainTexture = body.renderer.sharedMaterial.mainTexture;
			}
			if(obj.renderer)
			{ obj.renderer.material.color = body.renderer.sharedMaterial.color; }
		}

		//do last so we don't set it if the skin/texture doesn't exist on load of monster
		//ie, we set the skin first as the old one, and then set based on load
		if(isUnlocked)
		{
			this.activeSkinIndex = textureIndex;
		}
	}
	
	/// <summary>
	/// Only the shader property changes. usingCustomTexture and loadedPaintTexture keep their
	/// values.
	/// </summary>
	public void ClearPaint()
	{
		body.renderer.sharedMaterial.SetTexture("_PaintTex", Resources.Load("_Project/Textures/FX/clearTex") as Texture2D);
	}
	#endregion

	#region Collisions
	//collisions
	public void ToggleBodyCollisions(bool turnOn)
	{
		// Enables or disables existing SphereColliders on every joint. Joints without one are
		// skipped, and BoxColliders are not touched.
		foreach(CustomJoint joint in joints.list)
		{
			if (joint.joint.GetComponent<SphereCollider>())
			{ joint.joint.GetComponent<SphereCollider>().enabled = turnOn; }
		}
	}
	
	//collisions
	public void SetBodyCollisions(string setFor)
	{
		// "Gyro" removes the arm and foot spheres and puts boxes on back2, back3 and the pelvis.
		// "Normal" uses spheres from 0.025 to 0.065. "Off" removes all of them. Any other string
		// does nothing.
		switch(setFor)
		{
		case "Gyro":
			AddCollider(joints.rightElbowJNT.joint, 0, Vector3.zero);
			AddCollider(joints.rightWristJNT.joint, 0, Vector3.zero);
			AddCollider(joints.rightFingersJNT.joint, 0, Vector3.zero);
			AddCollider(joints.leftElbowJNT.joint, 0, Vector3.zero);
			AddCollider(joints.leftWristJNT.joint, 0, Vector3.zero);
			AddCollider(joints.leftFingersJNT.joint, 0, Vector3.zero);
            AddCollider(joints.back2JNT.joint, new Vector3(.08f, .1f, .17f), Vector3.zero);
			AddCollider(joints.back3JNT.joint, new Vector3(.1f, .1f, .12f), new Vector3(-.05f, 0, 0));
			AddCollider(joints.pelvisJNT.joint, new Vector3(.15f, .1f, .2f), new Vector3(0, -.06f, 0));
			AddCollider(joints.rightFootJNT.joint, 0, Vector3.zero);
			AddCollider(joints.leftFootJNT.joint, 0, Vector3.zero);
			break;
		case "Normal":
			AddCollider(joints.rightElbowJNT.joint, .025f, Vector3.zero);
			AddCollider(joints.rightWristJNT.joint, .03f, Vector3.zero);
			AddCollider(joints.rightFingersJNT.joint, .035f, Vector3.zero);
			AddCollider(joints.leftElbowJNT.joint, .025f, Vector3.zero);
			AddCollider(joints.leftWristJNT.joint, .03f, Vector3.zero);
			AddCollider(joints.leftFingersJNT.joint, .035f, Vector3.zero);
			AddCollider(joints.back2JNT.joint, .065f, Vector3.zero);
            AddCollider(joints.back3JNT.joint, .065f, Vector3.zero);
			AddCollider(joints.pelvisJNT.joint, 0, Vector3.zero);
			AddCollider(joints.rightFootJNT.joint, .04f, new Vector3(.01f, .02f, 0));
			AddCollider(joints.leftFootJNT.joint, .04f, new Vector3(-.01f, -.02f, 0));
			break;
		case "Off":
			AddCollider(joints.rightElbowJNT.joint, 0, Vector3.zero);
			AddCollider(joints.rightWristJNT.joint, 0, Vector3.zero);
			AddCollider(joints.rightFingersJNT.joint, 0, Vector3.zero);
			AddCollider(joints.leftElbowJNT.joint, 0, Vector3.zero);
			AddCollider(joints.leftWristJNT.joint, 0, Vector3.zero);
			AddCollider(joints.leftFingersJNT.joint, 0, Vector3.zero);
            AddCollider(joints.back2JNT.joint, 0, Vector3.zero);
			AddCollider(joints.back3JNT.joint, 0, Vector3.zero);
			AddCollider(joints.pelvisJNT.joint, 0, Vector3.zero);
			AddCollider(joints.rightFootJNT.joint, 0, Vector3.zero);
			AddCollider(joints.leftFootJNT.joint, 0, Vector3.zero);
			break;
		default:
			break;
		}
	}
	
	/// <summary>
	/// Keeps at most one collider type per joint: an existing BoxCollider is destroyed, and a
	/// radius of 0 also removes the sphere. Destroy takes effect at the end of the frame, so the
	/// removed component still exists until then.
	/// </summary>
	private void AddCollider(GameObject gameObject, float radius, Vector3 center)
	{
		if(gameObject.GetComponent<BoxCollider>() != null)
		{
			BoxCollider removeMe = gameObject.GetComponent<BoxCollider>();
			Destroy(removeMe);
		}
		if(radius == 0)
		{
			if(gameObject.GetComponent<SphereCollider>() != null)
			{
				SphereCollider removeMe = gameObject.GetComponent<SphereCollider>();
				Destroy(removeMe);
			}
		}
		else
		{
			if(gameObject.GetComponent<SphereCollider>() == null)
			{
				gameObject.AddComponent<SphereCollider>();
			}
			SphereCollider coll = gameObject.GetComponent<SphereCollider>();
			coll.center = center;
			coll.radius = radius;
		}
	}
	
	/// <summary>
	/// Mirror of the sphere version: any SphereCollider is destroyed, and a zero size removes the
	/// box as well.
	/// </summary>
	private void AddCollider(GameObject gameObject, Vector3 size, Vector3 center)
	{
		if(gameObject.GetComponent<SphereCollider>() != null)
		{
			SphereCollider removeMe = gameObject.GetComponent<SphereCollider>();
			Destroy(removeMe);
		}
		if(size == Vector3.zero)
		{
			if(gameObject.GetComponent<BoxCollider>() != null)
			{
				BoxCollider removeMe = gameObject.GetComponent<BoxCollider>();
				Destroy(removeMe);
			}
		}
		else
		{
			if(gameObject.GetComponent<BoxCollider>() == null)
			{
				gameObject.AddComponent<BoxCollider>();
			}
			BoxCollider coll = gameObject.GetComponent<BoxCollider>();
			coll.center = center;
			coll.size = size;
		}
	}
	#endregion

	#region Export
	/// <summary>
	/// The export runs as a coroutine, so it spreads over several frames.
	/// </summary>
	public void StartGenerateExport(string zipName){
		StartCoroutine(GenerateExport(zipName));
	}

	/// <summary>
	/// Recreates the export folder, scales the container by 10 and hides all its descendants. For
	/// the body and each chosen piece, the first export object with the same name is activated
	/// along with its subtree. The container is active for one frame, then hidden, followed by
	/// three more frames.
	/// </summary>
	IEnumerator GenerateExport(string zipName){
		Debug.Log("here1");
		CreateTargetFolder();

		monsterExportContainer.transform.localScale = new Vector3(10f, 10f, 10f);

		monsterExportContainer.SetActive(true);
		List<GameObject> onObjects = new List<GameObject>();
		List<GameObject> exportPieces = UsefulFunctions.GetAllGameObjectsInFamilyTree(monsterExportContainer, false);
		foreach(GameObject piece in exportPieces){
			piece.SetActive(false);
		}
		
		Debug.Log("here2");

		onObjects.Add(body);
		if(activeArmsIndex > 0) { onObjects.Add(pieces.arms[activeArmsIndex - 1].gameObject); }
		if(activeFaceIndex > 0) { onObjects.Add(pieces.face[activeFaceIndex - 1].gameObject); }
		if(activeHeadIndex > 0) { onObjects.Add(pieces.head[activeHeadIndex - 1].gameObject); }
		if(activeLegsIndex > 0) { onObjects.Add(pieces.legs[activeLegsIndex - 1].gameObject); }
		if(activeMouthIndex > 0) { onObjects.Add(pieces.mouth[activeMouthIndex - 1].gameObject); }
		if(activeOthersIndex > 0) { onObjects.Add(pieces.others[activeOthersIndex - 1].gameObject); }

		foreach(GameObject onObject in onObjects){
			foreach(GameObject piece in exportPieces){
				// Export objects are matched to live pieces by name only, and the break stops at
				// the first match.
				if(piece.name == onObject.name){
					List<GameObject> piecesInObject = UsefulFunctions.GetAllGameObjectsInFamilyTree(piece, true);
					foreach(GameObject turnOnPiece in piecesInObject){
						turnOnPiece.SetActive(true);
					}
					break;
				}
			}
		}

		yield return null;
		monsterExportContainer.SetActive(false);
		yield return null;
		yield return null;
		yield return null;
		Debug.Log("here8");
	}

	/// <summary>
	/// Prepares the export rig, then bakes each distinct texture in turn. The rig starts at scale 0
	/// with the current animation playing and returns to scale 1 after one frame. Export pieces are
	/// matched to live pieces by name, and both trees are walked in step, so matching entries must
	/// line up index by index.
	/// </summary>
	IEnumerator GenerateExportOld(string zipName)
	{
		Debug.Log("here1");
		CreateTargetFolder();

		monsterExport.transform.localEulerAngles = new Vector3(0, 180, 0);
		monsterExport.transform.localScale = Vector3.zero;
		monsterExport.SetActive(true);

		var anim = monsterExport.animation;
		anim.Play(MonsterAnimator.Instance.currentAnim);

		yield return null;

		monsterExport.transform.localScale = Vector3.one;
		
		List<GameObject> onObjects = new List<GameObject>();

		List<GameObject> exportPieces = UsefulFunctions.GetAllGameObjectsInFamilyTree(monsterExport, false);
		foreach(GameObject piece in exportPieces){
			piece.SetActive(false);
		}
		Debug.Log("here2");

		onObjects.Add(body);
		if(activeArmsIndex > 0) { onObjects.Add(pieces.arms[activeArmsIndex - 1].gameObject); }
		if(activeFaceIndex > 0) { onObjects.Add(pieces.face[activeFaceIndex - 1].gameObject); }
		if(activeHeadIndex > 0) { onObjects.Add(pieces.head[activeHeadIndex - 1].gameObject); }
		if(activeLegsIndex > 0) { onObjects.Add(pieces.legs[activeLegsIndex - 1].gameObject); }
		if(activeMouthIndex > 0) { onObjects.Add(pieces.mouth[activeMouthIndex - 1].gameObject); }
		if(activeOthersIndex > 0) { onObjects.Add(pieces.others[activeOthersIndex - 1].gameObject); }
		
		List<UnsavedTexture> unsavedTextures = new List<UnsavedTexture>();
		Debug.Log("here3");

		foreach(GameObject piece in exportPieces){
			foreach(GameObject onObject in onObjects){
				if(piece.name == onObject.name){
					List<GameObject> realPieces = UsefulFunctions.GetAllGameObjectsInFamilyTree(onObject, true);
					List<GameObject> turnOnPieces = UsefulFunctions.GetAllGameObjectsInFamilyTree(piece, true);

					for(int i = 0; i < turnOnPieces.Count; i++){
						var turnOnPiece = turnOnPieces[i];
						var realPiece = realPieces[i];
						turnOnPiece.SetActive(true);
						if(turnOnPiece.renderer != null){
							// In Unity, renderer.materials returns per-renderer material
							// instances.
							foreach(var material in realPiece.renderer.materials){
								bool skip = false;
								
								//ignore for NULL textures
								if(material.mainTexture == null)
									skip = true;
								
								//ignore already included textures
								foreach (var unsavedTexture in unsavedTextures){
									// The !skip test comes first, so a null mainTexture is never
									// dereferenced. Textures are also deduplicated by name.
									if(!skip && unsavedTexture.tex.name 
									   == material.mainTexture.name){
										skip = true;
										break;
									}
								}
								
								if(!skip){
									//save the texture in the list to be processed, including hue information, and whether it's the skin/body, and save index of the piece
									bool isBody = false;
									// The export body takes the live body's shared material, so
									// its paint and tint settings are the live ones.
									if(turnOnPiece.name == "Monster_Body"){
										turnOnPiece.renderer.material = body.renderer.sharedMaterial;
										isBody = true;
									}
									float hue = 0;
									if(material.HasProperty("_HueShift")){
										Debug.Log(turnOnPiece.name + " has hue");
										// The hue is kept in degrees, as stored in _HueShift,
										// which is what GenerateHueTexture expects.
										hue = material.GetFloat("_HueShift");
									}
									unsavedTextures.Add(new UnsavedTexture(material.mainTexture as Texture2D, hue, isBody));
								}
							}
						}
					}
					break;
				}
			}
			Debug.Log("here4");

			//also change each scale/other information on the monster mouth/eyes
			if(piece.name == joints.centerEyeJNT.joint.name)
			{
				// These checks run for every export object, matched or not. Eye scales come from
				// the saved joint scales; mouth positions come from the live joints' local
				// positions.
				piece.transform.localScale = joints.centerEyeJNT.scale;
			}
			if(piece.name == joints.leftEyeJNT.joint.name)
			{
				piece.transform.localScale = joints.leftEyeJNT.scale;
			}
			if(piece.name == joints.rightEyeJNT.joint.name)
			{
				piece.transform.localScale = joints.rightEyeJNT.scale;
			}
			if(piece.name == joints.mouthLowerMidJNT.joint.name)
			{
				piece.transform.localPosition = joints.mouthLowerMidJNT.joint.transform.localPosition;
			}
			if(piece.name == joints.mouthLowerLeftJNT.joint.name)
			{
				piece.transform.localPosition = joints.mouthLowerLeftJNT.joint.transform.localPosition;
			}
			if(piece.name == joints.mouthLowerRightJNT.joint.name)
			{
				piece.transform.localPosition = joints.mouthLowerRightJNT.joint.transform.localPosition;
			}
			if(piece.name == joints.mouthUpperMidJNT.joint.name)
			{
				piece.transform.localPosition = joints.mouthUpperMidJNT.joint.transform.localPosition;
			}
			if(piece.name == joints.mouthUpperLeftJNT.joint.name)
			{
				piece.transform.localPosition = joints.mouthUpperLeftJNT.joint.transform.localPosition;
			}
			if(piece.name == joints.mouthUpperRightJNT.joint.name)
			{
				piece.transform.localPosition = joints.mouthUpperRightJNT.joint.transform.localPosition;
			}
		}
		
		monsterExport.SetActive(false);
		Debug.Log("here5");
		yield return null;
		
		// Each texture is baked and encoded before the next begins: the loop yields until
		// ConvertToJPGAndSave sets readyForNextTexture.
		for(int i = 0; i < unsavedTextures.Count; i++){
			readyForNextTexture = false;
			GenerateHueTexture(unsavedTextures[i].tex, unsavedTextures[i].hue, unsavedTextures[i].isBody);
			
			while(!readyForNextTexture){
				yield return null;
			}
		}
		Debug.Log("here6");
		unsavedTextures.Clear();
		monsterExport.SetActive(true);
		monsterExport.SetActive(false);

		//finally scale back up and reset other variables
		monsterExport.transform.localScale = Vector3.one;
		Debug.Log("here7");
		yield return null;
		yield return null;
		yield return null;
		yield return new WaitForSeconds(2f);
		Debug.Log("here8");
	}

	//applies a hue shift to the given texture
	void GenerateHueTexture(Texture2D tex, float hue, bool isBody){
		Color32[] pixels = tex.GetPixels32() as Color32[];
		Color32[] returnPixels = new Color32[pixels.Length];
		
		Texture2D returnTex = new Texture2D(tex.width, tex.height, TextureFormat.ARGB32, false);

		Debug.Log(tex.name + "  set hue " + hue);
		if(hue > 0 && hue < 360){
			//go though the pixels and hue shift
			for(int i = 0; i < returnPixels.Length; i++){
				// The implicit Color32 to Color conversion scales channels to 0 to 1, and the
				// conversion back clamps and rescales to 0 to 255.
				Color oldColor = pixels[i];

				float U = Mathf.Cos(hue * Mathf.PI / 180);
				float W = Mathf.Sin(hue * Mathf.PI / 180);
				
				float rhue = ( .299f + .701f*U+.168f*W)*oldColor.r
					+ ( .587f-.587f*U+.330f*W)*oldColor.g
						+ ( .114f-.114f*U-.497f*W)*oldColor.b;
				float ghue = ( .299f-.299f*U-.328f*W)*oldColor.r
					+ ( .587f+.413f*U+.035f*W)*oldColor.g
						+ ( .114f-.114f*U+.292f*W)*oldColor.b;
				float bhue = ( .299f-.300f*U+1.25f*W)*oldColor.r
					+ ( .587f-.588f*U-1.05f*W)*oldColor.g
						+ ( .114f+.886f*U-.203f*W)*oldColor.b;
				float ahue = oldColor.a;

				Color32 newColor = new Color(rhue, ghue, bhue, ahue);
				returnPixels[i] = newColor;
			}
		}
		else{
			// Outside the shift range, pixels are copied unchanged.
			returnPixels = tex.GetPixels32();
		}

		//if needed custom paint the pixels
		if(isBody && usingCustomTexture){
			Color32[] pixelPaint = customTexture.GetPixels32();
			for(int i = 0; i < pixelPaint.Length; i++){
				if(pixelPaint[i].a > 153){
					pixelPaint[i].a = 255;
					returnPixels[i] = pixelPaint[i];
				}
			}
		}

		returnTex.SetPixels32(returnPixels);
		returnTex.Apply();

		// Only the width is checked. A wider texture is resized to 512×512.
		if(returnTex.width > 512){
			TextureScale.Bilinear(returnTex, 512, 512);
		}
		// The texture is handed off through the field. ConvertToJPGAndSave encodes it over several
		// frames and then destroys it.
		toJPGTex = returnTex;
		toJPGTex.name = tex.name;

		StartCoroutine(ConvertToJPGAndSave());
	}

	/// <summary>
	/// Encodes with JPGEncoder at 75, yields until it finishes, and writes
	/// MonsterExport/&lt;texture name&gt;.jpg. It always destroys the texture and sets
	/// readyForNextTexture, even when there was no texture.
	/// </summary>
	IEnumerator ConvertToJPGAndSave(){
		if(toJPGTex != null){
			JPGEncoder encoder = new JPGEncoder(toJPGTex, 75);
			
			while(!encoder.isDone){
				yield return null;
			}
			byte[] bytes = encoder.GetBytes();
			//this technically saves it as a jpg
			string savePath = Path.Combine(Application.persistentDataPath + "/MonsterExport/", toJPGTex.name + ".jpg");
			File.WriteAllBytes(savePath, bytes);
		}
		
		Destroy(toJPGTex);
		toJPGTex = null;
		readyForNextTexture = true;
	}
	#endregion
	
	/// <summary>
	/// Deletes the files in MonsterExport and the folder itself, then creates it again empty, so
	/// each export starts from a clean folder. It returns true whenever it completes.
	/// </summary>
	public static bool CreateTargetFolder()
	{
		string folder = Application.persistentDataPath + "/MonsterExport/";
		if (Directory.Exists (folder)){
			DirectoryInfo dir = new DirectoryInfo (folder);
			FileInfo[] info = dir.GetFiles ("*.*");
			int i = 0;
			foreach (FileInfo f in info) {
				File.Delete (f.FullName);
				i++;
			}
			Directory.Delete (folder);
		}
		Directory.CreateDirectory (folder);
		return true;
	}
}
