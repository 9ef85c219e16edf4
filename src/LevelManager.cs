using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The scene's single keeper of track pieces: a list of prefabs per PieceType, and a pool of the
/// pieces made from them. When the level starts, every BlockSpawner spawns its piece.
/// </summary>
public class LevelManager : MonoBehaviour
{
    public static LevelManager Instance { set; get; }

    public List<Blocks> jumps = new List<Blocks>();
    public List<Blocks> slides = new List<Blocks>();
    public List<Blocks> longblocks = new List<Blocks>();
    public List<Blocks> ramps = new List<Blocks>();
    public List<Blocks> shortblocks = new List<Blocks>();
    public List<Blocks> warrens = new List<Blocks>();
    public List<Blocks> twoblocks = new List<Blocks>();

    private List<Blocks> pieces = new List<Blocks>();

    private void Awake()
    {
        Instance = this;
    }

    private void Start()
    {
        foreach (BlockSpawner spawner in FindObjectsOfType<BlockSpawner>())
            spawner.Spawn();
    }

    /// <summary>
    /// A hidden piece of that type and index is reused; without one, the prefab at visualIndex in the
    /// type's list is cloned and pooled.
    /// </summary>
    public Blocks GetPiece(PieceType pt, int visualIndex)
    {
        Blocks piece = pieces.Find(x => x.type == pt && x.visualIndex == visualIndex && !x.gameObject.activeSelf);
        if (piece == null)
        {
            piece = Instantiate(Prefabs(pt)[visualIndex].gameObject).GetComponent<Blocks>();
            pieces.Add(piece);
        }
        return piece;
    }

    private List<Blocks> Prefabs(PieceType pt)
    {
        switch (pt)
        {
            case PieceType.jump: return jumps;
            case PieceType.slide: return slides;
            case PieceType.longblock: return longblocks;
            case PieceType.ramp: return ramps;
            case PieceType.shortblock: return shortblocks;
            case PieceType.warren: return warrens;
            default: return twoblocks;
        }
    }
}
