/*
 * Compares two lists by content. Two nulls are equal, and a single null or differing counts are
 * not. Items pair up by index with Equals, and a null item matches only a null.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Utility
{
    public class IListHelp
    {
        public static bool IsContentEquals<T>(List<T> a, List<T> b)
        {
            if (null == a || null == b)
                return a == b;

            if (a.Count != b.Count)
                return false;

            bool state = true;
            for (int i = 0, max = a.Count; i < max; i++)
            {
                if (null == a[i])
                {
                    if (null != b[i])
                        return false;
                    continue;
                }
                state &= a[i].Equals(b[i]);
                if (!state)
                    break;
            }

            return state;
        }
    }
}
