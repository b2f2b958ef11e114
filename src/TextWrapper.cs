/// <summary>
/// Breaks text into lines that fit a pixel width measured with Graphics.MeasureString.
/// WrapTextLines splits on one string from StringResources2.ResolveString and WrapParagraphs on
/// another. Each piece goes to WrapText, which returns text that already fits as one line.
/// Otherwise it rewrites the text, splits it on '|' and packs the parts greedily, cutting any part
/// too wide by characters. WrapWords packs space-separated words the same way but rejoins them with
/// a separator. SplitString does all string-based splitting.
/// </summary>
internal static class TextWrapper {
    /// <summary>
    /// Every occurrence of separator is removed, and the pieces between occurrences are kept, empty
    /// ones included. "a,,b" split on "," gives "a", "", "b", and an empty text gives one empty
    /// string. The separator must not be empty, because IndexOf of an empty string returns 0 and
    /// the loop would never advance.
    /// </summary>
    internal static string[] SplitString(string text, string separator) {
        System.Collections.Generic.List<string> parts = new System.Collections.Generic.List<string>();
        string rest = text;
        int index = rest.IndexOf(separator);
        while (index > -1) {
            parts.Add(rest.Substring(0, index));
            rest = rest.Remove(0, index + separator.Length);
            index = rest.IndexOf(separator);
        }
        parts.Add(rest);
        return parts.ToArray();
    }
    internal static string[] WrapTextLines(System.Drawing.Graphics graphics, System.Drawing.Font font, string text, int maxWidth) {
        System.Collections.Generic.List<string> lines = new System.Collections.Generic.List<string>();
        // Each piece is wrapped on its own and its lines are appended in order; pieces never
        // merge, so each separator forces a line break.
        foreach (string line in SplitString(text, StringResources2.ResolveString(-1873028278))) {
            string[] wrapped = WrapParagraphs(graphics, font, line, maxWidth);
            lines.AddRange(wrapped);
        }
        return lines.ToArray();
    }
    internal static string[] WrapParagraphs(System.Drawing.Graphics graphics, System.Drawing.Font font, string text, int maxWidth) {
        System.Collections.Generic.List<string> lines = new System.Collections.Generic.List<string>();
        // This is the same step one level down, with the separator that is also the first string
        // WrapText replaces.
        foreach (string paragraph in SplitString(text, StringResources2.ResolveString(-1873028285))) {
            string[] wrapped = WrapText(graphics, font, paragraph, maxWidth);
            lines.AddRange(wrapped);
        }
        return lines.ToArray();
    }
    internal static string[] WrapText(System.Drawing.Graphics graphics, System.Drawing.Font font, string text, int maxWidth) {
        string[] parts;
        System.Collections.Generic.List<string> lines;
        string current, chunk, remaining;
        int i;
        System.Drawing.SizeF size = graphics.MeasureString(text, font);
        string[] single;
        // Text at most maxWidth wide is returned unchanged as one line and skips every replacement
        // below.
        if (size.Width <= maxWidth) {
            single = new string[1];
            single[0] = text;
            return single;
        }
        // These replacements, together with any '|' already in the text, decide where the split
        // below may cut; the split then drops the '|' characters themselves.
        text = text.Replace(StringResources2.ResolveString(-1873028285), StringResources2.ResolveString(-1873028229));
        text = text.Replace(StringResources2.ResolveString(-1873028237), StringResources2.ResolveString(-1873028229));
        text = text.Replace(StringResources2.ResolveString(-1873028245), StringResources2.ResolveString(-1873028253));
        text = text.Replace(StringResources2.ResolveString(-1873028456), StringResources2.ResolveString(-1873028229));
        text = text.Replace(StringResources2.ResolveString(-1873028464), StringResources2.ResolveString(-1873028472));
        text = text.Replace(StringResources2.ResolveString(-1873028479), StringResources2.ResolveString(-1873028423));
        text = text.Replace(StringResources2.ResolveString(-1873028426), StringResources2.ResolveString(-1873028434));
        text = text.Replace(StringResources2.ResolveString(-1873028441), StringResources2.ResolveString(-1873028385));
        string replaced = text;
        char[] separators = new char[1];
        separators[0] = '|';
        parts = replaced.Split(separators);
        // The capacity is only a hint of about one line per maxWidth characters. A maxWidth of 0
        // throws DivideByZeroException here, and only text that failed the early check reaches
        // this point.
        lines = new System.Collections.Generic.List<string>(text.Length / maxWidth);
        current = string.Empty;
        foreach (string part in parts) {
            if (part.Length > 0) {
                // Parts are joined with nothing between them. The strict < means a line exactly
                // maxWidth wide is not extended, although the early check accepted that width.
                System.Drawing.SizeF combinedSize = graphics.MeasureString(current + part, font);
                if (combinedSize.Width < maxWidth) {
                    if (current.Length == 0) {
                        current = part;
                    }
                    else {
                        current += part;
                    }
                }
                else {
                    // When the part fits alone, the pending line is flushed and the part starts
                    // the next one.
                    System.Drawing.SizeF partSize = graphics.MeasureString(part, font);
                    if (partSize.Width < maxWidth) {
                        if (current != string.Empty) {
                            lines.Add(current);
                        }
                        current = part;
                    }
                    else {
                        // When the part is too wide even alone, the pending line is prefixed to it
                        // and the combined text is cut into the widest character runs that fit.
                        remaining = part;
                        if (current != string.Empty) {
                            remaining = current + part;
                        }
                        System.Drawing.SizeF chunkSize;
                        string[] whole;
                        System.Drawing.SizeF remainingSize;
                        // Example with maxWidth 100 and characters measuring 30 each. "abcdefg"
                        // first yields "abc" (90; "abcd" would be 120). Then it yields "def", and
                        // it stops once "g" measures within 100, leaving "g" open for the next
                        // parts.
                        do {
                            chunk = string.Empty;
                            for (i = 0; i < remaining.Length; i++) {
                                chunkSize = graphics.MeasureString(chunk + remaining[i], font);
                                if (chunkSize.Width > maxWidth) {
                                    break;
                                }
                                chunk = chunk + remaining[i];
                            }
                            // If not even one character fits, wrapping gives up and returns the
                            // whole text, after the replacements, as one line; lines already
                            // collected are dropped.
                            if (chunk.Length == 0) {
                                whole = new string[1];
                                whole[0] = text;
                                return whole;
                            }
                            lines.Add(chunk);
                            remaining = remaining.Remove(0, chunk.Length);
                            remainingSize = graphics.MeasureString(remaining, font);
                        } while (remainingSize.Width > maxWidth);
                        current = remaining;
                    }
                }
            }
        }
        // The last open line is added unless it is empty, so text made only of '|' characters
        // yields an empty array.
        if (current != string.Empty) {
            lines.Add(current);
        }
        return lines.ToArray();
    }
    /// <summary>
    /// Works like WrapText with its own set of replacements, but splits on spaces and rejoins words
    /// with the string resolved for -1873028441.
    /// </summary>
    private static string[] WrapWords(System.Drawing.Graphics graphics, System.Drawing.Font font, string text, int maxWidth) {
        string[] words;
        System.Collections.Generic.List<string> lines;
        string current, chunk, remaining;
        int i;
        System.Drawing.SizeF size = graphics.MeasureString(text, font);
        string[] single;
        if (size.Width <= maxWidth) {
            single = new string[1];
            single[0] = text;
            return single;
        }
        text = text.Replace(StringResources2.ResolveString(-1873028285), StringResources2.ResolveString(-1873028441));
        text = text.Replace(StringResources2.ResolveString(-1873028237), StringResources2.ResolveString(-1873028441));
        text = text.Replace(StringResources2.ResolveString(-1873028456), StringResources2.ResolveString(-1873028441));
        text = text.Replace(StringResources2.ResolveString(-1873028464), StringResources2.ResolveString(-1873028396));
        text = text.Replace(StringResources2.ResolveString(-1873028479), StringResources2.ResolveString(-1873028403));
        string replaced = text;
        char[] separators = new char[1];
        separators[0] = ' ';
        words = replaced.Split(separators);
        lines = new System.Collections.Generic.List<string>(text.Length / maxWidth);
        current = string.Empty;
        foreach (string word in words) {
            if (word.Length > 0) {
                // The separator is measured even when current is empty, so a first word is judged
                // slightly wider than it is stored.
                System.Drawing.SizeF combinedSize = graphics.MeasureString(current + StringResources2.ResolveString(-1873028441) + word, font);
                if (combinedSize.Width < maxWidth) {
                    // Only the very first word is stored without a leading separator; every later
                    // join inserts it, even onto a line left empty by a character cut.
                    if (lines.Count == 0 && current.Length == 0) {
                        current = word;
                    }
                    else {
                        current = current + StringResources2.ResolveString(-1873028441) + word;
                    }
                }
                else if (current == string.Empty) {
                    remaining = word;
                    System.Drawing.SizeF chunkSize;
                    string[] whole;
                    System.Drawing.SizeF remainingSize;
                    do {
                        chunk = string.Empty;
                        for (i = 0; i < remaining.Length; i++) {
                            chunkSize = graphics.MeasureString(chunk + remaining[i], font);
                            if (chunkSize.Width > maxWidth) {
                                break;
                            }
                            chunk = chunk + remaining[i];
                        }
                        // As in WrapText, when no single character fits, the whole replaced text
                        // is returned as one line.
                        if (chunk.Length == 0) {
                            whole = new string[1];
                            whole[0] = text;
                            return whole;
                        }
                        lines.Add(chunk);
                        remaining = remaining.Remove(0, chunk.Length);
                        remainingSize = graphics.MeasureString(remaining, font);
                    } while (remainingSize.Width > maxWidth);
                    current = remaining;
                }
                else {
                    lines.Add(current);
                    current = word;
                }
            }
        }
        if (current != string.Empty) {
            lines.Add(current);
        }
        return lines.ToArray();
    }
}
