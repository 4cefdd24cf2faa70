/// <summary>
/// A cell on the level grid. It is a class so walkers can step it in place, and it compares by
/// value so lists of coords can be searched with Contains and ==.
/// </summary>
public class GridCoord
{
	public int x;
	public int y;

	public GridCoord(int aX, int aY)
	{
		x = aX;
		y = aY;
	}

	public GridCoord(GridCoord aOther)
	{
		x = aOther.x;
		y = aOther.y;
	}

	public override bool Equals(object aOther)
	{
		return this == (aOther as GridCoord);
	}

	public override int GetHashCode()
	{
		return (x * 397) ^ y;
	}

	public static bool operator ==(GridCoord aA, GridCoord aB)
	{
		// ReferenceEquals keeps null checks from calling this operator again.
		if (ReferenceEquals(aA, aB))
		{ return true; }
		if (ReferenceEquals(aA, null) || ReferenceEquals(aB, null))
		{ return false; }

		return aA.x == aB.x && aA.y == aB.y;
	}

	public static bool operator !=(GridCoord aA, GridCoord aB)
	{
		return !(aA == aB);
	}
}
