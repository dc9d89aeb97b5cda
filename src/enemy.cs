/*
 * Enemy and gun kinds as enumerations; neither carries any behaviour.
 */
using UnityEngine;

public enum ENEMY_TYPE
{
	ENEMY_SOLDIER,
}

public enum GUN_TYPE
{
	M4A1,
	SNIPER,
	AK47,
	SNIPERHIDDEN,
	HKGUN,
	M9GUN
}
