/*
 * Shared string constants: object tag names, keys for stored settings, and the message strings
 * that turn-end callbacks such as LoopMover.EndTurnProcess compare against.
 */
using UnityEngine;

public class GameKey {

	/// <summary>
	/// Enemy and next-level objects use Unity's built-in Finish and Respawn tags rather than custom
	/// ones.
	/// </summary>
	public const string	ENEMY_TAG= "Finish";
	public const string	COIN_TAG = "Coin";
	public const string CHARACTER_TAG = "Character";
	public const string	CHECKPOINT_TAG = "Checkpoint";
	public const string	POINT_PLAYER_TAG = "PlayerPoint";
	public const string	NEXT_LEVEL_TAG = "Respawn";
	public const string WATER_TAG = "Water";

	/// <summary>
	/// These keys name stored settings, unlike the tag constants above.
	/// </summary>
	public const string NEW_CHARACTER_KEY = "newCharacter";
  public const string CHARACTERS_SELECTED_KEY = "CharacterSelected";
	public const string CAMERA_IS_LOCKED = "CameraIsLocked";

	//Key of Delegate
	public static string TURN_BASE	= "TurnBase";
	public static string	TURN_TRIGGER = "TurnTrigger";
	public static string	RESET = "Reset";
	public static string	SAVE_ME = "SaveMe";
	public static string	TURN_END = "End";
	public static string	SAVE_TRANSFORM = "SaveTransform";
}
