/*
 * Returns the eight points around a center at the given step on each axis. The order runs up the
 * left side, across the top, down the right and ends at the bottom middle; center (0,0) with step
 * 1 starts at (-1,-1) and ends at (0,-1).
 */
using System.Collections.Generic;
using UnityEngine;

namespace Utility
{
    public class Vector2Help
    {
        public static List<Vector2> GetRound(Vector2 vector, int lenth)
        {
            List<Vector2> result = new List<Vector2>()
            {
                vector+new Vector2(-lenth,-lenth),
                vector+new Vector2(-lenth,0),
                vector+new Vector2(-lenth,lenth),
                vector+new Vector2(0,lenth),
                vector+new Vector2(lenth,lenth),
                vector+new Vector2(lenth,0),
                vector+new Vector2(lenth,-lenth),
                vector+new Vector2(0,-lenth)
            };
            return result;
        }
    }
}
