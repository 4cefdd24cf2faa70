/// <summary>
/// Side an object fights for; Neutral is neither friend nor enemy of the player.
/// </summary>
public enum Team { Player, Neutral, Enemy };
