/*
 * Maps horizontal slot positions on a staggered grid whose rows alternate between four slots at x
 * = -1.5, -0.5, 0.5, 1.5 and five slots at x = -2, -1, 0, 1, 2. Row type and slot index are read
 * from x alone with Mathf.Approximately, and y is never checked. getNextPosition steps one row
 * down to a neighbouring slot, getPlayerNextPostion steps half a unit sideways, and getIndex turns
 * a slot into a zero-based column.
 */
using UnityEngine;

/// <summary>
/// This game common.
/// </summary>
public static class ThisGameCommon
{

    public static bool isRow4(Vector3 objPos)
    {
        if (Mathf.Approximately(objPos.x, -1.5f) || Mathf.Approximately(objPos.x, -0.5f) || Mathf.Approximately(objPos.x, 0.5f) || Mathf.Approximately(objPos.x, 1.5f))
        {
            return true;
        }
        return false;
    }

    public static bool isRow5(Vector3 objPos)
    {
        if (Mathf.Approximately(objPos.x, -2f) || Mathf.Approximately(objPos.x, -1f) || Mathf.Approximately(objPos.x, 0) || Mathf.Approximately(objPos.x, 1) || Mathf.Approximately(objPos.x, 2))
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// Only x near -2 or 2, the outer slots of a five-slot row, returns true.
    /// </summary>
    public static bool IsKiller(Vector3 objPos)
    {
        return (isRow5(objPos) && (Mathf.Approximately(objPos.x, -2f) || Mathf.Approximately(objPos.x, 2f)));
    }

    /// <summary>
    /// Strict comparison, so x = 0 does not count as left.
    /// </summary>
    public static bool IsLeftEnemy(Vector3 newPos)
    {
        return (newPos.x < 0);
    }

    /// <summary>
    /// Moves half a unit left or right and keeps y and z; for example, x = -1.5 gives -2.5 going
    /// left and -1 going right. An x with no case, such as -2 or 2, yields x = 0.
    /// </summary>
    public static Vector3 getPlayerNextPostion(Vector3 currentPosition, bool isDirectionLeft)
    {     
        Vector3 ret = currentPosition;
        float x = 0f;
        if (Mathf.Approximately(currentPosition.x, -1.5f))
        {//第4排
            x = isDirectionLeft ? (-2.5f) : (-1f);
        }
        else if (Mathf.Approximately(currentPosition.x, -1f))
        {
            x = isDirectionLeft ? (-1.5f) : (-0.5f);
        }
        else if (Mathf.Approximately(currentPosition.x, -0.5f))
        {
            x = isDirectionLeft ? (-1f) : 0;
        }
        else if (Mathf.Approximately(currentPosition.x, 0))
        {
            x = isDirectionLeft ? (-0.5f) : 0.5f;
        }
        else if (Mathf.Approximately(currentPosition.x, 0.5f))
        {
            x = isDirectionLeft ? 0 : 1;
        }
        else if (Mathf.Approximately(currentPosition.x, 1))
        {
            x = isDirectionLeft ? 0.5f : 1.5f;
        }
        else if (Mathf.Approximately(currentPosition.x, 1.5f))
        {
            x = isDirectionLeft ? (1f) : 2.5f;
        }
        ret.x = x;
        return ret;
    }
    
    public static Vector3 getNextPosition(Vector3 currentPosition)
    {
        // Drops exactly one row by a fixed 0.869047 in y.
        float y = currentPosition.y - (0.869047f);
        float x = 0;
        // Five-slot x values move half a unit toward the centre (-2 to -1.5, 2 to 1.5) and
        // four-slot values move half a unit outward (-0.5 to -1). x = 0 has no case, so it logs an
        // error and returns x = 0. z is always reset to 0.
        if (Mathf.Approximately(currentPosition.x, -2))
        {
            x = -1.5f;
        }
        else if (Mathf.Approximately(currentPosition.x, -1.0f))
        {
            x = -0.5f;
        }
        else if (Mathf.Approximately(currentPosition.x, 1.0f))
        {
            x = 0.5f;
        }
        else if (Mathf.Approximately(currentPosition.x, 2.0f))
        {
            x = 1.5f;
        }
        else if (Mathf.Approximately(currentPosition.x, -1.5f))
        {
            x = -2f;
        }
        else if (Mathf.Approximately(currentPosition.x, -0.5f))
        {
            x = -1.0f;
        }
        else if (Mathf.Approximately(currentPosition.x, 0.5f))
        {
            x = 1.0f;
        }
        else if (Mathf.Approximately(currentPosition.x, 1.5f))
        {
            x = 2.0f;
        }
        else
        {
            Debug.LogError("not valid x value");
        }
        return new Vector3(x, y, 0f);
    }
    
    /// <summary>
    /// For example, x = 0.5 fails isRow5, matches isRow4 and returns 2.
    /// </summary>
    public static int getIndex(Vector3 objPos)
    {
        if (isRow5(objPos))
        {
            if (Mathf.Approximately(objPos.x, -2))
            {
                return 0;
            }
            else if (Mathf.Approximately(objPos.x, -1.0f))
            {
                return 1;
            }
            else if (Mathf.Approximately(objPos.x, 0))
            {
                return 2;
            }
            else if (Mathf.Approximately(objPos.x, 1.0f))
            {
                return 3;
            }
            else if (Mathf.Approximately(objPos.x, 2f))
            {
                return 4;
            }
            else
            {
                Debug.LogError("Can not determine row index for 3 line elements");
            }       
        }
        else if (isRow4(objPos))
        {
            if (Mathf.Approximately(objPos.x, -1.5f))
            {
                return 0;
            }
            else if (Mathf.Approximately(objPos.x, -0.5f))
            {
                return 1;
            }
            else if (Mathf.Approximately(objPos.x, 0.5f))
            {
                return 2;
            }
            else if (Mathf.Approximately(objPos.x, 1.5f))
            {
                return 3;
            }
            else
            {
                Debug.LogError("Can not determine row index for 4 line elements");
            }
        }
        // An x outside both rows returns 0, the same as the leftmost slot, with nothing logged.
        return 0;
    }

    /// <summary>
    /// Uses a fixed absolute tolerance of 0.001, unlike the Mathf.Approximately checks above; for
    /// example, 1.0005 and 1 are too close, while 1.002 and 1 are not.
    /// </summary>
    public static bool tooClose(float a, float b)
    {
        float diff = a - b;
        diff = (diff < 0) ? (-diff) : diff;
        return (diff < .001f);
    }

    // <summary>
    /// Replace a tag to a string
    /// </summary>
    /// <param name="str">source string</param>
    /// <param name="tag">tag that we want to be replaced</param>
    /// <param name="what">string that we want to apply</param>
    public static void ReplaceTag(ref string str, string tag, string what)
    {
        // string.Replace swaps every occurrence, and a null or empty tag throws.
        str = str.Replace(tag, what);
    }
}
