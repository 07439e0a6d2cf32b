/*
 * Counts lines by splitting on '\n'; an empty string counts as 1.
 */
using UnityEngine;

public static class StringExtensions {

    public static int LineCount(this string str) {
        return str.Split('\n').Length;
    }

}
