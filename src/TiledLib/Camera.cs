/*
 * Tracks a 2D view offset and zoom. TransformMatrix translates by -Position, LockToTarget centres
 * the view on a point, CenterOnDestination steps toward Destination, and the speed helpers limit
 * and merge per-frame movement. Zoom only enters the translation's Z component, so the matrix
 * shifts but does not scale; drawing code that zooms multiplies by zoom itself.
 */
#region Using Statements
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;
using System.Xml.Serialization;
#endregion

namespace TiledLib 
{
    public class Camera
    {
        public Vector2 Position = Vector2.Zero;
        private bool transitionCamera;
        public bool TransitionCamera
        {
            get { return transitionCamera; }
            set { transitionCamera = value; }
        }
        
        /// <summary>
        ///Screen Zoom
        /// </summary>
        public float zoom = 1.0f;

        private Vector2 destination = Vector2.Zero;


        public Vector2 Destination
        {
            get { return destination; }
            set 
            {
                destination = value;
            }
        }
    

        public Matrix TransformMatrix
        {
            get
            {
                return Matrix.CreateTranslation(new Vector3(-Position, zoom));
            }
        }

        public void LockToTarget(Vector2 goToPosition, int screenWidth, int screenHeight)
        {

            
                // Centres the screen on the target shifted by (20,40): a target at (500,300) on an
                // 800x600 screen gives Position (120,40).
                Position.X = goToPosition.X + 20- screenWidth / 2;
                Position.Y = goToPosition.Y + 40 - screenHeight / 2;
        }

        public void ClampToArea(int width, int height)
        {

            // Upper limits apply first, so a negative width or height ends as 0; the limits bound
            // Position itself, not the map size.
            if (Position.X > width)
                Position.X = width;
            if (Position.Y > height)
                Position.Y = height;

            if (Position.X < 0.0f)
                Position.X = 0.0f;
            if (Position.Y < 0.0f)
                Position.Y = 0.0f;

        }

        public void Scroll(float speed)
        {

            Position.X += speed;


        }

       

        public Vector2 ControlCameraSpeed(Vector2 cameraChange)
        {

            // Limits each axis to 10 either way: (15,-3) becomes (10,-3).
            if (cameraChange.X > 0) cameraChange.X = Math.Min(cameraChange.X, 10);
            else if (cameraChange.X < 0) cameraChange.X = Math.Max(cameraChange.X, -10);

            if (cameraChange.Y > 0) cameraChange.Y = Math.Min(cameraChange.Y, 10);
            else if (cameraChange.Y < 0) cameraChange.Y = Math.Max(cameraChange.Y, -10);

            return cameraChange;
        }

        public Vector2 TakeBiggestInput(Vector2 cameraChange, Vector2 totalCameraChange)
        {

            // If either vector is zero, the other is returned unchanged.
            if((totalCameraChange == Vector2.Zero))
                return cameraChange;

            if((cameraChange == Vector2.Zero))
                return totalCameraChange;
          
            // Per axis, a zero total takes the new value, the same sign keeps the larger
            // magnitude, and opposite signs add: a total of 4 with 7 gives 7, 4 with -6 gives -2,
            // and a zero new value keeps the total.
            if (totalCameraChange.X == 0 && cameraChange.X != 0)
                totalCameraChange.X = cameraChange.X;
            else if (totalCameraChange.X > 0 && cameraChange.X > totalCameraChange.X)
                totalCameraChange.X = cameraChange.X;
            else if (totalCameraChange.X < 0 && cameraChange.X < totalCameraChange.X)
                totalCameraChange.X = cameraChange.X;
            else if (cameraChange.X > 0 && totalCameraChange.X < 0)
                totalCameraChange.X = cameraChange.X + totalCameraChange.X;
            else if (cameraChange.X < 0 && totalCameraChange.X > 0)
                totalCameraChange.X = cameraChange.X + totalCameraChange.X;

            if (totalCameraChange.Y == 0 && cameraChange.Y != 0)
                totalCameraChange.Y = cameraChange.Y;
            else if (totalCameraChange.Y > 0 && cameraChange.Y > totalCameraChange.Y)
                totalCameraChange.Y = cameraChange.Y;
            else if (totalCameraChange.Y < 0 && cameraChange.Y < totalCameraChange.Y)
                totalCameraChange.Y = cameraChange.Y;
            else if (cameraChange.Y > 0 && totalCameraChange.Y < 0)
                totalCameraChange.Y = cameraChange.Y + totalCameraChange.Y;
            else if (cameraChange.Y < 0 && totalCameraChange.Y > 0)
                totalCameraChange.Y = cameraChange.Y + totalCameraChange.Y;

            return totalCameraChange;
        }
        public void CenterOnDestination()
        {

            // Moves 10 units toward Destination per call only while more than 10 away, so it stops
            // short rather than landing exactly; at zero distance the undefined normalised vector
            // is never used because the distance test fails.
            Vector2 screenCenter = destination - Position;

            screenCenter.Normalize();
            if (Vector2.Distance(destination, Position) > 10)
            {
                Position.X += screenCenter.X * 10;
                Position.Y += screenCenter.Y * 10;
            }
        }
    }
}
