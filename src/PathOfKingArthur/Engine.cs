using Microsoft.Xna.Framework;

namespace PathOfKingArthur
{
    /// <summary>
    /// Map geometry shared by the path search: tiles are 40 pixels square.
    /// </summary>
    static class Engine
    {
        public static Point ConvertPositionToCell(Vector2 position)
        {
            return new Point((int)(position.X / 40), (int)(position.Y / 40));
        }
    }
}
