/*
 * Wraps one Xbox 360 pad for the chosen player. It reads buttons and the left stick, runs a timed
 * rumble, and reports connection and purchase rights through StaticVariables. The pad is taken
 * from StaticVariables.playerIndex when the object is built, while DetectPlayerIndex and
 * CheckConnectedControl write or read those shared statics directly. A rumble started by
 * StartVibration stops only through Activity being called each frame or through StopVibration.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Media;
using FlatRedBall.Input;
using FlatRedBall.Graphics.Model;

namespace Quarantine
{
    public class InputObject
    {
        /// <summary>
        /// Number of pad slots DetectPlayerIndex scans, indices 0 to 3.
        /// </summary>
        private const int MAX_CONTROLS = 4;

        private Xbox360GamePad gamePad;

        private bool isVibrating;
        private bool canVibrate;

        /// <summary>
        /// Game-clock time in seconds at which VibrateControl stops a running rumble.
        /// </summary>
        private double timeToExecute;

        public bool IsVibrating 
        { 
            get 
            { 
                return isVibrating; 
            } 
        }

        public InputObject()
        {
            // Bound once here; a later change to StaticVariables.playerIndex does not move this
            // instance to another pad.
            gamePad = InputManager.Xbox360GamePads[StaticVariables.playerIndex];

            this.StopVibration();
            canVibrate = true;
        }

        public void Activity()
        {
            if (isVibrating)
            {
                this.VibrateControl();
            }
        }

        public bool DetectPlayerIndex()
        {
            for (int i = 0; i < MAX_CONTROLS; i++)
            {
                // The first pad with Start pushed this frame becomes the player's pad, and the
                // control counts as connected.
                if (InputManager.Xbox360GamePads[i].ButtonPushed(Xbox360GamePad.Button.Start) == true)
                {
                    StaticVariables.playerIndex = i;
                    StaticVariables.pIndex = (PlayerIndex)i;
                    StaticVariables.controlConnected = true;
                    return true;
                }
            }

            // Reached only when no push was found: a Start held on any XNA pad updates pIndex
            // alone, and the method still returns false.
            for (PlayerIndex player = PlayerIndex.One; player <= PlayerIndex.Four; ++player)
            {
                if (GamePad.GetState(player).Buttons.Start == ButtonState.Pressed)
                {
                    StaticVariables.pIndex = player;
                    break;
                }
            }

            return false;
        }

        public bool IsKeyPressed(Xbox360GamePad.Button button)
        {
            bool isPressed = false;

            if (gamePad.IsConnected)
            {
                // A disconnected pad always reports false.
                isPressed = gamePad.ButtonPushed(button);
            }
      
            // Runs even when the pad is disconnected or the button was not pushed.
            gamePad.IgnoreButtonForOneFrame(button);
            return isPressed;
        }

        public bool IsThumbStickUp(Xbox360GamePad.DirectionalControlDevice thumbStick)
        {
            bool isUp = false;

            if (gamePad.IsConnected)
            {
                // Stick Y above 0.5 counts as up; for example, 0.6 is up and 0.4 is neither up nor
                // down.
                isUp = gamePad.LeftStick.Position.Y > 0.5f;
            }

            return isUp;

        }

        public bool IsThumbStickDown(Xbox360GamePad.DirectionalControlDevice thumbstick)
        {
            bool isDown = false;

            if (gamePad.IsConnected)
            {
                isDown = gamePad.LeftStick.Position.Y < -0.5f;
            }

            return isDown;
        }

        public void StartVibration(float timeToVibrate)
        {
            if (canVibrate)
            {
                // For example, at time 10 with timeToVibrate 0.5, the rumble stops on the first
                // Activity call at or after 10.5.
                timeToExecute = FlatRedBall.TimeManager.CurrentTime + timeToVibrate;
                // Only the second motor runs, at full strength.
                gamePad.SetVibration(0.0f, 1.0f);
                isVibrating = true;
                // Blocks further starts until StopVibration, so a second call while rumbling does
                // not extend the deadline.
                canVibrate = false;
            }
        }

        private void VibrateControl()
        {
            if (FlatRedBall.TimeManager.CurrentTime >= timeToExecute)
            {
                this.StopVibration();
            }
        }

        public void StopVibration()
        {
            //Main Motor, Sub Motor
            gamePad.SetVibration(0.0f, 0.0f);
            isVibrating = false;
            canVibrate = true;
        }

        public void CheckConnectedControl()
        {
            // Reads the pad slot from StaticVariables on each call rather than using the pad bound
            // in the constructor.
            if (!InputManager.Xbox360GamePads[StaticVariables.playerIndex].IsConnected)
            {
                StaticVariables.controlConnected = false;
            }
            else
            {
                StaticVariables.controlConnected = true;
            }
        }

        public bool CanBuyGame(PlayerIndex player)
        {
            // A missing gamer, or one not signed in to Live, yields false before the privilege is
            // read.
            SignedInGamer gamer = Gamer.SignedInGamers[player];
            if (gamer == null)
                return false;
            if (!gamer.IsSignedInToLive)
                return false;
            return gamer.Privileges.AllowPurchaseContent;
        }
    }
}
