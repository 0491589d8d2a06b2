/*
 * Shared game enums. None sets explicit values, so each member's value is its position, counting
 * from zero.
 */
using UnityEngine;

public enum GameState
{
    None,
    Playing,
    Win,
    Lose
}

public enum TypeExchange
{
    Coin,
    Money,
    UnLockLevel,
    ShareFaceBook,
    ShareTwitter
}

public enum RewardType
{
    SaveMe,
    BuyCoin,
}



public enum MoveDirection
{
    up,
    down,
    left,
    right,
    none,
};

public enum Direction
{
    Left,
	Right,
	Up,
	Down,
	Forward,
	Back,
    None,
}
