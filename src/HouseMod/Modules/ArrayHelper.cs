/*
 * Extends an array with a list's items, either directly or through a delegate that maps an array
 * to its extended copy.
 */
using System;
using System.Collections.Generic;

namespace HouseMod.Modules
{
    static class ArrayHelper
    {
        public static T[] Append<T>(ref T[] array, List<T> list)
        {
            int arrayCount = array.Length;
            int listCount = list.Count;

            // Length 3 plus 2 list items gives length 5, and the list fills indexes 3 and 4.
            Array.Resize<T>(ref array, arrayCount + listCount);
            list.CopyTo(array, arrayCount);

            return array;
        }
        public static Func<T[], T[]> AppendDel<T>(List<T> list) => (arr) => Append<T>(ref arr, list);
    }
}
