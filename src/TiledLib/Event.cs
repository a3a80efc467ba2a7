/*
 * Holds the data for one timed event: a time, name, count, type string, position and mini-boss
 * flag. All of these are exposed through read-write properties.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;


namespace TiledLib
{
    class Event
    {
        float time;
        bool triggered;
        string name;
        int count;
        Vector2 position;
        bool miniBoss;
        string type="";

        /// <summary>
        /// The int t is widened to a float for Time, and x and y are combined into the Position
        /// vector.
        /// </summary>
        public Event(int t, string n, int c,string s, float x, float y, bool mBoss)
        {
            time = t;
            name = n;
            count = c;
            type = s;
            position = new Vector2(x, y);
            miniBoss = mBoss;
        }
        #region properties
        public float Time
        {
            get { return time; }
            set { time = value; }
        }

        public bool MiniBoss
        {
            get { return miniBoss; }
            set { miniBoss = value; }
        }

        public String Type
        {
            get { return type; }
            set { type = value; }
        }

        public string Name
        {
            get { return name; }
            set { name = value; }
        }

        public int Count
        {
            get { return count; }
            set { count = value; }
        }

        public Vector2 Position
        {
            get { return position; }
            set { position = value; }
        }
        #endregion
    }

}
