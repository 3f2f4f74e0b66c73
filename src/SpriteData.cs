/*
 * Holds a list of tile assets, each a name paired with a Tilemaps tile, and the scene's tilemaps,
 * one a layer, and on Start passes itself to General.GeneralSys.Start.
 */
using System.Collections.Generic;
using UnityEngine;
public class SpriteData : MonoBehaviour
{
    public List<TileDataUnit> units = new List<TileDataUnit>();
    public UnityEngine.Tilemaps.Tilemap[] Map;
    // Start is called before the first frame update
    public void Start()
    {
        General.GeneralSys.Start(this);
        
    }
    
}
