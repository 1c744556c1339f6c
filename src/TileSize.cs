/*
 * Value type holding a tile footprint in x and z plus a shape index, with an IsSetting flag. The
 * setters raise that flag on any non-zero size or non-Rhomboidal shape, and only Reset lowers it.
 */
using UnityEngine;

public struct TileSize
{
    int _x;
    int _z;
    TileSizeIndex _sizeIndex;

    public int x { 
        get { 
            return this._x; 
        }
        set { 
            this._x = value; 
            // Assigning 0 leaves IsSetting as it was rather than clearing it.
            if(this._x != 0)
                IsSetting = true;
        } 
    }

    public int z {         
        get { 
            return this._z; 
        }
        set { 
            this._z = value; 
            if(this._z != 0)
                IsSetting = true;
        } 
    }
    
    public TileSizeIndex sizeIndex { 
        get { 
            return this._sizeIndex; 
        }
        set { 
            this._sizeIndex = value; 
            if(this._sizeIndex != TileSizeIndex.Rhomboidal)
                IsSetting = true;
        } 
    }

    public bool IsSizeZero()
    {
        if(x == 0 && z == 0)
            return true;

        return false;
    }

    public int GetLongestSize()
    {
        // On a tie x is returned; for example x=2, z=2 gives 2.
        if(this.x < this.z)
            return this.z;

        return this.x;
    }

    public void Reset()
    {
        x = 0;
        z = 0;
        sizeIndex = TileSizeIndex.Rhomboidal;
        // The setters above never clear the flag, so Reset must clear it explicitly after
        // assigning the zero values.
        this.IsSetting = false;
    }

    public bool IsSetting { get; set; }
}
