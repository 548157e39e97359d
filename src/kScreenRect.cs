/// <summary>
/// The screen area that the GUI lays out in, in pixels with the origin at the top left. The
/// methods give the position of an item placed against an edge or centred.
/// </summary>
[System.Serializable]
public class kScreenRect {
	public int left;
	public int top;
	public int right;
	public int bottom;
	public int width;
	public int height;

	public kScreenRect(int _left, int _top, int _right, int _bottom) {
		Set(_left, _top, _right, _bottom);
	}

	public virtual void Set(int _left, int _top, int _right, int _bottom) {
		left = _left;
		top = _top;
		right = _right;
		bottom = _bottom;
		width = right - left;
		height = bottom - top;
	}

	/// <summary>x of an item offset from the left edge.</summary>
	public virtual int Left(int offset) { return left + offset; }
	/// <summary>x of an item of that extent (width plus offset) against the right edge.</summary>
	public virtual int Right(int size) { return right - size; }
	public virtual int Top(int offset) { return top + offset; }
	public virtual int Bottom(int size) { return bottom - size; }
	/// <summary>x of an item of that width centred horizontally.</summary>
	public virtual int HorzCenter(int size) { return left + (width - size) / 2; }
	public virtual int VertCenter(int size) { return top + (height - size) / 2; }
}
