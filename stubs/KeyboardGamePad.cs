// Stand-in for the Xbox 360 controller the game is played with. At start it attaches an SDL virtual
// game controller, and on every update it sets that controller's buttons, sticks and triggers from
// the keyboard; the game reads it through MonoGame's own GamePad. A real controller keeps working.
using System;
using System.Runtime.InteropServices;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;

namespace Stubs
{
    public class KeyboardGamePad : GameComponent
    {
        const string Sdl = "libSDL2-2.0.so.0";
        [DllImport(Sdl)] static extern int SDL_JoystickAttachVirtual(int type, int naxes, int nbuttons, int nhats);
        [DllImport(Sdl)] static extern IntPtr SDL_JoystickOpen(int deviceIndex);
        [DllImport(Sdl)] static extern int SDL_JoystickSetVirtualButton(IntPtr joystick, int button, byte value);
        [DllImport(Sdl)] static extern int SDL_JoystickSetVirtualAxis(IntPtr joystick, int axis, short value);

        // SDL game controller buttons 0..14: A, B, X, Y, Back, Guide, Start, LeftStick, RightStick,
        // LeftShoulder, RightShoulder, DPad up, down, left, right. Guide and LeftStick have no key.
        static readonly Keys[] ButtonKeys = { Keys.Space, Keys.B, Keys.X, Keys.Y, Keys.Back, Keys.None, Keys.P,
            Keys.None, Keys.R, Keys.Q, Keys.E, Keys.T, Keys.G, Keys.F, Keys.H };

        /// <summary>Where the keys are read from; the tests hold keys through it.</summary>
        internal static Func<KeyboardState> ReadKeys = Keyboard.GetState;

        IntPtr joystick;

        public KeyboardGamePad(Game game) : base(game) { }

        public override void Initialize()
        {
            joystick = SDL_JoystickOpen(SDL_JoystickAttachVirtual(1, 6, ButtonKeys.Length, 0));
            base.Initialize();
        }

        public override void Update(GameTime gameTime)
        {
            if (joystick == IntPtr.Zero) return;
            KeyboardState keys = ReadKeys();
            for (int button = 0; button < ButtonKeys.Length; button++)
                SDL_JoystickSetVirtualButton(joystick, button, (byte)(keys.IsKeyDown(ButtonKeys[button]) ? 1 : 0));
            SetAxis(0, keys, Keys.Left, Keys.Right);
            SetAxis(1, keys, Keys.Up, Keys.Down);
            SetAxis(2, keys, Keys.J, Keys.L);
            SetAxis(3, keys, Keys.I, Keys.K);
            SDL_JoystickSetVirtualAxis(joystick, 4, keys.IsKeyDown(Keys.Z) ? short.MaxValue : (short)0);
            SDL_JoystickSetVirtualAxis(joystick, 5, keys.IsKeyDown(Keys.C) ? short.MaxValue : (short)0);
        }

        void SetAxis(int axis, KeyboardState keys, Keys negative, Keys positive)
        {
            int value = (keys.IsKeyDown(positive) ? short.MaxValue : 0) - (keys.IsKeyDown(negative) ? short.MaxValue : 0);
            SDL_JoystickSetVirtualAxis(joystick, axis, (short)value);
        }
    }
}
