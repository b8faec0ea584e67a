/*
 * Serializable data pairing a character value with a preview sprite and a name.
 */
using UnityEngine;

[System.Serializable]
public class Character
{
	public Enumerators.Characters character;
	public Sprite preview;
	public string name;
}
