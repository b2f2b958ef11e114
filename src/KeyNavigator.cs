using System;
using System.Collections.Generic;
using EvreRex.Keyboard;

internal sealed partial class KeyNavigator
{
    private List<Key> m_Keys;
    private int m_Current = 0;
    /// <summary>
    /// Maps each horizontal band, measured in units of the smallest key height, to the indexes of
    /// the keys covering it.
    /// </summary>
    private Dictionary<Int32, List<Int32>> m_Rows = null;
    private NavigationType m_Horizontal;
    private NavigationType m_Vertical;
    private int m_MinHeight = Int32.MaxValue;
    private int m_FirstRow = Int32.MaxValue;
    private int m_LastRow = Int32.MinValue;
    /// <summary>
    /// Band used for left and right moves on keys spanning several bands. It changes on vertical
    /// moves, and a key selected directly starts at its top band.
    /// </summary>
    private int m_CurrentRow = Int32.MaxValue;

    public KeyNavigator(List<Key> keys) : this(keys, NavigationType.Circular,  NavigationType.Circular)
    { }

    /// <summary>
    /// Requires at least one key: with an empty list GetCurrent returns null and the focus call
    /// throws. Focus starts on the first key.
    /// </summary>
    public KeyNavigator(List<Key> keys, NavigationType horizontal, NavigationType vertical)
    {
        this.m_Keys = keys;
        this.m_Horizontal = horizontal;
        this.m_Vertical = vertical;
        this.m_Rows = new System.Collections.Generic.Dictionary<int, System.Collections.Generic.List<int>>();

        this.BuildRows();
        this.GetCurrent().SetFocussed(true);
    }

    private void BuildRows()
    { 
        // The band height is the smallest key height; a zero height would make the divisions below
        // throw.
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
            // SetRow stores the key's index in m_Keys; the band lists and m_Current hold these
            // indexes.
            key.SetRow(this.m_Keys.IndexOf(key));

            int yC = key.Location.Y;

            // The top band rounds to the nearest band. The bottom band rounds back when the key
            // ends in the lower half of a band. Example with band 20, Y 30 and height 40: top is 1
            // (remainder 10 is not over 10). Bottom is 2 (70 / 20 = 3, remainder 10, minus 1). The
            // key covers bands 1 and 2.
            int yTopC = yC / this.m_MinHeight;
            if (yC % this.m_MinHeight > this.m_MinHeight / 2)
            {
                yTopC = yTopC + 1;
            }

            yC = yC + key.Size.Height;

            int yBottomC = yC / this.m_MinHeight;

            if (yC % this.m_MinHeight <= this.m_MinHeight / 2)
            {
                yBottomC = yBottomC - 1;
            }

            // SetColumn stores the top band and SetLayer the bottom band.
            key.SetColumn(yTopC);
            key.SetLayer(yBottomC);

            for (int j = yTopC; j <= yBottomC; j++)
            {
                List<int> rk = 
                    this.m_Rows.ContainsKey(j) ? this.m_Rows[j] : null;
                if (rk == null)
                {
                    rk = new List<int>();
                    this.m_Rows.Add(j, rk);
                }

                rk.Add(key.GetRow());
            }
        }

        this.SortRows();
        // m_CurrentRow starts at the current key's top band.
        this.m_CurrentRow = this.GetCurrent().GetColumn();
    }

    private void SortRows()
    {
        KeyOrderComparer comparer = new KeyOrderComparer(this.m_Keys);
        foreach (List<int> rk in this.m_Rows.Values)
        {
            // GetNeighbour treats the order this comparer leaves as left to right.
            rk.Sort(comparer);
        }

        foreach (int key in this.m_Rows.Keys)
        {
            if (key < this.m_FirstRow)
            {
                this.m_FirstRow = key;
            }
            if (key > this.m_LastRow)
            {
                this.m_LastRow = key;
            }
        }
    }

    /// <summary>
    /// Moves the focus flag to value. Returns false for null or a key not in the list. Selecting
    /// the current key returns true without any change.
    /// </summary>
    internal bool Select(Key value)
    {
        if (value == null || this.m_Keys == null)
        {
            return false;
        }

        int temp = this.m_Keys.IndexOf(value);
        if (temp < 0)
        {
            return false;
        }

        if (this.m_Current != temp)
        {
            this.GetCurrent().SetFocussed(false);
            this.m_Current = temp;
            this.GetCurrent().SetFocussed(true);
            this.m_CurrentRow = value.GetColumn();
        }

        return true;
    }

    /// <summary>
    /// Returns true only when the arrow moved focus to a different key. The old key is then
    /// unfocused and the new one focused.
    /// </summary>
    internal bool Move(ArrowKey value)
    {
        if (this.m_Keys == null || this.m_Rows == null)
        {
            return false;
        }

        int temp = this.m_Current;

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

        if (this.m_Current == temp)
        {
            return false; // key selection is not changed
        }
        
        if (this.m_Keys != null)
        {
            this.m_Keys[temp].SetFocussed(false);
            this.m_Keys[this.m_Current].SetFocussed(true);
        }
        else
        {
            return false;
        }
        
        return true;
    }

    private void MoveLeft()
    {
        Key e = this.GetCurrent();

        int temp = int.MinValue;

        int yTop = e.GetColumn();
        int yBottom = e.GetLayer();

        // A key in one band moves within that band. At the end of a non-circular band it stays
        // put.
        if (yTop == yBottom)
        {
            temp = this.GetNeighbour(yTop, Direction.Left);
            if (temp >= 0)
            {
                this.m_Current = temp;
                return;
            }
        }
        else
        {
            // A tall key first tries the band last entered vertically. Failing that, it takes the
            // nearest left neighbour across all its bands.
            temp = this.GetNeighbour(this.m_CurrentRow, Direction.Left);
            if (temp >= 0)
            {
                this.m_Current = temp;
                return;
            }

            List<int> res = new List<int>();
            for (int i = yTop; i <= yBottom; i++)
            {
                temp = this.GetNeighbour(i, Direction.Left);
                if (temp >= 0)
                {
                    res.Add(temp);
                }
            }

            this.m_Current = this.FindClosest(res, Direction.Left);
        }
    }

    /// <summary>
    /// Mirrors MoveLeft.
    /// </summary>
    private void MoveRight()
    {
        Key e = this.GetCurrent();

        int temp = int.MinValue;

        int yTop = e.GetColumn();
        int yBottom = e.GetLayer();

        if (yTop == yBottom)
        {
            temp = this.GetNeighbour(yTop, Direction.Right);
            if (temp >= 0)
            {
                this.m_Current = temp;
                return;
            }
        }
        else
        {
            temp = this.GetNeighbour(this.m_CurrentRow, Direction.Right);
            if (temp >= 0)
            {
                this.m_Current = temp;
                return;
            }

            List<int> res = new List<int>();
            for (int i = yTop; i <= yBottom; i++)
            {
                temp = this.GetNeighbour(i, Direction.Right);
                if (temp >= 0)
                {
                    res.Add(temp);
                }
            }

            this.m_Current = this.FindClosest(res, Direction.Right);
        }
    }

    /// <summary>
    /// Returns the index of the neighbour in the band, wrapping when horizontal navigation is
    /// circular, or -1 at an edge otherwise. A band holding only the current key wraps back to that
    /// key.
    /// </summary>
    private int GetNeighbour(int yKey, Direction flag)
    {
        List<int> ys = this.m_Rows[yKey];
        int tempList = ys.IndexOf(this.m_Current);

        switch (flag)
        {
            case Direction.Left:
                if (tempList > 0)
                {
                    return ys[tempList - 1];
                }
                else if (this.m_Horizontal == NavigationType.Circular)
                {
                    return ys[ys.Count - 1];
                }
                return -1;

            case Direction.Right:
                if (tempList < ys.Count - 1)
                {
                    return ys[tempList + 1];
                }
                else if (this.m_Horizontal == NavigationType.Circular)
                {
                    return ys[0];
                }
                return -1;

            default:
                return -1;
        }
    }

    private void MoveUp()
    {
        Key e = this.GetCurrent();

        List<int> temp = null;

        int yTop = e.GetColumn();
        int neighbour;
        int tempIndex;
        // Searches upward for the nearest populated band. m_FirstRow always has keys, so the loop
        // stops there at the latest. At the top, circular navigation wraps to the last band;
        // otherwise nothing happens.
        if (yTop > this.m_FirstRow)
        {
            neighbour = yTop - 1;
            for (; neighbour >= this.m_FirstRow; neighbour--)
            {
                if (this.m_Rows.ContainsKey(neighbour))
                {
                    break;
                }
            }
        }
        else if (this.m_Vertical == NavigationType.Circular)
        {
            neighbour = this.m_LastRow;
        }
        else
        {
            return;
        }

        temp = this.m_Rows[neighbour];

        List<int> current = this.m_Rows[yTop];

        // Keys that also cover the current band, including the current key, are skipped.
        List<int> res = new List<int>();
        foreach (int i in temp)
        {
            if (!current.Contains(i))
            {
                res.Add(i);
            }
        }

        tempIndex = this.FindClosest(res, Direction.Up);

        // The remembered band changes only when focus actually moved.
        if (tempIndex != this.m_Current)
        {
            this.m_Current = tempIndex;
            this.m_CurrentRow = neighbour;
        }
    }

    private void MoveDown()
    {
        Key e = this.GetCurrent();

        List<int> temp = null;

        int yBottom = e.GetLayer();

        int neighbour;
        int tempIndex;

        // Same search as MoveUp, but downward from the bottom band, wrapping to the first band.
        if (yBottom < this.m_LastRow)
        {
            neighbour = yBottom + 1;
            for (; neighbour <= this.m_LastRow; neighbour++)
            {
                if (this.m_Rows.ContainsKey(neighbour))
                {
                    break;
                }
            }
        }
        else if (this.m_Vertical == NavigationType.Circular)
        {
            neighbour = this.m_FirstRow;
        }
        else
        {
            return;
        }

        temp = this.m_Rows[neighbour];

        List<int> current = this.m_Rows[yBottom];

        List<int> res = new List<int>();
        foreach (int i in temp)
        {
            if (!current.Contains(i))
            {
                res.Add(i);
            }
        }

        tempIndex = this.FindClosest(res, Direction.Down);

        if (tempIndex != this.m_Current)
        {
            this.m_Current = tempIndex;
            this.m_CurrentRow = neighbour;
        }
    }

    /// <summary>
    /// Null or empty input keeps the current key. Plain distance decides until the best candidate
    /// overlaps the current key horizontally. After that, only overlapping candidates that are
    /// closer still can replace it.
    /// </summary>
    private int FindClosest(List<int> row, Direction direction)
    {
        if (row == null)
        {
            return this.m_Current;
        }

        int minPath = Int32.MaxValue;
        int res = this.m_Current;
        bool verticalPreFlag = false;

        foreach (int i in row)
        {
            bool validFlag = false;

            int tempPath = this.GetDistance(i, direction, out validFlag);

            if (verticalPreFlag)
            {
                if (validFlag && tempPath < minPath)
                {
                    minPath = tempPath;
                    res = i;
                }
            }
            else
            {
                if (tempPath < minPath)
                {
                    minPath = tempPath;
                    res = i;

                    if (validFlag)
                    {
                        verticalPreFlag = true;
                    }
                }
            }
        }

        return res;
    }

    
    /// <summary>
    /// Distance between the facing edge midpoints, truncated to int; for example, offsets 3 and 4
    /// give 5. isVertical is set only for up and down moves, when the candidate's midpoint X lies
    /// strictly inside the current key's left and right edges.
    /// </summary>
    private int GetDistance(int nodeKey, Direction flag, out bool isVertical)
    {
        Key cur = this.GetCurrent();

        System.Drawing.Point curPoint;
        System.Drawing.Point nodePoint;

        switch (flag)
        { 
            case Direction.Up:
                curPoint = cur.GetTopCenter();
                nodePoint = this.m_Keys[nodeKey].GetBottomCenter();
                break;

            case Direction.Down:
                curPoint = cur.GetBottomCenter();
                nodePoint = this.m_Keys[nodeKey].GetTopCenter();
                break;

            case Direction.Left:
                curPoint = cur.GetLeftCenter();
                nodePoint = this.m_Keys[nodeKey].GetRightCenter();
                break;

            case Direction.Right:
                curPoint = cur.GetRightCenter();
                nodePoint = this.m_Keys[nodeKey].GetLeftCenter();
                break;

            default:
                isVertical = false;
                return Int32.MaxValue;
        }

        isVertical = false;
        if (flag == Direction.Up || flag == Direction.Down)
        {
            if (cur.GetLeft() < nodePoint.X && nodePoint.X < cur.GetRight())
            {
                isVertical = true;
            }
        }

        double dX = curPoint.X - nodePoint.X;
        double dY = curPoint.Y - nodePoint.Y;

        return (int)Math.Sqrt(dX * dX + dY * dY);
    }

    internal Key GetCurrent()
    {
        // Returns null when the index is past the end of the list.
        if (this.m_Keys != null && this.m_Current < this.m_Keys.Count)
        {
            return this.m_Keys[this.m_Current];
        }

        return null;
    }

    /// <summary>
    /// Unlike Select, this leaves the focus flags unchanged.
    /// </summary>
    internal void SetCurrent(Key value)
    {
        if (this.m_Keys != null && this.m_Current != this.m_Keys.IndexOf(value))
        {
            this.m_Current = this.m_Keys.IndexOf(value);
            if (value != null)
            {
                this.m_CurrentRow = value.GetColumn();
            }
        }
    }

    internal NavigationType GetVerticalNavigation()
    {
        return this.m_Vertical;
    }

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

    internal void SetHorizontalNavigation(NavigationType value)
    {
        if (this.m_Horizontal != value)
        {
            this.m_Horizontal = value;
        }
    }
}
