/*
 * Moves keyboard focus among keys laid out as rectangles, in response to arrow keys. BuildRows
 * slices the vertical space into bands one minimum key height tall and lists each key's index in
 * every band it covers, sorted with KeyOrderComparer. Left and right step through a band's list,
 * wrapping when horizontal navigation is Circular. Up and down jump to the nearest non-empty band
 * and pick the closest key by edge-midpoint distance, preferring keys that overlap horizontally.
 * Move and Select keep the focus flags of the old and new key in step with m_Current.
 */
using System;
using System.Collections.Generic;
using EvreRex.Keyboard;

internal sealed partial class KeyNavigator
{
    /// <summary>
    /// Every index stored elsewhere in this class points into this list.
    /// </summary>
    private List<Key> m_Keys;
    /// <summary>
    /// Index of the focused key in m_Keys.
    /// </summary>
    private int m_Current = 0;
    /// <summary>
    /// Band number mapped to the indexes of the keys covering that band.
    /// </summary>
    private Dictionary<Int32, List<Int32>> m_Rows = null;
    private NavigationType m_Horizontal;
    private NavigationType m_Vertical;
    /// <summary>
    /// Height of the shortest key, used as the band height.
    /// </summary>
    private int m_MinHeight = Int32.MaxValue;
    /// <summary>
    /// Lowest and highest band numbers in m_Rows; they bound vertical moves and are the wrap
    /// targets.
    /// </summary>
    private int m_FirstRow = Int32.MaxValue;
    private int m_LastRow = Int32.MinValue;
    /// <summary>
    /// Band used for left and right moves on keys spanning several bands. It changes on vertical
    /// moves, and a key selected directly starts at its top band.
    /// </summary>
    private int m_CurrentRow = Int32.MaxValue;

    public KeyNavigator(List<Key> keys) : this(keys, NavigationType.Circular,  NavigationType.Circular)
    { }

    public KeyNavigator(List<Key> keys, NavigationType horizontal, NavigationType vertical)
    {
        this.m_Keys = keys;
        this.m_Horizontal = horizontal;
        this.m_Vertical = vertical;
        this.m_Rows = new System.Collections.Generic.Dictionary<int, System.Collections.Generic.List<int>>();

        this.BuildRows();
        // The first key in the list starts focused; the list must be non-empty, since GetCurrent
        // returns null for an empty one.
        this.GetCurrent().SetFocussed(true);
    }

    private void BuildRows()
    { 
        // Every key height must be positive, because the minimum becomes the divisor below.
        int heightMin = Int32.MaxValue;
        foreach (Key key in this.m_Keys)
        {
            if (key.Size.Height < heightMin)
            {
                heightMin = key.Size.Height;
            }
        }
        this.m_MinHeight = heightMin;

        foreach (Key key in this.m_Keys)
        {
            // SetIndex stores the key's index in m_Keys; the band lists and m_Current hold these
            // indexes.
            key.SetIndex(this.m_Keys.IndexOf(key));

            int y = key.Location.Y;

            // The top band is where the top edge falls, pushed down one when the edge lies more
            // than half a band in. With band height 40, Y 45 gives band 1 (remainder 5), and Y 70
            // gives remainder 30 and therefore band 2.
            int topRow = y / this.m_MinHeight;
            if (y % this.m_MinHeight > this.m_MinHeight / 2)
            {
                topRow = topRow + 1;
            }

            y = y + key.Size.Height;

            // The bottom band is where the bottom edge falls, pulled up one unless the edge lies
            // more than half a band in. Y 45 with height 80 ends at 125 (remainder 5), so band 2,
            // and the key spans bands 1 and 2.
            int bottomRow = y / this.m_MinHeight;

            if (y % this.m_MinHeight <= this.m_MinHeight / 2)
            {
                bottomRow = bottomRow - 1;
            }

            // SetTopRow stores the top band and SetBottomRow the bottom band.
            key.SetTopRow(topRow);
            key.SetBottomRow(bottomRow);

            for (int j = topRow; j <= bottomRow; j++)
            {
                List<int> rowKeys = 
                    this.m_Rows.ContainsKey(j) ? this.m_Rows[j] : null;
                if (rowKeys == null)
                {
                    rowKeys = new List<int>();
                    this.m_Rows.Add(j, rowKeys);
                }

                rowKeys.Add(key.GetIndex());
            }
        }

        this.SortRows();
        // The focused key starts on its top band.
        this.m_CurrentRow = this.GetCurrent().GetTopRow();
    }

    private void SortRows()
    {
        // GetNeighbour relies on this sorted order for left and right.
        KeyOrderComparer comparer = new KeyOrderComparer(this.m_Keys);
        foreach (List<int> rowKeys in this.m_Rows.Values)
        {
            rowKeys.Sort(comparer);
        }

        // With no bands, m_FirstRow stays Int32.MaxValue and m_LastRow stays Int32.MinValue.
        foreach (int row in this.m_Rows.Keys)
        {
            if (row < this.m_FirstRow)
            {
                this.m_FirstRow = row;
            }
            if (row > this.m_LastRow)
            {
                this.m_LastRow = row;
            }
        }
    }

    /// <summary>
    /// Returns false for a null or unknown key and true otherwise, even when the key was already
    /// current; a change moves the focus flag and resets the band to the key's top band.
    /// </summary>
    internal bool Select(Key value)
    {
        if (value == null || this.m_Keys == null)
        {
            return false;
        }

        int index = this.m_Keys.IndexOf(value);
        if (index < 0)
        {
            return false;
        }

        if (this.m_Current != index)
        {
            this.GetCurrent().SetFocussed(false);
            this.m_Current = index;
            this.GetCurrent().SetFocussed(true);
            this.m_CurrentRow = value.GetTopRow();
        }

        return true;
    }

    /// <summary>
    /// Returns true only when the focused key changed, after moving the focus flag from the old key
    /// to the new one; an unknown arrow value or a move that stays put returns false.
    /// </summary>
    internal bool Move(ArrowKey value)
    {
        if (this.m_Keys == null || this.m_Rows == null)
        {
            return false;
        }

        int previous = this.m_Current;

        switch(value)
        {
            case ArrowKey.Up:
                this.MoveUp();
                break;

            case ArrowKey.Down:
                this.MoveDown();
                break;

            case ArrowKey.Left:
                this.MoveLeft();
                break;

            case ArrowKey.Right:
                this.MoveRight();
                break;

            default:
                return false;
        }

        if (this.m_Current == previous)
        {
            return false; // key selection is not changed
        }
        
        if (this.m_Keys != null)
        {
            this.m_Keys[previous].SetFocussed(false);
            this.m_Keys[this.m_Current].SetFocussed(true);
        }
        else
        {
            return false;
        }
        
        return true;
    }

    /// <summary>
    /// A key in one band takes its left neighbour there. A key spanning bands tries band
    /// m_CurrentRow first, then gathers the left neighbour from each band it covers and keeps the
    /// closest; with none, FindClosest gets an empty list and focus stays. MoveRight mirrors this.
    /// </summary>
    private void MoveLeft()
    {
        Key currentKey = this.GetCurrent();

        int neighbour = int.MinValue;

        int topRow = currentKey.GetTopRow();
        int bottomRow = currentKey.GetBottomRow();

        if (topRow == bottomRow)
        {
            neighbour = this.GetNeighbour(topRow, Direction.Left);
            if (neighbour >= 0)
            {
                this.m_Current = neighbour;
                return;
            }
        }
        else
        {
            neighbour = this.GetNeighbour(this.m_CurrentRow, Direction.Left);
            if (neighbour >= 0)
            {
                this.m_Current = neighbour;
                return;
            }

            List<int> candidates = new List<int>();
            for (int i = topRow; i <= bottomRow; i++)
            {
                neighbour = this.GetNeighbour(i, Direction.Left);
                if (neighbour >= 0)
                {
                    candidates.Add(neighbour);
                }
            }

            this.m_Current = this.FindClosest(candidates, Direction.Left);
        }
    }

    private void MoveRight()
    {
        Key currentKey = this.GetCurrent();

        int neighbour = int.MinValue;

        int topRow = currentKey.GetTopRow();
        int bottomRow = currentKey.GetBottomRow();

        if (topRow == bottomRow)
        {
            neighbour = this.GetNeighbour(topRow, Direction.Right);
            if (neighbour >= 0)
            {
                this.m_Current = neighbour;
                return;
            }
        }
        else
        {
            neighbour = this.GetNeighbour(this.m_CurrentRow, Direction.Right);
            if (neighbour >= 0)
            {
                this.m_Current = neighbour;
                return;
            }

            List<int> candidates = new List<int>();
            for (int i = topRow; i <= bottomRow; i++)
            {
                neighbour = this.GetNeighbour(i, Direction.Right);
                if (neighbour >= 0)
                {
                    candidates.Add(neighbour);
                }
            }

            this.m_Current = this.FindClosest(candidates, Direction.Right);
        }
    }

    /// <summary>
    /// The band must exist in m_Rows, or the lookup throws KeyNotFoundException. In band [4, 7, 9]
    /// with key 4 focused, Left returns 9 when horizontal navigation is Circular and -1 otherwise;
    /// -1 means no move.
    /// </summary>
    private int GetNeighbour(int row, Direction direction)
    {
        List<int> rowKeys = this.m_Rows[row];
        int position = rowKeys.IndexOf(this.m_Current);

        switch (direction)
        {
            case Direction.Left:
                if (position > 0)
                {
                    return rowKeys[position - 1];
                }
                else if (this.m_Horizontal == NavigationType.Circular)
                {
                    return rowKeys[rowKeys.Count - 1];
                }
                return -1;

            case Direction.Right:
                if (position < rowKeys.Count - 1)
                {
                    return rowKeys[position + 1];
                }
                else if (this.m_Horizontal == NavigationType.Circular)
                {
                    return rowKeys[0];
                }
                return -1;

            default:
                return -1;
        }
    }

    /// <summary>
    /// The target is the nearest existing band above the top band; since m_FirstRow exists, the
    /// search always stops by there. At the first band it wraps to m_LastRow only when vertical
    /// navigation is Circular.
    /// </summary>
    private void MoveUp()
    {
        Key currentKey = this.GetCurrent();

        List<int> rowKeys = null;

        int topRow = currentKey.GetTopRow();
        int row;
        int closest;
        if (topRow > this.m_FirstRow)
        {
            row = topRow - 1;
            for (; row >= this.m_FirstRow; row--)
            {
                if (this.m_Rows.ContainsKey(row))
                {
                    break;
                }
            }
        }
        else if (this.m_Vertical == NavigationType.Circular)
        {
            row = this.m_LastRow;
        }
        else
        {
            return;
        }

        rowKeys = this.m_Rows[row];

        // Keys also lying in the current key's top band are dropped, so a key spanning both bands,
        // the current one included, is never chosen; if nothing remains, focus stays.
        List<int> current = this.m_Rows[topRow];

        List<int> candidates = new List<int>();
        foreach (int i in rowKeys)
        {
            if (!current.Contains(i))
            {
                candidates.Add(i);
            }
        }

        closest = this.FindClosest(candidates, Direction.Up);

        // m_CurrentRow follows only a real move, set to the band that was entered.
        if (closest != this.m_Current)
        {
            this.m_Current = closest;
            this.m_CurrentRow = row;
        }
    }

    /// <summary>
    /// Mirrors MoveUp: it searches downward from the bottom band and wraps to m_FirstRow.
    /// </summary>
    private void MoveDown()
    {
        Key currentKey = this.GetCurrent();

        List<int> rowKeys = null;

        int bottomRow = currentKey.GetBottomRow();

        int row;
        int closest;

        if (bottomRow < this.m_LastRow)
        {
            row = bottomRow + 1;
            for (; row <= this.m_LastRow; row++)
            {
                if (this.m_Rows.ContainsKey(row))
                {
                    break;
                }
            }
        }
        else if (this.m_Vertical == NavigationType.Circular)
        {
            row = this.m_FirstRow;
        }
        else
        {
            return;
        }

        rowKeys = this.m_Rows[row];

        List<int> current = this.m_Rows[bottomRow];

        List<int> candidates = new List<int>();
        foreach (int i in rowKeys)
        {
            if (!current.Contains(i))
            {
                candidates.Add(i);
            }
        }

        closest = this.FindClosest(candidates, Direction.Down);

        if (closest != this.m_Current)
        {
            this.m_Current = closest;
            this.m_CurrentRow = row;
        }
    }

    /// <summary>
    /// Returns m_Current when there are no candidates, and ties keep the earlier candidate. Overlap
    /// counts only once an overlapping candidate has become the best; after that, only closer
    /// overlapping ones replace it. Distances A 30, B 25 overlapping, C 10 give B in that order but
    /// C in the order C, B, A.
    /// </summary>
    private int FindClosest(List<int> candidates, Direction direction)
    {
        if (candidates == null)
        {
            return this.m_Current;
        }

        int minDistance = Int32.MaxValue;
        int closest = this.m_Current;
        bool overlapFound = false;

        foreach (int i in candidates)
        {
            bool overlaps = false;

            int distance = this.GetDistance(i, direction, out overlaps);

            if (overlapFound)
            {
                if (overlaps && distance < minDistance)
                {
                    minDistance = distance;
                    closest = i;
                }
            }
            else
            {
                if (distance < minDistance)
                {
                    minDistance = distance;
                    closest = i;

                    if (overlaps)
                    {
                        overlapFound = true;
                    }
                }
            }
        }

        return closest;
    }

    
    /// <summary>
    /// Distance between the facing edge midpoints, truncated to int; for example, offsets 3 and 4
    /// give 5. overlaps is set only for up and down moves, when the candidate's midpoint X lies
    /// strictly inside the current key's left and right edges.
    /// </summary>
    private int GetDistance(int candidate, Direction direction, out bool overlaps)
    {
        Key cur = this.GetCurrent();

        System.Drawing.Point curPoint;
        System.Drawing.Point candidatePoint;

        switch (direction)
        { 
            case Direction.Up:
                curPoint = cur.GetTopCenter();
                candidatePoint = this.m_Keys[candidate].GetBottomCenter();
                break;

            case Direction.Down:
                curPoint = cur.GetBottomCenter();
                candidatePoint = this.m_Keys[candidate].GetTopCenter();
                break;

            case Direction.Left:
                curPoint = cur.GetLeftCenter();
                candidatePoint = this.m_Keys[candidate].GetRightCenter();
                break;

            case Direction.Right:
                curPoint = cur.GetRightCenter();
                candidatePoint = this.m_Keys[candidate].GetLeftCenter();
                break;

            default:
                overlaps = false;
                return Int32.MaxValue;
        }

        overlaps = false;
        if (direction == Direction.Up || direction == Direction.Down)
        {
            if (cur.GetLeft() < candidatePoint.X && candidatePoint.X < cur.GetRight())
            {
                overlaps = true;
            }
        }

        double dX = curPoint.X - candidatePoint.X;
        double dY = curPoint.Y - candidatePoint.Y;

        return (int)Math.Sqrt(dX * dX + dY * dY);
    }

    /// <summary>
    /// An index past the end gives null rather than an exception.
    /// </summary>
    internal Key GetCurrent()
    {
        if (this.m_Keys != null && this.m_Current < this.m_Keys.Count)
        {
            return this.m_Keys[this.m_Current];
        }

        return null;
    }

    /// <summary>
    /// Unlike Select, this leaves the focus flags untouched; a key not in the list sets m_Current
    /// to -1.
    /// </summary>
    internal void SetCurrent(Key value)
    {
        if (this.m_Keys != null && this.m_Current != this.m_Keys.IndexOf(value))
        {
            this.m_Current = this.m_Keys.IndexOf(value);
            if (value != null)
            {
                this.m_CurrentRow = value.GetTopRow();
            }
        }
    }

    internal NavigationType GetVerticalNavigation()
    {
        return this.m_Vertical;
    }

    /// <summary>
    /// Takes effect from the next move, where MoveUp and MoveDown decide whether to wrap.
    /// </summary>
    internal void SetVerticalNavigation(NavigationType value)
    {
        if (this.m_Vertical != value)
        {
            this.m_Vertical = value;
        }
    }

    internal NavigationType GetHorizontalNavigation()
    {
        return this.m_Horizontal;
    }

    /// <summary>
    /// Takes effect from the next move, where GetNeighbour decides whether to wrap.
    /// </summary>
    internal void SetHorizontalNavigation(NavigationType value)
    {
        if (this.m_Horizontal != value)
        {
            this.m_Horizontal = value;
        }
    }
}
