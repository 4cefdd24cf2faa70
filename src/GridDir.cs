/// <summary>
/// A step on the level grid: N is +y, E is +x, S is -y, W is -x.
/// </summary>
public enum GridDir { N, E, S, W };
