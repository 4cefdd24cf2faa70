/*
 * Sets the text shown on a room's TextMeshPro label.
 */
using UnityEngine;
using TMPro;

public class RoomLabel : MonoBehaviour
{
    [SerializeField] private TextMeshPro textMesh;
    
    public void SetRoomLabel( string aString )
    {
        textMesh.text = aString;
    }
}
