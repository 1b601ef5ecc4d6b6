using UnityEngine;

/// <summary>
/// Highway mode: the pieces of a pool are laid one after another ahead of the player, and each piece
/// the player has left behind is moved back ahead of it.
/// </summary>
public class ObjectPooling : MonoBehaviour
{
    public Transform player;
    public GameObject[] pieces;
    public float spacing = 50f;

    public void Initializing()
    {
        for (int i = 0; i < pieces.Length; i++)
        {
            pieces[i].transform.position = player.position + player.forward * (spacing * (i + 1));
        }
    }

    void Update()
    {
        if (!player)
        {
            return;
        }
        foreach (GameObject piece in pieces)
        {
            if (Vector3.Dot(piece.transform.position - player.position, player.forward) < -spacing)
            {
                piece.transform.position = piece.transform.position + player.forward * (spacing * pieces.Length);
            }
        }
    }
}
