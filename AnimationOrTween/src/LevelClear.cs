/*
 * Decides whether a level's goal is met from its LevelType: deletepass needs no gdesc cell holding
 * 6, 7 or 8, collectpass needs the passed count at zero, steppass needs Board.MoveNum at zero, and
 * any other type returns false.
 */
using UnityEngine;

public class LevelClear : MonoBehaviour
{

    public static bool CheckOver(LevelType levelStyle,int rows,int columns,int hexapodNum)
    {
        switch (levelStyle)
        {
            case LevelType.deletepass:
                return deletePassed(rows,columns);
            case LevelType.collectpass:
                return collectPassed(hexapodNum);
            case LevelType.steppass:
                return stepPassed();
            default:
                return false;
        }

    }

    static bool deletePassed(int rows,int columns)
    {
        // Indexes gdesc as [column,row], matching the board layout.
        for (int i = 0; i < rows; i++)
        {
            for (int j = 0; j < columns; j++)
            {
                if (Board.gdesc[j,i] == GameDesc.IceOne || Board.gdesc[j, i] == GameDesc.IceTwo || Board.gdesc[j, i] == GameDesc.IceThree)
                {
                    return false;
                }
            }
        }
        return true;
    }
    static bool collectPassed(int hexapodNum)
    {
        if (hexapodNum == 0)
        {
            return true;
        }
        return false;
    }
    static bool stepPassed()
    {
        if (Board.MoveNum == 0)
        {
            return true;
        }
        return false;
    }

}
