/*
 * Only holds the Animator that the host wires to each cherry object.
 */
using UnityEngine;

public class CherryScript : MonoBehaviour
{
    public Animator anim;
}
