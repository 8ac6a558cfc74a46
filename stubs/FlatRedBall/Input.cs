// Stand-in for FlatRedBall's input: the keyboard and four Xbox 360 pads. Pad one also reads the
// keyboard and is always connected: arrows = left stick, I/K/J/L = D-pad up/down/left/right,
// A, B, X, Y = those buttons, Enter = Start, Escape = Back, Q/E = left/right shoulder. Every pad
// reads MonoGame's GamePad for its index, so a real controller works too.
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using XnaButtons = Microsoft.Xna.Framework.Input.Buttons;

namespace FlatRedBall.Input
{
    public static class InputManager
    {
        public static Keyboard Keyboard { get; } = new Keyboard();

        public static Xbox360GamePad[] Xbox360GamePads { get; } =
        {
            new Xbox360GamePad(PlayerIndex.One), new Xbox360GamePad(PlayerIndex.Two),
            new Xbox360GamePad(PlayerIndex.Three), new Xbox360GamePad(PlayerIndex.Four)
        };

        internal static void Update()
        {
            Keyboard.Update();
            foreach (Xbox360GamePad pad in Xbox360GamePads)
                pad.Update();
        }
    }

    public class Keyboard
    {
        private KeyboardState current;
        private KeyboardState last;

        public bool KeyPushed(Keys key)
        {
            return current.IsKeyDown(key) && !last.IsKeyDown(key);
        }

        internal bool KeyDown(Keys key)
        {
            return current.IsKeyDown(key);
        }

        internal void Update()
        {
            last = current;
            current = Microsoft.Xna.Framework.Input.Keyboard.GetState();
        }
    }

    public class Xbox360GamePad
    {
        /// <summary>
        /// This stub's enum has twelve buttons; FlatRedBall's also has others, such as the
        /// triggers, that cannot be asked for here.
        /// </summary>
        public enum Button { A, B, X, Y, Start, Back, LeftShoulder, RightShoulder, DPadUp, DPadDown, DPadLeft, DPadRight }

        public enum DirectionalControlDevice { LeftStick }

        public class AnalogStick
        {
            public Vector2 Position { get; internal set; }
        }

        private static readonly Dictionary<Button, XnaButtons> padButtons = new Dictionary<Button, XnaButtons>
        {
            { Button.A, XnaButtons.A }, { Button.B, XnaButtons.B }, { Button.X, XnaButtons.X }, { Button.Y, XnaButtons.Y },
            { Button.Start, XnaButtons.Start }, { Button.Back, XnaButtons.Back },
            { Button.LeftShoulder, XnaButtons.LeftShoulder }, { Button.RightShoulder, XnaButtons.RightShoulder },
            { Button.DPadUp, XnaButtons.DPadUp }, { Button.DPadDown, XnaButtons.DPadDown },
            { Button.DPadLeft, XnaButtons.DPadLeft }, { Button.DPadRight, XnaButtons.DPadRight }
        };

        private static readonly Dictionary<Button, Keys> keys = new Dictionary<Button, Keys>
        {
            { Button.A, Keys.A }, { Button.B, Keys.B }, { Button.X, Keys.X }, { Button.Y, Keys.Y },
            { Button.Start, Keys.Enter }, { Button.Back, Keys.Escape },
            { Button.LeftShoulder, Keys.Q }, { Button.RightShoulder, Keys.E },
            { Button.DPadUp, Keys.I }, { Button.DPadDown, Keys.K }, { Button.DPadLeft, Keys.J }, { Button.DPadRight, Keys.L }
        };

        private readonly PlayerIndex index;
        private HashSet<Button> down = new HashSet<Button>();
        private HashSet<Button> lastDown = new HashSet<Button>();
        private readonly HashSet<Button> ignored = new HashSet<Button>();
        private HashSet<Button> testHeld = new HashSet<Button>();
        private Vector2 testStick;

        internal Xbox360GamePad(PlayerIndex index)
        {
            this.index = index;
        }

        public bool IsConnected { get; private set; }
        public AnalogStick LeftStick { get; } = new AnalogStick();

        public bool ButtonPushed(Button button)
        {
            return down.Contains(button) && !lastDown.Contains(button) && !ignored.Contains(button);
        }

        /// <summary>Makes the button read as not pushed for the rest of this frame.</summary>
        public void IgnoreButtonForOneFrame(Button button)
        {
            ignored.Add(button);
        }

        public void SetVibration(float leftMotor, float rightMotor)
        {
            GamePad.SetVibration(index, leftMotor, rightMotor);
        }

        /// <summary>
        /// The tests' seam: from the next frame on, this pad reads these buttons as held and the left
        /// stick at this position, beside whatever the keyboard and a real pad give.
        /// </summary>
        public void SetTestState(Vector2 leftStick, params Button[] heldButtons)
        {
            testStick = leftStick;
            testHeld = new HashSet<Button>(heldButtons);
        }

        internal void Update()
        {
            GamePadState state = GamePad.GetState(index);
            bool readsKeyboard = index == PlayerIndex.One;
            IsConnected = readsKeyboard || state.IsConnected;

            lastDown = down;
            down = new HashSet<Button>(testHeld);
            ignored.Clear();
            foreach (Button button in padButtons.Keys)
            {
                if (state.IsButtonDown(padButtons[button]) || (readsKeyboard && InputManager.Keyboard.KeyDown(keys[button])))
                    down.Add(button);
            }

            Vector2 stick = state.ThumbSticks.Left + testStick;
            if (readsKeyboard)
            {
                Keyboard keyboard = InputManager.Keyboard;
                stick.X += (keyboard.KeyDown(Keys.Right) ? 1 : 0) - (keyboard.KeyDown(Keys.Left) ? 1 : 0);
                stick.Y += (keyboard.KeyDown(Keys.Up) ? 1 : 0) - (keyboard.KeyDown(Keys.Down) ? 1 : 0);
            }
            LeftStick.Position = Vector2.Clamp(stick, -Vector2.One, Vector2.One);
        }
    }
}
