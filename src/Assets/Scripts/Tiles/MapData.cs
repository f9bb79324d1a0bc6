/*
 * Hex tile coordinates in cube form, with S set to -(Q+R) so the three always sum to zero, plus
 * tile metadata.
 */
using System;

using UnityEngine;

[Serializable]
public class MapData
{
    private Vector2 returnVector;

    public int Q;
    public int R;
    public int S;

    public TileType TileType;
    public CountryCity CountryCity;
    public bool Unlocked;
    public bool SpawnPoint;

    public Vector2 ReturnVector
    {
        get
        {
            this.returnVector.x = Q;
            this.returnVector.y = R;

            return this.returnVector;
        }
    }

    public MapData(int q, int r)
    {
        Q = q;
        R = r;
        S = -(q + r);
    }

    public Vector3 GetPosition()
    {
        // Odd rows shift half a tile right and larger R moves toward negative z; Q=2, R=1 gives x
        // = 2.5 offsets, z = -1 row offset.
        return new Vector3(Q * HexTile.xHexTileOffset + Mathf.Abs(R) % 2 * (HexTile.xHexTileOffset / 2f), 0, -R * HexTile.yHexTileOffset);
    }

    public override string ToString()
    {
        return string.Format("{0} / {1} / {2}", Q, R, S);
    }
}
