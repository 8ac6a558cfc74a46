/*
 * Shows a splash sprite from a loaded scene with its own camera setup, fades it in and out with
 * timed instructions, and then hands off to a start screen. Initialize copies the camera's
 * position, velocity, acceleration, rotation, their relative counterparts, field of view and
 * projection mode into fields, then zeroes them, places the camera at Z 40 with a 45-degree
 * perspective view and makes the splash transparent. On the first Activity call three instructions
 * are queued on the sprite: fade in, fade out after 4 seconds and ActivityIsOver after 6; a
 * confirm key or gamepad button pulls that schedule forward. Destroy removes the sprite and writes
 * the saved camera values back, so Initialize must have run before Destroy for the round trip to
 * hold.
 */
using System;
using FlatRedBall;
using FlatRedBall.Input;
using FlatRedBall.Screens;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;
using Keys = Microsoft.Xna.Framework.Input.Keys;

namespace Quarantine.Screens.SplashScreens
{
    class FrbSplashScreen : Screen
    {
        /// <summary>
        /// Each vector packs the X, Y and Z of one camera property; they are written only in
        /// Initialize and read only in ResetCameraToOriginal.
        /// </summary>
        Vector3 mOldCameraPosition;
        Vector3 mOldCameraVelocity;
        Vector3 mOldCameraRotation;
        Vector3 mOldCameraAcceleration;
        Vector3 mOldCameraRotVel;
        Vector3 mOldCameraRelativePos;
        Vector3 mOldCameraRelativeAccel;
        Vector3 mOldCameraRelativeVel;
        Vector3 mOldCameraRelativeRot;
        Vector3 mOldCameraRelativeRotVel;

        /// <summary>
        /// Projection settings captured alongside the vectors above and restored the same way.
        /// </summary>
        float mFieldOfView;
        bool mOrthogonal;
        FlatRedBall.Sprite mSplash;

        public static string NextScreen;

        public FrbSplashScreen() : base("FrbSplashScreen")
        {

        }


 

        public override void Initialize()
        {
            // The loaded scene must hold at least one sprite, since Initialize later takes
            // mSprites[0] as the splash.
            LoadScene(@"Content\SplashScreens\FrbSplashScreen", null);

            // adjust the camera so that the Splash fills the screen
            #region Back up the old Camera settings

            mFieldOfView = SpriteManager.Camera.FieldOfView;
            // The backup has to happen before the defaults below overwrite the camera; swapping
            // the two regions would save the defaults instead.
            mOrthogonal = SpriteManager.Camera.Orthogonal;

            mOldCameraPosition.X = SpriteManager.Camera.X;
            mOldCameraPosition.Y = SpriteManager.Camera.Y;
            mOldCameraPosition.Z = SpriteManager.Camera.Z;

            mOldCameraVelocity.X = SpriteManager.Camera.XVelocity;
            mOldCameraVelocity.Y = SpriteManager.Camera.YVelocity;
            mOldCameraVelocity.Z = SpriteManager.Camera.ZVelocity;

            mOldCameraRotation.X = SpriteManager.Camera.RotationX;
            mOldCameraRotation.Y = SpriteManager.Camera.RotationY;
            mOldCameraRotation.Z = SpriteManager.Camera.RotationZ;

            mOldCameraAcceleration.X = SpriteManager.Camera.XAcceleration;
            mOldCameraAcceleration.Y = SpriteManager.Camera.YAcceleration;
            mOldCameraAcceleration.Z = SpriteManager.Camera.ZAcceleration;

            mOldCameraRotVel.X = SpriteManager.Camera.RotationXVelocity;
            mOldCameraRotVel.Y = SpriteManager.Camera.RotationYVelocity;
            mOldCameraRotVel.Z = SpriteManager.Camera.RotationZVelocity;


            mOldCameraRelativePos.X = SpriteManager.Camera.RelativeX;
            mOldCameraRelativePos.Y = SpriteManager.Camera.RelativeY;
            mOldCameraRelativePos.Z = SpriteManager.Camera.RelativeZ;

            mOldCameraRelativeAccel.X = SpriteManager.Camera.RelativeXAcceleration;
            mOldCameraRelativeAccel.Y = SpriteManager.Camera.RelativeYAcceleration;
            mOldCameraRelativeAccel.Z = SpriteManager.Camera.RelativeZAcceleration;

            mOldCameraRelativeVel.X = SpriteManager.Camera.RelativeXVelocity;
            mOldCameraRelativeVel.Y = SpriteManager.Camera.RelativeYVelocity;
            mOldCameraRelativeVel.Z = SpriteManager.Camera.RelativeZVelocity;

            mOldCameraRelativeRot.X = SpriteManager.Camera.RelativeRotationX;
            mOldCameraRelativeRot.Y = SpriteManager.Camera.RelativeRotationY;
            mOldCameraRelativeRot.Z = SpriteManager.Camera.RelativeRotationZ;

            mOldCameraRelativeRotVel.X = SpriteManager.Camera.RelativeRotationXVelocity;
            mOldCameraRelativeRotVel.Y = SpriteManager.Camera.RelativeRotationYVelocity;
            mOldCameraRelativeRotVel.Z = SpriteManager.Camera.RelativeRotationZVelocity;
            #endregion

            #region Set the new Camera defaults
            // At Z 40 with a 45-degree field of view, the view at the Z = 0 plane spans about 2 ×
            // 40 × tan(22.5°) ≈ 33 units.
            SpriteManager.Camera.X = 0;
            SpriteManager.Camera.Y = 0;
            SpriteManager.Camera.Z = 40;

            // Velocities, accelerations and relative values are zeroed so the camera neither
            // drifts nor picks up an offset from a parent while the splash shows.
            SpriteManager.Camera.XVelocity = 0;
            SpriteManager.Camera.YVelocity = 0;
            SpriteManager.Camera.ZVelocity = 0;

            SpriteManager.Camera.RotationX = 0;
            SpriteManager.Camera.RotationY = 0;
            SpriteManager.Camera.RotationZ = 0;

            SpriteManager.Camera.XAcceleration = 0;
            SpriteManager.Camera.YAcceleration = 0;
            SpriteManager.Camera.ZAcceleration = 0;

            SpriteManager.Camera.RotationXVelocity = 0;
            SpriteManager.Camera.RotationYVelocity = 0;
            SpriteManager.Camera.RotationZVelocity = 0;


            SpriteManager.Camera.RelativeX = 0;
            SpriteManager.Camera.RelativeY = 0;
            SpriteManager.Camera.RelativeZ = 0;

            SpriteManager.Camera.RelativeXAcceleration = 0;
            SpriteManager.Camera.RelativeYAcceleration = 0;
            SpriteManager.Camera.RelativeZAcceleration = 0;

            SpriteManager.Camera.RelativeXVelocity = 0;
            SpriteManager.Camera.RelativeYVelocity = 0;
            SpriteManager.Camera.RelativeZVelocity = 0;

            SpriteManager.Camera.RelativeRotationX = 0;
            SpriteManager.Camera.RelativeRotationY = 0;
            SpriteManager.Camera.RelativeRotationZ = 0;

            SpriteManager.Camera.RelativeRotationXVelocity = 0;
            SpriteManager.Camera.RelativeRotationYVelocity = 0;
            SpriteManager.Camera.RelativeRotationZVelocity = 0;

            SpriteManager.Camera.FieldOfView = (float)(System.Math.PI / 4);
            // Perspective is forced so the FieldOfView set above takes effect.
            SpriteManager.Camera.Orthogonal = false;
            #endregion

            // Now the visuals:

            mSplash = this.mSprites[0];
            // Starting fully transparent lets the first queued AlphaRate instruction fade the
            // sprite in.
            mSplash.Alpha = 0;

            base.Initialize();
        }

        #region Other methods

        /// <summary>
        /// Writes back every value saved in Initialize; if Initialize had not run, every value
        /// would be set from zeroed fields, including a field of view of 0.
        /// </summary>
        private void ResetCameraToOriginal()
        {
            SpriteManager.Camera.X = mOldCameraPosition.X;
            SpriteManager.Camera.Y = mOldCameraPosition.Y;
            SpriteManager.Camera.Z = mOldCameraPosition.Z;

            SpriteManager.Camera.XVelocity = mOldCameraVelocity.X;
            SpriteManager.Camera.YVelocity = mOldCameraVelocity.Y;
            SpriteManager.Camera.ZVelocity = mOldCameraVelocity.Z;

            SpriteManager.Camera.RotationX = mOldCameraRotation.X;
            SpriteManager.Camera.RotationY = mOldCameraRotation.Y;
            SpriteManager.Camera.RotationZ = mOldCameraRotation.Z;

            SpriteManager.Camera.XAcceleration = mOldCameraAcceleration.X;
            SpriteManager.Camera.YAcceleration = mOldCameraAcceleration.Y;
            SpriteManager.Camera.ZAcceleration = mOldCameraAcceleration.Z;

            SpriteManager.Camera.RotationXVelocity = mOldCameraRotVel.X;
            SpriteManager.Camera.RotationYVelocity = mOldCameraRotVel.Y;
            SpriteManager.Camera.RotationZVelocity = mOldCameraRotVel.Z;

            SpriteManager.Camera.RelativeX = mOldCameraRelativePos.X;
            SpriteManager.Camera.RelativeY = mOldCameraRelativePos.Y;
            SpriteManager.Camera.RelativeZ = mOldCameraRelativePos.Z;

            SpriteManager.Camera.RelativeXAcceleration = mOldCameraRelativeAccel.X;
            SpriteManager.Camera.RelativeYAcceleration = mOldCameraRelativeAccel.Y;
            SpriteManager.Camera.RelativeZAcceleration = mOldCameraRelativeAccel.Z;

            SpriteManager.Camera.RelativeXVelocity = mOldCameraRelativeVel.X;
            SpriteManager.Camera.RelativeYVelocity = mOldCameraRelativeVel.Y;
            SpriteManager.Camera.RelativeZVelocity = mOldCameraRelativeVel.Z;

            SpriteManager.Camera.RelativeRotationX = mOldCameraRelativeRot.X;
            SpriteManager.Camera.RelativeRotationY = mOldCameraRelativeRot.Y;
            SpriteManager.Camera.RelativeRotationZ = mOldCameraRelativeRot.Z;

            SpriteManager.Camera.RelativeRotationXVelocity = mOldCameraRelativeRotVel.X;
            SpriteManager.Camera.RelativeRotationYVelocity = mOldCameraRelativeRotVel.Y;
            SpriteManager.Camera.RelativeRotationZVelocity = mOldCameraRelativeRotVel.Z;

            SpriteManager.Camera.FieldOfView = mFieldOfView;
            SpriteManager.Camera.Orthogonal = mOrthogonal;
        }

        /// <summary>
        /// Checks each pad in turn and stops at the first with A, B, X, Y or Start pushed; an empty
        /// pad array gives false.
        /// </summary>
        private bool AnyXbox360ButtonsPushed()
        {
            for (int i = 0; i < InputManager.Xbox360GamePads.Length; i++)
            {
                if (InputManager.Xbox360GamePads[i].ButtonPushed(Xbox360GamePad.Button.A) ||
                    InputManager.Xbox360GamePads[i].ButtonPushed(Xbox360GamePad.Button.B) ||
                    InputManager.Xbox360GamePads[i].ButtonPushed(Xbox360GamePad.Button.X) ||
                    InputManager.Xbox360GamePads[i].ButtonPushed(Xbox360GamePad.Button.Y) ||
                    InputManager.Xbox360GamePads[i].ButtonPushed(Xbox360GamePad.Button.Start)
                    )
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Enter, Escape and Space count as a request to skip the splash.
        /// </summary>
        private bool AnyKeysPushed()
        {
            if (InputManager.Keyboard.KeyPushed(Keys.Enter) ||
                InputManager.Keyboard.KeyPushed(Keys.Escape) ||
                InputManager.Keyboard.KeyPushed(Keys.Space))
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// The instructions queued in Activity call this method through its name string, so a
        /// rename must also be made in those strings.
        /// </summary>
        private void ActivityIsOver()
        {
            IsActivityFinished = true;
            // This assigns the inherited NextScreen member, not the static field of the same name
            // declared in this class.
            base.NextScreen = "Quarantine.Screens.StartScreen";
        }
        #endregion

        public override void Activity(bool firstTimeCalled)
        {
            base.Activity(firstTimeCalled);

            if (firstTimeCalled)
            {
                // Alpha climbs at 0.5 per second from 0, reaching 1 two seconds in; if it holds at
                // 1, the -0.5 rate from second 4 brings it back to 0 at second 6, when
                // ActivityIsOver runs. The property names are passed as strings and must match
                // Sprite members.
                mSplash.Instructions.Add(new FlatRedBall.Instructions.Instruction<Sprite, float>(mSplash, "AlphaRate", .5f, TimeManager.CurrentTime + 0.0));
                mSplash.Instructions.Add(new FlatRedBall.Instructions.Instruction<Sprite, float>(mSplash, "AlphaRate", -.5f, TimeManager.CurrentTime + 4.0));
                mSplash.Instructions.Add(new FlatRedBall.Instructions.MethodInstruction<FrbSplashScreen>(this, "ActivityIsOver", new object[0], TimeManager.CurrentTime + 6.0));
            }

            // rude break
            if (AnyKeysPushed() || AnyXbox360ButtonsPushed())
            {
                // ShiftTime moves every queued instruction three seconds earlier, then a fresh
                // fade-out, a forced Alpha 0 and another ActivityIsOver are added. Pressed 0.5 s
                // in, the original end moves from 6 to 3 and the new one lands at 1.5, so the
                // splash ends at 1.5; pressed 2.5 s in, the shifted original at 3 comes before the
                // new one at 3.5. Each further press shifts and adds again.
                mSplash.Instructions.ShiftTime(-3.0f);
                mSplash.Instructions.Add(new FlatRedBall.Instructions.Instruction<Sprite, float>(mSplash, "AlphaRate", -.5f, TimeManager.CurrentTime + 0.0));
                // Forcing Alpha to 0 hides the sprite at the cut even if the fade has not reached
                // 0.
                mSplash.Instructions.Add(new FlatRedBall.Instructions.Instruction<Sprite, float>(mSplash, "Alpha", 0, TimeManager.CurrentTime + 1.0));
                mSplash.Instructions.Add(new FlatRedBall.Instructions.MethodInstruction<FrbSplashScreen>(this, "ActivityIsOver", new object[0], TimeManager.CurrentTime + 1.0));
            }
        }

        public override void Destroy()
        {
            // Removing the sprite and restoring the camera here undoes what Initialize changed, so
            // the next screen starts with the camera as it was before the splash.
            SpriteManager.RemoveSprite(mSplash);
            ResetCameraToOriginal();

            base.Destroy();
        }
    }

}
