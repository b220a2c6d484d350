/*
 * Holds static state that keeps its values across scene loads: the current level id, whether the
 * ads object has been created, and a table of ten levels, each with a passed flag.
 */
using UnityEngine;

public class Global : MonoBehaviour {
    public static int level_id;
    public static bool ads_instantiated = false;
    public static Level[] levels = new Level[]
    {
        new Level(1, false),
        new Level(2, false),
        new Level(3, false),
        new Level(4, false),
        new Level(5, false),
        new Level(6, false),
        new Level(7, false),
        new Level(8, false),
        new Level(9, false),
        new Level(10, false)
    };

    /// <summary>
    /// Level ids run from 1 to 10, and entry i of levels holds id i+1.
    /// </summary>
    public class Level
    {
        public int id;
        public bool level_passed;

        public Level(int _id, bool _level_passed)
        {
            id = _id;
            level_passed = _level_passed;
        }
    }
}
