namespace PathOfKingArthur
{
    using System.Collections.Generic;   
    using Microsoft.Xna.Framework;
    using Microsoft.Xna.Framework.Graphics;
    
    /// <summary>
    /// Represents a map object that isn't a tile
    /// </summary>
    public class MapObject
    {
        public Vector2 SourcePosition;
        /// <summary>
        /// Starts empty, so it is never null unless replaced.
        /// </summary>
        public Dictionary<string, string> Properties = new Dictionary<string, string>();
    }
}
