/*
 * Picks the smallest width code (0, 1, 2 or 4) whose encoding can hold the value. Negative values
 * never get width 1, because that payload is an unsigned byte.
 */
using System;

static class IntWidthClassifier {
    public static byte GetIntWidth(Int32 value) {
        if (value == 0) return 0;
        if (value > short.MaxValue || value < short.MinValue) return 4;
        if ((value < 0) || value > byte.MaxValue) return 2;
        return 1;
    }
}
