/// <summary>
/// The kinds of track piece that a BlockSpawner asks the LevelManager for.
/// </summary>
public enum PieceType
{
    jump,
    slide,
    longblock,
    ramp,
    shortblock,
    warren,
    twoblock
}
