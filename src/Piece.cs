/*
 * Pairs a monster part, either a scene object or a texture, with its MonsterSet; each constructor
 * fills one of the two and leaves the other null.
 */
using UnityEngine;

[System.Serializable]
public class Piece
{
    public GameObject gameObject;
	public MonsterSet monsterSet;
	public bool isNew;
    public Texture texture;

    public Piece(GameObject _gameObject, MonsterSet _monsterSet)
    {
        this.gameObject = _gameObject;
        this.monsterSet = _monsterSet;
    }

    public Piece(Texture _texture, MonsterSet _monsterSet)
    {
        this.texture = _texture;
        this.monsterSet = _monsterSet;
    }
}
