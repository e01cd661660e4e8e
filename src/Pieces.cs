/*
 * Builds the catalogue of monster customization pieces. InitPieces finds each piece's scene object
 * by name, tags it with a MonsterSet value and groups the results into category lists (arms, face,
 * eyes, head, legs, mouth, others). The same pieces also go into one master list, which the end of
 * InitPieces walks to deactivate every found object and to log each one that is missing. Skin and
 * eye textures are loaded by path from Resources and appended to their own lists. InitPieces must
 * run before any field or list here is read.
 */
using UnityEngine;
using System.Collections.Generic;


[System.Serializable]
public class Pieces {	

	/// <summary>
	/// Must be called while the pieces are still active, because Unity's GameObject.Find only
	/// returns active objects. The loop at the end of this method deactivates everything in list,
	/// so a second call would find none of those objects and log each as missing. A second call
	/// would also append every texture to skinTextures and eyeTextures again, doubling those lists.
	/// Each category list, by contrast, is replaced with a new List, so code holding a reference
	/// taken before the call keeps the old, empty list.
	/// </summary>
	public void InitPieces(){	
		// Arms Section
		beastNails = new Piece(GameObject.Find("Beast_Nails"),		MonsterSet.COMING_SOON);
		armFluff = new Piece(GameObject.Find("Arm_Fluff"), 			MonsterSet.PATCH);
		hawaiianArms = new Piece(GameObject.Find("Hawaiian_Arms"), 	MonsterSet.HAWAIIAN);
		scifiArms = new Piece(GameObject.Find("SciFi_Arms"), 		MonsterSet.SCI_FI);
		rockstarArms = new Piece(GameObject.Find("SpikeBracelet"), 	MonsterSet.ROCKSTAR);
		bwArms = new Piece(GameObject.Find("BW_Arms"), 				MonsterSet.BLACK_AND_WHITE);
		paintballArms = new Piece(GameObject.Find("PB_Arms"), 		MonsterSet.PAINTBALL);
		emArms = new Piece(GameObject.Find("EM_Arms"), 				MonsterSet.EYES);
		// beastNails is created above but left out of arms. It goes only into list, so the loop at
		// the end still hides it but it is not offered as an arm piece.
		arms = new List<Piece>(new Piece[]{		armFluff,
												hawaiianArms,
												scifiArms,
												rockstarArms,
												bwArms,
												paintballArms,
												emArms
		});

		// Face Section
		cyclopsEye = new Piece(GameObject.Find("Cyclops_Eye"), 		MonsterSet.NONE);
		eyesFull = new Piece(GameObject.Find("Eyes_Full"), 			MonsterSet.NONE);
		threeEyesFull = new Piece(GameObject.Find("Three_Eyes_Full"), MonsterSet.NONE);
		eightEyes = new Piece(GameObject.Find("Eight_Eyes"), 		MonsterSet.NONE);
		eyePatch = new Piece(GameObject.Find("Eyepatch_GRP"), 		MonsterSet.PATCH);
		
		// eyes shares all five of its pieces with face below. Each piece is built once and added
		// to both lists.
		eyes = new List<Piece>(new Piece[]{	cyclopsEye,
											eyesFull,
											threeEyesFull,
											eightEyes,
											eyePatch
		});
		
		xEye = new Piece(GameObject.Find("Mid_X_Eye"), 				MonsterSet.NONE);
		iceCreamEye = new Piece(GameObject.Find("Eye_IceCream"), 	MonsterSet.ICE_CREAM);
		glassesRayban = new Piece(GameObject.Find("Glasses_Rayban"), MonsterSet.NONE);
		scifiGoggles = new Piece(GameObject.Find("SciFi_Goggles"), 	MonsterSet.SCI_FI);
		rockstarEyes = new Piece(GameObject.Find("RS_Eyes"), 		MonsterSet.ROCKSTAR);
		bwEyes = new Piece(GameObject.Find("BW_eyes"), 				MonsterSet.BLACK_AND_WHITE);
		emEyes = new Piece(GameObject.Find("EM_Eye"), 				MonsterSet.EYES);
		hawaiianEyes = new Piece(GameObject.Find("Hawiian_Eyes"), 	MonsterSet.HAWAIIAN);
		lavaEyes = new Piece(GameObject.Find("LM_Eyes"), 			MonsterSet.LAVA);
		beastEyes = new Piece(GameObject.Find("Beast_Eyes"), 		MonsterSet.BEAST);
		xmasEye = new Piece(GameObject.Find("Xmas_Eye"), 			MonsterSet.XMAS);
		paintballMask = new Piece(GameObject.Find("PB_GasMask"), 	MonsterSet.PAINTBALL);
		tikiMask = new Piece(GameObject.Find("_TikiMask_GRP"), 		MonsterSet.TIKI);
		// face holds the five eye pieces plus masks, glasses and goggles. glassesVB is not here;
		// it sits in head and list.
		face = new List<Piece>(new Piece[]{xEye,
											cyclopsEye,
											iceCreamEye,
											eyesFull,
											threeEyesFull,
											eightEyes,
											eyePatch,
											glassesRayban,
											rockstarEyes,
											bwEyes,
											xmasEye,
											emEyes,
											hawaiianEyes,
											lavaEyes,
											beastEyes,
											paintballMask,
											scifiGoggles,
											tikiMask
		});

		// Head Section
		winterHat = new Piece(GameObject.Find("WinterHat"), 			MonsterSet.NONE);
		bandana = new Piece(GameObject.Find("Bandana"), 				MonsterSet.NONE);
		armyHat = new Piece(GameObject.Find("ArmyHat"), 				MonsterSet.NONE);
		bunnyEars = new Piece(GameObject.Find("BunnyEars"), 			MonsterSet.NONE);
		beastEars = new Piece(GameObject.Find("Beast_Ears"), 			MonsterSet.BEAST);
		glassesVB = new Piece(GameObject.Find("Glasses_VB_01"), 		MonsterSet.NONE);
		horn = new Piece(GameObject.Find("HornsSet_01"), 				MonsterSet.NONE);
		rockHorns = new Piece(GameObject.Find("RockHorns"), 			MonsterSet.LAVA);
		cowboyHat = new Piece(GameObject.Find("CowboyHat"), 			MonsterSet.NONE);
		fedora = new Piece(GameObject.Find("Fedora"), 					MonsterSet.PATCH);
		hawaiianHeadband = new Piece(GameObject.Find("Hawaiian_Headband"), MonsterSet.HAWAIIAN);
		iceCreamHat = new Piece(GameObject.Find("IceCreamHat"), 		MonsterSet.ICE_CREAM);
		scifiBrain = new Piece(GameObject.Find("SciFi_Brain_Hat"), 		MonsterSet.SCI_FI);
		rockstarHair = new Piece(GameObject.Find("RS_Hair"), 			MonsterSet.ROCKSTAR);
		bwHair = new Piece(GameObject.Find("BW_Hair"), 					MonsterSet.BLACK_AND_WHITE);		
		paintballHelmet = new Piece(GameObject.Find("PB_Helmet"), 		MonsterSet.PAINTBALL);
		emHead = new Piece(GameObject.Find("EM_Head"), 					MonsterSet.EYES);
		xmasHat = new Piece(GameObject.Find("Xmas_Hat"), 				MonsterSet.XMAS);
		// The order of each initializer fixes each piece's index in its list, so reordering
		// entries changes which piece an index picks.
		head = new List<Piece>(new Piece[]{	winterHat,
											bandana,
											armyHat,
											bunnyEars,
											glassesVB,
											horn,
											rockHorns,
											beastEars,
											cowboyHat,
											fedora,
											hawaiianHeadband,
											iceCreamHat,
											scifiBrain,
											rockstarHair,
											bwHair,
											paintballHelmet,
											emHead,
											xmasHat
		});

		// Legs Section
		sandals = new Piece(GameObject.Find("Plank_Sandals"), 			MonsterSet.NONE);
		shoes = new Piece(GameObject.Find("Sport_Shoes"), 				MonsterSet.NONE);
		anklePad = new Piece(GameObject.Find("Ankle_Pads"), 			MonsterSet.NONE);
		socks = new Piece(GameObject.Find("Socks"), 					MonsterSet.NONE);
		beastFeet = new Piece(GameObject.Find("Feet_Nails"), 			MonsterSet.COMING_SOON);
		zipperLegs = new Piece(GameObject.Find("Zipper_Legs"), 			MonsterSet.PATCH);
		scifiBoots = new Piece(GameObject.Find("SciFi_Boots"), 			MonsterSet.SCI_FI);
		rockstarBoots = new Piece(GameObject.Find("RS_Boots"), 			MonsterSet.ROCKSTAR );
		bwNails = new Piece(GameObject.Find("BW_Nails"), 				MonsterSet.COMING_SOON);
		paintballBoots = new Piece(GameObject.Find("PB_Boots"), 		MonsterSet.PAINTBALL);
		emLegs = new Piece(GameObject.Find("EM_Legs"), 					MonsterSet.EYES);
		xmasShoes = new Piece(GameObject.Find("Xmas_Shoes"), 			MonsterSet.XMAS);
		// beastFeet and bwNails are created above but appear only in list, so they get deactivated
		// without being offered as legs.
		legs = new List<Piece>(new Piece[]{	
											sandals,
											shoes,
											anklePad,
											socks,
											zipperLegs,
											scifiBoots,
											rockstarBoots,
											paintballBoots,
											emLegs,
											xmasShoes
		});

		// Mouth Section
		squareTeeth = new Piece(GameObject.Find("Square_Teeth"), 		MonsterSet.NONE);
		brownTeeth = new Piece(GameObject.Find("Brown_Teeth"), 			MonsterSet.COMING_SOON);
		beastTeeth = new Piece(GameObject.Find("Fangs"), 				MonsterSet.BEAST);
		LMTeeth = new Piece(GameObject.Find("LM_Teeth"), 				MonsterSet.LAVA);
		zipperTeeth = new Piece(GameObject.Find("Zipper_Teeth"), 		MonsterSet.PATCH);
		hawaiianTeeth = new Piece(GameObject.Find("Hawaiian_Teeth"), 	MonsterSet.HAWAIIAN);
		iceCreamTeeth = new Piece(GameObject.Find("Teeth_IceCream"), 	MonsterSet.ICE_CREAM);
		rockstarTeeth = new Piece(GameObject.Find("RS_Teeth"), 			MonsterSet.ROCKSTAR);
		bwTeeth = new Piece(GameObject.Find("BW_Teeth"), 				MonsterSet.BLACK_AND_WHITE);
		emTeeth = new Piece(GameObject.Find("EM_Teeth"), 				MonsterSet.EYES);
		xmasBeard = new Piece(GameObject.Find("Xmas_Beard"), 			MonsterSet.XMAS);
		// brownTeeth is created above but added only to list, not to mouth.
		mouth = new List<Piece>(new Piece[]{squareTeeth,
											beastTeeth,
											LMTeeth,
											zipperTeeth,
											hawaiianTeeth,
											iceCreamTeeth,
											rockstarTeeth,
											bwTeeth,
											emTeeth,
											xmasBeard
		});		

		//Others
		rocks = new Piece(GameObject.Find("Rocks"), 					MonsterSet.LAVA);
		hawaiianBelt = new Piece(GameObject.Find("Hawaiian_Belt"), 		MonsterSet.HAWAIIAN);
		sprinkles = new Piece(GameObject.Find("Sprinkles"), 			MonsterSet.ICE_CREAM);
		scifiBackpack = new Piece(GameObject.Find("SciFi_BackPack"), 	MonsterSet.SCI_FI);
		rockstarGuitar = new Piece(GameObject.Find("GuitarBelt"), 		MonsterSet.ROCKSTAR);
		bwGoatie = new Piece(GameObject.Find("Goatie"), 				MonsterSet.BLACK_AND_WHITE);
		emBody = new Piece(GameObject.Find("EM_Body"), 					MonsterSet.EYES);
		others = new List<Piece>(new Piece[]{  rocks,
												hawaiianBelt,
												sprinkles,
												scifiBackpack,
												rockstarGuitar,
												bwGoatie,
												emBody
											});

		// The three blink pieces are in no category list. They are added only to list, so the loop
		// below deactivates them like every other piece.
		lBlink = new Piece(GameObject.Find("L_Blink"), MonsterSet.NONE);
		cBlink = new Piece(GameObject.Find("C_blink"), MonsterSet.NONE);
		rBlink = new Piece(GameObject.Find("R_Blink"), MonsterSet.NONE);

		// The master list is what the deactivation loop walks. A new piece must be added here as
		// well as to its category, or its object stays active and a missing name goes unreported.
		// Indices here are the numbers printed in the "Missing piece" log. For example, index 0 is
		// beastNails, looked up as "Beast_Nails".
		list = new List<Piece>(new Piece[] {
												beastNails,	
												armFluff,
												hawaiianArms,
												scifiArms,
												rockstarArms,
												bwArms,
												paintballArms,
												emArms,
												cyclopsEye,
												xEye,
												iceCreamEye,
												eyesFull,
												threeEyesFull,
												eightEyes,
												eyePatch,
												glassesVB,
												glassesRayban,
												scifiGoggles,
												rockstarEyes,
												bwEyes,
												emEyes,
												hawaiianEyes,
												lavaEyes,
												beastEyes,
												paintballMask,
												tikiMask,
												xmasEye,
												winterHat,
												bandana,
												armyHat,
												bunnyEars,
												beastEars,
												horn,
												rockHorns,
												cowboyHat,
												fedora,
												hawaiianHeadband,
												iceCreamHat,
												scifiBrain,
												rockstarHair,
												bwHair,
												paintballHelmet,
												emHead,
												xmasHat,
												sandals,
												shoes,
												anklePad,
												socks,
												beastFeet,
												zipperLegs,
												scifiBoots,
												rockstarBoots,
												bwNails,
												paintballBoots,
												emLegs,
												xmasShoes,
												squareTeeth,
												brownTeeth,
												beastTeeth,
												LMTeeth,
												zipperTeeth,
												hawaiianTeeth,
												iceCreamTeeth,
												rockstarTeeth,
												bwTeeth,
												emTeeth,
												xmasBeard,
												rocks,
												hawaiianBelt,
												sprinkles,
												scifiBackpack,
												rockstarGuitar,
												bwGoatie,
												emBody,
												lBlink,
												cBlink,
												rBlink
											});

			
		// This must be setup in resources
			string bodyTexturePath = "_Project/Meshes/FinalMonster/SourceImages/BodyTextures/";
			// Resources.Load takes a path relative to a Resources folder, without a file
			// extension. It returns null if nothing is there, and the "as Texture" cast also gives
			// null for a non-texture asset. Nothing checks these results, so a failed load
			// silently adds a Piece built from null. The entries are appended in this order, so
			// each skin's index in skinTextures follows the Add sequence; for example, "Lava" is
			// index 3.
			skinTextures.Add(new Piece(Resources.Load(bodyTexturePath + "Default" ) 	as Texture, MonsterSet.NONE));
			skinTextures.Add(new Piece(Resources.Load(bodyTexturePath + "Blue" ) 		as Texture, MonsterSet.NONE));
			skinTextures.Add(new Piece(Resources.Load(bodyTexturePath + "Beast" ) 		as Texture, MonsterSet.BEAST));
			skinTextures.Add(new Piece(Resources.Load(bodyTexturePath + "Lava" ) 		as Texture, MonsterSet.LAVA));
			skinTextures.Add(new Piece(Resources.Load(bodyTexturePath + "Muscle" ) 		as Texture, MonsterSet.NONE));
			skinTextures.Add(new Piece(Resources.Load(bodyTexturePath + "Graffiti" ) 	as Texture, MonsterSet.NONE));
			skinTextures.Add(new Piece(Resources.Load(bodyTexturePath + "Patchy" ) 		as Texture, MonsterSet.PATCH));
			skinTextures.Add(new Piece(Resources.Load(bodyTexturePath + "Hawaiian" ) 	as Texture, MonsterSet.HAWAIIAN));
			skinTextures.Add(new Piece(Resources.Load(bodyTexturePath + "IceCream" ) 	as Texture, MonsterSet.ICE_CREAM));
			skinTextures.Add(new Piece(Resources.Load(bodyTexturePath + "Scifi" ) 		as Texture, MonsterSet.SCI_FI));
			skinTextures.Add(new Piece(Resources.Load(bodyTexturePath + "Rockstar" ) 	as Texture, MonsterSet.ROCKSTAR));
			skinTextures.Add(new Piece(Resources.Load(bodyTexturePath + "BlackNWhite" ) as Texture, MonsterSet.BLACK_AND_WHITE));
			skinTextures.Add(new Piece(Resources.Load(bodyTexturePath + "Paintball" ) 	as Texture, MonsterSet.PAINTBALL));
			skinTextures.Add(new Piece(Resources.Load(bodyTexturePath + "BlackBody" ) 	as Texture, MonsterSet.TIKI));
			skinTextures.Add(new Piece(Resources.Load(bodyTexturePath + "BodyTex_10_xmas" ) 	as Texture, MonsterSet.XMAS));
			
		// this must be setup in resources
				string eyeBodyPath = "_Project/Meshes/FinalMonster/SourceImages/EyeTextures/";
			// Same loading pattern as the skin textures, using the eye texture folder. A failed
			// load adds a null-texture Piece without any log. Index 0 is "DefaultEye" and index 8
			// is "EyeTex_7".
			eyeTextures.Add(new Piece(Resources.Load(eyeBodyPath + "DefaultEye" ) 			as Texture, MonsterSet.NONE));
			eyeTextures.Add(new Piece(Resources.Load(eyeBodyPath + "PinkEye" ) 				as Texture, MonsterSet.NONE));
			eyeTextures.Add(new Piece(Resources.Load(eyeBodyPath + "PurpleEye" ) 			as Texture, MonsterSet.NONE));
			eyeTextures.Add(new Piece(Resources.Load(eyeBodyPath + "RainbowEye" ) 			as Texture, MonsterSet.NONE));
			eyeTextures.Add(new Piece(Resources.Load(eyeBodyPath + "HalloweenEye" ) 		as Texture, MonsterSet.NONE));
			eyeTextures.Add(new Piece(Resources.Load(eyeBodyPath + "RedEye" ) 				as Texture, MonsterSet.NONE));
			eyeTextures.Add(new Piece(Resources.Load(eyeBodyPath + "Eyes_SolidBlack_Tex" ) 	as Texture, MonsterSet.HAWAIIAN));
			eyeTextures.Add(new Piece(Resources.Load(eyeBodyPath + "LazyEye" ) 				as Texture, MonsterSet.PATCH));
			eyeTextures.Add(new Piece(Resources.Load(eyeBodyPath + "EyeTex_7" ) 			as Texture, MonsterSet.XMAS));
			

		// i tracks each item's position in list, so the log message can point at the matching
		// entry in the list initializer.
		int i = 0;
		foreach( Piece item in list)
		{
			// The test uses UnityEngine.Object's bool conversion, which is false for a null or
			// destroyed object. A piece whose name was not found is only logged; its Piece stays
			// in list and in its category list, and the loop continues with the next item.
			if(item.gameObject)
				item.gameObject.SetActive(false);
			else
				Debug.Log("Missing piece \"" + i + "\" of type \"" + item.monsterSet +"\"");
			
			i++;
		}	
		
	}
	
	/// <summary>
	/// These fields hold nothing usable until InitPieces assigns them. Their order here has no
	/// effect; list and the category lists take their order from InitPieces.
	/// </summary>
	public Piece 
            // Arms Section
            beastNails,
            armFluff,
            hawaiianArms,
            scifiArms,
            rockstarArms,
            bwArms,
            paintballArms,
            emArms,
            // Face Section
            cyclopsEye,
			xEye,
			xmasEye,
            eyesFull,
            threeEyesFull,
            eightEyes,
            eyePatch,
            glassesVB,
            glassesRayban,
			scifiGoggles,
            rockstarEyes,
            bwEyes,
            emEyes,
            hawaiianEyes,
            lavaEyes,
			beastEyes,
            paintballMask,
			tikiMask,
			xmasBeard,
			winterHat,
			bandana,
			armyHat,
			xmasHat,
			bunnyEars,
			beastEars,
			horn, 
			rockHorns,
			cowboyHat,
			fedora,
			hawaiianHeadband,
			iceCreamHat,
			scifiBrain,
			rockstarHair,
			bwHair,
			paintballHelmet,
			emHead,
            sandals,
            shoes,
            anklePad,
            socks,
			beastFeet,
			zipperLegs,
			scifiBoots,
			rockstarBoots,
			bwNails,
			paintballBoots,
			emLegs,
			xmasShoes,
            squareTeeth,
			brownTeeth,
			beastTeeth,
            LMTeeth,
			zipperTeeth,
			hawaiianTeeth,
			iceCreamTeeth,
			rockstarTeeth,
			bwTeeth,
			emTeeth,
			rocks,
			hawaiianBelt,
			sprinkles,
			scifiBackpack,
			rockstarGuitar,
			bwGoatie,
			emBody,
			lBlink,
			cBlink,
			rBlink,
			iceCreamEye
			;
	
	
	/// <summary>
	/// The initializers give every list an empty instance, so reading one before InitPieces yields
	/// an empty list, not null. InitPieces replaces list and most category lists with new
	/// instances, but only appends to skinTextures and eyeTextures.
	/// </summary>
	public List<Piece> 	
				list	 		= new List<Piece>(),
				arms 			= new List<Piece>(),
				face 			= new List<Piece>(),
				eyes 			= new List<Piece>(),
				head 			= new List<Piece>(),
				mask	 		= new List<Piece>(),
				legs 			= new List<Piece>(),
				mouth 			= new List<Piece>(),
				others			= new List<Piece>(),
				skinTextures 	= new List<Piece>(),
				eyeTextures 	= new List<Piece>()
                ;
}
