/*
 * Draws a fading immediate-mode tooltip: either a title with wrapped text, or a row of machine
 * icons marked as met or unmet. Callers must invoke ShowTooltip or ShowMachineRequirementsTooltip
 * every frame while hovering. Repeated calls build up a delay before the tooltip appears and keep
 * resetting the hide timer. Update turns those timers into a fade value, and OnGUI draws from the
 * shared fields those calls last set. Sizes are designed for a 768-pixel-high screen and
 * multiplied by scale.
 */
using UnityEngine;
using System.Collections.Generic;
using static CommonObjects;

public class Tooltip : MonoBehaviour {

	/// <summary>
	/// Seconds since the last show call. Callers reset it each frame, so reaching hideTime means
	/// they have stopped calling.
	/// </summary>
	float currentHideTime;
	float currentShowTime;
	public float hideTime = .5f;
	public float showTime = .5f;

	/// <summary>
	/// Fade phase from 0 to pi/2; the drawn alpha is its sine, which eases in and out.
	/// </summary>
	float sinAlpha;

	public Texture background;
	public Texture header;

	bool showTooltip;
	bool hideTooltip;
	string title = "";
	string text = "";
	Vector2 tooltipPosition;

	float scale = 1;
	public float showHideSpeed = 5;

	public GUIStyle titleStyle;
	public GUIStyle descriptionStyle;
	public GUIStyle requirementStyle;

	bool showHeader = true;
	bool center;

	bool showMachineRequirements;

	public Texture grinderTexture;
	public Texture brewerTexture;
	public Texture espressoTexture;
	public Texture blenderTexture;

	List<Tuple<string, bool>> machineRequirements;
	
	void Start () {
	
		// Styles are scaled once here. For example, a 1080-pixel screen gives scale 1.406, so a
		// font size of 14 becomes 19.
		scale = Screen.height/768f;

		titleStyle.fontSize = (int)(titleStyle.fontSize * scale);
		titleStyle.padding.left = (int)(titleStyle.padding.left * scale);

		descriptionStyle.fontSize = (int)(descriptionStyle.fontSize * scale);
		descriptionStyle.padding.left = (int)(descriptionStyle.padding.left * scale);
		descriptionStyle.padding.top = (int)(descriptionStyle.padding.top * scale);
		descriptionStyle.padding.right = (int)(descriptionStyle.padding.right * scale);
		descriptionStyle.padding.bottom = (int)(descriptionStyle.padding.bottom * scale);

		requirementStyle.fontSize = (int)(requirementStyle.fontSize * scale);

		machineRequirements = new List<Tuple<string, bool>>();
	}
	

	void Update () {
	
		if(hideTooltip)
		{
			// Falling from pi/2 to 0 fades the tooltip out; at 0 it is fully hidden and both flags
			// are cleared.
			sinAlpha -= showHideSpeed * Time.deltaTime;
			
			if(sinAlpha<=0)
			{
				showTooltip = false;
				hideTooltip = false;
			}
		}
		else if(showTooltip)
		{
			sinAlpha += showHideSpeed * Time.deltaTime;
			
			// At the default speed of 5, reaching the pi/2 clamp takes about 0.31 seconds.
			sinAlpha = Mathf.Clamp (sinAlpha, 0, Mathf.PI*0.5f);
			
			currentHideTime += Time.deltaTime;
			
			if(currentHideTime >= hideTime)
			{
				hideTooltip = true;
				// The hide fade always starts from full opacity, even if the fade-in had not
				// finished.
				sinAlpha = Mathf.PI/2;
			}
		}
	}
	
	void OnGUI () {
	
		if (showTooltip) {

			if (showMachineRequirements) {

				GUI.depth = 0;
				GUI.color = new Color(1f, 1f, 1f, Mathf.Sin (sinAlpha));

				int xOffset = 0;
				int yOffset = -1;

				float height = 90 * scale;
				// Width is in unscaled units: 70 per machine plus 10, with a minimum of 240. For
				// example, four machines give 290.
				float width = Mathf.Max(machineRequirements.Count * 70 + 10, 240);

				// By default the box sits above the point. It flips to the left if it would cross
				// the right edge, and below the point if it would cross the top. Centering ignores
				// the horizontal flip.
				if(tooltipPosition.x + width*scale > Screen.width)
					xOffset = -1;

				
				if(tooltipPosition.y - (height+38*scale) <= 0)
					yOffset = 0;

				if(center)
					GUI.BeginGroup(new Rect(tooltipPosition.x - (width*(.5f))*scale, tooltipPosition.y + ((height+38*scale)*yOffset), width*scale, height+38*scale));
				else
					GUI.BeginGroup(new Rect(tooltipPosition.x + (width*scale)*xOffset, tooltipPosition.y + ((height+38*scale)*yOffset), width*scale, height+38*scale));
				
				if(showHeader)
					GUI.DrawTexture(new Rect(0,0,width*scale,38*scale), header);

				if(center)
				{
					// Alignment and padding are set on the shared style on every draw, which
					// overrides the padding scaled in Start.
					titleStyle.alignment = TextAnchor.MiddleCenter;
					titleStyle.padding.left = 0;
				}
				else
				{
					titleStyle.alignment = TextAnchor.MiddleLeft;
					titleStyle.padding.left = (int)(10*scale);
				}

				if(showHeader)
					GUI.Label(new Rect(0,0,(width-10)*scale,38*scale), title, titleStyle);

				GUI.DrawTexture(new Rect(0,38*scale,width*scale,height), background);

				float firstOffset = 10;
				// Icons are laid out every 70 units starting at 10, each 50 units square, with the
				// machine name below.
				for (int i = 0; i < machineRequirements.Count; i++) {

					Texture texture = null;
					switch (machineRequirements[i].First)
					{
		            	case "Grinder": 
							texture = grinderTexture;
		                	break;
		            	case "Brewer": 
							texture = brewerTexture;
		                	break;
		            	case "Espresso": 
							texture = espressoTexture;
		                	break;
		            	case "Blender": 
							texture = blenderTexture;
		                	break;
					}

					// Green marks a met requirement and grey an unmet one; the color returns to
					// white before the label is drawn.
					if (machineRequirements[i].Second)
						GUI.color = new Color(0.51f, 0.82f, 0.286f, Mathf.Sin (sinAlpha));
					else
						GUI.color = new Color(0.36f, 0.36f, 0.36f, Mathf.Sin (sinAlpha));
					// Names other than the four known machines draw no icon, only their label.
					if (texture)
						GUI.DrawTexture(new Rect(firstOffset*scale,48*scale, 50*scale, 50*scale), texture);
					GUI.color = new Color(1f, 1f, 1f, Mathf.Sin (sinAlpha));

					GUI.Label(new Rect(firstOffset*scale, 97*scale, 50*scale, 30*scale), machineRequirements[i].First, requirementStyle);
					firstOffset += 70;
				}


				GUI.EndGroup();

				return;
			}

			GUI.depth = 0;
			GUI.color = new Color(1f, 1f, 1f, Mathf.Sin (sinAlpha));
			
			int _xOffset = 0;
			int _yOffset = -1;


			float boxWidth = 240f;
			float textHeight = descriptionStyle.CalcHeight(new GUIContent(text), boxWidth * scale);
			if (text == string.Empty)
				textHeight = 0;

			if(tooltipPosition.x + boxWidth*scale > Screen.width)
				_xOffset = -1;
			
			
			if(tooltipPosition.y - (textHeight+38*scale) <= 0)
				_yOffset = 0;
				
			if(center)
				GUI.BeginGroup(new Rect(tooltipPosition.x - (boxWidth*(.5f))*scale, tooltipPosition.y + ((textHeight+38*scale)*_yOffset), boxWidth*scale, textHeight+38*scale));
			else
				GUI.BeginGroup(new Rect(tooltipPosition.x + (boxWidth*scale)*_xOffset, tooltipPosition.y + ((textHeight+38*scale)*_yOffset), boxWidth*scale, textHeight+38*scale));
				
			if(showHeader)
				GUI.DrawTexture(new Rect(0,0,boxWidth*scale,38*scale), header);
				
			if(center)
			{
				titleStyle.alignment = TextAnchor.MiddleCenter;
				titleStyle.padding.left = 0;
			}
			else
			{
				titleStyle.alignment = TextAnchor.MiddleLeft;
				titleStyle.padding.left = (int)(10 * scale);
			}
				
			if(showHeader)
				GUI.Label(new Rect(0,0,(boxWidth-10)*scale,38*scale), title, titleStyle);
				
			GUI.Label(new Rect(0,38*scale,boxWidth*scale,textHeight), text, descriptionStyle);
			GUI.EndGroup();
		}
	}
	
	public void ShowTooltip(string tooltipTitle, string tooltipText, Vector2 tooltipPos, bool centered, bool useHeader = true)
	{
		showMachineRequirements = false;

		if(!showTooltip)
		{
			// The appearance delay counts only while the same title keeps being requested; a new
			// title restarts it.
			if(title == tooltipTitle)
				currentShowTime += Time.deltaTime;
			else
				currentShowTime = 0;
		}

		if(hideTooltip)
			hideTooltip = false;

		title = tooltipTitle;
		text = tooltipText;
		tooltipPosition = tooltipPos;
		currentHideTime = 0;
		center = centered;
		showHeader = useHeader;

		if(currentShowTime >= showTime)
		{
			currentShowTime = 0;
			showTooltip = true;
			sinAlpha = 0;
		}
	}

	public void ShowMachineRequirementsTooltip(List<Tuple<string, bool>> requirements, string tooltipTitle, Vector2 tooltipPos, bool centered)
	{
		if(!showTooltip)
		{
			// Here the delay keeps counting across any requirement calls, whatever the title.
			if(showMachineRequirements)
				currentShowTime += Time.deltaTime;
			else
				currentShowTime = 0;
		}
		
		if(hideTooltip)
			hideTooltip = false;

		showMachineRequirements = true;
		machineRequirements = requirements;

		title = tooltipTitle;
		text = string.Empty;
		tooltipPosition = tooltipPos;
		currentHideTime = 0;
		center = centered;
		showHeader = true;
		
		if(currentShowTime >= showTime)
		{
			currentShowTime = 0;
			showTooltip = true;
			sinAlpha = 0;
		}
	}
}
