/*
 * Holds one map layer as a row-major grid of tiles and answers cell queries by reading each tile's
 * string properties: whether a cell can be entered, whether it triggers a level change, and
 * switching its collision flag. Every method first rejects coordinates outside 0..Width-1 and
 * 0..Height-1, then reads Tiles[y * Width + x], so Tiles must hold at least Width * Height
 * entries.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace PathOfKingArthur
{
    public class Layer
    {
        public int Width;
        public int Height;
        /// <summary>
        /// Row-major: on a layer 20 wide, cell (3, 2) is Tiles[43].
        /// </summary>
        public Tile[] Tiles;
        public string Type;
        public MapObject[] MapObjects;

        /// <summary>
        /// Returns -1 for a blocked cell and 1 otherwise. A cell is blocked when it is outside the
        /// layer or its Collide value is exactly "true". MainCharacter.Movement treats anything but
        /// -1 as walkable.
        /// </summary>
        public int GetCellIndex(int x, int y)
        {
            //Out of range, return nothing
            if (x < 0 || x > this.Width - 1 || y < 0 || y > this.Height - 1)
            {
                return -1;
            }
            Tile tile = Tiles[y * Width + x];
                
            if (tile.Properties.ContainsKey("Collide"))
            {
                if (tile.Properties["Collide"] == "true")
                {
                    return -1;
                }
                return 1;
            }
            return 1;
        }

        public bool GetCellChangeLevel(int x, int y)
        {
            if (x < 0 || x > this.Width - 1 || y < 0 || y > this.Height - 1)
            {
                return false;
            }
            Tile tile = Tiles[y * Width + x];

            if (tile.Properties.ContainsKey("ChangeLevel"))
            {
                if (tile.Properties["ChangeLevel"] == "true")
                {
                    return true;
                }
                return false;
            }
            return false;
        }

        public void ChangeCellToNotCollide(int x, int y)
        {
            if (x < 0 || x > this.Width - 1 || y < 0 || y > this.Height - 1)
            {
                return;
            }
            Tile tile = Tiles[y * Width + x];

            if (tile.Properties.ContainsKey("Collide"))
            {   
                // Writes only when the key already exists; a tile with no Collide entry is already
                // walkable.
                tile.Properties["Collide"]="false";
            }
        }

        public void ChangeCellToCollide(int x, int y)
        {
            if (x < 0 || x > this.Width - 1 || y < 0 || y > this.Height - 1)
            {
                return;
            }
            Tile tile = Tiles[y * Width + x];

            if (tile.Properties.ContainsKey("Collide"))
            {
                tile.Properties["Collide"] = "true";
            }
            else
            {
                // Adds the key when it is missing, so any in-range cell can be made blocking.
                tile.Properties.Add("Collide", "true");
            }
        }

    }
}
