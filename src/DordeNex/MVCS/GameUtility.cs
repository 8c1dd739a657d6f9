/*
 * Declares an empty utility class with no members.
 */
using UnityEngine;

namespace DordeNex.MVCS
{
    public class GameUtility
    {
        
    }
}
