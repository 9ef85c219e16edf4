/*
 * Checks the track layout that GameScene builds: seven spawners, each holding an active Blocks
 * child of its own type at its own position, and the slide bar's collider centered at GROUND +
 * 1.85 and z 110. It also checks that LevelManager reuses a despawned piece instead of cloning a
 * new one.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class TrackTests : Play
{
    [Fact]
    public void EverySpawnerHoldsAnActivePieceOfItsTypeWithItsOffsets()
    {
        Load("GameScene");
        BlockSpawner[] spawners = Object.FindObjectsOfType<BlockSpawner>();
        Assert.Equal(7, spawners.Length);
        foreach (BlockSpawner spawner in spawners)
        {
            Blocks piece = spawner.gameObject.GetComponentInChildren<Blocks>();
            Assert.Equal(spawner.type, piece.type);
            Assert.True(piece.gameObject.activeInHierarchy);
            Assert.Equal(spawner.transform.position, piece.transform.position);
        }
        Bounds bar = spawners.First(s => s.type == PieceType.slide).gameObject.GetComponentInChildren<BoxCollider>().bounds;
        Assert.Equal(new Vector3(0, Scenes.GROUND + 1.85f, 110), bar.center);
    }

    [Fact]
    public void ADespawnedPieceIsReusedRatherThanClonedAgain()
    {
        Load("GameScene");
        BlockSpawner spawner = Object.FindObjectsOfType<BlockSpawner>().First(s => s.type == PieceType.jump);
        Blocks piece = spawner.gameObject.GetComponentInChildren<Blocks>();
        // While the spawner's piece is active, GetPiece hands out another one. Once Despawn
        // deactivates it, the same instance comes back.
        Assert.NotSame(piece, LevelManager.Instance.GetPiece(PieceType.jump, 0));
        spawner.Despawn();
        Assert.False(piece.gameObject.activeSelf);
        Assert.Same(piece, LevelManager.Instance.GetPiece(PieceType.jump, 0));
    }
}
