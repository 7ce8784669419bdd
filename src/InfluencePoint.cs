/// <summary>
/// Influence on one grid node: positive is the Player's, negative the Enemy's.
/// </summary>
public class InfluencePoint {
	public float influence = 0f;
}
