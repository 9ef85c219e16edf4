/*
 * Plain data component: a PieceType and an integer visualIndex, with no behaviour.
 */
using UnityEngine;

public class Blocks : MonoBehaviour
{
    public PieceType type;
    public int visualIndex;
}
