/*
 * While Enter has set the over flag and Exit has not cleared it, each frame asks the Manager's
 * tooltip to show the stored requirements with this element's title. The tooltip is anchored at
 * one of the element's top corners.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class MachineRequirementsTooltip : MonoBehaviour
{
    public string title;
    public string text;
    private bool over;
    private RectTransform rectTransform;
    private Manager mng;
    public TooltipPivot pivot;
    private List<CommonObjects.Tuple<string, bool>> requirements;

    public enum TooltipPivot
    {
        TopLeft,
        TopRight
    }

	private void Start()
    {
        mng = GameObject.Find("Manager").GetComponent<Manager>();
        rectTransform = GetComponent<RectTransform>();
	}
	
    private void Update()
    {
        if(over)
        {
            Vector2 targetPosition = Vector2.zero;
            // The y value is flipped against Screen.height so it is measured from the top of the
            // screen, and TopRight shifts left by the element's width.
            switch (pivot)
            {
                case TooltipPivot.TopLeft:
                    targetPosition = new Vector2(rectTransform.position.x, Screen.height - rectTransform.position.y);
                    break;
                case TooltipPivot.TopRight:
                    targetPosition = new Vector2(rectTransform.position.x - rectTransform.sizeDelta.x, Screen.height - rectTransform.position.y);
                    break;
            }

            // Nothing is requested until SetRequirements supplies a non-empty list.
            if (requirements != null && requirements.Count > 0)
            {
                mng.tooltip.ShowMachineRequirementsTooltip(requirements, title, targetPosition, false);
            }
        }	
    }

    public void SetRequirements(List<CommonObjects.Tuple<string, bool>> requirements)
    {
        this.requirements = requirements;
    }

    public void Enter()
    {
        over = true;
    }

    public void Exit()
    {
        over = false;
    }
}
