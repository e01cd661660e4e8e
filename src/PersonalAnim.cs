using System;
using UnityEngine;

[Serializable]
public class PersonalAnim
{
    /// <summary>
    /// The piece that the personal animation is attached to.
    /// </summary>
    public Piece connectedPiece;  //The site of the personal anim.
    public string animName = string.Empty;  //Name of the personal anim

    public PersonalAnim(string _animName, Piece _connectedPiece)
    {
        animName = _animName;
        connectedPiece = _connectedPiece;
    }
}
