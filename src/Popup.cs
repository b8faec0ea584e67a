/*
 * Data for one queued popup: title, text, optional effect and preview sprite, and which panel,
 * small or big, shows it.
 */
using UnityEngine;

public class Popup {

	public string title;
	public string text;
	public Enumerators.Effects effect;
	public Sprite preview;
	public PopupType type;

	public Popup(string title, string text, Enumerators.Effects effect, Sprite preview, PopupType type)
	{
		this.title = title;
		this.text = text;
		this.effect = effect;
		this.preview = preview;
		this.type = type;
	}
}
