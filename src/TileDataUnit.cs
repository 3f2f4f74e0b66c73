/*
 * A tile asset made from the create-asset menu: a name paired with a Tilemaps tile. It lives in a
 * file of its own name, which Unity needs to keep the asset's script reference.
 */
using UnityEngine;
[CreateAssetMenu(fileName = "SpriteTile", menuName = "ScriptableObjects/SpriteTile", order = 1)]
public class TileDataUnit: ScriptableObject
{
    public string Name;
    public UnityEngine.Tilemaps.Tile TileU;
}
