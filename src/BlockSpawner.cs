/*
 * Places one randomly chosen piece of this spawner's PieceType. It takes the piece from
 * LevelManager's list for that type, activates it and parents it under the spawner. Despawn only
 * hides the piece it last placed.
 */
using UnityEngine;

public class BlockSpawner : MonoBehaviour
{
    public PieceType type;

    private Blocks currentPiece;

    public void Spawn()
    {
        int length = 0;

        // Length is the size of the list matching the type; a type not listed keeps 0.
        switch (type)
        {
            case PieceType.jump:
                length = LevelManager.Instance.jumps.Count;
                break;

            case PieceType.slide:
                length = LevelManager.Instance.slides.Count;
                break;

            case PieceType.longblock:
                length = LevelManager.Instance.longblocks.Count;
                break;

            case PieceType.ramp:
                length = LevelManager.Instance.ramps.Count;
                break;

            case PieceType.shortblock:
                length = LevelManager.Instance.shortblocks.Count;
                break;

            case PieceType.warren:
                length = LevelManager.Instance.warrens.Count;
                break;

            case PieceType.twoblock:
                length = LevelManager.Instance.twoblocks.Count;
                break;
        }
        // Random.Range on ints excludes the upper bound: with 3 jumps the index is 0, 1 or 2, and
        // with a length of 0 it is 0.
        currentPiece = LevelManager.Instance.GetPiece(type, Random.Range(0, length));
        currentPiece.gameObject.SetActive(true);
        // worldPositionStays false keeps the piece's local position and rotation, so it lands
        // relative to this spawner.
        currentPiece.transform.SetParent(transform, false);
    }


    public void Despawn()
    {
        // Needs a prior Spawn, since currentPiece is unset until then; the piece stays parented
        // here.
        currentPiece.gameObject.SetActive(false);
    }
}
