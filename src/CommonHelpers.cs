/*
 * Small static helpers shared across the game: a depth-first child search by name, salary and
 * freshness text, and a season-to-index mapping.
 */
using UnityEngine;

public class CommonHelpers
{
    /// <summary>
    /// Searches depth first in preorder and never tests gameObj itself. Each child is tested, then
    /// its whole subtree, before the next sibling. A matching grandchild under an earlier child
    /// therefore wins over a later direct child; the result is null if nothing matches.
    /// </summary>
    public static Transform GetFirstChildByNameRecursive(Transform gameObj, string childName)
    {
        Transform found = null;
        foreach (Transform child in gameObj)
        {
            if (found == null && child.name == childName)
            {
                found = child;
            }

            if (found == null)
            {
                found = GetFirstChildByNameRecursive(child, childName);
            }
        }
        return found;
    }

    public static string FormatSalary(float salary)
    {
		// Salary is in thousands: 0.5 shows as $500 and 2.5 shows as $2.5K.
		return salary < 1.0f ? "$" + ( salary * 1000 ) : "$" + salary + "K";
    }

    /// <summary>
    /// Example: 45 is below 60 but at least 30, so it reads OK.
    /// </summary>
    public static string FreshQualifier(float freshness)
    {
        if (freshness >= 60.0f)
        {
            return "FRESH";
        }
        else if (freshness >= 30.0f)
        {
            return "OK";
        }
        else
        {
            return "OLD";
        }
    }

    public static int GetSeasonIndex(Enumerators.Seasons season)
    {
        switch (season)
        {
            case Enumerators.Seasons.Spring:
                return 0;
            case Enumerators.Seasons.Summer:
                return 1;
            case Enumerators.Seasons.Autumn:
                return 2;
            case Enumerators.Seasons.Winter:
                return 3;
            // Any value outside the four seasons maps to 0, the same as Spring.
            default:
                return 0;

        }
    }
}
