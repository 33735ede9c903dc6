using System;

/// <summary>
/// Integer rectangle measured in cells. Right and Bottom are cached and kept equal to Left+Width
/// and Top+Height by every setter and by update.
/// </summary>
public class ZoneCellRect
{
    private int left;
    private int top;
    private int width;//cell count in column
    private int height;//cell count in row

    private int right;
    private int bottom;

    /// <summary>
    /// With left 2, top 1, width 3 and height 4, Right is 5 and Bottom is 5.
    /// </summary>
    public ZoneCellRect(int left, int top, int width, int height)
    {
        update(left, top, width, height);
    }

    /// <summary>
    /// Creates an empty rect.
    /// </summary>
    public ZoneCellRect()
    { }

    /// <summary>
    /// Left
    /// </summary>
    public int Left
    {
        get { return left; }

        // Moving Left moves Right with it and keeps Width unchanged.
        set
        {
            left = value;
            right = left + width;
        }
    }

    /// <summary>
    /// Top
    /// </summary>
    public int Top
    {
        get { return top; }

        set
        {
            top = value;
            bottom = top + height;
        }
    }

    /// <summary>
    /// Width
    /// </summary>
    public int Width
    {
        get { return width; }

        // Changing Width moves Right and leaves Left in place.
        set
        {
            width = value;
            right = left + width;
        }
    }

    /// <summary>
    /// Height
    /// </summary>
    public int Height
    {
        get { return height; }

        set
        {
            height = value;
            bottom = top + height;
        }
    }

    /// <summary>
    /// Right
    /// </summary>
    public int Right { get { return right; } }

    /// <summary>
    /// Bottom
    /// </summary>
    public int Bottom { get { return bottom; } }

    /// <summary>
    /// Set the whole value.
    /// </summary>
    /// <param name="left"></param>
    /// <param name="top"></param>
    /// <param name="width"></param>
    /// <param name="height"></param>
    public void update(int left, int top, int width, int height)
    {
        this.left = left;
        this.top = top;
        this.width = width;
        this.height = height;
        right = left + width;
        bottom = top + height;
    }

    /// <summary>
    /// Print values.
    /// </summary>
    /// <returns></returns>
    public override string ToString()
    {
        return "left:" + left + " top:" + top + " width:" + width + " height:" + height;
    }

    /// <summary>
    /// Compare with another ZoneCellRect.
    /// </summary>
    /// <param name="other">The item to be compared.</param>
    /// <returns>Whether two items are equal.</returns>
    public Boolean Equals(ZoneCellRect other)
    {
        if (left == other.left && width == other.width && top == other.top && height == other.height)
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// Clone the object.
    /// </summary>
    /// <returns>A copy of the object.</returns>
    public ZoneCellRect Clone()
    {
        return new ZoneCellRect(left, top, width, height);
    }
}
