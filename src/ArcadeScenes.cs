/*
 * Static tables of scene names that GameManager.ResetSceneChoices assigns to CurrentSceneList for
 * DRAGONS_LAIR: the arcade table in Arcade mode and the home table in Home mode. Each inner array
 * is one round of variants. GetNextArcadeScene picks one entry per round and returns it verbatim
 * as the next scene name. No entry is checked before it is returned.
 */
using UnityEngine;

/// <summary>
/// Both tables have thirteen rows. The first twelve hold three variants, one for each of the three
/// passes. The last row holds only two, which the first two passes use up, and the third pass stops
/// one row short of it. The home table matches the arcade one except in three rows: its third row
/// uses "S25 - Underground River" in place of the S25Arcade name, its fourth row's third slot holds
/// "Null_scene", and its eleventh row uses the S16Home and S37Home names.
/// </summary>
public class ArcadeScenes : MonoBehaviour {

	//Arcade Games             I               II              III
	public static string[][] DragonsLair_ArcadeSceneList = {
		new string[] {"S05 - Ropes", 				"S31 - Ropes Reverse", 				"S13 - Closing Walls"}, 						//S1234
		new string[] {"S15 - Flying Barding",		"S34 - Flying Barding Reverse", 	"S22 - Drink Me"}, 								//S5
		new string[] {"S17 - Crypt Creeps", 		"S35 - Crypt Creeps Reverse", 		"S25Arcade - Underground River"}, 				//S6
		new string[] {"S20 - Platform 3 levels", 	"S38 - Platform 3 levels reverse", 	"S02 - Falling Ceiling"}, 						//S7
		new string[] {"S28 - Boulder Trench/ Rolling Balls", "S29 - Caves and Geyser", 	"S27 - Black Knight on a Horse"}, 				//S8
		new string[] {"S11 - Spinning Batons", 		"S36 - Spinning Batons Reverse", 	"S21 - Lizard King"}, 							//S9
		new string[] {"S10 - Smithee", 				"S33 - Smithee Reverse", 			"S12 - Hurricane Room"}, 						//S10
		new string[] {"S03 - Tentacle Room", 		"S04 - Snake Scene", 				"S07 - Cauldron Scene"}, 						//S11
		new string[] {"S09 - Flattening Stair", 	"S08 - Giddy Goons",				"S14 - Fire Room"}, 							//S12
		new string[] {"S06 - Yellow Brick Road", 	"S32 - Yellow Brick Road (Reverse)",	"S18 - Catwalk/Bats Scene"}, 					//S13
		new string[] {"S16 - Lightning Room/Black Knight", "S37 - Lightning Room/Black Knight Reverse", "S19 - Giant Bat"}, 			//S14
		new string[] {"S24 - Throne Room", 			"S23 - Tilting Room", 				"S26 - Mudmen"}, 								//S15
		new string[] {"S20 - Falling Platform 9 levels", "S38 - Falling Platform 9 Levels Reverse"}										//S7
	};
	
	
	//Home Games             I              II               III
	public static string[][] DragonsLair_HomeSceneList = {
		new string[] {"S05 - Ropes", 		"S31 - Ropes Reverse", 		"S13 - Closing Walls"}, 											//S1234
		new string[] {"S15 - Flying Barding", 	"S34 - Flying Barding Reverse", "S22 - Drink Me"}, 										//S5
		new string[] {"S17 - Crypt Creeps", 	"S35 - Crypt Creeps Reverse", 	"S25 - Underground River"}, 												//S6
		new string[] {"S20 - Platform 3 levels", "S38 - Platform 3 levels reverse", "Null_scene"}, 												//S7
		new string[] {"S28 - Boulder Trench/ Rolling Balls", "S29 - Caves and Geyser", "S27 - Black Knight on a Horse"}, 			//S8
		new string[] {"S11 - Spinning Batons", 	"S36 - Spinning Batons Reverse", "S21 - Lizard King"}, 										//S9
		new string[] {"S10 - Smithee", 		"S33 - Smithee Reverse", 		"S12 - Hurricane Room"}, 											//S10
		new string[] {"S03 - Tentacle Room", 	"S04 - Snake Scene", 			"S07 - Cauldron Scene"}, 											//S11
		new string[] {"S09 - Flattening Stair", "S08 - Giddy Goons",			"S14 - Fire Room"}, 													//S12
		new string[] {"S06 - Yellow Brick Road", "S32 - Yellow Brick Road (Reverse)",	"S18 - Catwalk/Bats Scene"}, 								//S13
		new string[] {"S16Home - Lightning Room/Black Knight", "S37Home - Lightning Room/Black Knight Reverse", "S19 - Giant Bat"}, 	//S14
		new string[] {"S24 - Throne Room", 	"S23 - Tilting Room", 			"S26 - Mudmen"}, 													//S15
		new string[] {"S20 - Falling Platform 9 levels", "S38 - Falling Platform 9 Levels Reverse"}												//S7
	};
}
